/*
 * Spins one texture about its own middle, drawn at the center of the mini screen. Each Step adds
 * change to angle in radians, so the sign of change sets the direction. Draw does not call
 * base.Draw, so the babies are never drawn here even when showBabies is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Battle_Background_Rotate : Battle_Background
    {
        String textureName;

        Vector2 center;

        float change = 0.0f;
        float angle = 0.0f;

        public Battle_Background_Rotate(GameContentManager newGcm, String newTextureName, float newChange)
            : base(newGcm)
        {
            textureName = newTextureName;
            textures.Add(gcm.GetTexture(textureName));
            // Integer division rounds down, so a texture 65 pixels wide gets an origin x of 32.
            center = new Vector2(textures[0].Width / 2, textures[0].Height / 2);
            change = newChange;
        }

        public override void Step(GameTime gameTime)
        {
            angle += change;
            base.Step(gameTime);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The origin is the texture center, so the rotation happens in place rather than about
            // the corner.
            spriteBatch.Draw(textures[0], gcm.MiniScreenCenter(), null, displayColor, angle, center, 1.0f, SpriteEffects.None, 1.0f);

            if (isGlittery)
                DoGlitter(spriteBatch);
        }
    }
}
