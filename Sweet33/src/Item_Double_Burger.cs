/*
 * Defines a larger health pickup that restores 6 points instead of the default 1. Like the burger,
 * it swaps in its own sheet and sound after the base constructor runs, re-runs Initialize and
 * stays on one frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Double_Burger : Item_Health_Item
    {
        public Item_Double_Burger(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Double Burger";
            graphicSheetName = "Objects/Double_Burger/double_burger_sheet";
            sound[1] = newGcm.GetSoundEffect("Objects/Double_Burger/double_burger_sound");
            size = new Rectangle(0, 0, 16, 16);
            // Six times the single burger's restoreAmount of 1.
            restoreAmount = 6;
            Initialize();
        }

        protected override void UpdateAnimationFrame()
        {
            frameNum = 0;
            frameRow = 0;
        }
    }
}
