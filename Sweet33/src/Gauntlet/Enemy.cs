/*
 * Defines a base Enemy and the specific enemies built on it, some of which attack with fireballs
 * or beams. The base constructor fills in shared defaults: drop table, birth and death frame
 * lists, sounds, random starting velocity. Each subclass constructor then overwrites what differs
 * and calls Initialize last, so Initialize sees the final values. Per-frame work goes through
 * Step: shooting enemies roll their attacks first and then call base.Step, and the base Step
 * queues an optional script once health reaches zero. Animation frames are picked from the current
 * action's timer, and PerformFinalAction drops an item after the base final action.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    #region Generic Enemy Classes

    class Enemy : Entity
    {
        /// <summary>
        /// Name of a script to run once when health reaches zero; null or empty means no script.
        /// </summary>
        protected string endBehavior;

        public Enemy(GameContentManager newGcm)
            : base(newGcm)
        {
            // Default drop table used by every enemy that doesn't replace it; how the percentages
            // are rolled is up to the inherited DropItem.
            itemDrops = new ItemDrop[3];
            itemDrops[0] = new ItemDrop() { type = "Item_Dollar", percentage = 40 };
            itemDrops[1] = new ItemDrop() { type = "Item_Burger", percentage = 40 };
            itemDrops[2] = new ItemDrop() { type = "Item_Double_Burger", percentage = 13 };

            baseType = "Enemy";
            type = "enemy";

            health = 1;
            isHarmful = true;
            // Birth animation frame indices in order: seven of frame 0, seven of frame 1, then
            // four of frame 2, 18 entries in all.
            bornFrames = new int[] { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 };                       
            // Death animation frame indices, seven entries, starting and ending on frame 0.
            deathFrames = new int[7] { 0, 0, 1, 1, 1, 1, 0 };

            // Default single random-walk action; several subclasses replace this array before they
            // call Initialize.
            availableActions = new Action[]{new Action(ActionState.RandomWalking)};
            coords = Vector2.Zero;
            // No sound in the Normal slot by default, only Die and Hurt get one.
            sound[(int)SoundAction.Normal] = null;
            sound[(int)SoundAction.Die] = gcm.GetSoundEffect("Enemies/enemy_die_standard");
            sound[(int)SoundAction.Hurt] = gcm.GetSoundEffect("Enemies/enemy_hurt_standard");
            
            bornAnimation = gcm.GetTexture("Enemies/appear_sheet_standard");
            deathAnimation = gcm.GetTexture("Enemies/die_sheet_standard");
            shadowHeight = -2;            
            hasShadow = true;
            isSolid = true;
            // rnd.Next(0, 4) returns 0 to 3, so the enemy starts moving along one of the first
            // four Direction values, chosen at random.
            velocity = GetVectorFromDirection((Direction)rnd.Next(0, 4));
            damageStrength = 1;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void DrawBefore(SpriteBatch spriteBatch)
        {
            base.DrawBefore(spriteBatch);
        }

        public override void DrawAfter(SpriteBatch spriteBatch)
        {
            base.DrawAfter(spriteBatch);
            // The sight box is drawn only while the SightBoxes debug flag is on, on top of
            // whatever the base draw produced.
            if (gcm.debugState[(int)DebugState.SightBoxes])
                DrawHitBox(spriteBatch, HitBoxType.Sight);
        }

        public override void Step(GameTime gameTime)
        {
            base.Step(gameTime);
            // Runs after base.Step. Setting endBehavior to null afterwards keeps the script from
            // being queued again on every later step while health stays at zero.
            if(health == 0 && endBehavior != "" && endBehavior != null)
            {
                ActivateEndBehavior();
                endBehavior = null;
            }
        }

        public override void PerformFinalAction(GameTime gameTime)
        {
            base.PerformFinalAction(gameTime);

            // The item drop comes after the base final action, using whatever itemDrops table the
            // subclass left in place.
            DropItem();
        }

        /// <summary>
        /// Stores the script name that Step will run when health reaches zero; passing null or an
        /// empty string turns the behaviour off.
        /// </summary>
        public void AssignEndBehavior(string str)
        {
            endBehavior = str;
        }

        /// <summary>
        /// Builds a Script, loads it from the stored name and hands it to gcm to run; does nothing
        /// for a null or empty name. Calling this directly does not clear endBehavior, so Step can
        /// still queue the same script at zero health.
        /// </summary>
        public void ActivateEndBehavior()
        {
            if (endBehavior != "" && endBehavior != null)
            {
                Script newScript = new Script(gcm);
                newScript.Load(endBehavior);
                gcm.AddScript(newScript);
            }
        }

        /// <summary>
        /// Left empty and not calling base, so whatever the base version does with the action queue
        /// is skipped for enemies.
        /// </summary>
        protected override void UpdateActionQueue()
        {
        }

        protected override void UpdateAnimationFrame()
        {
            frameRow = (int)facingDirection;

            // Alternates two frames over a period of twice animationRate: with animationRate 12,
            // timer values 0 to 11 give frame 0, 12 to 23 give frame 1, and 24 starts frame 0
            // again.
            if (currentAction.GetTimer() % (animationRate * 2) < animationRate)
                frameNum = 0;
            else
                frameNum = 1;
        }

        public override void PerformAction(Action action, GameTime gameTime, Vector2 playerCoords)
        {
            base.PerformAction(action, gameTime, playerCoords);            
        }

        /// <summary>
        /// True only while the current action is Birth; Dust Monster uses it to hold its fire until
        /// it has appeared.
        /// </summary>
        public virtual bool IsBeingBorn()
        {
            if (currentAction.type == ActionState.Birth)
                return true;
            return false;
        }

        public override void Stagger(Vector2 staggerAmount)
        {
            base.Stagger(staggerAmount);
        }
    }
    #endregion

    #region Specific Enemy Classes

    class Enemy_Eggy : Enemy
    {
        public Enemy_Eggy(GameContentManager newGcm) : base(newGcm)
        {
            type = "Eggy";
            graphicSheetName = "Enemies/Eggplant/eggplant_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            // Replaces the default with a stopped action and a random-walk action, so Eggy can
            // pause as well as wander.
            availableActions = new Action[]{ new Action(ActionState.Stopped, Vector2.Zero, gcm.tileSize*2), new Action(ActionState.RandomWalking, Vector2.Zero, gcm.tileSize * 2)};
            Initialize();
        }
    }

    class Enemy_Skeleton : Enemy
    {
        public Enemy_Skeleton(GameContentManager newGcm) : base(newGcm)
        {
            type = "Skeleton";
            graphicSheetName = "Enemies/Skeleton/skeleton_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Spider : Enemy
    {
        public Enemy_Spider(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Spider";
            graphicSheetName = "Enemies/Spider/spider_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Bat : Enemy
    {
        public Enemy_Bat(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Bat";
            graphicSheetName = "Enemies/Bat/bat_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            // Bats are half a tile tall and get a positive shadowHeight of an eighth of a tile
            // instead of the base value of -2.
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize/2);
            shadowHeight = gcm.tileSize / 8;
            Initialize();
        }
    }

    class Enemy_Snail : Enemy
    {
        public Enemy_Snail(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Snail";
            graphicSheetName = "Enemies/Snail/snail_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Snake : Enemy
    {
        public Enemy_Snake(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Snake";
            graphicSheetName = "Enemies/Snake/snake_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Snowman : Enemy
    {
        public Enemy_Snowman(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Snowman";
            graphicSheetName = "Enemies/Snowman/snowman_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            availableActions = new Action[] { new Action(ActionState.Stopped, Vector2.Zero, gcm.tileSize * 2), new Action(ActionState.RandomWalking, Vector2.Zero, gcm.tileSize * 2) };
            Initialize();
        }
    }

    class Enemy_Tornado : Enemy
    {
        public Enemy_Tornado(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Tornado";
            graphicSheetName = "Enemies/Tornado/tornado_sheet";
            animationRate = 4;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            // Four fixed-direction Moving actions (right, down, left, up) plus a random walk, all
            // built with half a tile as the third argument.
            availableActions = new Action[] { new Action(ActionState.Moving, Action.Right, gcm.tileSize/2),
                                              new Action(ActionState.Moving, Action.Down, gcm.tileSize/2),
                                              new Action(ActionState.Moving,  Action.Left,gcm.tileSize/2),
                                              new Action(ActionState.Moving, Action.Up, gcm.tileSize/2),
                                              new Action(ActionState.RandomWalking, Vector2.Zero, gcm.tileSize/2)
                                            };
            Initialize();
        }
        /// <summary>
        /// Same two-frame timing as the base, but the row is always 0, so facing direction never
        /// changes the art. With animationRate 4 the frame flips every 4 ticks.
        /// </summary>
        protected override void UpdateAnimationFrame()
        {
            if (currentAction.GetTimer() % (animationRate * 2) < animationRate)
                frameNum = 0;
            else
                frameNum = 1;
            frameRow = 0;
        }

        /// <summary>
        /// Sight box grown by one tile on every side. For example, with a 16-pixel tile and a 16x16
        /// size at coords (100, 50) it gives (84, 34, 48, 48).
        /// </summary>
        public override Rectangle GetSightBox()
        {
            int rectIncreaseFactor = 1;
            Rectangle rect = new Rectangle((int)coords.X - gcm.tileSize * rectIncreaseFactor, (int)coords.Y - gcm.tileSize * rectIncreaseFactor,
                                                   size.Width + gcm.tileSize * rectIncreaseFactor * 2, size.Height + gcm.tileSize * rectIncreaseFactor * 2);
            return rect;
        }
    }

    //Bigger skull that actually shoots fire
    class Enemy_Super_Skull : Enemy
    {
        /// <summary>
        /// Slot in the sound array for the scream that plays with the ring of super fireballs.
        /// </summary>
        private const int ScreamSound = 3;

        public Enemy_Super_Skull(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Super Skull";
            graphicSheetName = "Enemies/Super_Skull/super_skull_sheet";
            health = 10;
            canStagger = false;
            animationRate = 4;
            actionLength = 12;
            actionChangeRate = 100;
            showBornAnimation = false;
            // Four tiles wide and a fixed 92 pixels tall, independent of the tile size.
            size = new Rectangle(0, 0, gcm.tileSize*4, 92);
            availableActions = new Action[] { new Action(ActionState.Stopped, Vector2.Zero, -1) };            
            // Replaces the shared drop table with a single entry at percentage 100.
            itemDrops = new ItemDrop[1];
            itemDrops[0] = new ItemDrop() { type = "Item_Health_Container", percentage = 100 };
            sound[ScreamSound] = gcm.GetSoundEffect("Enemies/Super_Skull/super_skull_scream");
            sound[(int)SoundAction.Hurt] = gcm.GetSoundEffect("Enemies/Super_Skull/super_skull_scream2");
            Initialize();
        }

        protected override void UpdateAnimationFrame()
        {
            // Advances through frames 0, 1, 2 and wraps, but only on ticks where timer % 8 is
            // under 4. With animationRate 4, ticks 0 to 3 each step the frame and ticks 4 to 7
            // hold it.
            if (currentAction.GetTimer() % (animationRate * 2) < animationRate)
                frameNum = (frameNum + 1) % 3;

            frameRow = 0;
        }

        #region Shooting
        /// <summary>
        /// Rolls up to three attacks in order, and at most one fires per step. A later roll happens
        /// only after the earlier ones fail, so the ring's real chance is about 0.96 * 0.04,
        /// roughly 3.8 percent.
        /// </summary>
        public override void Step(GameTime gameTime)
        {
            //Shoot Fireballs
            if (!IsDead() && rnd.Next(0, 100) < 4)
            {
                Rectangle startRect = gcm.player.GetBoundingBox();
                // Each offset is the difference of two values from 0 to 69, so the target lands
                // within 69 pixels of the player's box on each axis, most often near the centre.
                startRect.Offset(rnd.Next(0, 70) - rnd.Next(0, 70), rnd.Next(0,70) - rnd.Next(0, 70));
                ShootFireballAt("Fireball", startRect, 2);
            }
            else if (!IsDead() && rnd.Next(0, 100) < 4)
            {
                // Second attack: a ring of 12 fireballs, one every 30 degrees, each faster than
                // the last.
                float stepMultiplier = 1.0f;

                for (int i = 0; i < 360; i+=30)
                {
                    double newAngle = DegreesToRadians(i);
                    // Sine is negated because screen Y grows downward, so 90 degrees aims up the
                    // screen.
                    Vector2 newVelocity = new Vector2((float)Math.Cos(newAngle), -(float)Math.Sin(newAngle));
                    Fireball proj = new Fireball(gcm, Vector2.Zero, newVelocity * stepMultiplier);                   
                    proj.coords = GetFiringStartCoords(proj.GetSize());
                    gcm.room.weapons.Add(proj);
  
                    // Speed multipliers run 1.0, 1.15, 1.3 and so on up to 2.65 for the twelfth
                    // fireball, which spreads the ring into a spiral.
                    stepMultiplier += 0.15f;
                }
            }
            else if (!IsDead() && rnd.Next(0, 200) == 0)
            {
                // Third attack, 1 chance in 200 after the other two fail: 24 super fireballs, one
                // every 15 degrees, all at a fixed multiplier of 2.0.
                float stepMultiplier = 2.0f;

                for (int i = 0; i < 360; i += 15)
                {
                    double newAngle = DegreesToRadians(i);
                    Vector2 newVelocity = new Vector2((float)Math.Cos(newAngle), -(float)Math.Sin(newAngle));
                    Super_Fireball proj = new Super_Fireball(gcm, Vector2.Zero, newVelocity * stepMultiplier);
                    proj.coords = GetFiringStartCoords(proj.GetSize());
                    gcm.room.weapons.Add(proj);
                    // Played inside the loop, so the scream starts once for each of the 24
                    // projectiles.
                    sound[ScreamSound].Play(1.0f, 0.0f, 0.0f);
                }
            }
            // Attacks are spawned before base.Step, so they use the skull's position from before
            // this step's update.
            base.Step(gameTime);
        }
        #endregion
    }

    class Enemy_Mouse : Enemy
    {
        public Enemy_Mouse(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Mouse";
            graphicSheetName = "Enemies/Mouse/mouse_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Eye_Ghost : Enemy
    {
        public Enemy_Eye_Ghost(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Eye Ghost";
            graphicSheetName = "Enemies/Eye_Ghost/eye_ghost_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            isChasing = true;
            // Starts with isChasing set, and mixes a one-tile random walk with a two-tile Chasing
            // action.
            availableActions = new Action[] { new Action(ActionState.RandomWalking, Vector2.Zero, gcm.tileSize), new Action(ActionState.Chasing, Vector2.Zero, gcm.tileSize * 2) };
            Initialize();
        }
    }

    class Enemy_Shade : Enemy
    {
        public Enemy_Shade(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Shade";
            graphicSheetName = "Enemies/Shade/shade_sheet";
            animationRate = 12;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            Initialize();
        }
    }

    class Enemy_Alien_Pod : Enemy
    {
        public Enemy_Alien_Pod(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Alien Pod";
            graphicSheetName = "Enemies/Alien_Pod/alien_pod_sheet";
            animationRate = 16;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            // Only a single stopped action, so the pod never switches to movement.
            availableActions = new Action[] { new Action(ActionState.Stopped, Vector2.Zero, -1) };
            Initialize();
        }
    }

    //Boss of the basement that spits red fireballs
    class Enemy_Dust_Monster : Enemy
    {
        public Enemy_Dust_Monster(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Dust Monster";
            graphicSheetName = "Enemies/Dust_Monster/dust_monster_sheet";
            health = 8;
            canStagger = false;
            animationRate = 8;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize * 2);
            Initialize();
        }

        public override void Step(GameTime gameTime)
        {
            // A 2 percent chance per step, only while alive and not in its Birth action, to fire a
            // red fireball straight at the player's bounding box.
            if (!IsDead() && !IsBeingBorn() && rnd.Next(0, 100) < 2)
                ShootFireballAt("Red_Fireball", gcm.player.GetBoundingBox(), 2);
            base.Step(gameTime);
        }
    }

    //Boss that sweeps the room with beams
    class Enemy_Blob : Enemy
    {
        public Enemy_Blob(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Blob";
            graphicSheetName = "Enemies/Blob/blob_sheet";
            health = 10;
            canStagger = false;
            animationRate = 8;
            actionLength = 12;
            actionChangeRate = 100;
            size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize * 2);
            availableActions = new Action[] { new Action(ActionState.Stopped, Vector2.Zero, -1) };
            Initialize();
        }

        public override void Step(GameTime gameTime)
        {
            // Fires once every 240 steps, on timer values 120, 360, 600 and so on.
            if (!IsDead() && timer % 240 == 120)
            {
                Vector2 toPlayer = gcm.player.GetCenterCoords() - GetCenterCoords();
                // Atan2 gives the direction to the player in radians, which is converted to
                // degrees because Weapon_Beam takes its angle in degrees.
                float angle = MathHelper.ToDegrees((float)Math.Atan2(toPlayer.Y, toPlayer.X));
                // Starts 30 degrees before the player's direction and turns 1 degree per step for
                // 60 steps. The beam sweeps about 60 degrees, centred on where the player stood
                // when it fired.
                gcm.room.weapons.Add(new Weapon_Beam(gcm, GetCenterCoords(), angle - 30, 1, 60));
            }
            base.Step(gameTime);
        }
    }

    #endregion
}
