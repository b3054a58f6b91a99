/*
 * Reveals a string one character at a time for a typewriter effect. Every speed ticks of Step adds
 * a letter to displayText, and holding Action after the first five letters cuts the interval to a
 * third. An optional sound plays on some revealed letters. Display draws only the revealed part,
 * and IsDone reports when all of it is shown.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class TextWriter
    {
        protected GameContentManager gcm;
        private SpriteFont font;
        public SoundEffect sound = null;
        public string text;
        public string displayText;
        public Color color;
        public int speed;
        public int currentTimer;
        public int letterCount;
        public bool isAlive;
        public Vector2 coords;
        public int soundSpeed = 1;

        public float pitch = 1.0f;

        //Initialize TextWriter
        public TextWriter(GameContentManager newGcm, SpriteFont newFont, string newText, Vector2 newCoords, Color newColor, int newSpeed, float newPitch)
	    {
            //Set variables
            gcm = newGcm;
            font = newFont;
            text = newText;
            color = newColor;
            speed = newSpeed;
            currentTimer = 0;
            letterCount = 0;
            isAlive = true;

            coords = newCoords;

            displayText = "";

            pitch = newPitch;

            //If the speed is 0, show the entire text right away
            if (speed == 0)
            {
                // Because letterCount already equals the length here, Step never reaches the
                // modulo with a zero speed.
                letterCount = text.Length;
                displayText = text.Substring(0, letterCount);
            }
        }

        public void Step()
	    {
            if (letterCount < text.Length)
            {
                //Speed up text if the action button is held down
                int speedToUse = speed;
                // For example, speed 6 normally reveals a letter every 6 ticks; holding Action
                // makes it every 2. Speed 1 or 2 would give 0, so it is raised back to 1.
                if (letterCount > 5 && gcm.input.IsPressed(GameButton.Action, ButtonPressType.Held))
                {
                    speedToUse = speed / 3;
                    if (speedToUse < 1)
                        speedToUse = 1;
                }

                if (currentTimer % speedToUse == 0)
                {
                    letterCount++;
                    displayText = text.Substring(0, letterCount);

                    // The sound needs letterCount to be a multiple of soundSpeed and the tick to
                    // be a multiple of the normal speed. While sped up, letters revealed between
                    // those ticks are silent; with speed 6 and interval 2, only ticks 0, 6, 12 and
                    // so on can play.
                    if (sound != null && letterCount % soundSpeed == 0 && currentTimer % speed == 0)
                    sound.Play(0.35f, pitch, 0f);
                }
                currentTimer++;
            }
	    }

	    public void Display(SpriteBatch spriteBatch)
	    {
            spriteBatch.DrawString(font, displayText, coords, color, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.000001f);
        }

        /// <summary>
        /// An empty text counts as done at once.
        /// </summary>
        public bool IsDone()
        {
            if (letterCount >= text.Length)
                return true;
            return false;
        }
    }
}
