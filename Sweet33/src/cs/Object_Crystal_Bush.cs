/*
 * A breakable crystal bush built on Simple_Object, with its own sheet, death sound, 16-by-16 size
 * and 10-entry death sequence. It can drop a health pellet (33) or a coin (66), and it keeps the
 * inherited frame-0 animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    internal class Object_Crystal_Bush : Simple_Object
    {
        // --- CONSTRUCTORS ---
        public Object_Crystal_Bush(GameContentManager newGcm)
            : base(newGcm)
        {
            graphicSheetName = "Objects/Crystal_Bush/crystal_bush_sheet";

            sound[(int)SoundAction.Die] = gcm.GetSoundEffect("Objects/Crystal_Bush/crystal_bush_sound");

            size = new Rectangle(0, 0, 16, 16);

            itemDrops = new ItemDrop[]
            {
                new ItemDrop(){type = "Item_Health_Pellet", percentage = 33},
                new ItemDrop(){type = "Item_Coin", percentage = 66},
            };

            deathFrames = new int[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2 };
            deathAnimation = gcm.GetTexture("Objects/Crystal_Bush/crystal_bush_sheet");

            Initialize();
        }
    }
}
