/*
 * Three light givers that differ mainly in their LightSource. Each constructor replaces the light
 * the base constructor made, switches to the candle sheet, sets the 16-by-16 size again and calls
 * Initialize once more. The candle gives a yellow small light and the lamp an orange big light.
 * The fireball gives a partly transparent white small light with different trailing arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    internal class Object_Candle : Object_Light_Giver
    {
        // --- CONSTRUCTORS ---
        public Object_Candle(GameContentManager newGcm)
            : base(newGcm)
        {
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", new Color(255, 255, 0, 225), 1, 10);
            graphicSheetName = "Enemies/Candle/candle_sheet";
            size = new Rectangle(0, 0, 16, 16);

            Initialize();
        }
    }

    internal class Object_Lamp : Object_Light_Giver
    {
        // --- CONSTRUCTORS ---
        public Object_Lamp(GameContentManager newGcm)
            : base(newGcm)
        {
            lightSource = new LightSource(gcm, "Layout/Lights/big_light_source", new Color(255, 155, 0, 225), 1, 10);
            graphicSheetName = "Enemies/Candle/candle_sheet";
            size = new Rectangle(0, 0, 16, 16);

            Initialize();
        }
    }

    internal class Object_Fireball_Light : Object_Light_Giver
    {
        // --- CONSTRUCTORS ---
        public Object_Fireball_Light(GameContentManager newGcm)
            : base(newGcm)
        {
            // An alpha of 127 gives this light about half the opacity of the others, which use 225
            // or 255.
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", new Color(255, 255, 255, 127), 2, 40);
            graphicSheetName = "Enemies/Candle/candle_sheet";
            size = new Rectangle(0, 0, 16, 16);

            Initialize();
        }
    }
}
