/*
 * Tiles one texture vertically and scrolls it up by scrollSpeed pixels per Step. A second copy
 * drawn one height below fills the bottom strip. Babies are not drawn here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Battle_Background_ScrollUp : Battle_Background
    {
        string textureName;
        int pos = 0;

        public Battle_Background_ScrollUp(GameContentManager newGcm, String newTextureName)
            : base(newGcm)
        {
            textureName = newTextureName;
            textures.Add(gcm.GetTexture(textureName));
        }

        public override void Step(GameTime gameTime)
        {
            pos -= scrollSpeed;
            // Uses <=, so pos never equals -Height when drawn. It runs from 0 down to -Height+1
            // before resetting.
            if (pos <= -textures[0].Height)
                pos = 0;

            base.Step(gameTime);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textures[0], new Vector2(0, pos), displayColor);
            spriteBatch.Draw(textures[0], new Vector2(0, pos + textures[0].Height), displayColor);

            if (isGlittery)
                DoGlitter(spriteBatch);
        }
    }
}
