/*
 * Defines a health pickup that restores 1 point with its own sheet and sound. It overwrites the
 * defaults set by Item_Health_Item and calls Initialize again after them, and it always shows the
 * first frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Burger : Item_Health_Item
    {
        public Item_Burger(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Burger";
            graphicSheetName = "Objects/Burger/burger_sheet";
            // Replaces the pellet sound that the Item_Health_Item constructor put in slot 1.
            sound[1] = newGcm.GetSoundEffect("Objects/Burger/burger_sound");
            size = new Rectangle(0, 0, 16, 8);
            restoreAmount = 1;
            Initialize();
        }

        /// <summary>
        /// Pins the animation to frame 0 of row 0, so the burger never animates.
        /// </summary>
        protected override void UpdateAnimationFrame()
        {
            frameNum = 0;
            frameRow = 0;
        }
    }
}
