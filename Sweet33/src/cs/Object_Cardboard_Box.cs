/*
 * A breakable cardboard box built on Simple_Object. It sets its own sheet, a 16-by-16 size, three
 * weighted item drops and an 11-entry death sequence. It then calls Initialize again now that
 * those values are in place.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    internal class Object_Cardboard_Box : Simple_Object
    {
        // --- CONSTRUCTORS ---
        public Object_Cardboard_Box(GameContentManager newGcm)
            : base(newGcm)
        {
            graphicSheetName = "Objects/Cardboard_Box/cardboard_box_sheet";

            sound[(int)SoundAction.Die] = gcm.GetSoundEffect("Enemies/Bosses/boss_hurt_sound");

            size = new Rectangle(0, 0, 16, 16);

            itemDrops = new ItemDrop[]
            {
                new ItemDrop(){type = "Item_Dollar", percentage = 30},
                new ItemDrop(){type = "Item_Burger", percentage = 10},
                new ItemDrop(){type = "Item_Double_Burger", percentage = 2},
            };

            // Holds values from 1 to 3 and is read together with deathAnimation, which uses the
            // same sheet as the normal graphic.
            deathFrames = new int[] { 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3 };
            deathAnimation = gcm.GetTexture("Objects/Cardboard_Box/cardboard_box_sheet");

            Initialize();
        }

        protected override void UpdateAnimationFrame()
        {
            frameNum = 0;
            frameRow = 0;
        }
    }
}
