/*
 * Supplies the shared health-pickup behaviour: a lifeTime of 500, the pellet sound and a restore
 * of 1. Touching it ends the item and restores restoreAmount health. Subclasses change the fields
 * and call Initialize again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Health_Item : Item
    {
        /// <summary>
        /// How much health a touch restores. Subclasses overwrite it in their constructors.
        /// </summary>
        protected int restoreAmount = 1;
        
        public Item_Health_Item(GameContentManager newGcm)
            : base(newGcm)
        {
            sound[1] = newGcm.GetSoundEffect("Objects/Health_Pellet/health_pellet_sound");
            lifeTime = 500;
            Initialize();
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            lifeTime = 0;
            sound[1].Play(1, 0.0f, 0.0f);
            gcm.player.RestoreHealth(restoreAmount);
        }
    }
}
