/*
 * Defines a money pickup with a lifeTime of 500 that adds 25 to the player's money when touched.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Coin : Item
    {
        public Item_Coin(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Coin";
            graphicSheetName = "Objects/Coin/coin_sheet";
            size = new Rectangle(0, 0, 8, 16);
            sound[1] = newGcm.GetSoundEffect("Objects/Coin/coin_sound");
            lifeTime = 500;
            Initialize();
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Zeroing lifeTime ends the item. The sound plays at full volume with no pitch shift
            // or pan.
            lifeTime = 0;
            sound[1].Play(1, 0.0f, 0.0f);
            gcm.player.ChangeMoney(25);
        }
    }
}
