using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    /// <summary>
    /// A non-interactive, momentary display bar which appears at the bottom of the screen
    /// when an achievement is unlocked, and then disappears.
    /// </summary>
    class AchievementNotice : GameObject
    {
        public string name;
        protected Vector2 startCoords;
        private RenderTarget2D image;
        private SpriteBatch spriteBatch;
        protected int delay = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newGcm">GameContentManager object</param>
        /// <param name="achName">Name of achievement</param>
        /// <param name="newDelay">Time to delay before the notice appears</param>
        public AchievementNotice(GameContentManager newGcm, string achName, int newDelay)
            : base(newGcm)
        {
            name = achName;
            sound[1] = gcm.GetSoundEffect("Achievements/achievement_sound");
            spriteBatch = new SpriteBatch(gcm.graphics.GraphicsDevice);
            // The notice is drawn once into this 512x256 target. The target is disposed in
            // PerformFinalAction.
            image = new RenderTarget2D(gcm.graphics.GraphicsDevice, 512, 256);
            gcm.graphics.GraphicsDevice.SetRenderTarget(image);
            gcm.graphics.GraphicsDevice.Clear(Color.Transparent);
            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            spriteBatch.Draw(gcm.GetTexture("Achievements/achievementbox"), Vector2.Zero, Color.White);
            string text = "Achievement Unlocked!";
            Vector2 textSize = gcm.font.MeasureString(text);
            Vector2 textCoords = new Vector2(gcm.miniScreenSize.Width / 2 - textSize.X / 2, gcm.font.LineSpacing);
            // One-pixel drop shadow, drawn first so the coloured text lies over it.
            spriteBatch.DrawString(gcm.font, text, textCoords + new Vector2(1, 1), Color.Black);
            spriteBatch.DrawString(gcm.font, text, textCoords, Color.Gold);
            
            textSize = gcm.font.MeasureString(achName);
            textCoords = new Vector2(gcm.miniScreenSize.Width / 2 - textSize.X / 2, gcm.font.LineSpacing * 2);
            spriteBatch.DrawString(gcm.font, achName, textCoords + new Vector2(1, 1), Color.Black);
            spriteBatch.DrawString(gcm.font, achName, textCoords, Color.White);
            spriteBatch.End();
            // This SpriteBatch only serves the one-time drawing above.
            spriteBatch.Dispose();
            // Starts fully off the right edge: for a 320 wide screen, x = 320 + 512 = 832. Y
            // places the box's bottom on the screen's bottom.
            startCoords = new Vector2(gcm.miniScreenSize.Width + image.Width, gcm.miniScreenSize.Height - gcm.GetTexture("Achievements/achievementbox").Height);
            
            coords = startCoords;
            
            // Slides in to the left edge on the same row.
            targetCoords = new Vector2(0, coords.Y);
            size = new Rectangle(0, 0, 0, 0);
            lifeTime = 290;
            type = "achievement";
            delay = newDelay;
        }

        /// <summary>
        /// Step function
        /// </summary>
        /// <param name="gameTime">XNA gameTime object</param>
        public override void Step(GameTime gameTime)
        {
            // While delaying, timer does not advance, so the sound and the slide wait too.
            if (delay > 0)
                delay--;
            else
            {
                // The sound plays once, on the first step after the delay.
                if (timer == 0)
                    sound[1].Play(1f, 0f, 0f);
                // Timeline in steps: 0–149 eases in at 20% of the remaining gap per step, 150–200
                // holds still, after 200 eases back out toward startCoords, and at 290 the notice
                // finishes.
                if (timer < 150)
                    coords += (targetCoords - coords) * 0.2f;
                else if (timer > 200)
                {
                    targetCoords.Y = gcm.miniScreenSize.Height;
                    coords += (startCoords - coords) * 0.2f;
                }
                timer++;
            }
        }

        /// <summary>
        /// Draw function
        /// </summary>
        /// <param name="spriteBatch">XNA spriteBatch object</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, coords, Color.White);
        }

        /// <summary>
        /// Releases the notice's image once it is removed
        /// </summary>
        /// <param name="gameTime">XNA gameTime object</param>
        public override void PerformFinalAction(GameTime gameTime)
        {
            // The image is gone after this, so the notice must not be drawn again. Game1 removes
            // it right after this call.
            image.Dispose();
        }

        /// <summary>
        /// Returns true if timer is at the end
        /// </summary>
        /// <returns>True if timer is at the end</returns>
        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }
}
