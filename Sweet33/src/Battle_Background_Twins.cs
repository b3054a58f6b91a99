/*
 * Scrolls one texture right and keeps it dimmed to grey 50, except during short "pop" windows tied
 * to the music. While MediaPlayer's play position is within 250 ms after any entry in popTimes,
 * the texture is drawn at full white with a random pop image over it. popTimes starts empty, and
 * the pop flag and tint are recomputed at the start of every Step. Babies are not drawn here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Battle_Background_Twins : Battle_Background
    {
        String textureName;
        Texture2D[] popImages;
        int pos = 0;
        bool displayPopImage = false;

        public Battle_Background_Twins(GameContentManager newGcm, String newTextureName)
            : base(newGcm)
        {
            textureName = newTextureName;
            textures.Add(gcm.GetTexture(textureName));

            popTimes = new List<int>();

            // The skull texture is listed twice. A uniform pick therefore shows the skull about
            // two times in three and the eye one time in three.
            popImages = new Texture2D[]{
                gcm.GetTexture("Battle/skullbg"),
                gcm.GetTexture("Battle/skullbg"),
                gcm.GetTexture("Battle/eyebg"),
            };
        }

        public override void Step(GameTime gameTime)
        {
            pos += scrollSpeed;
            if (pos >= textures[0].Width)
                pos = 0;

            displayPopImage = false;
            // Set before base.Step. If cycleColor is on, ColorCycle can overwrite this tint on its
            // recompute frames.
            displayColor = new Color(50, 50, 50);
            if (IsPopTime())
            {
                displayPopImage = true;
                displayColor = Color.White;
            }

            base.Step(gameTime);
        }

        public override bool IsPopTime()
        {
            bool returnValue = false;

            foreach (int popTime in popTimes)
            {
                // The window is inclusive at both ends. An entry of 12000 pops from 12000 through
                // 12250 ms of playback. The loop does not stop early, so any single match is
                // enough.
                if ((MediaPlayer.PlayPosition.TotalMilliseconds >= popTime) && (MediaPlayer.PlayPosition.TotalMilliseconds <= popTime + 250))
                    returnValue = true;
            }

            return returnValue;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textures[0], new Vector2(pos, 0), displayColor);
            spriteBatch.Draw(textures[0], new Vector2(pos - textures[0].Width, 0), displayColor);

            if (displayPopImage)
                spriteBatch.Draw(popImages[rnd.Next(0, popImages.Count())], Vector2.Zero, Color.White);
        }
    }
}
