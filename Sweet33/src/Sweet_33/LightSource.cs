using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    /// <summary>
	/// A class for creating lighting schemes and special effects. The light is stored in a texture
	/// and drawn with a color whose alpha can oscillate over time to vary the light's intensity.
	/// </summary>
    class LightSource
    {
        #region Global Vars
        /// <summary>
        /// Required for accessing global content and methods.
        /// </summary>
        public GameContentManager gcm;

        /// <summary>
        /// The display object of this object.
        /// </summary>
        public Texture2D lightBox;

        /// <summary>
        /// The coordinates of this light. This is the respective top-left corner.
        /// </summary>
        public Vector2 coords;

        /// <summary>
        /// The display (and thereby light) color of this source. This is additive color, so black means total absence of light,
        /// while white is total presence of this light.
        /// </summary>
        public Color color = Color.White;

        /// <summary>
        /// The base color of this light if it can vary.
        /// </summary>
        public Color baseColor = Color.White;

        /// <summary>
        /// A general performance timer.
        /// </summary>
        public int timer = 0;

        /// <summary>
        /// A variable to store general intensity variation amount for wave oscillation.
        /// Setting to 0 disables variation.
        /// </summary>
        public int intensityVariation = 0;

        /// <summary>
        /// The frequency of the intensity variation. A larger number decreases frequncy.
        /// Has no effect when intensity variation is off.
        /// </summary>
        public int intensityFrequency = 1;
        #endregion

        #region Prefabs
        /// <summary>
        /// A zero frequency is ignored and the default of 1 is kept, because Step divides the timer
        /// by it and an integer division by zero would throw.
        /// </summary>
        public LightSource(GameContentManager newGcm, String assetName, Color newColor, int newIntensityFrequency, int newIntensityVariation)
        {
            gcm = newGcm;
            lightBox = gcm.GetTexture(assetName);
            if (newIntensityFrequency != 0)
                intensityFrequency = newIntensityFrequency;
            intensityVariation = newIntensityVariation;
            baseColor = newColor;
            color = newColor;
        }
        #endregion

        #region Game Methods
        public void Step(GameTime gameTime)
        {
            timer++;
            // Only a positive variation makes the light oscillate; zero or negative leaves color.A
            // as it was set. timer / intensityFrequency is an integer division, so the sine input
            // moves one radian every intensityFrequency steps. With a base alpha of 200 and a
            // variation of 80, the raw alpha spans 120 to 280, and the top is clipped to 255.
            if (intensityVariation > 0)
            {
                //Oscillate alpha to change intensity of the lighting.
                // Intensity variation is a way for this light source to vary between lighter and darker.
                float alpha = baseColor.A + (float)(Math.Sin(timer / intensityFrequency) * intensityVariation);
                // The sprite's alpha must remain between 0 and 255 at all times.
                // So this Clamp method is used to keep alpha within those bounds.
                color.A = (byte)MathHelper.Clamp(alpha, 0, 255);
            }
        }
        #endregion

        #region Display Methods
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(lightBox, coords, color);
        }

        /// <summary>
        /// Only the width and height of frameSize are used. The source cell is column frameNum, row
        /// frameRow, so 16x16 frames at row 2, frame 3 give the rectangle (48, 32, 16, 16).
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle frameSize, int frameRow, int frameNum)
        {
            spriteBatch.Draw(lightBox,
                coords,
                new Rectangle((frameSize.Width * frameNum), (frameSize.Height * frameRow), frameSize.Width, frameSize.Height),
                color);
        }
        #endregion

        #region Utility
        public void SetCoords(Vector2 newCoords)
        {
            coords = newCoords;
        }

        public void SetCenterCoords(Vector2 newCoords)
        {
            // Needs lightBox loaded. The halves use integer division, so a texture 15 pixels wide
            // is shifted left by 7.
            coords = newCoords - new Vector2(lightBox.Width / 2, lightBox.Height / 2);
        }

        public Rectangle GetBounds()
        {
            // Texture bounds always start at (0, 0), so coords are not included.
            return lightBox.Bounds;
        }
        #endregion
    }
}
