/*
 * Pans the background right two pixels per step and jumps back to the left edge once the visible
 * window would pass the image's right edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sweet33;

namespace Lorvevik {
    class Scrolling_Background : Background {
        public Scrolling_Background(GameContentManager newGcm, string newAssetName) : base(newGcm, newAssetName) { }
        public override void Step() {
            coords.X += 2;
            // For example, with a 800-wide image and a 320-wide window, X is reset to 0 when it
            // reaches 482.
            if (coords.X + gcm.miniScreenSize.Width > image.Width) { coords.X = 0; }
        }
    }
}
