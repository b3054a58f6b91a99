/*
 * Moves an image by a fixed velocity on each Step and reports it ready to delete once Step has run
 * lifeTime times. Draw places it at its current coordinates without tinting. A lifeTime of 0 or
 * less is ready at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    /// <summary>
    /// A heart or angry mark that floats away from an NPC for a short while.
    /// </summary>
    class Emotion
    {
        private Texture2D image;
        private Vector2 coords;
        private Vector2 velocity;
        private int lifeTime;
        private int timer = 0;

        public Emotion(GameContentManager newGcm, string textureName, Vector2 newCoords, int newLifeTime, Vector2 newVelocity)
        {
            image = newGcm.GetTexture(textureName);
            coords = newCoords;
            lifeTime = newLifeTime;
            velocity = newVelocity;
        }

        public void Step()
        {
            // Velocity is in pixels per Step: (0, −1) for 30 steps lifts the image 30 pixels.
            coords += velocity;
            timer++;
        }

        public bool IsReadyToDelete()
        {
            return timer >= lifeTime;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, coords, Color.White);
        }
    }
}
