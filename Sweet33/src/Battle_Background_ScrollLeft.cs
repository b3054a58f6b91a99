/*
 * Tiles one texture horizontally and scrolls it left by scrollSpeed pixels per Step. A second copy
 * drawn one width to the right covers the gap. It is the only scroller here that also draws the
 * babies, on top of the glitter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Battle_Background_ScrollLeft : Battle_Background
    {
        string textureName;
        int pos = 0;

        public Battle_Background_ScrollLeft(GameContentManager newGcm, String newTextureName)
            : base(newGcm)
        {
            textureName = newTextureName;
            textures.Add(gcm.GetTexture(textureName));
        }

        public override void Step(GameTime gameTime)
        {
            pos -= scrollSpeed;
            // pos runs from 0 down to -Width inclusive and resets only once it drops below -Width.
            // At -Width the second copy sits exactly at 0.
            if (pos < -textures[0].Width)
                pos = 0;

            base.Step(gameTime);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textures[0], new Vector2(pos, 0), displayColor);
            // Sits to the right of the first copy, since the first copy slides off the left edge.
            spriteBatch.Draw(textures[0], new Vector2(pos + textures[0].Width, 0), displayColor);

            if (isGlittery)
                DoGlitter(spriteBatch);

            if (showBabies)
                DrawBabies(spriteBatch);
        }
    }
}
