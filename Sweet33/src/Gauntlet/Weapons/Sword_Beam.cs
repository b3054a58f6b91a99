/*
 * A beam weapon that hurts only the player and rotates by angleChange degrees each step. Collision
 * uses a rotated rectangle through IsTouchedBy instead of an axis-aligned hit box, and drawing
 * rotates the sprite about the same origin. The first step adds a screen flash lasting the beam's
 * lifetime, and the beam sound repeats every 4 steps.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Weapon_Beam : Weapon
    {
        protected Vector2 origin;
        private RotatedRectangleCollisions.RotatedRectangle rotatedBeamRect;
        private Rectangle beamRect;
        protected float angle = 0.0f;
        protected float angleChange = 0.0f;

        protected bool hasTouched = false;

        public Weapon_Beam(GameContentManager newGcm, Vector2 newCoords,
            float newAngle, float newAngleChange, int newLifeTime)
            : base(newGcm, newCoords, Vector2.Zero)
        {
            sprite = gcm.GetTexture("Weapons/Beam/beam_sheet");
            lifeTime = newLifeTime;
            size = new Rectangle(0, 0, 400, gcm.tileSize*2);
            sound[(int)SoundAction.FireBeam] = gcm.GetSoundEffect("Weapons/Beam/beam_sound");
            animationRate = 4;
            canAffectPlayer = true;
            canAffectEnemies = false;
            type = "Beam";
            angle = newAngle;
            angleChange = newAngleChange;
            // The pivot sits half a tile behind the sprite's left edge and halfway down, so the
            // 400-pixel beam begins half a tile out from the firing point and turns around it.
            origin = new Vector2(-gcm.tileSize/2, size.Height / 2);
            beamRect = new Rectangle((int)(newCoords.X - origin.X), (int)(newCoords.Y - origin.Y), size.Width, size.Height);
            // The rotated rectangle keeps this starting position; Step only updates its rotation
            // afterwards, so the collision area pivots but does not move.
            rotatedBeamRect = new RotatedRectangleCollisions.RotatedRectangle(beamRect, (float)DegreesToRadians(angle), origin);
            lightSource = new LightSource(gcm, "Weapons/Beam/beam_sheet", new Color(255, 255, 255, 127), 3, 127);
            displayColor = Color.Blue;
            
        }

        public override void SetLayerDepth()
        {
            layerDepth = .01f;
        }

        /// <summary>
        /// Touch tests go through the rotated rectangle, so a hit follows the beam's current angle.
        /// </summary>
        public override bool IsTouchedBy(Rectangle r)
        {
            return rotatedBeamRect.Intersects(r);
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            base.PerformTouchedAction(intersection);
        }

        /// <summary>
        /// A 1x1 box far off-screen, so any axis-aligned hit box test misses and only IsTouchedBy
        /// decides hits.
        /// </summary>
        public override Rectangle GetHitBox()
        {
            return new Rectangle(-1000, -1000, 1, 1);          
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            SetLayerDepth();
            DrawBefore(spriteBatch);
            if (!IsLifeTimeExpired())
            {                
                float correctedAngle = (float)DegreesToRadians(angle);
                // Rounded to whole pixels before drawing, so the rotated sprite doesn't sample
                // between pixels.
                Vector2 drawCoords = new Vector2((int)Math.Round(coords.X), (int)Math.Round(coords.Y));
                spriteBatch.Draw(sprite, drawCoords, new Rectangle(frameNum * size.Width, frameRow * size.Height, size.Width, size.Height), displayColor,
                    correctedAngle, origin, 1.0f, SpriteEffects.None, layerDepth);
            }
            DrawAfter(spriteBatch);
        }

        protected override void UpdateAnimationFrame()
        {
            frameRow = 0;
            frameNum = 0;
            // Colour alternates every 3 steps between light blue and full blue, giving a flicker.
            if (timer % 6 < 3)
                displayColor = new Color(130, 130, 255);
            else
                displayColor = new Color(0, 0, 255);
        }

        public override void Step(GameTime gameTime)
        {
            if (timer == 0)
            {
                // Added only on the first step, and it lasts as long as the beam does.
                Effect_Screen_Flash eff = new Effect_Screen_Flash(gcm, lifeTime, 4, 1.5f, 1.5f, 2.5f);
                gcm.renderEffects.Add(eff);
            }
            if (timer % 4 == 0)
                sound[(int)SoundAction.FireBeam].Play(1.0f, 0.0f, 0.0f);
            
            // The angle stays in degrees and is converted to radians only for the rectangle and
            // for drawing. It is updated before base.Step, so this step's collision uses the new
            // angle.
            angle = angle + angleChange;
            rotatedBeamRect.Rotation = (float)DegreesToRadians(angle);
            base.Step(gameTime);
        }


    }
}
