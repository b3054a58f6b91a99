/*
 * Defines projectile and melee weapons as Weapon subclasses whose constructors set sprite,
 * lifetime, size, sound and which side they can hurt. Each constructor plays its sound
 * immediately, so creating the object is enough to be heard. The fireball types hurt only the
 * player and end on touch by setting lifeTime to 0. SwordWave hurts only enemies and likewise ends
 * on touch. The plunger and its sword variant hurt enemies, last 10 steps and are moved each step
 * to sit in front of the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Fireball : Weapon
    {
        public Fireball(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Fireball/fireball_sheet");
            lifeTime = 200;
            // Half a tile square, so its size follows gcm.tileSize, unlike the fixed-size
            // projectiles below.
            size = new Rectangle(0, 0, gcm.tileSize/2, gcm.tileSize / 2);
            gcm.GetSoundEffect("Weapons/Fireball/fireball_sound").Play(1.0f, 0.0f, 0.0f);
            animationRate = 4;
            canAffectPlayer = true;
            canAffectEnemies = false;
            type = "Fireball";
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", new Color(255, 255, 255, 127), 3, 127);
        }

        public override void SetLayerDepth()
        {
            layerDepth = .01f;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Setting lifeTime to 0 before the base action ends the fireball on its first hit.
            lifeTime = 0;
            base.PerformTouchedAction(intersection);
        }
    }

    class Super_Fireball : Weapon
    {
        public Super_Fireball(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Super_Fireball/super_fireball_sheet");
            lifeTime = 200;
            size = new Rectangle(0, 0, 32, 32);
            gcm.GetSoundEffect("Weapons/Fireball/fireball_sound").Play(1.0f, 0.0f, 0.0f);
            animationRate = 4;
            canAffectPlayer = true;
            canAffectEnemies = false;
            type = "Fireball";
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", new Color(255, 255, 255, 127), 3, 127);
        }

        public override void SetLayerDepth()
        {
            layerDepth = .01f;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            lifeTime = 0;
            base.PerformTouchedAction(intersection);
        }
    }

    class Red_Fireball : Weapon
    {
        public Red_Fireball(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Red_Fireball/red_fireball_sheet");
            lifeTime = 200;
            size = new Rectangle(0, 0, 16, 16);
            gcm.GetSoundEffect("Weapons/Fireball/fireball_sound").Play(1.0f, 0.0f, 0.0f);
            animationRate = 4;
            canAffectPlayer = true;
            canAffectEnemies = false;
            type = "Fireball";
            lightSource = new LightSource(gcm, "Layout/Lights/small_light_source", new Color(255, 255, 255, 127), 3, 127);
            frameNum = 0;
        }

        public override void SetLayerDepth()
        {
            layerDepth = .01f;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            lifeTime = 0;
            base.PerformTouchedAction(intersection);
        }

        public override Rectangle GetHitBox()
        {
            // Inflate(-3, -3) shrinks each side by 3, so the 16x16 box becomes a 10x10 hit area
            // and grazing contact doesn't count.
            Rectangle rect = base.GetHitBox();
            rect.Inflate(-3, -3);
            return rect;
        }
    }

    class SwordWave : Weapon
    {
        public SwordWave(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Plunger/plungerwave_sheet");
            lifeTime = 200;
            size = new Rectangle(0, 0, 16, 16);
            gcm.GetSoundEffect("Weapons/Fireball/fireball_sound").Play(1.0f, 0.0f, 0.0f);
            animationRate = 4;
            canAffectPlayer = false;
            canAffectEnemies = true;
            type = "swordwave";
        }

        protected override void UpdateAnimationFrame()
        {
            // Alternates two frames every two ticks: timer % 4 gives 0, 1, 2, 3, which maps to
            // frames 0, 0, 1, 1.
            frameNum = (timer % 4) / 2;
            frameRow = (int)facingDirection;
        }

        public override void SetLayerDepth()
        {
            layerDepth = .01f;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            lifeTime = 0;
            base.PerformTouchedAction(intersection);
        }
    }

    class Weapon_Plunger : Weapon
    {
        public Weapon_Plunger(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Plunger/plunger_sheet");
            // Only 10 steps long; IsBusy below stays true for that time.
            lifeTime = 10;
            size = new Rectangle(0, 0, 16, 16);
            gcm.GetSoundEffect("Weapons/Plunger/plunger_slash").Play(1.0f, 0.0f, 0.0f);
            animationRate = 4;
            canAffectPlayer = false;
            canAffectEnemies = true;
            type = "plunger";
        }

        public override void Step(GameTime gameTime)
        {
            base.Step(gameTime);

            //START Update coordinates
            Vector2 adjustmentAmount = Vector2.Zero;
            // Places the weapon three quarters of a tile from the player in the direction they
            // face, with a small sideways nudge. For any other direction the offset stays zero and
            // the weapon sits on the player's coordinates.
            switch (gcm.player.facingDirection)
            {
                case Direction.Down: adjustmentAmount = new Vector2(2, gcm.tileSize*0.75f); break;
                case Direction.Up: adjustmentAmount = new Vector2(-1, -gcm.tileSize * 0.75f);  break;
                case Direction.Left: adjustmentAmount = new Vector2(-gcm.tileSize * 0.75f,2); break;
                case Direction.Right: adjustmentAmount = new Vector2(gcm.tileSize * 0.75f, 2); break;
            }
            // Set after base.Step, so whatever position the base update produced is replaced and
            // the weapon stays fixed to the player.
            coords = gcm.player.coords + adjustmentAmount;
            //END   Update coordinates
        }

        protected override void UpdateAnimationFrame()
        {
            frameRow = (int)facingDirection;
            frameNum = 0;
        }

        /// <summary>
        /// Unlike the projectiles, this doesn't zero lifeTime, so one swing can go on touching
        /// things until its 10 steps run out.
        /// </summary>
        public override void PerformTouchedAction(Vector2 intersection)
        {
            base.PerformTouchedAction(intersection);
        }

        public override void SetLayerDepth()
        {
            layerDepth = .0001f;
        }

        /// <summary>
        /// True while timer is under lifeTime, for example during the first 10 steps of a swing.
        /// </summary>
        public override bool IsBusy()
        {
            if (timer < lifeTime)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Same placement, lifetime and behaviour as the plunger; only the sprite and type string
    /// differ.
    /// </summary>
    class Weapon_Sword : Weapon_Plunger
    {
        public Weapon_Sword(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity)
            : base(newGcm, newCoords, newVelocity)
        {
            sprite = gcm.GetTexture("Weapons/Sword/sword_sheet");
            type = "sword";
        }
    }
}
