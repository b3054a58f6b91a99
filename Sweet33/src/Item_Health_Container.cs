/*
 * Defines a pickup that stays until touched, then raises the player's maximum health by one and
 * refills health. It ignores lifeTime: IsLifeTimeExpired reports only whether it was touched, and
 * blinking is off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Health_Container : Item
    {
        /// <summary>
        /// Becomes true on touch. It replaces the lifeTime-based expiry as the item's only end
        /// condition.
        /// </summary>
        protected bool isFinished = false;
        public Item_Health_Container(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Health Container";
            graphicSheetName = "Objects/Health_Container/health_container_sheet";
            size = new Rectangle(0, 0, 16, 16);
            sound[1] = newGcm.GetSoundEffect("Objects/Health_Container/health_container_sound");
            blinks = false;
            Initialize();
        }
        public override bool IsLifeTimeExpired()
        {
            return isFinished;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // The maximum is raised before the refill, so the refill fills to the new, larger
            // maximum.
            gcm.player.IncreaseMaxHealth(1);
            gcm.player.RestoreAllHealth();
            isFinished = true;
            sound[1].Play(1, 0.0f, 0.0f);

        }
    }
}
