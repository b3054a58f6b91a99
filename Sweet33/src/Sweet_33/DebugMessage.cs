using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    /// <summary>
    /// A line of text shown for a few seconds at the bottom-left of the screen while debugging.
    /// </summary>
    class DebugMessage
    {
        private GameContentManager gcm;
        private string text;
        private int timer = 0;
        /// <summary>
        /// 180 steps, about three seconds at the default 60 updates per second.
        /// </summary>
        private int lifeTime = 180;

        public DebugMessage(GameContentManager newGcm, string newText)
        {
            gcm = newGcm;
            text = newText;
        }

        public void Step()
        {
            timer++;
        }

        public bool IsFinished()
        {
            return timer >= lifeTime;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            // Drawn 4 pixels in and 16 pixels above the given point, so a position on the bottom
            // edge keeps the text on screen.
            spriteBatch.DrawString(gcm.font, text, position + new Vector2(4, -16), Color.Yellow);
        }
    }
}
