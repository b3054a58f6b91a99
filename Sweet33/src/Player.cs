/*
 * Sets up the player as an Entity with fixed starting stats, sounds and a death animation, and
 * keeps its sprite sheet matched to playerType. Each Step recomputes the sheet name and fetches
 * the texture, which GetTexture caches, before the base Step runs. Move marks the frame as walking
 * and counts walk steps. UpdateAnimationFrame uses that mark and then clears it, so the walk pose
 * only changes on frames where Move was called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    /// <summary>
    /// The character the person plays. Game1 moves it with the arrow keys; rooms, items and enemies read and change it.
    /// </summary>
    class Player : Entity
    {
        public int worldID = 0;
        public int roomID = 0;
        public int kills = 0;
        public int money = 5;
        public int moneyCounter = 5;
        public bool isFireballResistant = false;
        public int mainWeaponNum = 2;
        public int subWeaponNum = 0;
        public PlayerModel playerType = PlayerModel.BOOP;

        /// <summary>
        /// walkTimer counts Move calls rather than frames and is never reset, so the walk cycle
        /// resumes where it stopped.
        /// </summary>
        private int walkTimer = 0;
        private bool isWalking = false;

        public Player(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Player";
            size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            maxHealth = 3;
            health = 3;
            animationRate = 8;
            isSolid = true;
            hasShadow = true;
            shadowHeight = -2;
            showBornAnimation = false;
            sound[(int)SoundAction.Die] = gcm.GetSoundEffect("Player/player_die");
            sound[(int)SoundAction.Hurt] = gcm.GetSoundEffect("Player/player_hurt");
            deathAnimation = gcm.GetTexture("Player/player_die_sheet");
            // Each of the four death frames appears three times in a row in this list.
            deathFrames = new int[] { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3 };
            Initialize();
        }

        public override void Step(GameTime gameTime)
        {
            // The remake's rooms change playerType: the sheet follows it
            graphicSheetName = GetSheetName();
            sprite = gcm.GetTexture(graphicSheetName);
            base.Step(gameTime);
        }

        public override void Move(Vector2 change)
        {
            base.Move(change);
            isWalking = true;
            walkTimer++;
        }

        protected override void UpdateAnimationFrame()
        {
            frameRow = (int)facingDirection;
            // The row follows the facing direction. With animationRate 8, walkTimer % 16 of 0 to 7
            // shows frame 0 and 8 to 15 shows frame 1, so walking alternates every 8 moves.
            // Standing still shows frame 0.
            if (isWalking && walkTimer % (animationRate * 2) >= animationRate)
                frameNum = 1;
            else
                frameNum = 0;
            // Cleared here so the next frame shows a walk pose only if Move runs again before this
            // method.
            isWalking = false;
        }

        public void ChangeMoney(int amount)
        {
            money += amount;
        }

        public void IncreaseMaxHealth(int amount)
        {
            maxHealth += amount;
            // Raising the maximum also refills health to it.
            RestoreAllHealth();
        }

        private string GetSheetName()
        {
            if (playerType == PlayerModel.BLUMCAT)
                return "Player/blumcat_sheet";
            return "Player/player_sheet";
        }

        public override void Initialize()
        {
            // Set before base.Initialize so the base setup sees the sheet for the current
            // playerType.
            graphicSheetName = GetSheetName();
            base.Initialize();
        }
    }
}
