/*
 * A single drawable particle with simple motion. Each Step applies externalForce to velocity,
 * velocity to position, and per-step deltas to scale, rotation and opacity, and it can fire a
 * trigger once. The owner calls Step and Draw each frame and drops the particle when IsDone
 * returns true. Subclasses can override the draw hooks or the trigger. A texture must be assigned
 * before DrawMain runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    class Particle
    {
        public Vector2 coords;
        public Vector2 velocity;
        public Vector2 externalForce;
        public float rotation = 0;
        public float rotationVelocity = 0;
        public Color color;
        public int timer = 0;
        public int lifeTime = -1;
        public float layerDepth = 0;

        public float scale = 1;
        public float scaleVelocity = 0;

        public float opacity = 1;
        public float opacityVelocity = 0;

        /// <summary>
        /// Timer value at which ExecuteTrigger fires; it defaults to lifeTime, and -1 never matches
        /// because the timer starts at 0 and only rises.
        /// </summary>
        public float triggerTime = -1;
        public Texture2D texture;

        /// <summary>
        /// Starts Empty; IsDone tests the drawn bounds against it, so off-screen removal only has
        /// meaning once the owner assigns the visible area.
        /// </summary>
        public Rectangle screenDimensions;
        public bool deleteIfOffScreen = true;

        public Particle(Vector2 coords, Vector2 velocity, Vector2 externalForce, int lifeTime, Color color)
        {
            this.coords = coords;
            this.velocity = velocity;
            this.lifeTime = lifeTime;
            this.externalForce = externalForce;
            this.color = color;
            this.triggerTime = lifeTime;
            screenDimensions = Rectangle.Empty;
        }

        public virtual void AssignTexture(Texture2D texture)
        {
            this.texture = texture;
        }

        public virtual void Step(GameTime gameTime)
        {
            // Checked before the increment, so the trigger sees the timer value of the step in
            // which it fires.
            if (timer == triggerTime)
                ExecuteTrigger();

            timer++;

            // Force is added before moving, so it acts in the same step: from rest with force (0,
            // 0.1), the first step moves 0.1 down and the second moves 0.2.
            velocity += externalForce;

            coords += velocity;

            scale += scaleVelocity;
            rotation += rotationVelocity;
            opacity += opacityVelocity;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            DrawBefore(spriteBatch);
            DrawMain(spriteBatch);
            DrawAfter(spriteBatch);
        }

        public virtual void DrawBefore(SpriteBatch spriteBatch) { }

        public virtual void DrawMain(SpriteBatch spriteBatch)
        {
            // color * opacity scales every channel to fade the sprite. The origin is the texture
            // center, so coords marks the sprite's center, and rotation and scale pivot there.
            spriteBatch.Draw(texture, coords, null, color * opacity, rotation, GetTextureCenter(), scale, SpriteEffects.None, layerDepth);
        }
        public virtual void DrawAfter(SpriteBatch spriteBatch) { }

        public virtual Vector2 GetTextureCenter()
        {
            if (texture == null)
                return Vector2.Zero;

            // Integer division: a 15 by 15 texture gives (7, 7).
            return new Vector2(texture.Width / 2, texture.Height / 2);
        }

        public virtual bool IsDone()
        {
            // When off-screen removal applies, lifeTime is ignored and only leaving
            // screenDimensions ends the particle; the bounds use the unscaled, unrotated texture
            // centered on coords.
            if (deleteIfOffScreen && texture != null)
            {
                Rectangle bounds = texture.Bounds;
                bounds.Offset(coords - GetTextureCenter());
                if (!bounds.Intersects(screenDimensions))
                    return true;
                return false;
            }
            else
            {
                // -1 means the particle never expires by time.
                if (lifeTime == -1)
                    return false;
                return timer >= lifeTime;
            }
        }

        public virtual void ExecuteTrigger()
        {
            // Does nothing at or past lifeTime, which includes the default case where triggerTime
            // equals lifeTime.
            if (lifeTime <= timer)
                return;
            // timer - lifeTime is negative, so opacity falls to zero at lifeTime: alpha 255,
            // triggered at 40, lifeTime 60 gives 255 / -20 / 255 = -0.05 per step, taking opacity
            // 1 to 0 over 20 steps.
            opacityVelocity = (float)color.A / (float)(timer - lifeTime) / 255;
        }
    }
}
