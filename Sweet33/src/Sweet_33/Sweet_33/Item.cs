/*
 * Draws a pickup that switches between two animation frames every 10 ticks of timer. When blinks
 * is true, it flickers during the last quarter of its lifeTime. Setting hasOneFrame keeps it on
 * frame 0.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Item : GameObject
    {
        public Boolean blinks = true;
        public Boolean hasOneFrame = false;
        public Item(GameContentManager newGcm) : base(newGcm)
        {
            baseType = "item";
        }

        public Item(GameContentManager newGcm, Vector2 newCoords)
            : this(newGcm)
        {
            coords = newCoords;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            SetLayerDepth();
            DrawBefore(spriteBatch);
            // Until timer reaches three quarters of lifeTime, the item draws on every tick. For
            // example, with lifeTime 400 the flicker branch starts once timer reaches 300.
            if (!blinks || timer < lifeTime * 0.75f)
                spriteBatch.Draw(sprite, coords, new Rectangle(frameNum * size.Width, frameRow * size.Height, size.Width, size.Height), displayColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, layerDepth);
            else
            {
                // Draws only when timer mod 10 is 0 to 4, so the sprite shows for 5 ticks and then
                // hides for 5.
                if(timer%10<5)
                    spriteBatch.Draw(sprite, coords, new Rectangle(frameNum * size.Width, frameRow * size.Height, size.Width, size.Height), displayColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, layerDepth);
            }
            DrawAfter(spriteBatch);
        }

        public override void Step(GameTime gameTime)
        {
            base.Step(gameTime);
            UpdateAnimationFrame();
        }

        protected override void UpdateAnimationFrame()
        {
            // Without hasOneFrame, timer values 0 to 9 show frame 0 and 10 to 19 show frame 1, and
            // the cycle then repeats.
            if (hasOneFrame)
            {
                frameNum = 0;
            }
            else
            if (timer % 20 < 10)
                frameNum = 0;
            else
                frameNum = 1;
        }
    }
}
