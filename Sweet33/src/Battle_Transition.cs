/*
 * Moves a single sprite for a battle transition. The caller sets the public position, velocity and
 * scale. Each Step moves centerCoords by velocity and counts frames in timer, and Draw paints the
 * image centered on that point.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Battle_Transition
    {
        public GameContentManager gcm;
        public Vector2 centerCoords;
        public Vector2 velocity;
        public Texture2D image;
        public int timer = 0;
        public float scale = 1.0f;

        public Battle_Transition(GameContentManager newGcm, String name)
        {
            gcm = newGcm;
            image = gcm.GetTexture(name);
        }

        public void Step(GameTime gameTime)
        {
            centerCoords += velocity;
            timer++;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The origin is the image center, so scaling grows or shrinks the sprite around
            // centerCoords. It is drawn at layer depth 0.
            spriteBatch.Draw(image, centerCoords, null, Color.White, 0, new Vector2(image.Width / 2, image.Height / 2), scale, SpriteEffects.None, 0);
        }
    }
}
