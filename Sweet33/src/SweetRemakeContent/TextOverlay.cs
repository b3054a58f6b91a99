/*
 * Shows a line of text on a background banner that slides in from above toward a target position
 * and expires after a fixed number of steps. Step eases the position and counts time, Draw renders
 * background and text at the current position, and IsFinished reports when the lifetime is used
 * up. Movement and expiry are independent of each other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class TextOverlay
    {
        GameContentManager gcm;
        string text;
        Vector2 coords;
        Vector2 targetCoords;
        Vector2 textCoords;
        int lifeTime;
        int timer = 0;
        Texture2D background;
        public TextOverlay(GameContentManager newGcm, string newText, Vector2 newTargetCoords, int newLifeTime)
        {
            gcm = newGcm;
            background = gcm.GetTexture("System/Text/text_overlay_background");
            text = newText;
            lifeTime = newLifeTime;
            // Starts 48 pixels above the origin.
            coords = new Vector2(0, -48);
            targetCoords = newTargetCoords;
            // Centres the text assuming 8 pixels per character, in integer arithmetic; e.g. width
            // 256 and 10 characters give 128 - 40 = 88.
            textCoords.X = gcm.miniScreenSize.Width / 2 - (text.Length * 8) / 2;
            textCoords.Y = gcm.tileSize / 2;
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Truncates to whole pixels; the text offset is added to the same truncated position
            // so banner and text move together.
            Vector2 drawCoords = new Vector2((int)coords.X, (int)coords.Y);
            spriteBatch.Draw(background, drawCoords, background.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.00000021f);
            // The text gets a smaller layer depth than its background, so the two are ordered when
            // the batch sorts by depth.
            spriteBatch.DrawString(gcm.font, text, textCoords + drawCoords, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
        }
        public virtual void Step(GameTime gameTime)
        {
            // Moves 10% of the remaining distance each step, so it slows near the target and never
            // quite reaches it; e.g. y from -48 toward 0 goes to -43.2, then -38.88.
            float changeX = (targetCoords.X - coords.X)*0.1f;
            float changeY = (targetCoords.Y - coords.Y)*0.1f;
            coords += new Vector2(changeX, changeY);
            timer++;
        }
        public virtual bool IsFinished()
        {
            // A lifetime of 0 or less counts as finished before any Step.
            if (timer >= lifeTime)
                return true;
            else
                return false;
        }

        
    }
}
