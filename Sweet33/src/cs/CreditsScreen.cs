/*
 * One entry in the scrolling credits: a text line and an optional sprite that move up the screen
 * on each Step, faster while Action is held, and are drawn with a two-column animation. NPC
 * sprites sometimes switch to a random row near the top. The "Tavro" line flips in alternating
 * 120-step spans once the tavro_glitched event is set.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class CreditsLine
    {
        // * DECLARE LOCAL VARIABLES *
        private GameContentManager gcm;
        public string text;
        public Vector2 textPos;
        public string imageName;
        public Vector2 imagePos;
        public Rectangle size;
        public Color color = Color.White;

        // Graphics
        Texture2D image;

        // Technical 
        int timer = 0;
        int frameRow = 0;
        public bool canDoRandomStuff = false;

        public CreditsLine(GameContentManager newGcm, string newText, Vector2 newTextPos, string newImageName, Vector2 newImagePos, Rectangle? newSize)
        {
            gcm = newGcm;
            text = newText;
            textPos = newTextPos;
            imageName = newImageName;
            imagePos = newImagePos;

            if (newSize != null) size = (Rectangle)newSize;

            if (imageName != null) image = gcm.GetTexture(imageName);

            if (imageName != null && imageName.Contains("NPCs/")) canDoRandomStuff = true;
        }


        // Step
        public void Step()
        {
            // When Action isn't held, the line moves 1 pixel only on even timer values, which
            // averages half a pixel per step. When Action is held, this block and the next both
            // fire, so the line moves 2 pixels every step.
            if (timer % 2 == 0 || gcm.input.IsPressed(GameButton.Action, ButtonPressType.Held))
            {
                imagePos.Y -= 1;
                textPos.Y -= 1;
            }

            if (gcm.input.IsPressed(GameButton.Action, ButtonPressType.Held))
            {
                imagePos.Y -= 1;
                textPos.Y -= 1;
            }

            // Do some fun random stuff!
            if (image != null && canDoRandomStuff && textPos.Y < 90 && textPos.Y > 0 && gcm.rnd.Next(0, 120) == 0)
            {
                // The upper bound of Next is exclusive, so rows 0 to 3 can be picked, each with a
                // 1-in-120 chance per step.
                frameRow = gcm.rnd.Next(0, 4);
            }

            timer++;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw text
            spriteBatch.DrawString(gcm.font, text, textPos, color);

            // Glitch effect
            SpriteEffects se = SpriteEffects.None;
            if (text == "Tavro" && gcm.eventHandler.IsSet("tavro_glitched") && timer % 240 < 120)
            {
                se = SpriteEffects.FlipHorizontally;
            }

            // Draw image
            if (image != null)
            {
                int x = 0;
                // Switches column every 12 steps: timer values 0 to 11 use x 0, and 12 to 23 use
                // size.Width.
                if (!(timer % 24 < 12)) x = size.Width;

                Rectangle frameRect = new Rectangle(x, frameRow * size.Height, size.Width, size.Height);
                spriteBatch.Draw(image, imagePos, frameRect, Color.White, 0, Vector2.Zero, 1, se, 1f);
            }
        }
    }
}
