/*
 * Shows a text window: a background image with a TextWriter that types out the loaded text inside
 * it. LoadText must be called before Step, Display or SetTextSound, because the writer only exists
 * after it. Step advances the typing and, once all text is shown, waits for an Action press to set
 * readyToClose for the caller to act on.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class TextDisplay
    {
        protected GameContentManager gcm;
        public Vector2 coords;
        public Vector2 size;
        public string text;
        public bool readyToClose = false;
        private int textSpeed;
        private Texture2D image;
        private TextWriter tw;
        private SpriteFont font;

        public TextDisplay(GameContentManager newGcm, Vector2 newCoords, Vector2 newSize, Texture2D windowGraphics, SpriteFont newFont)
        { 
            gcm = newGcm;
            coords = newCoords;
            size = newSize;
            image = windowGraphics;
            text = "";
            font = newFont;
        }

        public void LoadText(string newText, int speed)
        {
            text = newText.Trim();
            // Both a literal backslash-n sequence and the [NEWLINE] marker in the source text
            // become real line breaks.
            text = text.Replace("\\n","\n");
            text = text.Replace("[NEWLINE]", "\n");
            textSpeed = speed;
            // Text starts 8 pixels right of and below the window's corner, at scale 1.0.
            tw = new TextWriter(gcm, font, text, coords + new Vector2(8,8), Color.White, textSpeed, 1.0f);
        }

        public void Step()
        {
            // Typing and closing are paused while the options menu is open.
            if (gcm.optionsMenu != null)
                return;

            if (tw.IsDone() == false)
            {
                tw.Step();
            }
            else
            {
                // Only a single press counts, so holding Action to speed up the typing does not
                // also close the window the moment typing ends.
                if (gcm.input.IsPressed(GameButton.Action, ButtonPressType.Single)) readyToClose = true;
            }
        }

        public void Display(SpriteBatch spriteBatch)
        {
            //Draw main window graphic
            spriteBatch.Draw(image, coords, new Rectangle(0, 0, image.Width, image.Height), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000011f);

            //Draw text
            tw.Display(spriteBatch);
        }

        public void SetTextSound(SoundEffect newSound, int newSoundSpeed)
        {
            tw.sound = newSound;
            tw.soundSpeed = newSoundSpeed;
        }
    }
}
