/*
 * A solid GameObject on the System/blank sheet that carries a white LightSource. IsLifeTimeExpired
 * always returns false, so lifetime never removes it. Subclasses replace the light and sheet, then
 * call Initialize again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    // a parent used for different light source objects
    internal class Object_Light_Giver : GameObject
    {
        // --- CONSTRUCTORS ---
        public Object_Light_Giver(GameContentManager newGcm)
            : base(newGcm)
        {
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", Color.White, 1, 0);

            graphicSheetName = "System/blank";

            size = new Rectangle(0, 0, 16, 16);

            isSolid = true;

            Initialize();
        }

        public override bool IsLifeTimeExpired()
        {
            return false;
        }
    }
}
