/*
 * Holds a room backdrop texture, fetched through the content manager, and draws it at layer depth
 * 0.9999, near the top of the 0 to 1 depth range. The base class draws it unmoved at its coords.
 * One subclass slides it sideways and wraps it. Another spins and scales it about its own center
 * at the middle of the room. Step must be called once a frame for any of this motion to advance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Background
    {
        protected GameContentManager gcm;

        protected string assetName;

        protected Texture2D image;

        protected Vector2 coords;
        protected int timer = 0;

        public bool isStatic = false;

        public Background(GameContentManager newGcm, string newAssetName)
        {
            gcm = newGcm;

            assetName = newAssetName;
            coords = Vector2.Zero;

            // A null or empty name falls back to the blank system texture, so LoadAsset always has
            // a name to request.
            if (assetName == "" || assetName == null)
                assetName = "System/blank";

            LoadAsset();
        }

        public virtual void LoadAsset()
        {
            image = gcm.GetTexture(assetName);
        }

        public virtual void Step()
        {
            timer++;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, coords, null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.None, 0.9999f);
        }
    }

    class Scrolling_Background : Background
    {
        public Scrolling_Background(GameContentManager newGcm, string newAssetName)
            : base(newGcm, newAssetName)
        {
        }

        /// <summary>
        /// This replaces the base step, so timer does not advance here. X wraps to 0 once the
        /// visible window would run past the image. With a 640-wide image and a 320-wide mini
        /// screen, X climbs 0, 2, …, 320, and at 322 it resets.
        /// </summary>
        public override void Step()
        {
            coords.X += 2;

            if (coords.X + gcm.miniScreenSize.Width > image.Width)
            {
                coords.X = 0;
            }
        }
    }

    class Zooming_Background : Background
    {
        Vector2 center;
        float scale = 1.0f;

        public Zooming_Background(GameContentManager newGcm, string newAssetName)
            : base(newGcm, newAssetName)
        {
            center.X = image.Width / 2;
            center.Y = image.Height / 2;
        }

        public override void Step()
        {
            // Scale swings between 0.5 and 2.5, taking about 628 steps per cycle. At timer 0 it is
            // 2.5, and the rotation Draw passes (scale / 2.5 * 4 radians) is then 4.
            scale = 1.5f + (float)Math.Cos((timer) * 0.01);

            base.Step();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, new Vector2((gcm.roomTileSize.Width * gcm.tileSize / 2), (gcm.roomTileSize.Height * gcm.tileSize / 2)), null, Color.White, scale / 2.5f * 4f, center, scale, SpriteEffects.None, 0.9999f);
        }
    }
}
