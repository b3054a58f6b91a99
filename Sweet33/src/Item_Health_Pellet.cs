/*
 * Defines the smallest health pickup, 8x8. It keeps the base restore of 1 and the pellet sound
 * from Item_Health_Item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Health_Pellet : Item_Health_Item
    {
        public Item_Health_Pellet(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "HealthPellet";
            graphicSheetName = "Objects/Health_Pellet/health_pellet_sheet";
            size = new Rectangle(0, 0, 8, 8);
            Initialize();
        }
    }
}
