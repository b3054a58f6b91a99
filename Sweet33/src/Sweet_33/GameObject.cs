using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    /// <summary>
	/// GameObject is the base class for all game-defined objects. These objects can behave as
	/// the player, enemies, interactive objects, or anything else that has any intelligence or sophistication
	/// to them. GameObject was coded for easy prefab creation. A prefab is a vanilla GameObject
	/// with preset settings that are easier to set and override. This makes creating enemies much easier 
	/// in particular. If the inherited class does not need to override anything, the programmer can simply
	/// create them using the prefab style constructor. The prefab method also helps build an object
	/// of two classes: Y extends X, while X extends GameObject. Y's prefab constructor can call
	/// X's prefab constructor to build itself prior to Y settings.
	/// </summary>
    class GameObject
    {
        #region Global Vars
        /// <summary>
        /// Behavior script which can be loaded and set during a room load.
        /// </summary>
        public String behaviorScript;
        /// <summary>
        /// General global content. Provides the single source of all loaded assets.
        /// </summary>
        protected GameContentManager gcm;

        /// <summary>
        /// The current sprite instance.
        /// </summary>
        protected Texture2D sprite;

        /// <summary>
        /// In pixels per frame, what the general speed of this object is. This should be non-zero and
        /// positive at all times. This can be adjusted during run-time for acceleration but <b>never</b> to 0.
        /// </summary>
        public int speed = 1;

        /// <summary>
        /// The type of base category of this object. This can be "GameObject" or "Decoration".
        /// </summary>
        public String baseType = "GameObject";

        /// <summary>
        /// The coded type for this specific object.
        /// </summary>
        public String type = "";

        /// <summary>
        /// What graphic sheet this object should use.
        /// </summary>
        public String graphicSheetName = "System/blank";

        /// <summary>
        /// Allow this object to be interacted with, or not.
        /// </summary>
        public bool canInteractWith = false;

        /// <summary>
        /// Allow this object to be harmful when touched or interacted with, or not.
        /// </summary>
        public bool isHarmful = false;

        /// <summary>
        /// The number of frames this object has been stepped.
        /// </summary>
        protected int timer = 0;

        /// <summary>
        /// Sets a lifetime for the object in frames.
        /// For example: 60 is equal to a lifetime of one second.
        /// Useful for bullets.
        /// </summary>
        public int lifeTime = -1;

        /// <summary>
        /// The current health of this entity. This is not for Decorations.
        /// </summary>
        public int health = 0;

        /// <summary>
        /// The maximum health.
        /// </summary>
        public int maxHealth = 0;

        /// <summary>
        /// General strength of the object when the Player or other objects
        /// interact with this object.
        /// </summary>
        public int damageStrength = 0;

        /// <summary>
        /// The position of the top left corner of this object's sprite.
        /// </summary>
        public Vector2 coords = Vector2.Zero;

        /// <summary>
        /// Read by SetProperFacingDirection to choose a facing.
        /// </summary>
        public Vector2 velocity = Vector2.Zero;

        /// <summary>
        /// Holds up to five sound effects, indexed 0 to 4.
        /// </summary>
        protected SoundEffect[] sound = new SoundEffect[5];

        public bool isSolid = false;

        /// <summary>
        /// The size of this object's sprite in pixels.
        /// </summary>
        public Rectangle size = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// The direction that this object is head in.
        /// </summary>
        public Direction facingDirection = Direction.Down;

        /// <summary>
        /// Stores target coords temporarily for velocity calculation.
        /// </summary>
        protected Vector2 targetCoords = Vector2.Zero;

        /// <summary>
        /// An anti hit timer. Whenever this object would perform an 'OnHit' action,
        /// a timer may be decremented instead, to allow the timer to run out before
        /// a new 'OnHit' action can be performed.
        /// </summary>
        public int delayTimer = 0;

        /// <summary>
        /// A timer for Player to keep track of recent damage. For subtle mercy between damages.
        /// </summary>
        public int damageTimer = 0;

        /// <summary>
        /// A boolean to tell if this object is either following the player.
        /// </summary>
        public bool isChasing = false;

        /// <summary>
        /// A sprite value to tell the frame row of the sprite currently used.
        /// This denotes the position of the sprite when cutting a texture and putting it
        /// together like a puzzle.
        /// </summary>
        public int frameRow = 0;
        /// <summary>
        /// A sprite value to tell the frame number of the sprite currently used.
        /// </summary>
        public int frameNum = 0;

        /// <summary>
        /// The layer depth is the 'y' position or the value of how deep in the display this object resides.
        /// A value of 1f is the foremost and 0f indicates the very back. Used for 2.5D depth appearances.
        /// </summary>
        public float layerDepth = 0f;

        /// <summary>
        /// The tint used when drawing this object.
        /// </summary>
        public Color displayColor = Color.White;

        /// <summary>
        /// A LightSource drawn centered on this object. It is stepped while the room's light is off.
        /// </summary>
        public LightSource lightSource = null;

        /// <summary>
        /// An EventScript allows for an event to occur after a specified criteria for that scenario is met.
        /// This EventScript functions on a per object basis.
        /// </summary>
        public EventScript reactionScript = null;
        #endregion

        #region LayerDepth and Reaction Script Pitfalls
        /// <summary>
        /// The sprite effects used when drawing this object.
        /// </summary>
        protected SpriteEffects spriteEffects = SpriteEffects.None;

        /// <summary>
        /// This determines whether this object is bound to the given playfield of the room.
        /// Default is true.
        /// </summary>
        public bool isScreenBound = true;
        #endregion

        #region Class Constructor Prefabs
        /// <summary>
        /// Default constructor. Does not set position.
        /// </summary>
        /// <param name="newGcm">Global reference.</param>
        public GameObject(GameContentManager newGcm)
        {
            // Every step, draw and bound check reads gcm, so it must be set.
            gcm = newGcm;
        }

        /// <summary>
        /// Sets this object's position within the constructor.
        /// </summary>
        /// <param name="newGcm">Global reference.</param>
        /// <param name="newCoords">Coordinate position.</param>
        public GameObject(GameContentManager newGcm, Vector2 newCoords) : this(newGcm)
        {
            coords = newCoords;
        }

        #endregion

        #region General Methods

        /// <summary>
        /// Initializes this object with prime starting properties.
        /// </summary>
        public virtual void Initialize()
        {
            // The texture is fetched here, so Initialize must run before Draw. A later change to
            // graphicSheetName has no effect until Initialize runs again.
            sprite = gcm.GetTexture(graphicSheetName);
        }

        /// <summary>
        /// Allows for non-Draw updates such as logic and physics. Draw should update pixel rendering or
        /// draw calls only. This should call a PerformInitialAction and UpdateAnimationFrame
        /// and object scripting calls.
        /// </summary>
        /// <param name="gameTime">A GameTime instance. Used for timed updates.</param>
        public virtual void Step(GameTime gameTime)
        {
            // Only the step that sees timer at 0 runs the initial action. Because timer is
            // incremented last, that is the first Step, or the first Step after ResetTimer.
            if (timer == 0) PerformInitialAction(gameTime);
            // Animation is updated before the reaction script runs.
            UpdateAnimationFrame();
            if (reactionScript != null)
                reactionScript.Invoke(gcm, this);

            // Counts down one per step and is floored at 0, so IsBusy turns false after the number
            // of steps given to SetDelayTimer.
            delayTimer--;
            if (delayTimer < 0) delayTimer = 0;

            // Runs after the reaction script, so any move made by the script is clamped and
            // truncated within the same step.
            BindCoordinatesToScreen();

            // The light is only stepped while the room is dark, although DrawLightSource draws it
            // whenever it is set.
            if (!gcm.room.isLightOn && lightSource != null)
                lightSource.Step(gameTime);

            // Incremented last, so code earlier in this step still sees the count of steps
            // completed before it.
            timer += 1;
        }

        /// <summary>
        /// Called from Step only on the step where timer is 0.
        /// </summary>
        public virtual void PerformInitialAction(GameTime gameTime)
        {
            // Add your behavior here! As this is the starter template, this contains no useful content.
        }

        public virtual void PerformFinalAction(GameTime gameTime)
        {
            // Add your behavior here!
        }

        /// <summary>
        /// Updates animation.
        /// </summary>
        protected virtual void UpdateAnimationFrame()
        {
            // Add your behavior here!
        }

        /// <summary>
        /// Gets current layer depth.
        /// A value of 1f is the foremost and 0f indicates the very back.
        /// </summary>
        /// <returns>float. The layer depth for the sprite.</returns>
        public virtual float GetLayerDepth() { return layerDepth; }

        /// <summary>
        /// Sets this sprite's layerDepth variable from its vertical position. 2.5D support.
        /// </summary>
        public virtual void SetLayerDepth()
        {
            // Depth falls as Y grows. For example, a room 10 tiles high with 16-pixel tiles gives
            // 160 pixels, so Y = 80 yields 1 - 0.5 - 0.05 = 0.45.
            layerDepth = 1f - (coords.Y / (gcm.roomTileSize.Height * gcm.tileSize));
            layerDepth -= 0.05f;
            // Keep just below the foremost depth.
            if (layerDepth >= 0.999f) layerDepth = .998f;
        }

        /// <summary>
        /// Called by Draw before the sprite, even after the lifetime has expired.
        /// </summary>
        public virtual void DrawBefore(SpriteBatch spriteBatch)
        {
            // Add your behavior here! As this is the starter template, this contains no useful content.
        }

        /// <summary>
        /// Draws this object.
        /// </summary>
        /// <param name="spriteBatch">Parent's SpriteBatch object.</param>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Depth is recomputed from coords on every draw, so a value written straight into
            // layerDepth is overwritten unless a subclass overrides SetLayerDepth.
            SetLayerDepth();
            DrawBefore(spriteBatch);
            // Only the sprite itself is skipped after expiry; DrawBefore and DrawAfter still run.
            if (!IsLifeTimeExpired())
            {
                // Rounded to whole pixels so the sprite lands on the pixel grid.
                Vector2 drawCoords = new Vector2((int)Math.Round(coords.X), (int)Math.Round(coords.Y));

                // The source cell sits at column frameNum and row frameRow of a grid of size-sized
                // cells. For example, size 16x24 with frameNum 2 and frameRow 3 cuts (32, 72, 16,
                // 24).
                spriteBatch.Draw(sprite, drawCoords,
                    new Rectangle(frameNum * size.Width, frameRow * size.Height,
                        size.Width, size.Height), displayColor, 0f, Vector2.Zero, 1, spriteEffects, layerDepth);
            }
            DrawAfter(spriteBatch);
        }

        /// <summary>
        /// Called by Draw after the sprite, so the debug overlays appear above it.
        /// </summary>
        public virtual void DrawAfter(SpriteBatch spriteBatch)
        {
            #region Debug Draws
            // Each overlay is enabled by its own debug flag, indexed by the DebugState value, and
            // drawn on top of the sprite.
            if (gcm.debugState[(int)DebugState.BoundingBoxes])
                DrawHitBox(spriteBatch, HitBoxType.Bounding);
            if (gcm.debugState[(int)DebugState.HitBoxes])
                DrawHitBox(spriteBatch, HitBoxType.Hit);
            if (gcm.debugState[(int)DebugState.TileBoxes])
                DrawHitBox(spriteBatch, HitBoxType.TileCollision);
            if (gcm.debugState[(int)DebugState.ObjectInfo])
                DrawHitBox(spriteBatch, HitBoxType.Info);
            if (gcm.debugState[(int)DebugState.LayerBoxes])
                DrawHitBox(spriteBatch, HitBoxType.Layer);
            if (gcm.debugState[(int)DebugState.CloseRangeSight])
                DrawHitBox(spriteBatch, HitBoxType.CloseRangeSight);
            #endregion
        }

        /// <summary>
        /// Draws the LightSource.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch object from the parent.</param>
        public virtual void DrawLightSource(SpriteBatch spriteBatch)
        {
            if (lightSource != null)
            {
                // The center is recomputed on each draw so the light follows the object.
                lightSource.SetCenterCoords(GetCenterCoords());
                lightSource.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Draws one of the hitboxes set up by this object
        /// </summary>
        /// <param name="spriteBatch">The parent's SpriteBatch.</param>
        /// <param name="boxType">What type of box to draw.</param>
        public virtual void DrawHitBox(SpriteBatch spriteBatch, HitBoxType boxType)
        {
            switch (boxType)
            {
                case HitBoxType.Bounding:
                    // Overlays use the blank texture stretched to the box with an alpha of 200 so
                    // the sprite stays visible underneath.
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetBoundingBox(), new Color(0,127,127,200));
                    break;
                case HitBoxType.Hit:
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetHitBox(), new Color(127, 0, 127, 200));
                    break;
                case HitBoxType.TileCollision:
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetTileHitBox(), new Color(127, 127, 0, 200));
                    break;
                case HitBoxType.Info:
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetBoundingBox(), new Color(0, 0, 0, 200));
                    break;
                // A white tint gives a translucent grey box; any other tint gives red.
                case HitBoxType.Sight:
                    Color detectTexColor = displayColor;
                    // The starting value is replaced in both branches.
                    if (displayColor == Color.White)
                        detectTexColor = new Color(200, 200, 200, 127);
                    else
                        detectTexColor = new Color(255, 0, 0, 200);
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetSightBox(), detectTexColor);
                    break;
                case HitBoxType.Layer:
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetBoundingBox(), new Color(0, 0, 0, 200));
                    break;
                case HitBoxType.CloseRangeSight:
                    // A multiplier of 1 gives the shortest close-range box.
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), GetCloseRangeSightBox(1), new Color(230, 150, 64, 200));
                    break;
            }
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Sets a delay timer to prevent erroneous double hit triggers.
        /// </summary>
        /// <param name="amount">The amount in frames to delay.</param>
        public virtual void SetDelayTimer(int amount)
        {
            // Overwrites any remaining delay rather than adding to it.
            delayTimer = amount;
        }

        public virtual void ResetTimer()
        {
            // Restarts both the lifetime count and the one-time initial action.
            timer = 0;
        }

        /// <summary>
        /// Returns whether the lifetime of this object is used up or not.
        /// </summary>
        /// <returns>bool</returns>
        public virtual bool IsLifeTimeExpired()
        {
            // A negative lifeTime never expires. lifeTime 0 is expired before the first draw.
            // lifeTime 60 expires once 60 steps have run.
            if (lifeTime >= 0 && timer >= lifeTime)
                return true;
            else
                return false;
        }

        public virtual Vector2 GetCoordinates()
        {
            return coords;
        }

        /// <summary>
        /// Sets the coordinates of this object. This may be precise positioning or using tile locations.
        /// </summary>
        /// <param name="newCoords">The new position.</param>
        /// <param name="coordsType">The type of coordinate system to use: Pixel or Tile.</param>
        public virtual void SetCoordinates(Vector2 newCoords, CoordsType coordsType)
        {
            // Tile positions are scaled by tileSize. For example, (3, 2) with 16-pixel tiles
            // becomes (48, 32). Any other CoordsType leaves coords unchanged.
            if (coordsType == CoordsType.Pixel)
                coords = newCoords;
            else if (coordsType == CoordsType.Tile)
                coords = newCoords * new Vector2(gcm.tileSize, gcm.tileSize);
        }

        public virtual Rectangle GetSize()
        {
            return size;
        }

        /// <summary>
        /// Returns a Rectangle which serves as a bounding box for this object.
        /// Must always be reconstructed whenever referenced since it's updated every
        /// update cycle.
        /// </summary>
        /// <returns>The Rectangle of this object.</returns>
        public virtual Rectangle GetBoundingBox()
        {
            // Casting truncates the fraction, whereas Draw and GetClampedCoords round it.
            return new Rectangle((int)coords.X, (int)coords.Y,
                size.Width, size.Height);
        }

        /// <summary>
        /// Returns a Rectangle which serves as the hit box.
        /// </summary>
        /// <returns>The Rectangle of the hitbox.</returns>
        public virtual Rectangle GetHitBox()
        {
            return new Rectangle((int)coords.X, (int)coords.Y,
                size.Width, size.Height);
        }

        /// <summary>
        /// Returns the bottom-half of the sprite in pixels, or the full hit box on the title screen.
        /// </summary>
        /// <returns>Bottom half of the rendered Rectangle.</returns>
        public virtual Rectangle GetTileHitBox()
        {
            // On the title screen tile collision uses the whole hit box rather than the lower
            // half.
            if (gcm.gameState == GameState.TitleScreen)
                return GetHitBox();
            // 1.5D formulas
            else
            {
                // The top part is dropped and the remainder is kept. Height 24 gives an offset of
                // 12 and a box 12 high; height 25 gives an offset of 12 and a box 13 high.
                Int32 offset = (size.Height / 2);
                return new Rectangle((int)coords.X, (int)coords.Y + offset,
                    size.Width, size.Height - offset);
            }
        }
        /// <summary>
        /// Returns a Rectangle which serves as the sight box of this object.
        /// </summary>
        /// <returns>The sight box Rectangle.</returns>
        public virtual Rectangle GetSightBox()
        {
            return new Rectangle((int)coords.X, (int)coords.Y,
                size.Width, size.Height);
        }

        /// <summary>
        /// Returns a Rectangle which serves as the hit box at a short range in front
        /// of and around this object. This could be melee weapon hit range for example.
        /// </summary>
        /// <param name="lengthMultiplier">The piece depth only, as length is set by size.</param>
        /// <returns>The close range sight box Rectangle.</returns>
        public virtual Rectangle GetCloseRangeSightBox(int lengthMultiplier)
        {
            return new Rectangle((int)coords.X, (int)coords.Y,
                size.Width, size.Height);
        }

        /// <summary>
        /// Returns whether the given Rectangle is touching this instance's GetHitBox.
        /// </summary>
        /// <param name="r">The Rectangle (hitbox) to test.</param>
        /// <returns>bool</returns>
        public virtual bool IsTouchedBy(Rectangle r)
        {
            // XNA's Intersects needs overlap, so rectangles that only share an edge do not count
            // as touching.
            if (r.Intersects(GetHitBox()))
                return true;
            else return false;
        }

        /// <summary>
        /// Returns a bool if this object is finished and can be disposed of.
        /// </summary>
        /// <returns>bool</returns>
        public virtual bool IsFinished()
        {
            // The base object never reports itself finished.
            return false;
        }
        #endregion

        #region Actions

        /// <summary>
        /// What to do when the Player or other object touches this object.
        /// </summary>
        public virtual void PerformTouchedAction(Vector2 intersection)
        {
        }

        public virtual void PerformHitAction()
        {
            // Add your behavior here! This method is called whenever some object hits this object.
        }

        /// <summary>
        /// What to do when the Player hits this object.
        /// </summary>
        public virtual void PerformInteractedAction()
        {
            // Add your behavior here! This method is invoked when the Player hits command and
            // intersects this object.
        }

        /// <summary>
        /// Called when damage is inflicted onto this object.
        /// </summary>
        /// <param name="amount">The damage dealt.</param>
        public virtual void TakeDamage(int amount)
        {
            // Floored at 0 so health never goes negative.
            health -= amount;
            if (health < 0) health = 0;
        }

        /// <summary>
        /// Restores a certain amount of health, up to the maximum.
        /// </summary>
        /// <param name="amount">The amount of health to restore.</param>
        public virtual void RestoreHealth(int amount)
        {
            // Capped at maxHealth. A health already above the maximum is also brought down to it.
            health += amount;
            if (health > maxHealth) health = maxHealth;
        }

        /// <summary>
        /// Restores this object to full health.
        /// </summary>
        public virtual void RestoreAllHealth()
        {
            health = maxHealth;
        }
        #endregion

        #region Behavior Methods
        /// <summary>
        /// Returns whether this object is busy, that is, its delayTimer has not yet run down.
        /// </summary>
        public virtual bool IsBusy()
        {
            // True while the delay set by SetDelayTimer is still counting down in Step.
            if (delayTimer > 0) return true;
            else return false;
        }

        /// <summary>
        /// Allows for the direction the object is facing to change and thereby update frameRow.
        /// </summary>
        /// <param name="newDirection">The new Direction.</param>
        public virtual void SetFacingDirection(Direction newDirection)
        {
            // Keep state within range.
            if ((int)newDirection < 0 || (int)newDirection > 3)
                newDirection = Direction.Down;

            // frameRow takes the numeric value of the Direction, so sprite sheet rows must follow
            // that enum's order. Values outside 0..3 were already turned into Down above.
            facingDirection = newDirection;
            frameRow = (int)newDirection;
        }

        /// <summary>
        /// Changes this object's coordinates by the given vector amount.
        /// </summary>
        /// <param name="change">The amounnt to move this object.</param>
        public virtual void Move(Vector2 change)
        {
            // No bound is applied here; Step clamps coords afterwards.
            coords += change;
        }

        /// <summary>
        /// Makes this object stay on screen. This is a fail safe for speedy enemies and players.
        /// </summary>
        public virtual void BindCoordinatesToScreen()
        {
            // Bounds are in pixels. For example, 20 tiles of 16 pixels give 320, so a 16-wide
            // sprite is held to X from 0 to 304. A sprite wider than the room gets a negative X.
            Int32 xBound = gcm.roomTileSize.Width * gcm.tileSize;
            Int32 yBound = gcm.roomTileSize.Height * gcm.tileSize;
            if (coords.X < 0)
                coords.X = 0;
            else if (coords.X + size.Width > xBound)
                coords.X = xBound - size.Width;

            if (coords.Y < 0)
                coords.Y = 0;
            else if (coords.Y + size.Height > yBound)
                coords.Y = yBound - size.Height;

            // Refine coordinates for more crisp drawing.
            coords.X = (int)coords.X;
            // Truncating after the clamp drops any fraction on every step. A positive per-step
            // change below one pixel therefore never builds up into movement.
            coords.Y = (int)coords.Y;
        }

        public virtual void BindCoordinatesToRoom()
        {
            // Keeps a one-pixel margin from every room edge. Unlike BindCoordinatesToScreen, this
            // does not truncate the coordinates.
            Int32 xBound = gcm.roomTileSize.Width * gcm.tileSize;
            Int32 yBound = gcm.roomTileSize.Height * gcm.tileSize;
            // X is held between 1 and xBound - width - 1.
            if (coords.X < 1)
                coords.X = 1;
            else if (coords.X + size.Width > xBound - 1)
                coords.X = xBound - size.Width - 1;

            if (coords.Y < 1)
                coords.Y = 1;
            else if (coords.Y + size.Height > yBound - 1)
                coords.Y = yBound - size.Height - 1;
        }

        #endregion

        #region Utility
        public virtual Vector2 GetVectorFromDirection(Direction dir)
        {
            // Direction.None and any other value give a zero vector.
            Vector2 v = Vector2.Zero;
            switch (dir)
            {
                case Direction.Down: v = new Vector2(0, 1); break;
                case Direction.Up: v = new Vector2(0, -1); break;
                case Direction.Left: v = new Vector2(-1, 0); break;
                case Direction.Right: v = new Vector2(1, 0); break;
            }
            return v;
        }

        /// <summary>
        /// Returns the current clock of this object.
        /// </summary>
        /// <returns>The current timer expired amount in frames.</returns>
        public Int32 GetTimer()
        {
            return timer;
        }

        /// <summary>
        /// Returns the coordinates of this object rounded to whole pixels.
        /// </summary>
        /// <returns>A Vector2 with rounded member values.</returns>
        public Vector2 GetClampedCoords()
        {
            // Rounds to match the position used by Draw.
            return new Vector2((int)Math.Round(coords.X), (int)Math.Round(coords.Y));
        }

        /// <summary>
        /// Instead of returning a Direction, returns the vector of where
        /// this object should move to get closer to the target.
        /// This simplifies pursuit behaviors.
        /// </summary>
        /// <param name="to">The target.</param>
        /// <returns>Vector2</returns>
        public Vector2 GetVectorTo(Vector2 to)
        {
            // Points from this object's center to the target and is not normalized, so its length
            // equals the distance.
            return to - GetCenterCoords();
        }

        /// <summary>
        /// Returns the center coordinates of this object instance
        /// </summary>
        /// <returns>Vector2</returns>
        public Vector2 GetCenterCoords()
        {
            // The halves use integer division, so a width of 15 offsets the center by 7.
            return new Vector2(coords.X + (size.Width / 2), coords.Y + size.Height / 2);
        }

        protected void SetProperFacingDirection()
        {
            // Vertical velocity wins, so diagonal motion faces Up or Down. Zero velocity leaves
            // the facing unchanged. Unlike SetFacingDirection, frameRow is not updated here.
            if (velocity.Y > 0)
                facingDirection = Direction.Down;
            else if (velocity.Y < 0)
                facingDirection = Direction.Up;
            else if (velocity.X < 0)
                facingDirection = Direction.Left;
            else if (velocity.X > 0)
                facingDirection = Direction.Right;
        }
        #endregion

        public virtual void SetState(State newState)
        {
            state = newState;
        }
        /// <summary>
        /// Current state of the agent.
        /// </summary>
        protected State state = State.Normal;

        /// <summary>
        /// Get the opposite Direction from the given.
        /// </summary>
        /// <param name="dir">The Direction to reverse.</param>
        /// <returns>Opposite Direction</returns>
        public static Direction GetOppositeDirection(Direction dir)
        {
            // Any value other than the four directions returns Direction.None.
            if (dir == Direction.Down) return Direction.Up;
            else if (dir == Direction.Up) return Direction.Down;
            else if (dir == Direction.Left) return Direction.Right;
            else if (dir == Direction.Right) return Direction.Left;
            else return Direction.None;
        }

        /// <summary>
        /// Converts degrees to radians.
        /// </summary>
        /// <param name="angle">The angle in degrees.</param>
        /// <returns>The angle in radians.</returns>
        protected double DegreesToRadians(double angle)
        {
            // For example, 90 degrees gives pi/2.
            return (Math.PI * angle / 180.0);
        }

        /// <summary>
        /// Returns the angle of the given vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>Angle as a float.</returns>
        public float VectorToAngle(Vector2 v)
        {
            float angle = 0f;
            // A zero vector cannot be normalized, so it returns an angle of 0.
            if (v != Vector2.Zero)
            {
                v.Normalize();
                // The angle is measured from the +Y axis. Acos gives 0 to pi, and it is negated
                // when X is negative, so the result lies in -pi..pi. For example, (0,1) gives 0,
                // (1,0) gives pi/2 and (0,-1) gives pi. Normalize works on the by-value copy, so
                // the caller's vector is left unchanged.
                angle = (float)Math.Acos(v.Y);
                if (v.X < 0)
                    angle = -angle;
            }
            return angle;
        }
    }
    #region Enumerations
    /// <summary>
    /// The types of hit boxes that can be drawn at any given time with this object.
    /// </summary>
    public enum HitBoxType
    {
        /// <summary>
        /// The full sprite boundaries.
        /// </summary>
        Bounding,
        /// <summary>
        /// The hit box.
        /// </summary>
        Hit,
        /// <summary>
        /// The hit box for touching the floor (half the sprite's height.)
        /// </summary>
        TileCollision,
        /// <summary>
        /// The sight hit box.
        /// </summary>
        Sight,
        /// <summary>
        /// Drawn as a black translucent box over the bounding box.
        /// </summary>
        Info,
        /// <summary>
        /// The layer depth or 'Y' position.
        /// </summary>
        Layer,
        /// <summary>
        /// A rectangle representing a small range around the sprite.
        /// </summary>
        CloseRangeSight
    }
    #endregion
}
