/*
 * A screen transition image that slides in from the right edge of the mini screen and moves left
 * by its own width over duration steps. At the same time the screen opacity falls and the volume
 * fades to zero. Each Step works out position and opacity by passing the step count, start value,
 * total change and duration to gcm.EaseInQuad; the caller reads screenOpacity, volume and
 * IsFinished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Wipe
    {
        GameContentManager gcm;
        public Texture2D image;
        public Vector2 startPos;
        public Vector2 distance;
        public int screenOpacity = 255;

        private int timer = 0;
        private int duration = 100;
        private Vector2 pos = Vector2.Zero;

        public int startScreenOpacity = 255;

        public Color screenColor = Color.White;
        public Color color = Color.White;

        public float volume = 1.0f;

        public Wipe(GameContentManager newGcm, string imageName, int newDuration)
        {
            gcm = newGcm;
            duration = newDuration;
            image = gcm.GetTexture(imageName);

            startPos = new Vector2(gcm.miniScreenSize.Width, 0);
            pos = startPos;

            // The move is the image's width to the left, so its left edge ends one image width
            // left of the screen's right edge.
            distance = new Vector2(image.Width * -1, 0);
        }

        public void Step()
        {
            pos.X = gcm.EaseInQuad(timer, startPos.X, distance.X, duration);
            pos.Y = gcm.EaseInQuad(timer, startPos.Y, distance.Y, duration);

            // Opacity is given only 80 percent of duration to change by 255, so its fade finishes
            // before the slide ends. The clamp below stops it at 0, which also covers a
            // startScreenOpacity below 255.
            screenOpacity = (int)gcm.EaseInQuad(timer, startScreenOpacity, -255, duration * 0.8f);

            if (screenOpacity < 0)
                screenOpacity = 0;

            // Linear fade: with duration 100 the volume drops 0.01 per step and reaches 0 after
            // 100 steps.
            volume = volume - (1.0f / duration);
            if (volume < 0.0f)
                volume = 0.0f;

            timer++;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, pos, color);
        }

        /// <summary>
        /// True once Step has run duration times.
        /// </summary>
        public bool IsFinished()
        {
            if (timer >= duration)
                return true;

            return false;
        }

    }
}
