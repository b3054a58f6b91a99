/*
 * Keeps the game's loaded assets and the state of the current playthrough in one object that the
 * rest of the game is handed. Textures and sounds are loaded on first request and cached by name.
 * LoadEverything must run once the graphics device exists and both screen rectangles are set,
 * because it derives the scaling values from them and creates textures and effects.
 * InitializeGameSettings resets the per-playthrough state but keeps achievementEventHandler.
 * InitializeMainGame then places the Player that InitializeGameSettings created and builds the
 * starting room. Affection and flag tallies, random words, tile maths and easing curves are shared
 * helpers for other game code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

using CustomDataTypes;

namespace Sweet33
{
    /// <summary>
    /// The hub of the game: loaded content, the state of one playthrough and the shared helpers
    /// that Game1 and every object reach as gcm.
    /// </summary>
    class GameContentManager
    {
        #region Content
        private ContentManager content;
        public GraphicsDeviceManager graphics;
        public SpriteFont font;
        /// <summary>
        /// Caches keyed by asset name: textures and sounds are filled through Load, effects through
        /// GetEffect.
        /// </summary>
        private Dictionary<string, Texture2D> textures;
        private Dictionary<string, SoundEffect> soundEffects;
        private Dictionary<string, Effect> effects;
        /// <summary>
        /// Load returns this for any texture name Content cannot load. It is created in
        /// LoadEverything, so it is null before that call.
        /// </summary>
        private Texture2D placeholderTexture;
        private SoundEffect silentSound;
        private Song silentSong;
        #endregion

        #region Screen
        /// <summary>
        /// Both rectangles must be set before LoadEverything divides by miniScreenSize.Width. A
        /// width of 0 there makes gfxScale infinite instead of throwing.
        /// </summary>
        public Rectangle miniScreenSize;
        public Rectangle fullScreenSize;
        public float gfxScale = 1;
        public float gfxZoom = 0;
        /// <summary>
        /// Scale and top-left offset that fit the full-size frame inside the display mode with its
        /// aspect ratio kept. Both are computed in LoadEverything.
        /// </summary>
        public float fullScreenDrawScale = 1;
        public Vector2 fullScreenDrawPosition = Vector2.Zero;
        public Texture2D viewportBackground;
        #endregion

        #region World
        public int tileSize = 16;
        /// <summary>
        /// A room is 20 by 9 tiles, which at tileSize 16 is 320 by 144 pixels.
        /// </summary>
        public Rectangle roomTileSize = new Rectangle(0, 0, 20, 9);
        public Rectangle mapDimensions = new Rectangle(0, 0, 16, 16);
        public int objectSpeed = 1;
        public int[,] worldMap;
        public RoomData[] roomData;
        public TileManager tileManager;
        public Room room;
        public Room tempRoom;
        public Player player;
        public ScreenTransition transition;
        #endregion

        #region Game State
        /// <summary>
        /// InitializeGameSettings does not touch gameState, so a new playthrough keeps whatever
        /// state the caller last set.
        /// </summary>
        public GameState gameState = GameState.Intro;
        public Random rnd;
        public UserInput input;
        /// <summary>
        /// eventHandler holds this playthrough's flags and is replaced by InitializeGameSettings.
        /// achievementEventHandler is created once, so its flags, such as the married_ ones,
        /// outlast new games.
        /// </summary>
        public GameEventHandler eventHandler;
        public GameEventHandler achievementEventHandler;
        public bool ISDEBUGON = false;
        public bool[] debugState;
        public List<DebugMessage> debugMessages;
        public List<AchievementNotice> achievementList;
        public List<RenderEffect> renderEffects;
        public List<Script> scripts;
        /// <summary>
        /// Scripts queued by AddScript wait here until RefreshScriptList moves them into scripts.
        /// </summary>
        private List<Script> scriptsToAdd;
        public List<Battle_Transition> battleTransObjects;
        public List<string> saidLines;
        public Dictionary<string, int> affectionLevels;

        public Menu mainMenu;
        public Menu optionsMenu;
        public TextDisplay mainTextDisplay;
        public TextOverlay mainTextOverlay;
        public NPC currentOpponent;

        public bool isMusicOn = true;
        public Song currentMusic;
        public string currentMusicName = "";

        public int titleTimer = 0;
        public int titlePos = 0;
        public int battleTimer = 0;
        public int endingTimer = 0;
        public int introTimer = 0;
        public bool titleButtonPressed = false;
        public Wipe titleWipe;
        public Wipe intro;
        public Battle_Background titleBG;
        public Vector2 logoPos;
        public Vector2 logoStartPos;
        public Vector2 logoTargetPos;
        public float logoDuration = 100;
        #endregion

        /// <summary>
        /// The 19 names also serve as affectionLevels keys and as the suffix of "married_" flags
        /// for the tallies below. A name spelled differently wherever affection or flags are set
        /// would not be counted.
        /// </summary>
        public string[] jalletoNames = { "Dallanix", "Quavivo", "Synevan", "Obvodex", "Zalvitix", "Ruby", "Talvebex",
            "Elsavex", "Taldavik", "Rockstar", "Lorveza", "Garnono", "Taltalix", "Finn", "Brisanix", "Boxhead",
            "Twin B", "Twin A", "Norvira" };

        /// <summary>
        /// The 20 names form "obtained_" and "gave_" flag keys, for example "obtained_Pop Tart",
        /// counted by GetTotalItemsObtained and GetTotalItemsGiven.
        /// </summary>
        public string[] itemNames = { "Wedding Ring", "Pop Tart", "Cheap Hair Gel", "To-Do List", "Plain Pizza", "Excalibur",
            "Sonic Screwdriver", "Glitter Pen", "Candy", "Catnip", "Hot Stuff Magazine", "Anime", "Synthesizer", "Hammer",
            "Yummy Socks", "Cleaning Supplies", "Computer RAM", "Magic Paintbrush", "Box Cutter", "Hobonichi Planner" };

        /// <summary>
        /// Word pools for the GetRandom methods, each holding ten entries picked with equal chance.
        /// </summary>
        private string[] verbs = { "Jump", "Sing", "Marry", "Wander", "Dance", "Glitch", "Sleep", "Shout", "Float", "Blink" };
        private string[] adjectives = { "Sweet", "Strange", "Sleepy", "Lonely", "Shiny", "Broken", "Fuzzy", "Loud", "Hollow", "Lovely" };
        private string[] nouns = { "Heart", "Desert", "Tomato", "Building", "Ring", "Star", "Pixel", "Dream", "Sandwich", "Door" };

        /// <summary>
        /// Only containers and helpers are created here. No asset is loaded until LoadEverything or
        /// the on-demand getters.
        /// </summary>
        public GameContentManager(ContentManager newContent, GraphicsDeviceManager newGraphics)
        {
            content = newContent;
            graphics = newGraphics;

            textures = new Dictionary<string, Texture2D>();
            soundEffects = new Dictionary<string, SoundEffect>();
            effects = new Dictionary<string, Effect>();

            rnd = new Random();
            input = new UserInput();
            eventHandler = new GameEventHandler(this);
            achievementEventHandler = new GameEventHandler(this);

            debugMessages = new List<DebugMessage>();
            achievementList = new List<AchievementNotice>();
            renderEffects = new List<RenderEffect>();
            scripts = new List<Script>();
            scriptsToAdd = new List<Script>();
            battleTransObjects = new List<Battle_Transition>();
            saidLines = new List<string>();
            affectionLevels = new Dictionary<string, int>();
            // One flag per DebugState value, indexed by casting the enum to int.
            debugState = new bool[(int)DebugState._Total];
        }

        #region Loading
        public void LoadEverything()
        {
            // With fullScreenSize 1280 wide and miniScreenSize 320 wide, gfxScale is 4. The float
            // cast keeps ratios such as 1.5 from being truncated.
            gfxScale = (float)fullScreenSize.Width / miniScreenSize.Width;

            GraphicsDevice device = graphics.GraphicsDevice;
            DisplayMode mode = device.DisplayMode;
            // Letterboxing: a 1920 by 1080 display with a 1280 by 576 frame gives ratios 1.5 and
            // 1.875, so the scale is 1.5. The frame is then 1920 by 864 and is drawn at (0, 108)
            // to centre it vertically.
            fullScreenDrawScale = Math.Min((float)mode.Width / fullScreenSize.Width, (float)mode.Height / fullScreenSize.Height);
            fullScreenDrawPosition = new Vector2((mode.Width - fullScreenSize.Width * fullScreenDrawScale) / 2,
                (mode.Height - fullScreenSize.Height * fullScreenDrawScale) / 2);
            viewportBackground = new Texture2D(device, mode.Width, mode.Height);
            // SetData needs one Color per pixel, hence width times height entries.
            viewportBackground.SetData(Enumerable.Repeat(Color.Black, mode.Width * mode.Height).ToArray());

            // SpriteBatch's Texture sort draws the textures in the order they were made: the room's
            // background colour first, then the tiles, then every sprite
            GetTexture("System/blank");
            GetTexture("System/clearblank");
            GetTexture("Layout/tilesheet");

            // Placeholders for the missing art and sounds
            placeholderTexture = new Texture2D(device, 16, 16);
            placeholderTexture.SetData(Enumerable.Repeat(Color.White, 16 * 16).ToArray());
            // 2205 * 2 bytes of 16-bit mono samples at 22050 Hz is 2205 samples, a tenth of a
            // second of silence.
            silentSound = new SoundEffect(new byte[2205 * 2], 22050, AudioChannels.Mono);
            // The path is built from the application folder plus Content's root, so it does not
            // depend on the working directory.
            silentSong = Song.FromUri("silence", new Uri(Path.Combine(AppContext.BaseDirectory, content.RootDirectory, "Music", "silence.ogg")));

            font = content.Load<SpriteFont>("System/font");
            // Reading the seven effects here fills the cache, so later GetEffect calls for these
            // names only do a dictionary lookup.
            foreach (string name in new string[] { "Additive_Lighting", "Spotlight", "Flip_Horizontal", "Flip_Vertical", "Shake_Circle", "Trippy", "Screen_Flash" })
                GetEffect(name);

            tileManager = new TileManager(this);
            intro = new Wipe(this, "System/Title/intro", 180);
        }

        public Texture2D GetTexture(string name)
        {
            return Load(textures, name, placeholderTexture);
        }

        public SoundEffect GetSoundEffect(string name)
        {
            return Load(soundEffects, name, silentSound);
        }

        // The asset of that name, or the placeholder where Content holds none
        private T Load<T>(Dictionary<string, T> loaded, string name, T placeholder)
        {
            // A failed load stores the fallback under the name, so later requests return it from
            // the cache without asking Content again. Only ContentLoadException is caught; any
            // other exception reaches the caller.
            if (!loaded.ContainsKey(name))
            {
                try { loaded[name] = content.Load<T>(name); }
                catch (ContentLoadException) { loaded[name] = placeholder; }
            }
            return loaded[name];
        }

        public Song GetSong(string name)
        {
            return silentSong;
        }

        public Effect GetEffect(string name)
        {
            // Reads the compiled .mgfx file from Content/Effects through TitleContainer, builds
            // the Effect on the graphics device and caches it by name. There is no catch here, so
            // a file that cannot be opened or built throws to the caller.
            if (!effects.ContainsKey(name))
            {
                using (Stream stream = TitleContainer.OpenStream(Path.Combine(content.RootDirectory, "Effects", name + ".mgfx")))
                using (MemoryStream bytes = new MemoryStream())
                {
                    // Copying the stream into a MemoryStream yields the whole file as the single
                    // byte array the Effect constructor takes.
                    stream.CopyTo(bytes);
                    effects[name] = new Effect(graphics.GraphicsDevice, bytes.ToArray());
                }
            }
            return effects[name];
        }

        public WorldMapDataXML GetWorldMap(string name)
        {
            return content.Load<WorldMapDataXML>(name);
        }
        #endregion

        #region Game Flow
        /// <summary>
        /// Puts the playthrough back to a fresh start. Per-game flags, affection, said lines,
        /// scripts and effects are cleared, and menus, text boxes and the opponent are dropped.
        /// Loaded assets, achievement flags and gameState stay as they are. The logo is set to
        /// start one screen height above the top and head for y equal to the screen height.
        /// </summary>
        public void InitializeGameSettings()
        {
            eventHandler = new GameEventHandler(this);
            affectionLevels.Clear();
            saidLines.Clear();
            scripts.Clear();
            // Emptying the queue as well keeps scripts queued in the last game from joining the
            // new one at the next RefreshScriptList.
            scriptsToAdd.Clear();
            renderEffects.Clear();
            battleTransObjects.Clear();

            mainMenu = null;
            optionsMenu = null;
            mainTextDisplay = null;
            mainTextOverlay = null;
            transition = null;
            currentOpponent = null;
            titleWipe = null;

            titleTimer = 0;
            titlePos = 0;
            battleTimer = 0;
            endingTimer = 0;
            introTimer = 0;
            titleButtonPressed = false;
            logoStartPos = new Vector2(0, -miniScreenSize.Height);
            logoTargetPos = new Vector2(0, miniScreenSize.Height);
            logoPos = logoStartPos;
            gfxZoom = 0;
            currentMusicName = "";

            // The Player is created here, so InitializeMainGame must run after this method.
            player = new Player(this);
        }

        /// <summary>
        /// Puts the player at tile (9, 5) of room 48 in world 0, then builds that Room from the
        /// player's own IDs.
        /// </summary>
        public void InitializeMainGame()
        {
            player.worldID = 0;
            player.roomID = 48;
            player.SetCoordinates(new Vector2(9, 5), CoordsType.Tile);
            room = new Room(this, player.worldID, player.roomID);
        }

        /// <summary>
        /// Replaces room with room 15 of world 0 and sets a left-scrolling title background.
        /// </summary>
        public void LoadTitleScreenNPCs()
        {
            titleBG = new Battle_Background_ScrollLeft(this, "System/Title/titlebg");
            room = new Room(this, 0, 15);
        }

        /// <summary>
        /// Queuing instead of adding directly lets code that is looping over scripts add new ones
        /// without changing the list mid-loop.
        /// </summary>
        public void AddScript(Script script)
        {
            scriptsToAdd.Add(script);
        }

        /// <summary>
        /// Appends the queued scripts in the order they were queued, then empties the queue.
        /// Scripts added before this call stay out of scripts until it runs.
        /// </summary>
        public void RefreshScriptList()
        {
            scripts.AddRange(scriptsToAdd);
            scriptsToAdd.Clear();
        }
        #endregion

        #region Affection, Items and Achievements
        /// <summary>
        /// A name never updated reads as 0, so tallies and callers need no seeding of the
        /// dictionary.
        /// </summary>
        public int GetAffectionLevel(string name)
        {
            if (affectionLevels.ContainsKey(name))
                return affectionLevels[name];
            return 0;
        }

        public void UpdateAffectionLevel(string name, int amount)
        {
            // Adds to the current level, starting from 0 for a new name: +3 then -5 leaves -2.
            affectionLevels[name] = GetAffectionLevel(name) + amount;
        }

        public int GetTotalReadyToMarry()
        {
            // Counts only names in jalletoNames whose level is 10 or more; affection stored under
            // any other key is ignored.
            return jalletoNames.Count(name => GetAffectionLevel(name) >= 10);
        }

        public int GetTotalHaters()
        {
            // The test is strictly below 0, so a level of exactly 0 is neither a hater nor ready
            // to marry.
            return jalletoNames.Count(name => GetAffectionLevel(name) < 0);
        }

        public int GetEndingsSeen()
        {
            // Reads achievementEventHandler, so endings count across playthroughs. The item
            // tallies below read the per-game eventHandler, which resets.
            return jalletoNames.Count(name => achievementEventHandler.IsSet("married_" + name));
        }

        public int GetTotalItemsObtained()
        {
            return itemNames.Count(item => eventHandler.IsSet("obtained_" + item));
        }

        public int GetTotalItemsGiven()
        {
            return itemNames.Count(item => eventHandler.IsSet("gave_" + item));
        }

        public string GetRandomVerb()
        {
            // Random.Next excludes its upper bound, so the index runs from 0 to Length - 1.
            return verbs[rnd.Next(0, verbs.Length)];
        }

        public string GetRandomAdjective()
        {
            return adjectives[rnd.Next(0, adjectives.Length)];
        }

        public string GetRandomNoun()
        {
            return nouns[rnd.Next(0, nouns.Length)];
        }
        #endregion

        #region Helpers
        public Vector2 TileCoords(float x, float y)
        {
            // Converts tile units to pixels: tile (9, 5) at tileSize 16 gives (144, 80).
            return new Vector2(x * tileSize, y * tileSize);
        }

        public Vector2 MiniScreenCenter()
        {
            // The halving is integer division before conversion, so a width of 321 gives 160, not
            // 160.5.
            return new Vector2(miniScreenSize.Width / 2, miniScreenSize.Height / 2);
        }

        // Robert Penner's easing equations: t is the time, b the start, c the change and d the duration.
        public float EaseInQuad(float t, float b, float c, float d)
        {
            // Dividing t by d gives progress from 0 to 1; a d of 0 makes it infinite or NaN rather
            // than throwing. Example: t 50, b 0, c 100, d 100 gives 0.5 squared times 100 = 25.
            t /= d;
            return c * t * t + b;
        }

        public float EaseInCubic(float t, float b, float c, float d)
        {
            // Same shape as EaseInQuad with a cube: t 50 of d 100 with c 100 gives 12.5.
            t /= d;
            return c * t * t * t + b;
        }

        public float EaseOutBounce(float t, float b, float c, float d)
        {
            // Progress is split into four bands ending at 1/2.75, 2/2.75, 2.5/2.75 and 1. Each
            // band is a parabola that reaches 1 at its right edge and dips to 0.75, 0.9375 and
            // 0.984375 in the later bands, giving shrinking bounces. At t = d the last band gives
            // 7.5625 * (0.25/2.75)^2 + 0.984375 = 1, so the result is b + c.
            if ((t /= d) < (1 / 2.75f))
                return c * (7.5625f * t * t) + b;
            else if (t < (2 / 2.75f))
                return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + .75f) + b;
            else if (t < (2.5 / 2.75))
                return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + .9375f) + b;
            else
                return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + .984375f) + b;
        }
        #endregion
    }
}
