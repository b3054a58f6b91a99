/*
 * Entity runs a game object from a queue of Action objects and handles its movement, collision,
 * damage and drawing. LoadBehavior fills the queue with an optional one-time birth action followed
 * by each entry of availableActions. Step takes the next action whenever the current one finishes,
 * and reloads the queue once it runs dry. PerformAction turns the current action's type into
 * velocity and movement, and every move passes through Move, which trims the step against room
 * boundaries and then against solid objects. TakeDamage swaps the queue for a Finishing action;
 * its timer drives the death animation and IsTerminated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CustomDataTypes;

namespace Sweet33
{
    class Entity : GameObject
    {
        #region ATTRIBUTES
            /// <summary>
            /// Static, so every entity draws from one shared generator; it is used both for the
            /// "walking" pause length and for item drop rolls.
            /// </summary>
            protected static Random rnd = new Random();

            /// <summary>
            /// Counts down the knock-back ticks started by Stagger; while it is above zero, Step
            /// moves the entity toward targetCoords.
            /// </summary>
            protected int staggerTimer = 0;
            protected bool canStagger = true;
            protected bool canBeTouched = true;
            protected int deathLength = 10;
            protected int lifeTimer = 0;
            /// <summary>
            /// Set to 20 on a non-fatal hit and lowered by one in each Step; Draw tints the sprite
            /// red while it is above 14.
            /// </summary>
            protected int hitTimer = 0;
            /// <summary>
            /// Set to 20 together with hitTimer; while it is above zero, TakeDamage ignores further
            /// hits.
            /// </summary>
            protected int invincibilityTimer = 0;

            protected Texture2D bornAnimation;
            protected Rectangle bornSize;
            /// <summary>
            /// Frame indices into the birth strip, one per tick of the birth action; the default
            /// single entry shows column 0.
            /// </summary>
            protected int[] bornFrames = new int[1];
            protected Texture2D deathAnimation;
            protected Rectangle deathSize;
            /// <summary>
            /// Frame indices into the death strip; its length is also the length of the Finishing
            /// action and the tick count IsTerminated waits for.
            /// </summary>
            protected int[] deathFrames = new int[1];

            public bool isPrimed = false;

            /// <summary>
            /// Together with hasBeenBorn, this makes the birth action queue only on the first
            /// LoadBehavior call, not on each reload.
            /// </summary>
            protected bool showBornAnimation = true;
            protected bool hasBeenBorn = false;

            public Texture2D shadowAnimation;
            public Rectangle shadowSize;
            public bool hasShadow = false;
            /// <summary>
            /// Vertical offset of the shadow below the sprite's bottom edge; it also lowers the
            /// shadow's layer depth by a hundredth per unit.
            /// </summary>
            public int shadowHeight = 0;
            public int shadowOffset = 0;

            /// <summary>
            /// Holds the actions still to run; currentAction is taken from its head, and Step
            /// reloads it through LoadBehavior once it is empty.
            /// </summary>
            protected Queue<Action> actionQueue;
            protected Action currentAction;
            protected int actionLength = 16;
            protected int actionChangeRate = 25;

            public int animationRate = 8;

            /// <summary>
            /// The behaviour template that LoadBehavior copies into the queue each cycle; these
            /// same instances are queued again every cycle rather than cloned.
            /// </summary>
            public Action[] availableActions = new Action[1]{new Action(ActionState.Stopped,Vector2.Zero,-1,null)};
            
            /// <summary>
            /// Set when PerformAction_OnSight replaces the queue and cleared only when Step reloads
            /// behaviour, so that override fires at most once per cycle.
            /// </summary>
            protected bool actionOverrideTriggered = false;

            /// <summary>
            /// Checked in array order by DropItem; null or empty means nothing drops.
            /// </summary>
            protected ItemDrop[] itemDrops; // itemdrop group/chance/table

        #endregion

        #region CONSTRUCTORS
            public Entity(GameContentManager newGcm)
            :base(newGcm)
            {
                // The queue is created here because LoadBehavior, reached through Initialize,
                // clears it and would fail on a null queue.
                actionQueue = new Queue<Action>();
            }
            public Entity(GameContentManager newGcm, Vector2 newCoords)
            :this(newGcm)
            {
                coords = newCoords;
            }
        #endregion

        #region METHODS
            public override void Initialize()
            {
                // The shadow sheet is cut into 16x4 frames; DrawBefore picks column 0 or 1. Birth
                // and death frames default to 16x16, and subclasses may change them before
                // drawing.
                baseType = "Entity";
                shadowAnimation = gcm.GetTexture("Enemies/shadow_little");
                shadowSize = new Rectangle(0, 0, 16, 4);

                bornSize = new Rectangle(0, 0, 16, 16);
                deathSize = new Rectangle(0, 0, 16, 16);

                base.Initialize();
                LoadBehavior();
            }
            public virtual void LoadBehavior() // allows an entity to be reset
            {
                // Clearing first makes LoadBehavior a full reset: anything left from an earlier
                // cycle or an override is dropped.
                actionQueue.Clear();

                if (showBornAnimation && !hasBeenBorn)
                {
                    // The birth action lasts one tick per entry in bornFrames, and
                    // DrawBirthSequence uses its timer as the index into that array.
                    actionQueue.Enqueue(new Action(ActionState.Birth, Vector2.Zero, bornFrames.Count(),null));
                    hasBeenBorn = true;
                }

                for (int i = 0; i < availableActions.Count(); i++) 
                {
                    // Because the same instances are queued again on each cycle, each one's timer
                    // has to be reset, or an action would keep the state it had at the end of the
                    // previous cycle.
                    availableActions[i].ResetTimer();

                    if (availableActions[i].type == ActionState.RandomWalking) 
                    {
                        availableActions[i].SetRandomVector();
                    }

                    // Only actions created with the RandomTimeLength marker get a new random
                    // duration on each cycle; fixed lengths, such as the pause set by
                    // AssignActionFromString, stay the same.
                    if (availableActions[i].GetLength() == Action.RandomTimeLength) 
                    {
                        availableActions[i].SetRandomTimeLength();
                    }

                    actionQueue.Enqueue(availableActions[i]);
                }

                // Peek, not Dequeue: the head stays in the queue, so the first Dequeue in Step
                // returns this same action once it has finished.
                if (actionQueue.Count > 0) currentAction = actionQueue.Peek();
            }
            public override void Draw(SpriteBatch spriteBatch)
            {
                SetLayerDepth();

                DrawBefore(spriteBatch);

                // Birth and Finishing actions replace the normal sprite with their own frame
                // strips; all other action types draw the current frame of the sprite sheet.
                if (currentAction.type == ActionState.Birth) 
                {
                    DrawBirthSequence(spriteBatch);
                }
                else if (currentAction.type == ActionState.Finishing)
                {
                    DrawDeathSequence(spriteBatch);
                }
                else
                {
                    Color drawColor = displayColor;
                    // The red tint shows only while hitTimer is 15 to 20, which covers about the
                    // first six steps after a hit.
                    if (hitTimer > 14) drawColor = Color.Red;

                    Vector2 clampedCoords = GetClampedCoords();
                    // On the title screen, the sprite, and its shadow in DrawBefore, are drawn 16
                    // pixels lower.
                    if (gcm.gameState == GameState.TitleScreen) clampedCoords += new Vector2(0, 16);

                    // The source rectangle treats the sheet as a grid: frameNum picks the column
                    // and frameRow picks the row, each cell being size wide and high.
                    spriteBatch.Draw(sprite, clampedCoords, new Rectangle(frameNum * size.Width, frameRow * size.Height, size.Width, size.Height), drawColor, 0.0f, Vector2.Zero, 1.0f, spriteEffects, layerDepth);

                }

                DrawAfter(spriteBatch);
            }
            public override void DrawBefore(SpriteBatch spriteBatch)
            {
                if (hasShadow) 
                {
                    // The shadow alternates between its two frames with the parity of frameNum;
                    // once shadowHeight is -2 or lower, it stays on frame 0.
                    int shadowFrameNum = (frameNum) % 2;
                    if (!(shadowHeight > -2)) shadowFrameNum = 0;

                    int titleScreenOffset = 0;
                    if (gcm.gameState == GameState.TitleScreen) titleScreenOffset = 16;

                    // The shadow is left out during birth and death, when the entity is shown as
                    // an effect strip.
                    if (currentAction.type != ActionState.Birth && currentAction.type != ActionState.Finishing)
                    spriteBatch.Draw(shadowAnimation, new Vector2(coords.X + shadowOffset, coords.Y + size.Height + shadowHeight + titleScreenOffset),
                        new Rectangle(shadowFrameNum * shadowSize.Width, 0, shadowSize.Width, shadowSize.Height), new Color(127, 127, 127, 127), 0.0f, Vector2.Zero, 1.0f,
                        SpriteEffects.None, layerDepth - shadowHeight * 0.01f);
                }

                // A marker is drawn tileSize+2 pixels above the entity while it chases and the
                // player's bounding box lies in its sight box.
                if (isChasing && CanSee(gcm.player.GetBoundingBox())) // if the enemy can see the player
                {
                    spriteBatch.Draw(gcm.GetTexture("NPCs/exclaim"), new Vector2(coords.X, coords.Y - gcm.tileSize-2), null, Color.White, 0.0f, Vector2.Zero,
                                        1.0f, SpriteEffects.None, layerDepth);
                }

                base.DrawBefore(spriteBatch);
            }
            public virtual void DrawBirthSequence(SpriteBatch spriteBatch)
            {
                Vector2 clampedCoords = GetClampedCoords();

                // The birth action's timer counts ticks, and it is clamped to the last frame so
                // the strip holds its final image if the action runs longer than bornFrames.
                int timer = currentAction.GetTimer(); // total ticks
                if (timer >= bornFrames.Count()) timer = bornFrames.Count() - 1;

                // Centres the birth frame on the entity, using integer division; for example, a
                // 32x32 entity and a 16x16 frame give an offset of (8,8).
                Vector2 centerClampedCoords = new Vector2(((int)clampedCoords.X + ((size.Width - bornSize.Width) / 2)), ((int)clampedCoords.Y + ((size.Height - bornSize.Height) / 2)));

                spriteBatch.Draw(bornAnimation, centerClampedCoords, new Rectangle(bornFrames[timer] * bornSize.Width, 0, bornSize.Width, bornSize.Height), displayColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, layerDepth);
            }
            public virtual void DrawDeathSequence(SpriteBatch spriteBatch)
            {
                Vector2 clampedCoords = GetClampedCoords();

                int timer = currentAction.GetTimer(); // total ticks
                // Clamped as in the birth sequence, because the timer can reach
                // deathFrames.Count() while IsTerminated still reports false for the frame being
                // drawn.
                if (timer >= deathFrames.Count()) timer = deathFrames.Count() - 1;
                Vector2 centerClampedCoords = new Vector2(((int)clampedCoords.X + ((size.Width - deathSize.Width) / 2)), ((int)clampedCoords.Y + ((size.Height - deathSize.Height) / 2)));

                spriteBatch.Draw(deathAnimation, centerClampedCoords, new Rectangle(deathFrames[timer] * deathSize.Width, 0, deathSize.Width, deathSize.Height), displayColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, layerDepth);
            }

            public override void DrawLightSource(SpriteBatch spriteBatch)
            {
                if (lightSource != null)
                {
                    // The light is moved each draw so its bounds stay centred on the entity before
                    // it is drawn.
                    Vector2 newTarget = GetFiringStartCoords(lightSource.GetBounds());

                    lightSource.SetCoords(newTarget);
                    lightSource.Draw(spriteBatch);
                }
            }
            public override void Step(GameTime gameTime)
            {
                // Knock-back runs before the action logic: each tick, the entity covers half the
                // remaining distance to targetCoords. For example, 16 pixels away gives moves of
                // 8, 4, 2 and so on, each trimmed by Move's collision checks.
                if (staggerTimer > 0)
                {
                    float xx = (targetCoords.X - coords.X) * 0.5f;
                    float yy = (targetCoords.Y - coords.Y) * 0.5f;
                    Move(new Vector2(xx, yy));

                    staggerTimer--;
                    if (staggerTimer < 0) staggerTimer = 0;

                    BindCoordinatesToRoom();

                    // Actions resume only after the stagger ends; until then, state stays Stagger
                    // and the block below is skipped.
                    if (staggerTimer == 0) state = State.Normal;
                }
                
                if (state == State.Normal)
                {
    
                    if (currentAction.IsFinished()) 
                    {
                        // An empty queue means the cycle is over, so the override flag is cleared
                        // and the behaviour reloads from availableActions.
                        if (actionQueue.Count == 0) // we have reset the queue
                        {
                            actionOverrideTriggered = false;

                            LoadBehavior();
                            
                            frameNum = 0;
                        }
                        else
                        {
                            currentAction = actionQueue.Dequeue();
                            frameNum = 0;
                        }
                    }
                    
                    // PerformAction runs each Normal-state tick even when the action has just been
                    // replaced, so the new action gets its first tick in this same Step.
                    PerformAction(currentAction, gameTime, gcm.player.coords);
                }

                // Both timers bottom out at zero, so they run down one per Step and stay there.
                invincibilityTimer--;
                if (invincibilityTimer < 0) invincibilityTimer = 0;

                hitTimer--;
                if (hitTimer < 0) hitTimer = 0;

                base.Step(gameTime);
            }
            /// <summary>
            /// Appends a Stopped action of length -1, the same form used for the default behaviour.
            /// </summary>
            protected virtual void UpdateActionQueue() 
            {
                actionQueue.Enqueue(new Action(ActionState.Stopped, Vector2.Zero,-1,null));
            }

            public virtual int GetActionQueueLength() 
            {
                return actionQueue.Count;
            }

            public virtual void AssignActionFromString(string str) 
            {
                // Lower-casing makes the match case-insensitive; any unknown string gets the same
                // Stopped behaviour as "stopped".
                str = str.ToLower();

                switch (str) 
                {
                    case "stopped": availableActions = new Action[1]{new Action(ActionState.Stopped,Vector2.Zero,-1,null)};
                        break;
                    // The pause length is drawn once, here. Next's upper bound is exclusive, so
                    // with tileSize 16 it is 64 to 95 ticks. It then stays fixed across cycles,
                    // since it is not the RandomTimeLength marker.
                    case "walking": availableActions = new Action[2] { new Action(ActionState.Stopped, Vector2.Zero, rnd.Next(gcm.tileSize * 4, gcm.tileSize * 6),null), new Action(ActionState.RandomWalking, Vector2.Zero, gcm.tileSize,null) };
                        break;
                    default: availableActions = new Action[1]{new Action(ActionState.Stopped,Vector2.Zero,-1,null)};
                        break;
                }
                // The queue is rebuilt straight away, so the new behaviour replaces whatever was
                // running.
                LoadBehavior();
            }
            /// <summary>
            /// Pins the sprite to column 0; subclasses that animate must override this.
            /// </summary>
            protected override void UpdateAnimationFrame() { frameNum = 0; }

            public virtual void PerformAction(Action action, GameTime gameTime, Vector2 playerCoords)
            {
                // Event triggers run before any movement for every action type, giving subclasses
                // a hook on each tick.
                PerformEventTriggers(action,gameTime,playerCoords);

                if (action.type == ActionState.Stopped)
                {
                    velocity = Vector2.Zero;
                }
                else if (action.type == ActionState.Birth)
                {
                    velocity = Vector2.Zero;
                }
                else if (action.type == ActionState.Finishing)
                {
                    velocity = Vector2.Zero;
                }
                else if (action.type == ActionState.Turning)
                {
                    // The action's vector is put into velocity for the SetProperFacingDirection
                    // call and then cleared, so Turning leaves the entity with zero velocity.
                    velocity = action.GetVector();
                    SetProperFacingDirection();
                    velocity = Vector2.Zero;
                }
                else if (action.type == ActionState.Moving || action.type == ActionState.RandomWalking)
                {
                    velocity = action.GetVector();
                    Move(velocity);
                    SetProperFacingDirection();
                }
                else if (action.type == ActionState.Chasing && isChasing && CanSee(gcm.player.GetBoundingBox()))
                {
                    velocity = Vector2.Zero;

                    // Both sides are divided by the same tileSize, so the order of the comparisons
                    // follows the raw coordinates. The entity closes the horizontal gap at 2
                    // pixels a tick first, and moves vertically only when the X values are equal.
                    if (coords.X / gcm.tileSize > gcm.player.coords.X / gcm.tileSize) velocity = new Vector2(-2, 0);
                    else if (coords.X / gcm.tileSize < gcm.player.coords.X / gcm.tileSize) velocity = new Vector2(2, 0);

                    if (velocity == Vector2.Zero)
                    {
                        // When Y is equal as well, the >= sends the entity upward by 2.
                        if (coords.Y / gcm.tileSize >= gcm.player.coords.Y / gcm.tileSize) velocity = new Vector2(0, -2);
                        else if (coords.Y / gcm.tileSize < gcm.player.coords.Y / gcm.tileSize) velocity = new Vector2(0, 2);
                    }

                    Move(velocity);
                    SetProperFacingDirection();

                    Rectangle playerHitBox = gcm.player.GetHitBox();
                    // Inflating by 2 on each side makes contact count within 2 pixels of the
                    // player's hit box.
                    playerHitBox.Inflate(2, 2);
                    if (IsTouchedBy(playerHitBox)) // if the player gets too close to enemy
                    {
                        PerformInteractedAction(); // perfom the touch (knocks the player back)

                        // After a touch, both the template and the current action become a single
                        // random walk, and chasing is switched off, so later reloads keep
                        // wandering rather than chasing.
                        availableActions = new Action[1] { new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength,null) };
                        currentAction = new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength,null);
                        actionQueue.Clear();

                        isChasing = false;
                    }
                }
                else if (action.type == ActionState.Special)
                {
                    PerformSpecialAction(action, gameTime, playerCoords);
                }
                else 
                {
                    velocity = Vector2.Zero;
                }

                // Every action's timer advances here, including a Chasing action that could not
                // see the player.
                action.Step();
            }
            public virtual void PerformSpecialAction(Action action, GameTime gameTime, Vector2 playerCoords) { }

            public virtual void PerformEventTriggers(Action action, GameTime gameTime, Vector2 playerCoords) { }
            public virtual void PerformAction_OnSight(Action action, GameTime gameTime, Vector2 playerCoords)
            {
                // Sight cannot interrupt a birth, and once an override has fired it is ignored
                // until the next behaviour reload.
                if (currentAction.type == ActionState.Birth || actionOverrideTriggered) return;

                // The player is checked as a tileSize square at its coordinates, not by its own
                // bounding box.
                if (CanSee(new Rectangle((int)playerCoords.X, (int)playerCoords.Y, gcm.tileSize, gcm.tileSize)))
                {
                    actionOverrideTriggered = true;

                    currentAction.End();
                    actionQueue.Clear();

                    displayColor = Color.Red;

                    // The given action becomes the only queued entry, so it is the next one Step
                    // dequeues after the ended current action.
                    actionQueue.Enqueue(action);
                }
            }

            public virtual Vector2 GetFiringStartCoords(Rectangle projectileSize) 
            {
                // X and Y are both overwritten, so the result is the top-left point that centres a
                // box of projectileSize on the entity. For example, a 16x16 entity and an 8x8
                // projectile give coords + (4,4).
                Vector2 center = GetCenterCoords();
                center.X = coords.X + ((size.Width - projectileSize.Width) / 2);
                center.Y = coords.Y + ((size.Height - projectileSize.Height) / 2);

                return center;
            }
            public virtual Vector2 GetFiringStartCoords() 
            {
                // A zero-sized box gives the entity's exact centre point.
                return GetFiringStartCoords(new Rectangle(0,0,0,0));
            }

            public virtual void ShootFireball(Vector2 direction)
            {
                // The ball is built at the origin and then moved, because its size is needed to
                // centre it on the entity.
                Fireball ball = new Fireball(gcm, Vector2.Zero, direction);
                ball.coords = GetFiringStartCoords(ball.GetSize());
                gcm.room.weapons.Add(ball);
            }
            public virtual void ShootFireballAt(string fireBallType, Rectangle target, int speedMultiplier)
            {
                // The type name is looked up in the Sweet33 namespace, and the type needs a
                // constructor taking the content manager and two Vector2 values.
                System.Type weaponType = System.Type.GetType("Sweet33."+fireBallType);
                Weapon ball = Activator.CreateInstance(weaponType, new object[] { gcm, Vector2.Zero, Vector2.Zero }) as Weapon; // create a weapon of the type named by fireBallType

                Vector2 firingStart = GetFiringStartCoords(ball.GetSize());

                Vector2 targetCenter = new Vector2(target.X + (target.Width / 2), target.Y + (target.Height / 2));

                // Turns the target's centre into the top-left of a ball centred on it, so aim runs
                // from centred start to centred end. A 16-wide target at X=50 with an 8-wide ball
                // gives 58 - 4 = 54.
                targetCenter.X = targetCenter.X - ((target.Width - ball.GetSize().Width) / 2);
                targetCenter.Y = targetCenter.Y - ((target.Height - ball.GetSize().Height) / 2);

                // Normalizing gives a unit direction, so speed depends only on speedMultiplier.
                // For example, a start of (100,100) toward (100,140) with a multiplier of 3 gives
                // a velocity of (0,3).
                Vector2 speedVector = (targetCenter - firingStart);
                speedVector.Normalize();

                ball.coords = firingStart;
                ball.velocity = speedVector * speedMultiplier;

                gcm.room.weapons.Add(ball);
            }
            public virtual bool CanSee(Rectangle target) 
            {
                if (GetSightBox().Intersects(target)) return true;
                else return false;
            }

            public override void Move(Vector2 change)
            {
                // Boundaries trim the step first, and solid objects then trim what remains, so the
                // base move gets the smaller allowed distance.
                change = PerformTileCollisionChecks(change);
                change = PerformObjectCollisionChecks(change);

                base.Move(change);
            }
            public virtual Vector2 PerformTileCollisionChecks(Vector2 change)
            {
                Rectangle tileHitBox = GetTileHitBox();
                Vector2 startCoords = coords;
                float xOffset = tileHitBox.X;
                float yOffset = tileHitBox.Y;
                float width = tileHitBox.Width;
                float height = tileHitBox.Height;

                Vector2 changeAmount = change;
                // Reduces each axis to its sign (-1, 0 or 1), which both sets the scan direction
                // and rebuilds a shortened move.
                if (change.X == 0) changeAmount.X = 0;
                else if (change.X < 0) changeAmount.X = -1;
                else if (change.X > 0) changeAmount.X = 1;
                if (change.Y == 0) changeAmount.Y = 0;
                else if (change.Y < 0) changeAmount.Y = -1;
                else if (change.Y > 0) changeAmount.Y = 1;

                Rectangle toBeMovedBox;

                int finalChange = -1;

                // Only one axis is scanned: X whenever it is non-zero, otherwise Y. A diagonal
                // move is checked along X only, but when it is blocked, both axes are scaled to
                // the allowed distance.
                if (changeAmount.X < 0 || changeAmount.X > 0) // the entity is moving left or right...
                {
                    // The scan tests one-pixel strips just beyond the tile hit box, a pixel
                    // further each time, up to the whole pixels of the move. A move smaller than
                    // one pixel is not scanned and passes through unchanged.
                    for (int i = 1; i <= (int)Math.Abs(change.X); i++)
                    {
                        if (changeAmount.X < 0)
                        {
                            xOffset = tileHitBox.X - i;
                            width = 1;
                        }
                        else if (changeAmount.X > 0)
                        {
                            xOffset = tileHitBox.X + tileHitBox.Width + (i - 1);
                            width = 1;
                        }

                        toBeMovedBox = new Rectangle((int)xOffset, (int)yOffset, (int)width, (int)height);
                        if (gcm.room.IsBoundaryAt(toBeMovedBox))
                        {
                            // Blocked at step i allows i-1 pixels. For example, a move of 3 right
                            // that meets a boundary at the second column becomes (1,0).
                            finalChange = i - 1;
                            change = new Vector2(finalChange * changeAmount.X, finalChange * changeAmount.Y);
                            break;
                        }
                    }
                }
                else if (changeAmount.Y < 0 || changeAmount.Y > 0) // the entity is moving up or down
                {
                    for (int i = 1; i <= (int)Math.Abs(change.Y); i++)
                    {
                        if (changeAmount.Y < 0)
                        {
                            yOffset = tileHitBox.Y - i;
                            height = 1;
                        }
                        else if (changeAmount.Y > 0)
                        {
                            yOffset = tileHitBox.Y + tileHitBox.Height + (i - 1);
                            height = 1;
                        }

                        toBeMovedBox = new Rectangle((int)xOffset, (int)yOffset, (int)width, (int)height);
                        if (gcm.room.IsBoundaryAt(toBeMovedBox))
                        {
                            finalChange = i - 1;
                            change = new Vector2(finalChange * changeAmount.X, finalChange * changeAmount.Y);
                            break;
                        }
                    }
                }

                // Corner sliding applies only when the first pixel is already blocked, and never
                // during a stagger, so knock-back never slides.
                if (finalChange == 0 && state != State.Stagger) 
                {
                    Rectangle changeUp;
                    Rectangle changeSide;

                    // Moving up: if the left half of the row above is clear and so is the column
                    // to the left, the entity slides one pixel left. The same test on the right
                    // side can then override this with a slide right.
                    if (changeAmount.Y < 0)
                    {
                        changeUp = new Rectangle(tileHitBox.X, tileHitBox.Y - 1, tileHitBox.Width / 2, 1);
                        changeSide = new Rectangle(tileHitBox.X - 1, tileHitBox.Y, 1, tileHitBox.Height);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(-1, 0);
                        }
                        changeUp = new Rectangle(tileHitBox.X + tileHitBox.Width / 2, tileHitBox.Y - 1, tileHitBox.Width / 2, 1);
                        changeSide = new Rectangle(tileHitBox.X + tileHitBox.Width, tileHitBox.Y, 1, tileHitBox.Height);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(1, 0);
                        }
                    }
                    else if (changeAmount.Y > 0)
                    {
                        // Moving down uses the same half-row test, applied to the row below the
                        // hit box.
                        changeUp = new Rectangle(tileHitBox.X, tileHitBox.Y + tileHitBox.Height, tileHitBox.Width / 2, 1);
                        changeSide = new Rectangle(tileHitBox.X - 1, tileHitBox.Y, 1, tileHitBox.Height);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(-1, 0);
                        }
                        changeUp = new Rectangle(tileHitBox.X + tileHitBox.Width / 2, tileHitBox.Y + tileHitBox.Height, tileHitBox.Width / 2, 1);
                        changeSide = new Rectangle(tileHitBox.X + tileHitBox.Width, tileHitBox.Y, 1, tileHitBox.Height);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(1, 0);
                        }
                    }
                    else if (changeAmount.X < 0)
                    {
                        // Horizontal moves mirror this: the front column is split into upper and
                        // lower halves, and a clear half together with a clear row above or below
                        // slides the entity one pixel up or down.
                        changeUp = new Rectangle(tileHitBox.X - 1, tileHitBox.Y, 1, tileHitBox.Height / 2);
                        changeSide = new Rectangle(tileHitBox.X, tileHitBox.Y - 1, tileHitBox.Width, 1);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(0, -1);
                        }
                        changeUp = new Rectangle(tileHitBox.X - 1, tileHitBox.Y + tileHitBox.Height / 2, 1, tileHitBox.Height / 2);
                        changeSide = new Rectangle(tileHitBox.X, tileHitBox.Y + tileHitBox.Height, tileHitBox.Width, 1);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(0, 1);
                        }
                    }
                    else if (changeAmount.X > 0)
                    {
                        changeUp = new Rectangle(tileHitBox.X + tileHitBox.Width, tileHitBox.Y, 1, tileHitBox.Height / 2);
                        changeSide = new Rectangle(tileHitBox.X, tileHitBox.Y - 1, tileHitBox.Width, 1);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(0, -1);
                        }
                        changeUp = new Rectangle(tileHitBox.X + tileHitBox.Width, tileHitBox.Y + tileHitBox.Height / 2, 1, tileHitBox.Height / 2);
                        changeSide = new Rectangle(tileHitBox.X, tileHitBox.Y + tileHitBox.Height, tileHitBox.Width, 1);
                        if (!gcm.room.IsBoundaryAt(changeUp) && !gcm.room.IsBoundaryAt(changeSide))
                        {
                            change = new Vector2(0, 1);
                        }
                    }
                }

                return change;
            }
            public virtual Vector2 PerformObjectCollisionChecks(Vector2 change)
            {
                // Only solid entities are stopped by solid objects; the others pass through them.
                if (!isSolid) return change;

                Rectangle tileHitBox = GetTileHitBox();
                Vector2 startCoords = coords;
                float xOffset = tileHitBox.X;
                float yOffset = tileHitBox.Y;
                float width = tileHitBox.Width;
                float height = tileHitBox.Height;

                Vector2 changeAmount = change;
                if (change.X == 0) changeAmount.X = 0;
                else if (change.X < 0) changeAmount.X = -1;
                else if (change.X > 0) changeAmount.X = 1;
                if (change.Y == 0) changeAmount.Y = 0;
                else if (change.Y < 0) changeAmount.Y = -1;
                else if (change.Y > 0) changeAmount.Y = 1;

                Rectangle toBeMovedBox;

                int finalChange = -1;

                // Uses the same single-axis, pixel-by-pixel scan as the tile check but against
                // solid objects, and has no corner sliding.
                if (changeAmount.X < 0 || changeAmount.X > 0) // the entity is moving left or right...
                {
                    for (int i = 1; i <= (int)Math.Abs(change.X); i++)
                    {
                        if (changeAmount.X < 0)
                        {
                            xOffset = tileHitBox.X - i;
                            width = 1;
                        }
                        else if (changeAmount.X > 0)
                        {
                            xOffset = tileHitBox.X + tileHitBox.Width + (i - 1);
                            width = 1;
                        }

                        toBeMovedBox = new Rectangle((int)xOffset, (int)yOffset, (int)width, (int)height);
                        if (gcm.room.IsSolidObjectAt(toBeMovedBox))
                        {
                            finalChange = i - 1;
                            change = new Vector2(finalChange * changeAmount.X, finalChange * changeAmount.Y);
                            break;
                        }
                    }
                }
                else if (changeAmount.Y < 0 || changeAmount.Y > 0) // the entity is moving up or down
                {
                    for (int i = 1; i <= (int)Math.Abs(change.Y); i++)
                    {
                        if (changeAmount.Y < 0)
                        {
                            yOffset = tileHitBox.Y - i;
                            height = 1;
                        }
                        else if (changeAmount.Y > 0)
                        {
                            yOffset = tileHitBox.Y + tileHitBox.Height + (i - 1);
                            height = 1;
                        }

                        toBeMovedBox = new Rectangle((int)xOffset, (int)yOffset, (int)width, (int)height);
                        if (gcm.room.IsSolidObjectAt(toBeMovedBox))
                        {
                            finalChange = i - 1;
                            change = new Vector2(finalChange * changeAmount.X, finalChange * changeAmount.Y);
                            break;
                        }
                    }
                }

                return change;
            }

            public virtual void Stagger(Vector2 staggerAmount)
            {
                // Ignored while a stagger is under way, when staggering is disabled, or at zero
                // health.
                if (state == State.Stagger || staggerTimer > 0 || !canStagger || health == 0) return;

                state = State.Stagger;
                staggerTimer = 10;

                // The push is stored as an absolute destination. Step then halves the remaining
                // distance each tick for 10 ticks, so a push of (32,0) covers just under 32 pixels
                // if nothing blocks it.
                targetCoords = (staggerAmount) + coords;

                sound[(int)SoundAction.Hurt].Play(1, 0, 0);
            }

            public virtual bool IsDead()
            {
                if (!(health > 0)) return true;
                else return false;
            }
            public virtual bool IsTerminated() 
            {
                // Termination waits until the Finishing action set up by TakeDamage has run one
                // tick per death frame, so the death animation plays out before the entity counts
                // as gone.
                if (IsDead() && currentAction.GetTimer() >= deathFrames.Count()) return true;
                else return false;
            }

            public override bool IsLifeTimeExpired() { return false; }
            public virtual bool IsInvincible() 
            {
                if (invincibilityTimer > 0) return true;
                else return false;
            }

            public virtual State GetState() { return state; }
            public virtual ActionState GetActionState() { return currentAction.type; }
            public virtual int GetActionTimer() { return currentAction.GetTimer(); }

            public override void TakeDamage(int amount)
            {
                if (!(health > 0)) return;
                // Staggering also blocks damage, so a knock-back cannot be followed at once by a
                // second hit.
                if (state == State.Stagger || invincibilityTimer > 0) return; // enemy can only take damage every ~0.33 of a second

                base.TakeDamage(amount);

                // Death is detected by health being exactly zero after the base call.
                if (health == 0) // the enemy died as a result of the hit
                {
                    sound[(int)SoundAction.Die].Play(1, 0, 0);
                    actionQueue.Clear();
                    // The death sequence replaces all pending behaviour and becomes current
                    // straight away, lasting one tick per death frame.
                    actionQueue.Enqueue(new Action(ActionState.Finishing,Vector2.Zero,deathFrames.Count(),null));
                    currentAction = actionQueue.Peek();
                }
                else
                {
                    hitTimer = 20;
                    invincibilityTimer = 20; // the enemy was hit and is not dead
                    sound[(int)SoundAction.Hurt].Play(1, 0, 0);
                }
            }

            public override Rectangle GetSightBox()
            {
                Rectangle sightBox = base.GetSightBox();
                // The sight box is a strip as wide or tall as the entity and 11 tiles long,
                // starting at the edge it faces; with tileSize 16 it is 176 pixels. Any facing not
                // listed keeps the base box.
                int sightLen = 11;

                switch (facingDirection)
                {
                    case Direction.Down: sightBox = new Rectangle((int)coords.X, (int)coords.Y + size.Height, size.Width, gcm.tileSize * sightLen); break;
                    case Direction.Up: sightBox = new Rectangle((int)coords.X, (int)coords.Y - (gcm.tileSize * sightLen), size.Width, gcm.tileSize * sightLen); break;
                    case Direction.Left: sightBox = new Rectangle((int)coords.X - (gcm.tileSize * sightLen), (int)coords.Y, gcm.tileSize * sightLen, size.Height); break;
                    case Direction.Right: sightBox = new Rectangle((int)coords.X + size.Width, (int)coords.Y, gcm.tileSize * sightLen, size.Height); break;
                }

                return sightBox;
            }
            public override Rectangle GetCloseRangeSightBox(int lengthMultiplier)
            {
                Rectangle sightBox = base.GetCloseRangeSightBox(lengthMultiplier);
                // tileSize is divided by 4 before the multiply, so tileSize 16 with a multiplier
                // of 2 gives 8 pixels. The box runs from the entity's middle to that distance
                // beyond its facing edge.
                int extraLength = gcm.tileSize / 4 * lengthMultiplier;

                switch (facingDirection)
                {
                    case Direction.Down: sightBox = new Rectangle((int)coords.X, (int)coords.Y + size.Height / 2, size.Width, size.Height / 2 + extraLength); break;
                    case Direction.Up: sightBox = new Rectangle((int)coords.X, (int)coords.Y - extraLength, size.Width, extraLength + size.Height / 2); break;
                    case Direction.Left: sightBox = new Rectangle((int)coords.X - extraLength, (int)coords.Y, extraLength + size.Width / 2, size.Height); break;
                    case Direction.Right: sightBox = new Rectangle((int)coords.X + size.Width / 2, (int)coords.Y, size.Width / 2 + extraLength, size.Height); break;
                }

                return sightBox;
            }

            public virtual void DropItem()
            {
                // Entries roll one by one in array order; the first success spawns its item and
                // ends the method, so at most one item drops and later entries only get a chance
                // when earlier ones fail.
                if (itemDrops == null || itemDrops.Count() <= 0) return;

                for (int i = 0; i < itemDrops.Count(); i++) 
                {
                    // Next(0,100) gives 0 to 99, so a percentage of 100 always passes and 0 never
                    // does.
                    if (rnd.Next(0, 100) < itemDrops[i].percentage) // a chance at getting the item at all, s.t. we can drop nothing
                    // if this check is passed, the first drop that passes is used
                    {
                        // The item type is looked up in the Sweet33 namespace and needs a
                        // constructor taking only the content manager; the item is placed centred
                        // on the entity.
                        System.Type classType = System.Type.GetType("Sweet33." + itemDrops[i].type);
                        Item obj = Activator.CreateInstance(classType, new object[] { gcm }) as Item; // create a class of type GameObject using the string classType

                        gcm.room.AddObject(obj, 
                            GetFiringStartCoords(obj.GetSize())
                            , CoordsType.Pixel);

                        return;
                    }
                }
            }
            /// <summary>
            /// The array reference is stored as given; null is allowed and makes DropItem return
            /// without dropping anything.
            /// </summary>
            public virtual void AssignItemDrops(ItemDrop[] newItemDrops) { itemDrops = newItemDrops; }
        #endregion
    }
}
