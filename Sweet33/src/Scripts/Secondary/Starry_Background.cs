/*
 * Draws a field of stars that streams across the room in a slowly wandering direction. The
 * constructor scatters 200 stars over the room. Each Step moves every star along the shared flow
 * vector and replaces finished stars with new ones spawned just outside the room on the upstream
 * side. It also eases the flow's angle and speed toward randomly chosen targets. Draw paints the
 * base background first and then each star from the crystal sheet at its own depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Starry_Background : Background
    {
        // Variables //
        private Texture2D starImage;
        private List<Star> stars;
        private Vector2 center;
        /// <summary>
        /// Unit vector of the current drift, rebuilt from currentAngle each Step; the initial (0,
        /// -1) points up and applies only until the first Step replaces it with the direction for
        /// angle 0, which points right.
        /// </summary>
        private Vector2 flowDirection;
        private Random rnd;
        /// <summary>
        /// Angles are in degrees, counterclockwise from rightward as seen on screen; speeds scale
        /// the flow vector passed to Star.Move.
        /// </summary>
        private float currentAngle = 0f;
        private float targetAngle = 0f;
        private float targetSpeed = 1f;
        private float currentSpeed = 1f;

        // Constructor //
        public Starry_Background(GameContentManager newGcm, string newAssetName)
            : base(newGcm, newAssetName)
        {
            isStatic = true; // Move with respect to screen itself instead of in-game;
            center.X = image.Width / 2;
            center.Y = image.Height / 2;
            stars = new List<Star>();
            rnd = new Random();
            starImage = gcm.GetTexture("Layout/Backgrounds/crystal_tile_sheet");
            flowDirection = new Vector2(0, -1);
            // Initial stars are spread over the whole area, including its margin, so the screen
            // starts full.
            AddStars(200, false);
        }

        // Incoming functions //
        protected void AddStars(int amount, bool startOffScreen)
        {
            Star temp;
            for (int i = 0; i < amount; i++)
            {
                if (startOffScreen) temp = new Star(gcm, GetOffScreenCoordinates());
                else temp = new Star(gcm, GetFullScreenCoordinates());
                stars.Add(temp);
            }
        }

        protected Vector2 GetFullScreenCoordinates() // Includes offscreen
        {
            Rectangle boundaries = new Rectangle(0, 0, gcm.tileSize * gcm.roomTileSize.Width, gcm.tileSize * gcm.roomTileSize.Height);
            // Inflating by 8 on each side lets stars start up to 8 pixels outside; for a 320x240
            // room, x is drawn from -8 up to 327.
            boundaries.Inflate(8, 8);
            int x = rnd.Next(boundaries.X, boundaries.Right);
            int y = rnd.Next(boundaries.Y, boundaries.Bottom);
            return new Vector2(x, y);
        }

        protected Vector2 GetOffScreenCoordinates() // Only offscreen (approximately)
        {
            List<Rectangle> options = new List<Rectangle>();
            Rectangle boundaries = new Rectangle(0, 0, gcm.tileSize * gcm.roomTileSize.Width, gcm.tileSize * gcm.roomTileSize.Height);
            // Strips hug the room's edges: the left and top strips are 64 pixels deep, the right
            // and bottom 32, and none covers the corners.
            Rectangle leftSide = new Rectangle(0 - 64, 0, 64, gcm.roomTileSize.Height * gcm.tileSize);
            Rectangle rightSide = new Rectangle(gcm.roomTileSize.Width * gcm.tileSize, 0, 32, gcm.roomTileSize.Height * gcm.tileSize);
            Rectangle topSide = new Rectangle(0, 0 - 64, gcm.roomTileSize.Width * gcm.tileSize, 64);
            Rectangle bottomSide = new Rectangle(0, gcm.roomTileSize.Height * gcm.tileSize, gcm.roomTileSize.Width * gcm.tileSize, 32);
            // New stars are placed on the side the flow comes from, so they drift into view.
            if (flowDirection.X < 0) options.Add(rightSide); // If heading left, this must be filled
            else if (flowDirection.X > 0) options.Add(leftSide); // If heading right, this must be filled
            if (flowDirection.Y < 0)
            {
                options.Add(bottomSide); // If heading up, this must be filled
                // With a diagonal flow such as (-0.7, -0.7), the list is right, bottom, bottom, so
                // the bottom strip is picked two times in three.
                options.Add(bottomSide); // Twice for extra chance
            }
            else if (flowDirection.Y > 0)
            {
                options.Add(topSide); // If heading down, this must be filled
                options.Add(topSide); // Twice for extra chance
            }
            // Reached only when both flow components are exactly zero; otherwise at least one
            // strip was added above.
            if (options.Count == 0) // If nothing's been chosen, throw everything in
            {
                options.Add(rightSide);
                options.Add(leftSide);
                options.Add(bottomSide);
                options.Add(topSide);
            }
            Rectangle area = options[rnd.Next(0, options.Count)];
            int x = rnd.Next(area.X, area.X + area.Width);
            int y = rnd.Next(area.Y, area.Y + area.Height);
            return new Vector2(x, y);
        }

        public override void Step()
        {
            // Removal is deferred to a second pass because removing from the list inside the
            // foreach would throw.
            List<Star> starsToRemove = new List<Star>();
            foreach (Star star in stars)
            {
                star.Move(flowDirection * currentSpeed);
                if (star.IsFinished()) starsToRemove.Add(star);
            }
            if (starsToRemove.Count > 0)
            {
                foreach (Star star in starsToRemove)
                {
                    stars.Remove(star);
                }
                // Each finished star is replaced, keeping the total at the initial 200.
                AddStars(starsToRemove.Count, true);
            }
            // Roughly once per 400 steps, a new heading from 0 to 359 degrees is picked.
            if (rnd.Next(0, 400) == 0)
            {
                GetNewTargetAngle();
            }
            if (rnd.Next(0, 200) == 0)
            {
                // Next(2, 7) yields 2 to 6, so the target is 1, 1.5, 2, 2.5 or 3.
                targetSpeed = rnd.Next(2, 4 + 3) / 2f; // Total from 1-3
            }
            // Each step closes 1% of the angle gap and 3% of the speed gap; the angle difference
            // is not wrapped, so moving from 350 to 10 turns back through 180 rather than across
            // 0.
            currentAngle += (targetAngle - currentAngle) * 0.01f;
            currentSpeed += (targetSpeed - currentSpeed) * 0.03f;
            ChangeFlowAngle(currentAngle);
            base.Step();
        }

        /// <summary>
        /// Sets every star's countdown to 100; since Move resets it to 20 on any onscreen step,
        /// this mainly extends the life of stars already outside.
        /// </summary>
        protected void RefreshStarLifespans()
        {
            foreach (Star star in stars)
            {
                star.RefreshDeathTimers();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            foreach (Star star in stars)
            {
                // Origin zero and scale 1 place each frame's top-left corner at the star's
                // coordinates; the star's layer sets its depth.
                spriteBatch.Draw(starImage, star.coords, star.GetFrameRectangle(), star.color, 0f, Vector2.Zero, 1f, SpriteEffects.None, star.layer);
            }
        }

        protected void GetNewTargetAngle()
        {
            targetAngle = rnd.Next(0, 360);
        }

        protected void ChangeFlowAngle(float degrees)
        {
            double radians = DegreesToRadians(degrees);
            // Y is negated because screen Y grows downward, so 90 degrees points up: (cos 90, -sin
            // 90) is about (0, -1).
            flowDirection = new Vector2((float)Math.Cos(radians), -(float)Math.Sin(radians));
        }

        protected double DegreesToRadians(double angle)
        {
            // For example, 180 degrees gives pi.
            return Math.PI * angle / 180.0;
        }
    }
}
