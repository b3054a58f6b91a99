/*
 * Defines a money pickup worth 1 with a lifeTime of 500. Unlike the coin, it overrides the
 * animation to stay on a single frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Dollar : Item
    {
        public Item_Dollar(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Dollar";
            graphicSheetName = "Objects/Dollar/dollar_sheet";
            size = new Rectangle(0, 0, 16, 8);
            sound[1] = newGcm.GetSoundEffect("Objects/Dollar/dollar_sound");
            lifeTime = 500;
            Initialize();
        }

        /// <summary>
        /// Pins the frame to 0 of row 0, so the sheet is never animated.
        /// </summary>
        protected override void UpdateAnimationFrame()
        {
            frameNum = 0;
            frameRow = 0;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Ends the item's life. It then plays the pickup sound at full volume and adds 1 to
            // the player's money.
            lifeTime = 0;
            sound[1].Play(1, 0.0f, 0.0f);
            gcm.player.ChangeMoney(1);
        }
    }
}
