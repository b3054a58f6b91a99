/*
 * Builds and runs one screen-sized room of a tile-based world. The constructor loads the world's
 * tile grid into the shared content manager. LoadRoom then copies this room's slice out of that
 * grid and uses reflection to call a method named _RD_W{world}_R{room}. Those methods set the
 * room's name, music and lighting and add its enemies and objects, and many of them hook a static
 * _Conditions_ method that Step calls every frame. When no matching method exists, LoadRoom
 * generates a room with a random background, characters, items and music. Step, Draw and the
 * collision queries serve the game loop, and anything added through AddEnemy or AddObject waits in
 * a pending list until a Refresh call moves it into the live list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using CustomDataTypes;

namespace Sweet33
{
    /// <summary>
    /// Holds one room's tiles, contents and per-room rules. The pair (worldID, roomID) identifies
    /// the room, and roomID is a row-major index into a map that is gcm.mapDimensions.Width rooms
    /// wide.
    /// </summary>
    class Room
    {
        /// <summary>
        /// Shared content manager. Besides textures and songs, it carries the world map, the
        /// player, the event flags, the tile rules and the debug switches that nearly every method
        /// here reads or writes.
        /// </summary>
        private GameContentManager gcm;
        public Texture2D backgroundTexture;
        private Texture2D foregroundTexture;
        private Texture2D tileSheetTexture;

        /// <summary>
        /// This room's tile numbers, indexed [row, column] and sized roomTileSize.Height by
        /// roomTileSize.Width. Draw turns each number into a cell of the tile sheet, and the
        /// collision and empty-tile checks ask gcm.tileManager whether the number is solid. The
        /// array must be filled before a room-definition method runs, because placements at
        /// Vector2.Zero search it for free tiles.
        /// </summary>
        private int[,] tiles;

        /// <summary>
        /// Exits out of this room. AddAutomaticRoomConnections adds the edge exits to neighbouring
        /// rooms, and some room methods and condition scripts append extra ones.
        /// </summary>
        public List<RoomConnection> roomConnections;
        public List<Enemy> enemies;
        /// <summary>
        /// Pending enemies. AddEnemy only appends here, and RefreshEnemyList moves them into
        /// enemies. Code that reads enemies, such as the enemy-count checks in the condition
        /// scripts, sees a new enemy only after that refresh.
        /// </summary>
        public List<Enemy> enemiesToAdd;
        public List<Weapon> weapons;
        public List<GameObject> objects;
        /// <summary>
        /// Pending objects, filled by both AddObject overloads and moved into objects by
        /// RefreshObjectList. IsSolidObjectAt and the shutter-door checks look only at objects, so
        /// a pending object neither blocks movement nor pushes the player.
        /// </summary>
        public List<GameObject> objectsToAdd;
        public List<HotSpot> hotspots;

        /// <summary>
        /// Offset added to the background fill, every tile and the foreground when drawing. The
        /// constructor resets it to zero after loading.
        /// </summary>
        public Vector2 screenCoords = Vector2.Zero;

        private Vector2 foregroundPos = new Vector2(0, 0);
        /// <summary>
        /// Fill colour used when no background object exists. Draw tints a blank texture with it
        /// over the whole room area.
        /// </summary>
        private Color backgroundColor = Color.Green;

        /// <summary>
        /// Animated background. LoadRoom creates it when backgroundName is neither null nor empty,
        /// and always creates one for a generated room. While it is null, Draw falls back to
        /// backgroundColor and Step skips it.
        /// </summary>
        public Background background;
        /// <summary>
        /// Per-room hook that Step calls every frame with gcm and this room. Room methods attach a
        /// static _Conditions_ method with +=. For rooms that attach nothing it stays null, and
        /// Step then skips the call.
        /// </summary>
        private EventScript conditionScript;

        /// <summary>
        /// Source offset into backgroundTexture. When a texture is set, Step moves X one pixel per
        /// frame and wraps it.
        /// </summary>
        public Vector2 backgroundSourcePos = new Vector2(120, 50);

        // Room metadata
        public bool hasForeground = false;
        public string name = "";
        public string subtitle = "";
        /// <summary>
        /// Counts Step calls since the room was built. Condition scripts test timer == 0 to act
        /// once per entry. This works because Step raises the timer only after the condition
        /// script, the start behaviour and the music have run for that frame.
        /// </summary>
        public int timer = 0;
        public int roomID = 0;
        public int worldID = 0;
        /// <summary>
        /// Ids of the four neighbouring rooms, filled by LoadRoom in the order below, above, left,
        /// right. An entry is -1 where that neighbour lies off the map.
        /// </summary>
        public int[] roomRelations = new int[4];

        /// <summary>
        /// Optional script that Step executes on the first frame only, after the condition script.
        /// </summary>
        public Script startBehavior = null;

        /// <summary>
        /// Static, so every Room shares one random sequence for placements, generated rooms and the
        /// chance rolls in the room methods.
        /// </summary>
        private static Random rnd = new Random();

        /// <summary>
        /// Room methods clear isLightOn for dark rooms and choose a grey lightMaskBackground. The
        /// level-0 room 64 condition script also changes both values as its enemies fall.
        /// </summary>
        public bool isLightOn = true;
        public Color lightMaskBackground = Color.Black;

        public bool isStaticBackground = false;
        /// <summary>
        /// Asset names that the room methods fill in. LoadRoom reads the background and foreground
        /// names after the room method runs, and Step passes musicName to PlayMusic on the first
        /// frame. For background and foreground, null and empty both mean none. PlayMusic, however,
        /// treats null as stop and empty as leave the current song playing.
        /// </summary>
        public string backgroundName = "";
        public string foregroundName = "";
        public string musicName = "";

        /// <summary>
        /// The order of steps matters. tiles must exist at the right size, exits are computed from
        /// roomID before loading, and LoadWorld must fill gcm.worldMap before LoadRoom copies this
        /// room's slice from it. AddAutomaticRoomConnections also reads gcm.player's size, so the
        /// player must already exist.
        /// </summary>
        public Room(GameContentManager newGcm, int newWorldID, int newID)
        {
            worldID = newWorldID;
            roomID = newID;
            gcm = newGcm;

            // One shared sheet for every room. Draw reads ten tiles per sheet row from it.
            tileSheetTexture = gcm.GetTexture("Layout/tilesheet");
            tiles = new int[gcm.roomTileSize.Height, gcm.roomTileSize.Width];

            enemies = new List<Enemy>();
            enemiesToAdd = new List<Enemy>();
            weapons = new List<Weapon>();
            objects = new List<GameObject>();
            objectsToAdd = new List<GameObject>();
            roomConnections = new List<RoomConnection>();
            hotspots = new List<HotSpot>();

            backgroundTexture = null;
            conditionScript = null;

            // Uses the roomID set just above together with gcm.mapDimensions. These exits are
            // added before the room method runs, so a room method's own connections come after
            // them in the list.
            AddAutomaticRoomConnections();

            // Reloads the world map on every construction, replacing gcm.worldMap and
            // gcm.roomData. Any earlier writes to either are lost, and both then match the world
            // this room belongs to.
            LoadWorld(worldID);
            LoadRoom(worldID, roomID);

            // Restored after loading, so each new room starts unshifted with its background scroll
            // window at its starting point.
            screenCoords = Vector2.Zero;
            backgroundSourcePos = new Vector2(120, 50);
        }

        /// <summary>
        /// Room definition that LoadRoom's reflection lookup finds for world 1, room 50. Like every
        /// _RD_ method, it runs after tiles are loaded and before the pending lists are flushed.
        /// That is why its AddObject calls at Vector2.Zero can land on random non-solid tiles.
        /// </summary>
        public void _RD_W1_R50()
        {
            name = "Room 50";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            // Hooks the once-only title overlay below. Step calls it on every frame this room is
            // active.
            conditionScript += Room._Conditions_W1_R50;

            // Each box goes to a separate random empty tile because the position passed is
            // Vector2.Zero. Two boxes can still share a tile, since the search checks tiles and
            // not objects.
            for (int i = 0; i < 4; i++ )
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }
            
            // The item is placed only while its flag is unset, so after it is obtained it is not
            // rebuilt on later visits. The same guard pattern controls every flagged item, enemy
            // and door in this file.
            if (!gcm.eventHandler.IsSet("obtained_plunger"))
            {
                AddObject(new Item_Plunger(gcm), new Vector2(1, 2), CoordsType.Tile);
            }

            // A one-pixel-high strip along the room's bottom edge, as wide as the room in pixels
            // (roomTileSize.Width * tileSize). It leads to world 0, room 64 and arrives at tile
            // (3, 6) with a vertical shutter transition. It sits alongside any automatic bottom
            // exit added earlier.
            roomConnections.Add(new RoomConnection(gcm, new Rectangle(0, gcm.roomTileSize.Height * gcm.tileSize - 1, gcm.roomTileSize.Width * gcm.tileSize, 1), 0, 64, gcm.TileCoords(3, 6), Direction.Down, null, TransitionType.VerticalShutter));
        }

        /// <summary>
        /// Called every frame through conditionScript; the cast assumes obj is the Room that Step
        /// passes. The flag is set before the overlay script runs, so the overlay appears on the
        /// first frame of the first visit and never again while that flag stays set.
        /// </summary>
        public static void _Conditions_W1_R50(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level1_name_shown"))
            {
                gcm.eventHandler.Set("level1_name_shown");

                Script script = new Script(gcm);
                script.Load(@"
                   OVERLAY Basement of Mystery
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Two bats and a spider go to random free tiles. While obtained_jewel1 is unset, an upward
        /// door stands at tile (9, 0).
        /// </summary>
        public void _RD_W1_R34()
        {
            name = "Room 34";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Spider(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            // This door uses the same flag as the jewel item and its door in world 1, room 18.
            // Obtaining the jewel therefore removes both doors from all later loads.
            if (!gcm.eventHandler.IsSet("obtained_jewel1"))
                AddObject(new Object_Door(gcm, Direction.Up, "obtained_jewel1"), new Vector2(9, 0), CoordsType.Tile);
        }

        public static void _Conditions_W1_R34(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Dark room with a mouse, a bat and eight boxes, all at random free tiles.
        /// </summary>
        public void _RD_W1_R33()
        {
            name = "Room 33";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            // Mask colour for this dark room. The dark level-1 rooms use different greys: 100
            // here, 50 in room 32, 70 in rooms 16 and 17, 20 in room 0.
            lightMaskBackground = new Color(100, 100, 100, 255);
        }

        public static void _Conditions_W1_R33(GameContentManager gcm, Object obj)
        {
        }

        public void _RD_W1_R32()
        {
            name = "Room 32";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            lightMaskBackground = new Color(50, 50, 50, 255);
        }

        public static void _Conditions_W1_R32(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Same layout rules as its neighbours, plus a lamp object at the fixed tile (5, 5).
        /// </summary>
        public void _RD_W1_R16()
        {
            name = "Room 16";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            AddObject(new Object_Lamp(gcm), new Vector2(5, 5), CoordsType.Tile);

            isLightOn = false;
            lightMaskBackground = new Color(70, 70, 70, 255);
        }

        public static void _Conditions_W1_R16(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Dark room with no enemies, eight random boxes and one talking NPC.
        /// </summary>
        public void _RD_W1_R0()
        {
            name = "Room 0";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            lightMaskBackground = new Color(20, 20, 20, 255);

            // NPCs are configured field by field and then initialised. The one-argument AddObject
            // keeps n.coords exactly as set, and TileCoords has already produced pixel
            // coordinates. No tile scaling or random placement applies here, unlike the
            // three-argument overload.
            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 5);
            // [NEWLINE] markers in NPC and script text split the message into lines. Plain "\n"
            // characters in script strings elsewhere separate script commands.
            n.text = "I'm dying for a donut![NEWLINE]......[NEWLINE]......[NEWLINE]I died for a donut!";
            n.graphicSheetName = "Enemies/Ghost/ghost_sheet";
            n.AssignActionFromString("walking");
            n.Initialize();

            AddObject(n);
        }

        public static void _Conditions_W1_R0(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Room with a shutter door: it stays shut until every enemy here is defeated, through
        /// _Conditions_W1_R17.
        /// </summary>
        public void _RD_W1_R17()
        {
            name = "Room 17";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            conditionScript += Room._Conditions_W1_R17;

            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            // Four candles, one near each corner: columns 1 and 18, rows 1 and 7.
            AddObject(new Object_Candle(gcm), new Vector2(1, 1), CoordsType.Tile);
            AddObject(new Object_Candle(gcm), new Vector2(1, 7), CoordsType.Tile);
            AddObject(new Object_Candle(gcm), new Vector2(18, 1), CoordsType.Tile);
            AddObject(new Object_Candle(gcm), new Vector2(18, 7), CoordsType.Tile);

            // Added only until the flag is set. _Conditions_W1_R17 sets the flag when the enemy
            // list empties, so later loads build the room without this door.
            if (!gcm.eventHandler.IsSet("level1_door1_opened"))
                AddObject(new Object_Door(gcm, Direction.Up, "level1_door1_opened"), new Vector2(9, 0), CoordsType.Tile);

            isLightOn = false;
            lightMaskBackground = new Color(70, 70, 70, 255);
        }

        /// <summary>
        /// Runs each frame. It lets CheckShutterDoor_Enemies push the player out of the door on
        /// entry and set level1_door1_opened once no enemies remain.
        /// </summary>
        public static void _Conditions_W1_R17(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Enemies(gcm, (Room)obj, "level1_door1_opened");
        }

        public void _RD_W1_R1()
        {
            name = "Room 1";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            lightMaskBackground = new Color(60, 60, 60, 255);
        }

        public static void _Conditions_W1_R1(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Shutter-door room guarded by a single eye ghost. The door sits on the right wall at tile
        /// (19, 3) and faces right.
        /// </summary>
        public void _RD_W1_R2()
        {
            name = "Room 2";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            conditionScript += Room._Conditions_W1_R2;

            AddEnemy(new Enemy_Eye_Ghost(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("level1_door2_opened"))
                AddObject(new Object_Door(gcm, Direction.Right, "level1_door2_opened"), new Vector2(19, 3), CoordsType.Tile);

            isLightOn = false;
            lightMaskBackground = new Color(40, 40, 40, 255);
        }

        /// <summary>
        /// Same enemy-cleared door rule as room 17, for level1_door2_opened.
        /// </summary>
        public static void _Conditions_W1_R2(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Enemies(gcm, (Room)obj, "level1_door2_opened");
        }

        public void _RD_W1_R3()
        {
            name = "Room 3";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            AddEnemy(new Enemy_Snake(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Spider(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Snail(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            lightMaskBackground = new Color(60, 60, 60, 255);
        }

        public static void _Conditions_W1_R3(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Shutter-door room with three enemies. Its door is on the bottom row at (9, 8) and faces
        /// up.
        /// </summary>
        public void _RD_W1_R4()
        {
            name = "Room 4";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            conditionScript += Room._Conditions_W1_R4;

            AddEnemy(new Enemy_Mouse(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);
            AddEnemy(new Enemy_Bat(gcm), Vector2.Zero, CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("level1_door3_opened"))
                AddObject(new Object_Door(gcm, Direction.Up, "level1_door3_opened"), new Vector2(9, 8), CoordsType.Tile);

            isLightOn = false;
            lightMaskBackground = new Color(60, 60, 60, 255);
        }

        /// <summary>
        /// Same enemy-cleared door rule, for level1_door3_opened.
        /// </summary>
        public static void _Conditions_W1_R4(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Enemies(gcm, (Room)obj, "level1_door3_opened");
        }

        /// <summary>
        /// Dark room holding sixteen boxes at random free tiles and nothing else.
        /// </summary>
        public void _RD_W1_R20()
        {
            name = "Room 20";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            for (int i = 0; i < 16; i++)
            {
                AddObject(new Object_Cardboard_Box(gcm), Vector2.Zero, CoordsType.Tile);
            }

            isLightOn = false;
            lightMaskBackground = new Color(60, 60, 60, 255);
        }

        public static void _Conditions_W1_R20(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Level-1 boss room. It is lit explicitly, and the boss and both side doors exist only
        /// until level1_boss_defeated is set.
        /// </summary>
        public void _RD_W1_R19()
        {
            name = "Room 19";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            isLightOn = true;

            conditionScript += Room._Conditions_W1_R19;
            
            if (!gcm.eventHandler.IsSet("level1_boss_defeated"))
            {
                // _Boss_W1_R19 casts its obj argument to Enemy_Dust_Monster, so it must be
                // attached to this enemy type. It is added to the boss's reactionScript delegate
                // here.
                Enemy_Dust_Monster n = new Enemy_Dust_Monster(gcm);
                n.reactionScript += Room._Boss_W1_R19;

                AddEnemy(n, new Vector2(8, 3), CoordsType.Tile);
            }

            // Twelve boxes at fixed tiles, three in an L shape near each corner: (2,1) (3,1)
            // (2,2), (17,1) (18,1) (18,2), (1,5) (1,6) (2,6), (18,5) (18,6) (17,6).
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(2, 1), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(3, 1), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(2, 2), CoordsType.Tile);

            AddObject(new Object_Cardboard_Box(gcm), new Vector2(17, 1), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(18, 1), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(18, 2), CoordsType.Tile);

            AddObject(new Object_Cardboard_Box(gcm), new Vector2(1, 5), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(1, 6), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(2, 6), CoordsType.Tile);

            AddObject(new Object_Cardboard_Box(gcm), new Vector2(18, 5), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(18, 6), CoordsType.Tile);
            AddObject(new Object_Cardboard_Box(gcm), new Vector2(17, 6), CoordsType.Tile);

            // Doors on both side walls at row 3, kept only while the boss lives. The defeat script
            // sets the flag that drops them from later loads.
            if (!gcm.eventHandler.IsSet("level1_boss_defeated"))
            {
                AddObject(new Object_Door(gcm, Direction.Right, "level1_boss_defeated"), new Vector2(19, 3), CoordsType.Tile);
                AddObject(new Object_Door(gcm, Direction.Left, "level1_boss_defeated"), new Vector2(0, 3), CoordsType.Tile);
            }
        }

        /// <summary>
        /// This sets no flag of its own. Every entry while the boss lives, including a re-entry
        /// after leaving, replays the intro: the player is pushed 16 pixels left, the music stops,
        /// and the boss song starts. Only level1_boss_defeated ends this.
        /// </summary>
        public static void _Conditions_W1_R19(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level1_boss_defeated"))
            {
                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   MOVEPLAYER -16 0
                   STOPMUSIC
                   SOUND Enemies/Bosses/boss_entrance
                   PAUSE 80
                   TEXT This is my basement, gwag![NEWLINE]Find your own![NEWLINE]Gwa gwa gwa!
                   LOADMUSIC boss_battle
                   STARTMUSIC
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Runs whenever the boss calls its reactionScript. The speech flag is set before the
        /// script is built, so further calls at health 0 skip it. The script sets
        /// level1_boss_defeated, which removes the boss and doors from later loads and silences the
        /// intro in _Conditions_W1_R19.
        /// </summary>
        public static void _Boss_W1_R19(GameContentManager gcm, Object obj)
        {
            Enemy e = (Enemy_Dust_Monster)obj;

            if (e.health == 0 && !gcm.eventHandler.IsSet("level1_boss_defeat_speech"))
            {
                gcm.eventHandler.Set("level1_boss_defeat_speech");

                Script script = new Script(gcm);
                script.Load(@"
                   STOPMUSIC
                   LOCKGAME
                   TEXT Curse you, ugly child![NEWLINE]This basement was my kingdom...[NEWLINE]Now my dreams are as empty as your[NEWLINE]heart, gwag...
                   UNLOCKGAME
                   SETFLAG level1_boss_defeated
                   SETFLAG level1_boss_script_done
                   LOADMUSIC overworld
                   PAUSE 80
                   STARTMUSIC
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Treasure room. The jewel sits at tile (9, 4), and a door on the bottom row faces up.
        /// Both exist only while obtained_jewel1 is unset.
        /// </summary>
        public void _RD_W1_R18()
        {
            name = "Room 18";
            subtitle = "Level-1";
            backgroundColor = new Color(20, 50, 110, 255);
            backgroundName = null;
            foregroundName = null;
            musicName = "overworld";

            conditionScript += Room._Conditions_W1_R18;

            if (!gcm.eventHandler.IsSet("obtained_jewel1"))
            {
                AddObject(new Item_Jewel1(gcm), new Vector2(9, 4), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_jewel1"))
                AddObject(new Object_Door(gcm, Direction.Up, "obtained_jewel1"), new Vector2(9, 8), CoordsType.Tile);
        }

        /// <summary>
        /// Uses the flag variant of the shutter check: the door depends on the jewel being
        /// obtained, not on enemies.
        /// </summary>
        public static void _Conditions_W1_R18(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Flag(gcm, (Room)obj, "obtained_jewel1");
        }

        /// <summary>
        /// World 1, room 112, shown as the first room of the "Level-0" sequence. The non-empty
        /// backgroundName makes LoadRoom create a Background from the space image instead of using
        /// the flat colour fill.
        /// </summary>
        public void _RD_W1_R112()
        {
            name = "Room 1";
            subtitle = "Level-0";
            backgroundColor = new Color(0, 0, 0, 255);
            backgroundName = "Layout/Backgrounds/space_background";
            foregroundName = null;
            musicName = "dungeon0_main";

            conditionScript += Room._Conditions_W1_R112;

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Crystal_Bush(gcm), Vector2.Zero, CoordsType.Tile);
            }
        }

        /// <summary>
        /// On the first frame of the first visit, this switches the player to the BLUMCAT model
        /// before the scene plays. The flag blocks repeats. The level-0 boss room later sets the
        /// model back to BOOP.
        /// </summary>
        public static void _Conditions_W1_R112(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level0_blum_line1"))
            {
                gcm.player.playerType = PlayerModel.BLUMCAT;

                gcm.eventHandler.Set("level0_blum_line1");

                Script script = new Script(gcm);
                script.Load(@"
                   STOPMUSIC
                   LOCKGAME
                   ADDOBJECT NPC NPCs/Blum/blum_sheet 8 5
                   PAUSE 50
                   TEXT This is it, Boop![NEWLINE]The Space Lord's castle![NEWLINE]Go kick his butt and save the[NEWLINE]omniverse!
                   OVERLAY Space Lord's Castle
                   STARTMUSIC
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Guardian room. The two skulls appear only while level0_door1_opened is unset, and their
        /// damageStrength is set to 0 as for every enemy in the level-0 rooms.
        /// </summary>
        public void _RD_W1_R96()
        {
            name = "Room 2";
            subtitle = "Level-0";
            backgroundColor = new Color(0, 0, 0, 255);
            backgroundName = "Layout/Backgrounds/space_background";
            foregroundName = null;
            musicName = "dungeon0_main";

            conditionScript += Room._Conditions_W1_R96;

            if (!gcm.eventHandler.IsSet("level0_door1_opened"))
            {
                Enemy_Super_Skull n = new Enemy_Super_Skull(gcm);
                n.damageStrength = 0;
                AddEnemy(n, new Vector2(2, 1), CoordsType.Tile);

                n = new Enemy_Super_Skull(gcm);
                n.damageStrength = 0;
                AddEnemy(n, new Vector2(14, 1), CoordsType.Tile);
            }

            // Both doors are added on every load, unlike the level-1 rooms. They carry the flag
            // that _Conditions_W1_R96 sets once the guardians are gone.
            AddObject(new Object_Door(gcm, Direction.Down, "level0_door1_opened"), new Vector2(9, 0), CoordsType.Tile);
            AddObject(new Object_Door(gcm, Direction.Up, "level0_door1_opened"), new Vector2(9, 8), CoordsType.Tile);
        }

        /// <summary>
        /// The shutter check runs before the dialogue, so on the first frame the player is pushed
        /// out of a door before the script starts. When no enemies spawned, the door flag is
        /// already set and the check does nothing.
        /// </summary>
        public static void _Conditions_W1_R96(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Enemies(gcm, (Room)obj, "level0_door1_opened");

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level0_blum_line2"))
            {
                gcm.eventHandler.Set("level0_blum_line2");

                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   ADDOBJECT NPC NPCs/Blum/blum_sheet 8 7
                   PAUSE 10
                   TEXT It's the Space Lord's guardians![NEWLINE]You'll have to defeat them to[NEWLINE]continue forward!
                   PAUSE 10
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Eighty zero-damage pods, each at its own random search over the inner tiles (columns 2
        /// to Width-2, rows 2 to Height-2). Only solid tiles are avoided, so pods may overlap one
        /// another.
        /// </summary>
        public void _RD_W1_R80()
        {
            name = "Room 3";
            subtitle = "Level-0";
            backgroundColor = new Color(0, 0, 0, 255);
            backgroundName = "Layout/Backgrounds/space_background";
            foregroundName = null;
            musicName = "dungeon0_main";

            conditionScript += Room._Conditions_W1_R80;

            for (int i = 0; i < 80; i++)
            {
                Enemy_Alien_Pod n = new Enemy_Alien_Pod(gcm);
                n.damageStrength = 0;
                AddEnemy(n, Vector2.Zero, CoordsType.Tile);
            }

            // The downward door at (9, 0) is always added and keyed to obtained_space_key. The key
            // itself, at tile (1, 3), is placed only until that flag is set.
            AddObject(new Object_Door(gcm, Direction.Down, "obtained_space_key"), new Vector2(9, 0), CoordsType.Tile);

            if (!gcm.eventHandler.IsSet("obtained_space_key"))
                AddObject(new Item_Space_Key(gcm), new Vector2(1, 3), CoordsType.Tile);
        }

        /// <summary>
        /// Uses the flag variant, so the pods never have to be cleared: picking up the key sets the
        /// flag that the door and this check watch.
        /// </summary>
        public static void _Conditions_W1_R80(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            Room.CheckShutterDoor_Flag(gcm, (Room)obj, "obtained_space_key");

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level0_blum_line3"))
            {
                gcm.eventHandler.Set("level0_blum_line3");

                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   PAUSE 10
                   ADDOBJECT NPC NPCs/Blum/blum_sheet 8 8
                   TEXT Looks like you'll need that[NEWLINE]Space Key to continue forward.[NEWLINE]Watch your step!
                   PAUSE 10
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Dark switch room. Four zero-damage shades all start on tile (1, 1), since an explicit
        /// non-zero position skips the random search. Two switches, each with its own flag, sit at
        /// the left and right ends of row 4.
        /// </summary>
        public void _RD_W1_R64()
        {
            name = "Room 4";
            subtitle = "Level-0";
            backgroundColor = new Color(0, 0, 0, 255);
            backgroundName = "Layout/Backgrounds/space_background";
            foregroundName = null;
            musicName = "dungeon0_main";

            isLightOn = false;

            conditionScript += Room._Conditions_W1_R64;

            for(int i = 0; i < 4; i++)
            {
                Enemy_Shade n = new Enemy_Shade(gcm);
                n.damageStrength = 0;
                AddEnemy(n, new Vector2(1, 1), CoordsType.Tile);
            }

            AddObject(new Object_Door(gcm, Direction.Down, "level0_door2_opened"), new Vector2(9, 0), CoordsType.Tile);
            AddObject(new Object_Switch(gcm, "level0_switch1_pressed"), new Vector2(1, 4), CoordsType.Tile);
            AddObject(new Object_Switch(gcm, "level0_switch2_pressed"), new Vector2(18, 4), CoordsType.Tile);

            for (int i = 0; i < 8; i++)
            {
                AddObject(new Object_Crystal_Bush(gcm), Vector2.Zero, CoordsType.Tile);
            }
        }

        /// <summary>
        /// Runs every frame. In order, it opens the bridge when both switch flags are set, applies
        /// the bridge tiles, plays the first-visit dialogue, runs the enemy shutter check, and then
        /// adjusts the darkness from the enemy count.
        /// </summary>
        public static void _Conditions_W1_R64(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (!gcm.eventHandler.IsSet("level0_bridge_opened"))
            {
                // This check repeats every frame until the script's SETFLAG runs. After that, the
                // outer test on level0_bridge_opened skips the block for good.
                if (gcm.eventHandler.IsSet("level0_switch1_pressed") && gcm.eventHandler.IsSet("level0_switch2_pressed"))
                {
                    Script script = new Script(gcm);
                    script.Load(@"
                       LOCKGAME
                       STOPMUSIC
                       SOUND Music/puzzle_solved
                       PAUSE 40
                       SHAKESCREEN 30 .003
                       PAUSE 30
                       SOUND Objects/Door/door_open
                       SETFLAG level0_bridge_opened
                       STARTMUSIC
                       UNLOCKGAME
                    ");
                    script.Execute();
                }
            }

            // Rewritten every frame while the flag is set, and on the first frame of each later
            // visit. ChangeTile writes only this room's tiles array, so a fresh load starts from
            // the world-map layout again. With a room 20 tiles wide, index 69 is row 3, column 9,
            // and index 70 is column 10.
            if (gcm.eventHandler.IsSet("level0_bridge_opened"))
            {
                room.ChangeTile(69, 80);
                room.ChangeTile(70, 80);
            }

            if (room.timer == 0 && !gcm.eventHandler.IsSet("level0_blum_line4"))
            {
                gcm.eventHandler.Set("level0_blum_line4");

                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   PAUSE 10
                   ADDOBJECT NPC NPCs/Blum/blum_sheet 8 8
                   TEXT It's dark, but I see a chasm ahead.[NEWLINE]No worries, though![NEWLINE]There's gotta be a switch or two[NEWLINE]around here somewhere!
                   PAUSE 10
                   UNLOCKGAME
                ");
                script.Execute();
            }

            Room.CheckShutterDoor_Enemies(gcm, (Room)obj, "level0_door2_opened");

            // The room lights up once every enemy is gone. Until then, the mask darkens with the
            // enemy count.
            if (room.enemies.Count == 0)
            {
                room.isLightOn = true;
            }
            else
            {
                // With the four starting shades, m = 40 - 4 * 10 = 0. Three left gives 10, two
                // gives 20, and one gives 30, so each defeat lightens the mask by 10 per channel.
                int m = 40 - (room.enemies.Count * 10);
                room.lightMaskBackground = new Color(m, m, m, 255);
            }
        }

        /// <summary>
        /// Level-0 boss room. The blob at tile (9, 1) is added on every load, with no flag guard,
        /// and its reactionScript is hooked to _Boss_W1_R48.
        /// </summary>
        public void _RD_W1_R48()
        {
            name = "Room 5";
            subtitle = "Level-0";
            backgroundColor = new Color(0, 0, 0, 255);
            backgroundName = "Layout/Backgrounds/space_background";
            foregroundName = null;
            musicName = "dungeon0_boss";

            conditionScript += Room._Conditions_W1_R48;

            Enemy_Blob n = new Enemy_Blob(gcm);
            n.reactionScript += Room._Boss_W1_R48;
            n.damageStrength = 0;
            AddEnemy(n, new Vector2(9, 1), CoordsType.Tile);
        }

        /// <summary>
        /// The intro script has no flag guard, so it plays on each entry. While
        /// level0_boss_script_done is set, the second block runs on every frame.
        /// </summary>
        public static void _Conditions_W1_R48(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (room.timer == 0)
            {
                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   MOVEPLAYER 0 -16
                   CHANGETILES 169:139 170:139
                   STOPMUSIC
                   SOUND Enemies/Bosses/boss_entrance
                   PAUSE 80
                   TEXT Dimensional Warrior Boop![NEWLINE]You have annoyed me for the last[NEWLINE]time! Prepare to taste[NEWLINE]multi-dimensional death!
                   STARTMUSIC
                   UNLOCKGAME
                ");
                script.Execute();
            }

            if (gcm.eventHandler.IsSet("level0_boss_script_done"))
            {
                // The exit rectangle covers the whole room (0, 0, full width, full height), so the
                // player is inside it wherever they stand. It leads to world 2, room 0, arriving
                // at pixel (96, 16) with a fade to black.
                RoomConnection rc = new RoomConnection(gcm, new Rectangle(0, 0, gcm.roomTileSize.Width * gcm.tileSize, gcm.roomTileSize.Height * gcm.tileSize), 2, 0, new Vector2(96, 16), Direction.Down, null, TransitionType.FadeBlack);
                gcm.room.roomConnections.Add(rc);

                // Resets the player to fixed starting values: no kills, 5 money, 3 of 3 health, no
                // fireball resistance, and weapon slots 2 and 0. It also switches the model from
                // BLUMCAT, set in room 112, back to BOOP.
                gcm.player.kills = 0;
                gcm.player.money = 5;
                gcm.player.moneyCounter = 5;
                gcm.player.maxHealth = 3;
                gcm.player.health = 3;
                gcm.player.isFireballResistant = false;
                gcm.player.mainWeaponNum = 2;
                gcm.player.subWeaponNum = 0;
                gcm.player.playerType = PlayerModel.BOOP;
            }
        }

        /// <summary>
        /// Runs whenever the blob calls its reactionScript; the cast assumes it is an Enemy_Blob.
        /// There are two one-shot stages, each guarded by its own flag: one when health first drops
        /// below 5, and the defeat speech when health reaches 0.
        /// </summary>
        public static void _Boss_W1_R48(GameContentManager gcm, Object obj)
        {
            Enemy e = (Enemy_Blob)obj;

            if (e.health < 5 && !gcm.eventHandler.IsSet("level0_boss_almost_defeated"))
            {
                // One point of player health is kept back. At health 3, two REDUCEHEALTH blocks
                // are appended; at health 1 or 0, none are.
                int damageAmount = gcm.player.health - 1;
                if (damageAmount < 0)
                    damageAmount = 0;

                string textSheet = @"
                   LOCKGAME
                   TEXT Argh... I refuse...[NEWLINE]I refuse to accept defeat...
                   TEXT Take... this!
                ";

                // Builds the script text by repetition: one hurt block, with a sound and a short
                // pause, per point of damageAmount.
                for (int i = 0; i < damageAmount; i++)
                {
                    textSheet += @"
                       REDUCEHEALTH 1
                       SOUND Player/player_hurt
                       PAUSE 4
                    ";
                }

                textSheet += @"
                    UNLOCKGAME
                ";

                Script script = new Script(gcm);
                script.Load(textSheet);
                script.Execute();

                // Set after Execute, unlike the other one-shot flags here. Both happen in the same
                // call, so this stage still runs only once.
                gcm.eventHandler.Set("level0_boss_almost_defeated");
            }

            // The speech sets level0_boss_defeated and, at its end, level0_boss_script_done.
            // _Conditions_W1_R48 waits for the second flag to add the exit and reset the player.
            if (e.health == 0 && !gcm.eventHandler.IsSet("level0_boss_defeat_speech"))
            {
                gcm.eventHandler.Set("level0_boss_defeat_speech");

                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   TEXT Victory... is yours for now...[NEWLINE]But heed this, Dimensional Warrior[NEWLINE]Boop...
                   TEXT Someday, you shall...[NEWLINE]You shall...
                   TEXT ...Wake up, sleepyhead!
                   UNLOCKGAME
                   SETFLAG level0_boss_defeated
                   PAUSE 200
                   TEXT Get up!
                   PAUSE 80
                   TEXT Rise and shine, Boop!
                   PAUSE 40
                   SETFLAG level0_boss_script_done
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// World 0's reception room. Its contents depend on how many endings have been seen and on
        /// several flags.
        /// </summary>
        public void _RD_W0_R48()
        {
            name = "Room 48";
            subtitle = "???";
            // The intro_message flag is set by _Conditions_W0_R48 on the first frame, after this
            // method has already run. The very first visit therefore shows "???", and later loads
            // show the named subtitle.
            if (gcm.eventHandler.IsSet("intro_message"))
                subtitle = "Jalleto Headquarters";
            backgroundColor = new Color(252, 224, 168, 255);
            foregroundName = null;
            musicName = "music0";

            conditionScript += Room._Conditions_W0_R48;

            int endingQty = gcm.GetEndingsSeen();

            // Clears the second-to-last tile of the room, at row Height-1, column Width-2, when
            // debug mode is on or every name in gcm.jalletoNames is ready to marry. With a 20 by 9
            // room that is index 178, row 8, column 18.
            if (gcm.ISDEBUGON || gcm.GetTotalReadyToMarry() == gcm.jalletoNames.Count())
                ChangeTile(gcm.roomTileSize.Width * gcm.roomTileSize.Height - 2, 0);

            NPC n = new NPC(gcm);

            // Shown until talked to once; its afterTalkScript sets the flag that stops it being
            // built again.
            if (!gcm.eventHandler.IsSet("talked_to_snake"))
            {
                n.coords = gcm.TileCoords(2, 2);
                n.text = "I'm not really a snake.[NEWLINE]You're only seeing a snake.[NEWLINE]But I have a tip for you anyway:[NEWLINE]Press the Escape Key for options!";
                n.graphicSheetName = "Enemies/Snake/snake_sheet";
                n.afterTalkScript = "SETFLAG talked_to_snake";
                n.hasShadow = true;
                n.shadowHeight = -3;
                n.canBeBattled = false;
                n.AssignActionFromString("walking");
                n.Initialize();

                AddObject(n);
            }

            // Appears only after at least one ending has been seen, and disappears once its own
            // flag is set. Its afterTalkScript shows a further message and then sets that flag.
            if (!gcm.eventHandler.IsSet("talked_to_mushroom") && gcm.GetEndingsSeen() > 0)
            {
                n = new NPC(gcm);
                n.coords = gcm.TileCoords(13, 1);
                n.text = "I'm not really a mushroom.[NEWLINE]You're only seeing a mushroom.";
                n.graphicSheetName = "Enemies/Mushroom/mushroom_sheet";
                n.afterTalkScript = "TEXT There's no saving in this game.[NEWLINE]After all, you can't save in real[NEWLINE]life!\nSETFLAG talked_to_mushroom";
                n.hasShadow = true;
                n.shadowHeight = -3;
                n.canBeBattled = false;
                n.AssignActionFromString("walking");
                n.Initialize();

                AddObject(n);
            }

            // The "System/clearblank" graphic, three tiles wide, with no shadow and no battle
            // option, turns this NPC into an invisible talk spot. Later rooms reuse the same
            // pattern for readable scenery.
            n = new NPC(gcm);
            n.coords = gcm.TileCoords(5, 0);
            n.text = "Hello, and welcome to Jalleto![NEWLINE]As you can see, it's in Suite 33[NEWLINE]of me, this building! I'll be sad[NEWLINE]when Jalleto moves again.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 3, gcm.tileSize);
            n.afterTalkScript = "\nSETFLAG talked_to_sign";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);

            // Secret character
            if (gcm.ISDEBUGON || endingQty > 3)
            {
                n = new NPC(gcm);
                n.coords = gcm.TileCoords(3, 4);
                n.text = "Hey, you found me! I'm Owen Pike![NEWLINE]I sort of created you.[NEWLINE]By \"you\", I mean your sprite!";
                n.name = "Owen";
                n.wantedItemName = "Magic Paintbrush";
                n.receiveScript = "TEXT \"Whoa, thanks! You found my magic[NEWLINE]paintbrush! It's not actually[NEWLINE]magic, I just call it that. Hehe!\nTEXT Anything can be magic if you put[NEWLINE]your heart into it!\"";
                n.bgMusic = "owenbattle";
                n.battleImageName = "Battle/owenbattle";
                n.afterBattleScript = "\nPAUSE 20\nSETFLAG met_Owen\n";
                n.graphicSheetName = "NPCs/owen";
                n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg39");
                n.battleBG.scrollSpeed = 2;

                n.talkOptions.Add(new Menu_Option("You did an awesome job!", 0, -100000, "TEXT \"You did an awesome job!\"\nTEXT Owen replies:[NEWLINE]\"Haha, thanks! Norvira Lund, Obvodex[NEWLINE]PL, and Galvolia made a lot of[NEWLINE]the artwork too!\""
                    + "\nTEXT Owen was happy to help!"));

                n.talkOptions.Add(new Menu_Option("Where can I see more of your art?", 1, -100000, "TEXT \"Where can I see more of your[NEWLINE]artwork?\"\nTEXT Owen responds:[NEWLINE]\"It doesn't seem right to plug[NEWLINE]myself in-game...[NEWLINE]          OwenPike.example!\"\nTEXT Owen continues:[NEWLINE]\"Actually, that felt pretty good.[NEWLINE]Owenpike.example! Owenpike.example!\""
                    + "\nTEXT Owen plugged Owenpike.example!"));

                n.talkOptions.Add(new Menu_Option("Is my sprite a boy or a girl?", 0, -100000, "TEXT \"Is my sprite a boy or a girl?\"\nTEXT Owen answers:[NEWLINE]\"Beats me! Either way, I think[NEWLINE]you're great!\""
                    + "\nTEXT Owen likes you!"));

                n.endingText = @"How did you marry Owen?!
You hacker!";

                n.Initialize();

                AddObject(n);

                // Magic Paintbrush
                if (!gcm.eventHandler.IsSet("obtained_" + "Magic Paintbrush"))
                {
                    Inventory_Item item = new Inventory_Item(gcm);
                    item.name = "Magic Paintbrush";
                    item.pickupScript = "TEXT You found a " + item.name + "!";
                    item.pickupScript += "[NEWLINE]What the hey is this?";
                    item.graphicSheetName = "Objects/paintbrush";
                    item.size = new Rectangle(0, 0, 16, 16);
                    item.Initialize();
                    AddObject(item, new Vector2(17, 6), CoordsType.Tile);
                }
            }
        }

        /// <summary>
        /// Runs once per save. The flag is set before the ending count is checked, so with two or
        /// more endings seen the flag is still set even though no scene plays. In debug mode the
        /// block is skipped entirely and the flag stays unset.
        /// </summary>
        public static void _Conditions_W0_R48(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (room.timer == 0 && !gcm.eventHandler.IsSet("intro_message") && !gcm.ISDEBUGON)
            {
                gcm.eventHandler.Set("intro_message");

                if (gcm.GetEndingsSeen() == 0)
                {
                    Script script = new Script(gcm);
                    script.Load(@"
                    LOCKGAME
                    PAUSE 50
                    TEXT (After wandering aimlessly through[NEWLINE]the desert, heat stroke and[NEWLINE]dehydration set in.)
                    TEXT (Delirious, you stumble upon a[NEWLINE]lone building.)
                    TEXT (As your head spins, only one[NEWLINE]thought fills your mind:[NEWLINE]'I gotta marry someone right this[NEWLINE]minute!')
                    TEXT (And so the adventure to marry[NEWLINE]someone begins!)
                    OVERLAY JALLETO HEADQUARTERS, USA
                    UNLOCKGAME
                    ");
                    script.Execute();
                }

                else if (gcm.GetEndingsSeen() == 1)
                {
                    Script script = new Script(gcm);
                    script.Load(@"
                    LOCKGAME
                    PAUSE 50
                    TEXT (...It happened again?!)
                    TEXT (All right, time to marry[NEWLINE]someone!)
                    OVERLAY JALLETO HEADQUARTERS, USA
                    UNLOCKGAME
                    ");
                    script.Execute();
                }
            }
        }

        /// <summary>
        /// Front room with two marriageable NPCs, two pickup items and a readable spot. AddSolsario
        /// may also add an extra NPC at tile (6, 1).
        /// </summary>
        public void _RD_W0_R32()
        {
            name = "Room 32";
            subtitle = "Jalleto Front Lines";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(6, 1);

            // A marriageable NPC is one given a name, a wantedItemName with a receiveScript,
            // battle visuals and music, three talk options and the ending fields, all set before
            // Initialize.
            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 5);
            n.text = "Hello! I am Dallanix! AKA GalvoLia![NEWLINE]......[NEWLINE]Tardis! Tardis! Exterminate![NEWLINE]Boing!";
            n.name = "Dallanix";
            n.wantedItemName = "Sonic Screwdriver";
            n.receiveScript = @"TEXT ""Oh man! It glows and makes the[NEWLINE]woozy noises and everything![NEWLINE]Wow, thanks!""";
            n.battleImageName = "Battle/heidibattle";
            n.bgMusic = "poebattle";
            n.graphicSheetName = "NPCs/dallanix";
            n.animationRate = 24;
            n.AssignActionFromString("walking");

            n.battleBG = new Battle_Background_ScrollDown(gcm, "Battle/battlebg21b");
            n.battleBG.cycleColor = true;

            n.talkOptions.Add(new Menu_Option("You'd make an awesome companion!", 5, -100000, "TEXT \"You'd make an awesome[NEWLINE]companion!\"\nTEXT Dallanix excitedly replies:[NEWLINE]\"OMG!!! I KNO RITE?\""
                + "\nTEXT She might be the one for you!"));
            n.talkOptions.Add(new Menu_Option("The 9th Doctor was the best.", -5, -100000, "TEXT \"The 9th Doctor was the best.\"\nTEXT Dallanix scoffs at this.[NEWLINE]\"Pffft! Not better than the 11th!\""
                + "\nTEXT Oops! She isn't a Russell T.[NEWLINE]Davies fan!"));
            n.talkOptions.Add(new Menu_Option("What do you do at Jalleto?", 2, -100000, "TEXT \"What do you do at Jalleto?\"\nTEXT Dallanix replies:[NEWLINE]\"I wait for someone to stop the[NEWLINE]clock, and sweep me off my feet!\""
                + "\nTEXT Dallanix is totally into you!"));

            n.endingBG = "Endings/heidiending";
            n.endingText = @"Before Dallanix can even consider your
proposal, the TARDIS materializes
with a wooshing noise. Dallanix jumps
inside without another word.

You can do nothing but stare as the
blue police box disappears before
your very eyes.

As it turns out, Dallanix was on a
mission to find The Doctor's lost
Sonic Screwdriver - her first task
as his new companion.

You were out of luck from the start!
Although you're now considering
adding a cool bowtie to your
wardrobe...";
            n.endingMusic = "heidiending";
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 3);
            // The greeting depends on this NPC's affection level: positive and negative levels
            // each get their own line, and exactly 0 keeps this default.
            n.text = "...What.";
            if (gcm.GetAffectionLevel("Quavivo") > 0)
                n.text = "Greetings! I am Quavivo! You might[NEWLINE]know me as GALNEVIK, though![NEWLINE]I hacked the entire Internet once.[NEWLINE]It's my fault it's all cats now.";
            else if (gcm.GetAffectionLevel("Quavivo") < 0)
                n.text = "I'm trying to work here![NEWLINE]Argh!";
            n.name = "Quavivo";
            n.wantedItemName = "Pop Tart";
            n.receiveScript = "TEXT \"That's my Pop Tart![NEWLINE]Who said you could touch that?![NEWLINE]Hands off my Pop Tart![NEWLINE]Raaargh!\"\nSOUND Music/thunder1\nSHAKESCREEN 10 .1\nPAUSE 20\nSOUND Music/thunder1\nSHAKESCREEN 5 .2\nPAUSE 20\nSOUND Music/thunder2\nSHAKESCREEN 20 .3\nPAUSE 60\nTEXT \"...[NEWLINE]I mean, thanks!\"";
            n.graphicSheetName = "NPCs/quavivo";
            n.AssignActionFromString("walking");
            n.battleImageName = "Battle/ryanbattle";
            n.endingBG = "Endings/ryanending";
            n.bgMusic = "ryanbattle";
            n.battleBG = new Battle_Background_ScrollUp(gcm, "Battle/battlebg44");

            n.talkOptions.Add(new Menu_Option("Ya doin' programmie stuff?", -6, -100000, "TEXT \"Ya doin' programmie stuff?\"\nTEXT Quavivo responds:[NEWLINE]\"...\""
                + "\nTEXT Probably shouldn't have asked[NEWLINE]that."));
            n.talkOptions.Add(new Menu_Option("Can I have a sip of your drink?", 2, -100000, "TEXT \"Can I have a sip from your[NEWLINE]2-liter bottle?\"\nTEXT Quavivo replies:[NEWLINE]\"...I guess.\""
                + "\nTEXT You shared the same beverage!"));
            n.talkOptions.Add(new Menu_Option("Your eyes are like...", 6, -100000, "TEXT \"Your eyes are like an unchecked[NEWLINE]null pointer in a balanced binary[NEWLINE]tree.\"\nTEXT Quavivo bashfully responds:[NEWLINE]gem 'sqlite3', :platform=>:ruby[NEWLINE]gem 'rails', '-> 3.0.15'[NEWLINE]@file = StringIO.new('...')\nTEXT You're really relating on a[NEWLINE]profound level!"));

            n.endingText = @"NO. Try playing dating sims instead
of bothering real people with real
responsibilities.";
            n.Initialize();

            AddObject(n);

            // The item gets its pickup text only on a first playthrough outside debug mode.
            // Otherwise pickupScript keeps whatever Inventory_Item starts with.
            if (!gcm.eventHandler.IsSet("obtained_" + "Wedding Ring"))
            {
                Inventory_Item item = new Inventory_Item(gcm);
                item.name = "Wedding Ring";
                if (gcm.GetEndingsSeen() == 0 && !gcm.ISDEBUGON)
                    item.pickupScript = "TEXT Oh! What luck! A wedding ring![NEWLINE]That makes things easier![NEWLINE]Now to find someone to marry!\nTEXT (It'll probably take some work to[NEWLINE]convince people to marry you,[NEWLINE]though. After all, you're only[NEWLINE]mildly attractive.)";
                item.graphicSheetName = "Objects/ring";
                item.size = new Rectangle(0, 0, 16, 16);
                item.Initialize();
                // Set after Initialize and moved half a tile left of tile (2, 7); with 16-pixel
                // tiles that is 8 pixels. The one-argument AddObject below keeps these pixel
                // coordinates unchanged.
                item.coords = gcm.TileCoords(2, 7) - new Vector2(gcm.tileSize / 2, 0);
                AddObject(item);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Box Cutter"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Box Cutter";
                n2.pickupScript = "TEXT You found a box cutter!";
                n2.pickupScript += "[NEWLINE]It's old, rusty, and an enemy to[NEWLINE]boxes everywhere.";
                n2.graphicSheetName = "Objects/boxcutter";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(14, 7), CoordsType.Tile);
            }

            // An invisible two-tile-wide scenery spot at tile (4, 1), using the clearblank
            // pattern.
            n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 1);
            n.text = "The new pin sets are in![NEWLINE]You swipe a few for your[NEWLINE]collection.[NEWLINE]No one will notice!";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Room with two NPCs, three flag-guarded items and a readable spot. AddSolsario may add
        /// another NPC at tile (10, 7).
        /// </summary>
        public void _RD_W0_R33()
        {
            name = "Room 33";
            subtitle = "Jalleto Battle Bridge";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(10, 7);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 4);
            n.text = "Howdy! I'm Synevan Hobbs.[NEWLINE]I own Jalleto. Want a job?[NEWLINE]Hehe, just kidding.[NEWLINE]Okay, okay. You can have a job.";
            n.name = "Synevan";
            n.wantedItemName = "Candy";
            n.receiveScript = @"TEXT ""Yes! Candy![NEWLINE]You have no idea how badly I've[NEWLINE]been craving sweets and junk food![NEWLINE]Can't let Ixnodex know...""";
            n.battleImageName = "Battle/reidbattle";
            n.bgMusic = "battle2";
            n.graphicSheetName = "NPCs/synevan";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg40");

            n.talkOptions.Add(new Menu_Option("I've made fanart of you!", -4, -100000, "TEXT \"I've made fanart of you!\"\nTEXT Synevan replies:[NEWLINE]\"Man alive! I've got too many of[NEWLINE]those.\""
                + "\nTEXT Synevan tossed your fanart into the[NEWLINE]pile."));
            n.talkOptions.Add(new Menu_Option("I heard you had a baby recently!", 4, -100000, "TEXT \"I heard you had a baby recently!\"\nTEXT Synevan responds with pride:[NEWLINE]\"Yep! Wanna see her?[NEWLINE]I got pictures![NEWLINE]Lots and lots of baby pictures!\"\nTEXT Synevan pulled out his phone and[NEWLINE]started showing all 3212 photos of[NEWLINE]his baby!\nSETFLAG baby_pictures"));
            n.talkOptions.Add(new Menu_Option("Only beautiful people work here?", 2, -100000, "TEXT \"How come only beautiful people[NEWLINE]work at Jalleto?\"\nTEXT Synevan responds:[NEWLINE]\"Beats me! I started this company[NEWLINE]in my bedroom.\""
                + "\nTEXT Synevan suddenly felt beautiful!"));

            n.endingMusic = "reidending";
            n.endingBG = "Endings/reidending";
            n.endingText = @"Synevan savors the delicious candy, but
your proposal alerts his wife.

The danger is growing, but you keep
on going.

Ixnodex's gun is showing, and
there's no sign that she is
slowing...






But at least she doesn't know about
the candy.";
            n.Initialize();

            AddObject(n);

            // Talks but cannot be battled. Its afterTalkScript sets met_Leo.
            n = new NPC(gcm);
            n.coords = gcm.TileCoords(7, 3);
            n.text = "Hi! I'm Leo, AKA FibXStretch.[NEWLINE]Today's my first day and all I've[NEWLINE]been doing is sniffing the cards[NEWLINE]in this EarthBound guide.";
            n.graphicSheetName = "NPCs/leo";
            n.afterTalkScript = "\nSETFLAG met_Leo";
            n.hasShadow = true;
            n.shadowHeight = -3;
            n.canBeBattled = false;
            n.AssignActionFromString("walking");
            n.Initialize();

            AddObject(n);

            
            if (!gcm.eventHandler.IsSet("obtained_" + "Excalibur"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Excalibur";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Put it by your front door and[NEWLINE]-no one- will take advantage of[NEWLINE]you.";
                n2.graphicSheetName = "Objects/excalibur";
                // The sword's sprite is two tiles wide (32 by 16), unlike the 16 by 16 items.
                n2.size = new Rectangle(0, 0, 32, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(13, 6), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Hammer"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Hammer";
                n2.pickupScript = "TEXT You found a " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]It's old, rusty, and an enemy to[NEWLINE]nails everywhere. Ouch!";
                n2.graphicSheetName = "Objects/hammer";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(4, 7), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Hobonichi Planner"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Hobonichi Planner";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "\nTEXT \"Wouldn't it be nice to search for[NEWLINE] life's little pleasures as if[NEWLINE] hunting for mushrooms or acorns?\"[NEWLINE] - Shigesato Itoi";
                n2.graphicSheetName = "Objects/techo";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(17, 7), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(9, 2);
            n.text = "Why is there always something[NEWLINE]right here where it'll make people[NEWLINE]trip?[NEWLINE]Someone clean the place!";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Dark room whose mask lightens from 90 to 180 per channel and whose subtitle changes once
        /// obvodex_lamp_on is set.
        /// </summary>
        public void _RD_W0_R34()
        {
            name = "Room 34";
            subtitle = "Dark Corner Cove";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";
            isLightOn = false;
            lightMaskBackground = new Color(90, 90, 90, 255);

            // Applied at load time for later visits. _Conditions_W0_R34 applies the same change
            // every frame, so the room brightens as soon as the talk option sets the flag, without
            // a reload.
            if (gcm.eventHandler.IsSet("obvodex_lamp_on"))
            {
                lightMaskBackground = new Color(180, 180, 180, 255);
                subtitle = "Not-So-Dark Corner Cove";
            }

            AddSolsario(18, 4);

            conditionScript += Room._Conditions_W0_R34;

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 4);
            n.text = "Why, hello there! I'm Obvodex![NEWLINE]I love packy slip art![NEWLINE]I love to draw packy slip art![NEWLINE]I wish I was packy slip art!";
            n.textPitch = -1f;
            n.name = "Obvodex";
            n.wantedItemName = "Glitter Pen";
            n.receiveScript = @"TEXT ""Oh! You found my glitter pen![NEWLINE]Now I can finally finish my[NEWLINE]project.[NEWLINE]Hurr hurr...""";
            n.bgMusic = "laurabattle";
            n.battleImageName = "Battle/laurabattle";
            n.graphicSheetName = "NPCs/obvodex";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg41");
            n.battleBG.displayColor = new Color(80, 80, 80);

            // The first talk option's script sets obvodex_lamp_on and plays a sound, which is what
            // _Conditions_W0_R34 watches for.
            n.talkOptions.Add(new Menu_Option("Why is your office so dark?", 4, -100000, "TEXT \"Why is your office so dark?\"\nTEXT \"It's not dark! I have a lamp.[NEWLINE]See?\"\nTEXT Obvodex turned on her small desk[NEWLINE]lamp!\nSETFLAG obvodex_lamp_on\nSOUND Music/noiseblip"));
            n.talkOptions.Add(new Menu_Option("Can you draw a packy slip for me?", 2, -100000, "TEXT \"Can you draw a packy slip for[NEWLINE]me?\"\nTEXT Obvodex replies:[NEWLINE]\"I'd love to![NEWLINE]Doodle doodle doodle, woopy woopy[NEWLINE]woo!\""
                + "\nTEXT Obvodex drew a packy slip for you![NEWLINE]It's of Mario jumping on your[NEWLINE]head."));
            n.talkOptions.Add(new Menu_Option("Why aren't you working on orders?", -4, -100000, "TEXT \"Why aren't you working on[NEWLINE]filling out orders?\"\nTEXT Obvodex held up three piles of[NEWLINE]receipts.\nTEXT You made Obvodex cry!"));

            n.endingText = @"*Yes! Yes, you're perfect...
A source of inspiration for my
masterpiece! The perfect Spouse.*


Obvodex covered you in glitter,
turning you into a human art
project.

Unfortunately, after the first
application of glitter a psychedelic
trip ensued that caused you to
reflect on your entire existence -
leading to psychedelic glitter
asphyxiation.

Obvodex's life sculpture of you was
accepted into the Whitney Biennial.

You died, but your perfectly
captured essence lived on in many
museums for centuries - That is,
until aliens invaded the earth in
the year 2342, when most of the
world's greatest artifacts were
destroyed. Then the world was blown
up.

At least you were kind of a part of
that.";
            // The verbatim string uses '*' where the text wants a double quote, which in an
            // @-string would otherwise need doubling. Replace turns every '*' into '"'. Other
            // endings in this file use the same step.
            n.endingText = n.endingText.Replace('*', '"');
            n.endingMusic = "lauraending";
            n.endingBG = "Endings/lauraending";
            n.Initialize();

            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "To-Do List"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "To-Do List";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Now there's no excuse for[NEWLINE]laziness.";
                n2.graphicSheetName = "Objects/todolist";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(17, 7), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Hot Stuff Magazine"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Hot Stuff Magazine";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Obvodex's colored over all of the[NEWLINE]naughty parts. :(";
                n2.graphicSheetName = "Objects/hotstuff";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(4, 6), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 2);
            n.text = "It's hackin' time![NEWLINE](Clickety... clackety... beep...!)[NEWLINE]MOTHER 3 Handbooks now only cost[NEWLINE]10 cents!";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Called every frame. It reapplies the lighter mask and new subtitle while the lamp flag
        /// is set, and changes nothing before that.
        /// </summary>
        public static void _Conditions_W0_R34(GameContentManager gcm, Object obj)
        {
            Room room = (Room)obj;

            if (gcm.eventHandler.IsSet("obvodex_lamp_on"))
            {
                room.lightMaskBackground = new Color(180, 180, 180, 255);
                room.subtitle = "Not-So-Dark Corner Cove";
            }
        }

        /// <summary>
        /// Room with one floating NPC (16 by 16, no shadow), two items and a three-tile readable
        /// spot. AddSolsario may add another NPC at (4, 4).
        /// </summary>
        public void _RD_W0_R16()
        {
            name = "Room 16";
            subtitle = "Posters R Here";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(4, 4);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(9, 3);
            n.text = "Hi, I'm Zalvitix. Working long[NEWLINE]hours is hard on your feet. So I[NEWLINE]learned to levitate![NEWLINE]I feel pretty good about myself.";
            n.name = "Zalvitix";
            n.wantedItemName = "To-Do List";
            n.receiveScript = @"TEXT ""Whoa! You found the To-Do list![NEWLINE]Now I can To-Do things![NEWLINE]Well, time to work until 5 am[NEWLINE]again!""";
            n.bgMusic = "zalvitixbattle";
            n.battleImageName = "Battle/zalvitixbattle";
            n.graphicSheetName = "NPCs/zalvitix";
            n.hasShadow = false;
            n.animationRate = 24;
            n.size = new Rectangle(0, 0, 16, 16);
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg10");

            n.talkOptions.Add(new Menu_Option("When was the last time you slept?", -2, -100000, "TEXT \"When was the last time you[NEWLINE]slept?\"\nTEXT Zalvitix replied:[NEWLINE]\"...\""
                + "\nTEXT Being concerned about Zalvitix's[NEWLINE]sleep schedule didn't gain his[NEWLINE]affection."));
            n.talkOptions.Add(new Menu_Option("Let's get lunch. I'm buying!", 2, -100000, "TEXT \"Let's get lunch. I'm buying!\"\nTEXT Zalvitix replied:[NEWLINE]\"Rain-check. I'm kinda busy,[NEWLINE]looking for something to do.\""
                + "\nTEXT Zalvitix wants you to buy him[NEWLINE]lunch later!"));
            n.talkOptions.Add(new Menu_Option("Will you help me with something?", 2, -100000, "TEXT \"Will you help me with[NEWLINE]something?\"\nTEXT Zalvitix replies gleefully:[NEWLINE]\"Sure!\""
                + "\nTEXT Zalvitix is happy to help you!"));

            n.endingText = @"Zalvitix didn't say yes or no. He
simply handed you a stack of papers
labeled *Zalvitix and Elsavex's Romantic
Road Trip by Obvodex PL*.


Zalvitix and Elsavex go on a road trip
up-coast to relax and visit a few
beaches.

The sun is beginning to set and
Zalvitix looks over at his roommate
and can't help but take his eyes off
the road for a second and just stare
at him as the sun shines directly on
his face which exposes his perfectly
shaped lips and jaw line, which
causes him to clench his jaw in
desire. His hair waves in the breeze
created by the window that is open
which makes him look desirable.

Elsavex breaks his train of thought as
he was reminded to return his eyes
to the road.

*So are we going to stop soon and
eat? I'm starving.*

Elsavex has a wide grin on his face as
he just caught his roommate staring
at him again.

Trying to focus on driving, Zalvitix
stumbles over his words.

*Umm... Yeah. What... Oh yeah!
Hungry? Me too. I suppose we can
just stop somewhere up here.
Actually there is an exit up here
where we can get off and have fish
and chips on the beach.*

Zalvitix was trying to distract his
roommate from the fact that he still
gets embarrassed when he gets caught
looking at him.

*Yeahhhhhhhhhh. I reckon we could do
that,* Elsavex says as he relaxes in
the car seat, causing his shorts to
expose more of his thighs.

Zalvitix can't handle it as he shifts
in his seat, as Elsavex stretches his
arms out until one of his hands
starts playing with Zalvitix's hair.

*J...Elsavex, I'm driving!*

Zalvitix can't help but giggle like a
schoolgirl.

*I can see that.*

Elsavex starts to move his fingers down
Zalvitix's neck which causes him to
shiver. Elsavex immediately reacts to
this.

*Ohhh, I see.*

Elsavex leans over and begins to kiss
Zalvitix's neck. Not enough to
distract him, but enough to make him
want more.

*Elsavex.* Zalvitix gives a slight
moan as he says Elsavex's name.
*Elsavex, you need to stop. I... um, I
don't want to get distracted.*

Zalvitix rolls his head back as Elsavex
continues down to his shoulder.

*Hmmmm, if you insist, but I am
going to strongly suggest that we
skip dinner and just find somewhere
to stay tonight.*

Elsavex lowers his sunglasses to expose
his intentions to continue what they
just started.

Zalvitix couldn't help but smile and
concentrate even harder on getting
to a motel as soon as possible.";
            n.endingText = n.endingText.Replace('*', '"');
            n.endingBG = "Endings/zalvitixending";
            n.endingMusic = "zalvitixending";
            n.Initialize();

            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Plain Pizza"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Plain Pizza";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]It's just a plain pizza.[NEWLINE]Only vegetarians would eat this.";
                n2.graphicSheetName = "Objects/pizza";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(18, 7), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Candy"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Candy";
                n2.pickupScript = "TEXT You found " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Wrong! It's the most amazing,[NEWLINE]fabulous, sensational candy in the[NEWLINE]whole world. ";
                n2.graphicSheetName = "Objects/candy";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(16, 4), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(13, 4);
            n.text = "Look at all these posters![NEWLINE]When did the world get so many[NEWLINE]walls for so many posters?!";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 3, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Room with a wide animal NPC and a computer NPC, three items and a one-tile readable
        /// spot. AddSolsario may add another NPC at (18, 5).
        /// </summary>
        public void _RD_W0_R17()
        {
            name = "Room 17";
            subtitle = "Officecam Land";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(18, 5);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(10, 3);
            n.text = "Woof![NEWLINE](I'm Ruby!)[NEWLINE]Woof ruff![NEWLINE](I can talk but I'm too lazy to.)";
            n.graphicSheetName = "NPCs/ruby";
            n.size = new Rectangle(0, 0, 32, 16);
            n.name = "Ruby";
            n.wantedItemName = "Yummy Socks";
            n.receiveScript = @"TEXT ""Woof! Ruff![NEWLINE](Oh! These are tasty!)[NEWLINE]Bow! Wow! Rowr![NEWLINE](Oops, I forgot I'm not a cat.)""";
            n.animationRate = 6;
            // Only two actions are given: equal-length moves right and left at double step. That
            // replaces the action list AssignActionFromString would set on other NPCs.
            n.availableActions = new Action[2] { new Action(ActionState.Moving, Action.Right * 2, 56), new Action(ActionState.Moving, Action.Left * 2, 56) };


            n.talkOptions.Add(new Menu_Option("Bark!", 6, -100000, "TEXT \"Bark!\"\nTEXT Ruby barked back![NEWLINE](I love yummy raw chicken!)\nTEXT You've got great communication[NEWLINE]skills!"));
            n.talkOptions.Add(new Menu_Option("Grrr!", -6, -100000, "TEXT \"Grrr!\"\nTEXT Ruby howled![NEWLINE](Whoa, mixed signals! I thought[NEWLINE]we were friends!)\nTEXT Ruby backed off!"));
            n.talkOptions.Add(new Menu_Option("Do a barrel roll!", 2, -100000, "TEXT \"Do a barrel roll!\"\nTEXT Ruby replied![NEWLINE]\"You got it dude!!\""
                + "\nTEXT Ruby rolled over!"));

            n.battleBG = new Battle_Background_ScrollRight(gcm, "Battle/battlebg2");
            n.battleImageName = "Battle/rubybattle";

            n.endingBG = "Endings/rubyending";
            n.endingMusic = "rubyending";
            n.endingText = @"You and Ruby went for a long walk
together. She confided in you: she
once wet her pants on a long
airplane ride. All the passengers
laughed at her expense.

Perhaps dogs ought to not wear pants
on airplanes.

Ruby needs to be with somebody
supportive, especially in those
cruel moments that life has in
store.

You married Ruby after your long
walk. The two of you have each other
now. Long walks, yummy raw chicken,
and mutual respect create love for
you both.

Every day is a miracle, and you both
get to experience it together.";
            
            n.Initialize();
            // The big shadow texture, its size and its offset are assigned after Initialize.
            n.shadowAnimation = gcm.GetTexture("Enemies/shadow_big");
            n.shadowSize = new Rectangle(0, 0, 48, 6);
            n.shadowOffset = -8;
            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 0);
            // layerDepth 0.1 is set here and again after Initialize, so it is the value in place
            // once Initialize has run. hasShadow is also turned off after Initialize.
            n.layerDepth = 0.1f;
            n.text = "Salutations. I'm Talvebex.[NEWLINE]Some say I'm a computer.[NEWLINE]I say I'm more than that.[NEWLINE]I am Jonputer!";
            n.name = "Talvebex";
            n.wantedItemName = "Computer RAM";
            n.receiveScript = @"TEXT ""Booooop! Beeeeep![NEWLINE]Thanks! Now I can process faster![NEWLINE]New merch designs, coming right[NEWLINE]up!""";
            n.graphicSheetName = "NPCs/jonputer";
            n.bgMusic = "jonbattle";
            n.battleImageName = "Battle/jonbattle";
            n.size = new Rectangle(0, 0, 64, 32);

            n.battleBG = new Battle_Background_ScrollRight(gcm, "Battle/battlebg32");

            n.talkOptions.Add(new Menu_Option("Open the pod-bay doors, Talvebex.", 5, -100000, "TEXT \"Open the pod-bay doors, Talvebex.\"\nTEXT Talvebex responded methodically:[NEWLINE]\"...I'm sorry, I can't do that.\"\nTEXT Talvebex played along with your movie[NEWLINE]reference!"));

            n.talkOptions.Add(new Menu_Option("What does this button do?", -5, -100000, "TEXT \"What does this button do?\"\nTEXT Talvebex thunders:[NEWLINE]\"Don't touch that!\"\nTEXT You glitched Talvebex up!\nSETFLAG talvebex_glitched"));

            n.talkOptions.Add(new Menu_Option("Design something for me!", 2, -100000, "TEXT \"Design something for me!\"\nTEXT Talvebex warmly responds:[NEWLINE]\"No problem. Beep! Boop! Werrr!\"\nTEXT Talvebex designed over 9000 custom[NEWLINE]shirts for you!"));

            n.endingMusic = "jonending";
            n.endingBG = "Endings/jonending";
            n.endingText = @"Way to go! You've married the
computer that houses Talvebex Voss - and
stolen valuable office equipment in
the process!

Since you're in love with a
computer, most of your friends and
family have disowned you.

Perhaps one day they'll tolerate
such a relationship.

At least you get to sneak peeks at
new Jalleto merch!";
            n.Initialize();
            n.hasShadow = false;
            n.layerDepth = 0.1f;
            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Pop Tart"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Pop Tart";
                n2.pickupScript = "TEXT You found someone's " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]The box art looks like plagiarized[NEWLINE]Don Hertzfeldt cartoons.";
                n2.graphicSheetName = "Objects/poptart";
                n2.size = new Rectangle(0, 0, 16, 16);
                // hasOneFrame marks this item's sprite sheet as a single frame; the hair gel below
                // uses it too.
                n2.hasOneFrame = true;
                n2.Initialize();
                AddObject(n2, new Vector2(2, 4), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Cheap Hair Gel"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Cheap Hair Gel";
                n2.pickupScript = "TEXT You got the Bucket of Cheap Hair[NEWLINE]Gel!";
                n2.pickupScript += "[NEWLINE]The $1 price tag causes you to[NEWLINE]reflect on your standards.";
                n2.graphicSheetName = "Objects/gel";
                n2.hasOneFrame = true;
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(1, 7), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Synthesizer"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Synthesizer";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]You can use only two keys at a[NEWLINE]time, but it sounds pretty beefy.";
                n2.graphicSheetName = "Objects/keyboard";
                n2.size = new Rectangle(0, 0, 32, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(17, 2), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(1, 3);
            n.text = "It's Jalleto's new refrigerator![NEWLINE]It's filled with nothing but[NEWLINE]Cactus Cooler and other sodas.[NEWLINE]Jalleto gonna get the beetus.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// The non-null foregroundName makes LoadRoom load this overlay texture, which
        /// DrawForeground draws half-transparent over the room. AddSolsario may add another NPC at
        /// (6, 7).
        /// </summary>
        public void _RD_W0_R18()
        {
            name = "Room 18";
            subtitle = "Seeeecret Offices";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = "Layout/Foregrounds/offices_overlay";
            musicName = "music1";

            AddSolsario(6, 7);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 5);
            n.text = "Hi there! I'm Elsavex! I make movies![NEWLINE]You watch movies, right?[NEWLINE]Well, my movies watch you![NEWLINE]Maybe. I'm on my 8th cup of coffee.";
            n.graphicSheetName = "NPCs/elsavex";
            n.talkOptions.Add(new Menu_Option("EB Saga is better than Prirovan's", 5, -100000, "TEXT \"Your EB Saga movies are better[NEWLINE]than Prirovan Films'!\"\nTEXT Elsavex responds:[NEWLINE]\"Thanks. Funny story: Prirovan[NEWLINE]Films shamelessly stole EB Saga[NEWLINE]from me, and $50,000.\nTEXT Now I'm working here to pay off[NEWLINE]my severe debts.\"\nTEXT That was... kinda effective!"));

            n.talkOptions.Add(new Menu_Option("Am I bothering you?", -5, -100000, "TEXT \"Am I bothering you?\"\nTEXT Elsavex replies in a frustrated[NEWLINE]tone:[NEWLINE]\"I'm trying to write a game here.[NEWLINE]What do you think?\"\nTEXT You broke the fourth wall!"));

            n.talkOptions.Add(new Menu_Option("Can I get you some coffee?", 2, -100000, "TEXT \"Can I get you some coffee?\"\nTEXT Elsavex peppily replies:[NEWLINE]\"I could go for a 9th cup.[NEWLINE]Thank you!\"\nTEXT That seemed effective!"));


            n.name = "Elsavex";
            n.wantedItemName = "Cheap Hair Gel";
            n.receiveScript = @"TEXT ""Wow! You found my hair gel![NEWLINE]This is so surreal![NEWLINE]Thanks a bunch, whoever you are!""";
            n.battleBG = new Battle_Background_ScrollUp(gcm, "Battle/battlebg22");
            n.bgMusic = "jeffbattle";
            n.battleImageName = "Battle/jeffbattle";
            n.AssignActionFromString("walking");
            n.endingBG = "Endings/jeffending";
            n.endingMusic = "jeffending";
            n.endingText = @"Welvono Prirovan burst into the
office! After murdering Elsavex in cold
blood, he immediately proposed to
you!

You were desperate, so you accepted.

You now sleep in the same house as a
murderer.

Will Welvono Prirovan ever be brought
to justice?

His fate is in your hands.

The question is...






...?";
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 2);
            n.text = "Sup? I'm Taldavik. I like music and[NEWLINE]outer space. 'Cause imagination[NEWLINE]carries us to worlds that never[NEWLINE]were. But without it we go nowhere.";
            n.graphicSheetName = "NPCs/taldavik";
            n.name = "Taldavik";
            n.wantedItemName = "Synthesizer";
            n.receiveScript = @"TEXT ""Holy crap you found my[NEWLINE]synthesizer gimme gimme[NEWLINE]Now imma work on my album again![NEWLINE]I call it 'Goof Troop Kabloop'!""";
            n.bgMusic = "jamibattle";
            n.battleImageName = "Battle/jamibattle";
            // Stands still instead of walking, and its battle background rotates at 0.015.
            n.AssignActionFromString("stopped");
            n.battleBG = new Battle_Background_Rotate(gcm, "Battle/battlebg45", 0.015f);

            n.talkOptions.Add(new Menu_Option("I love your music!", 6, -100000, "TEXT \"I love your music!\"\nTEXT Taldavik replies:[NEWLINE]\"Oh, snow dogs! Thanks buddy.\""
                + "\nTEXT Taldavik thinks you're fresh!"));
            n.talkOptions.Add(new Menu_Option("Will you babysit my Tamagotchi?", -6, -100000, "TEXT \"Will you babysit my Tamagotchi?\"\nTEXT Taldavik replies:[NEWLINE]\"Oh gosh, I can't accept that kind[NEWLINE]of responsibility.\""
                + "\nTEXT Taldavik charfed it!"));
            n.talkOptions.Add(new Menu_Option("Were you on Fobbies are Borange?", 2, -100000, "TEXT \"Are you one of the Fobbies Are[NEWLINE]Borange guys?\"\nTEXT Taldavik answers:[NEWLINE]\"Yep! ...Rest in peace.\""
                + "\nTEXT You made Taldavik feel nostalgic!"));

            n.endingBG = "Endings/jamiending";
            n.endingMusic = "jamiending";
            n.endingText = @"*Marry you? I have to tell you...

I'm not the person you think I am...

I am Space Boyfriend: part-time
lover and full-time goof, across all
of time and space.

I'm romantically involved with
thirty billion other life forms at
the moment, so marriage isn't really
my thing.

You're such a lovely individual.

I wish -sob- I just wish I -COULD-
be with you.

Goodbye, my love that never was...*";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 5);
            n.text = "Hey buddy, hold up![NEWLINE]I need you to loan me $500.[NEWLINE]By the way, my name is Rockstar!";
            n.afterBattleScript = @"SETFLAG met_Rockstar";
            n.afterTalkScript = @"SETFLAG met_Rockstar";
            n.graphicSheetName = "NPCs/rockstar";
            n.name = "Rockstar";
            n.battleImageName = "Battle/rockstarbattle";
            n.wantedItemName = "Catnip";
            n.receiveScript = @"TEXT ""AWW YEAH! Time to get my nip on![NEWLINE]This stuff is illegal where I'm[NEWLINE]from. You're a real pal!""";
            n.bgMusic = "rockstarbattle";
            // Starts with a single chasing action and faces left, so before met_Rockstar is set
            // this NPC pursues the player.
            n.availableActions = new Action[1] { new Action(ActionState.Chasing, Action.None, -1) };
            n.SetFacingDirection(Direction.Left);
            n.isChasing = true;

            // After either talking or battling sets met_Rockstar, later loads replace the chase
            // with six wandering actions of random length.
            if (gcm.eventHandler.IsSet("met_Rockstar"))
            {
                n.isChasing = false;
                n.availableActions = new Action[6] {
                    new Action(ActionState.Moving, Action.Right * 3, Action.RandomTimeLength),
                    new Action(ActionState.Moving, Action.Down * 3, Action.RandomTimeLength),
                    new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength),
                    new Action(ActionState.Moving, Action.Left * 3, Action.RandomTimeLength),
                    new Action(ActionState.Moving, Action.Up * 3, Action.RandomTimeLength),
                    new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength)
                };
            }

            n.battleBG = new Battle_Background_ScrollRight(gcm, "Battle/battlebg24");
            n.battleBG.scrollSpeed = 2;

            n.talkOptions.Add(new Menu_Option("What do you need $500 for?", 5, -100000, "TEXT \"What do you need $500 for?\"\nTEXT Rockstar's reply sounds like:[NEWLINE]\"I gotta buy me some catnip! That[NEWLINE]stuff don't come cheap!\""
                + "\nTEXT At least Rockstar is being sincere[NEWLINE]with you!"));
            n.talkOptions.Add(new Menu_Option("What are you?", 2, -100000, "TEXT \"What are you?\"\nTEXT Rockstar is surprised![NEWLINE]\"What am I? What are you, some[NEWLINE]sort of ape descendant? Get real![NEWLINE]Just kidding, you're all right!\""
                + "\nTEXT Whatever Rockstar is, he seems to[NEWLINE]like you!"));
            n.talkOptions.Add(new Menu_Option("What's your job at Jalleto?", -5, -100000, "TEXT \"What's your job at Jalleto?\"\nTEXT Clearly annoyed, Rockstar says:[NEWLINE]\"What's Jalleto? Listen pal, are[NEWLINE]you gonna give me $500 or not?\"\nTEXT Rockstar is growing impatient!"));

            n.endingText = @"Rockstar declines your marriage
proposal, but accepts the honeymoon.

The next day, you wake up in the
alleyway behind Taco Bravo without
any money.

Your stomach feels sore, and you
discover that your appendix is
missing.

Rockstar lies next to you,
motionless and silent.

You shout about the regretful
honeymoon, and reach to wake him up.

But Rockstar didn't say a word.

Rockstar was simply a puppet.";
            n.endingBG = "Endings/rockstarending";
            n.endingMusic = "rockstarending";
            n.Initialize();

            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Anime"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Anime";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Its cute, cuddly, and just like[NEWLINE]the rest.";
                n2.graphicSheetName = "Objects/anime";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(15, 2), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Cleaning Supplies"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Cleaning Supplies";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]\"Kills 99.9% of germs.\"[NEWLINE]Do you feel like a hero?";
                n2.graphicSheetName = "Objects/cleaningsupplies";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(17, 5), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(6, 2);
            n.text = "It looked like there were pin sets[NEWLINE]here, but on closer inspection[NEWLINE]they're just old coffee packets.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize * 2);
            // A one-by-two-tile invisible spot whose afterTalkScript runs TRIPPYSCREEN for 120.
            n.afterTalkScript = "\nTRIPPYSCREEN 120\n";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Room with two marriageable NPCs, two items and a two-tile readable spot. AddSolsario may
        /// add another NPC at (18, 1).
        /// </summary>
        public void _RD_W0_R0()
        {
            name = "Room 0";
            subtitle = "Lorveza's Shipping Shack";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(18, 1);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 1);
            n.text = "I'm Lorveza! Also known as Zib![NEWLINE]I ship all day! I ship all night![NEWLINE]I am the ultimate shipping knight!";
            n.graphicSheetName = "NPCs/lorveza";
            n.animationRate = 6;
            n.name = "Lorveza";
            n.wantedItemName = "Cleaning Supplies";
            n.receiveScript = @"TEXT ""Oh, man! You found my cleaning[NEWLINE]supplies! I've been looking[NEWLINE]everywhere for them![NEWLINE]Look out germs! Time to die!""";
            n.bgMusic = "stevebattle";
            n.battleImageName = "Battle/stevebattle";
            // Six actions: three-tile-step moves in each direction and two random walks, each
            // lasting a random time.
            n.availableActions = new Action[6] {
                new Action(ActionState.Moving, Action.Right * 2, Action.RandomTimeLength),
                new Action(ActionState.Moving, Action.Down * 2, Action.RandomTimeLength),
                new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength),
                new Action(ActionState.Moving, Action.Left * 2, Action.RandomTimeLength),
                new Action(ActionState.Moving, Action.Up * 2, Action.RandomTimeLength),
                new Action(ActionState.RandomWalking, Action.Random, Action.RandomTimeLength)
            };
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg42");

            n.talkOptions.Add(new Menu_Option("Your video special effects rock!", 6, -100000, "TEXT \"I love all the video special[NEWLINE]effects you do!\"\nTEXT Lorveza replies:[NEWLINE]\"What are you talking about?[NEWLINE]Everything in our videos is[NEWLINE]real!\""
                + "\nTEXT Lorveza is such a jokester!"));
            n.talkOptions.Add(new Menu_Option("Let's ship packages together!", 6, -100000, "TEXT \"Let's ship packages together!\"\nTEXT Lorveza looks up excitedly.[NEWLINE]\"Break in a newbie? Let's do this[NEWLINE]thing!\""
                + "\nTEXT Lorveza explained the US Postal[NEWLINE]Service while doing backflips[NEWLINE]around the mailroom!"));
            n.talkOptions.Add(new Menu_Option("Can I ship 19 shirts in this bag?", -2, -100000, "TEXT \"Can I ship 19 shirts in this[NEWLINE]first-class bag?\"\nTEXT Lorveza responds loudly:[NEWLINE]\"No! First class is for domestic[NEWLINE]orders under 13oz or international[NEWLINE]orders!\""
                + "\nTEXT Arrg! You packed the order[NEWLINE]wrong!"));

            n.endingText = @"Marry you? I'm in a very committed
relationship.



Heheh. You don't seem to understand
how to play Sweet 33! Come with me
really quick and I'll show you how
to beat the game.

The objective of this game is to
marry someone who suits you best,
but not me, because like I said I'm
in a very committed relationship so
I'm really not interested in you.
You're kind of attractive, but not
really my type. That doesn't mean
you're an awful person, just not
what I'm looking for. I mean, I'm
not looking in general...

But I digress. To get the most out
of this game, find all the items
around the office. When you give an
item to someone, their affection for
you (AFF Points) goes up by 8. You
need a total of 10 affection points
to unlock the *propose* option.
After you give an item, talk a
little bit and get the aff points up
to 10. STOP! Now that you've got the
option, you can run away and revisit
this character later. Go around the
office and work towards 10 aff for
each person, this way you can see
all of the dialogue that was written
for this game, as well as all the
different programming options that
Pip put into it. Eventually
everyone will be ready to marry you.
NOW you can choose who fits you
best. Just don't pick me again, heh.

Got it? Cool! Well I'm going to
Jerry Bob's, if you wanna go! Not on
a date. Definitely not a date.
Actually, on second thought, I don't
want you to go. Best not send mixed
signals. Enjoy the game! See you
around the office.";
            n.endingText = n.endingText.Replace('*', '"');
            n.endingBG = "Endings/steveending";
            n.endingMusic = "steveending";
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 3);
            n.text = "Hey, my name's Garnono![NEWLINE]I'm a guy who likes anime, video[NEWLINE]games, and I'm single.";
            n.graphicSheetName = "NPCs/garnono";
            n.name = "Garnono";
            n.wantedItemName = "Anime";
            n.receiveScript = @"TEXT ""Wow!!! New anime to watch![NEWLINE]I hope it's good![NEWLINE]I like you, you're cool![NEWLINE]Oh boy, anime! Anime! Anime!!!""";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_Rotate(gcm, "Battle/battlebg37", 0.03f);
            n.battleBG.scrollSpeed = 2;
            n.bgMusic = "garnonobattle";
            n.battleImageName = "Battle/garnonobattle";

            n.talkOptions.Add(new Menu_Option("What's up?", -4, -100000, "TEXT \"What's up?\"\nTEXT Garnono replies:[NEWLINE]\"Trying to download some anime,[NEWLINE]but the office Internet is going[NEWLINE]really freakin' slow.\""
                + "\nTEXT Garnono seems stressed over his[NEWLINE]anime."));
            n.talkOptions.Add(new Menu_Option("You wanna trade friend codes?", 2, -100000, "TEXT \"You wanna trade friend codes?\"\nTEXT Garnono happily answers:[NEWLINE]\"Sure, mine is: 1234-5678-9012.[NEWLINE]Screw work, let's play games![NEWLINE]Yeah!\""
                + "\nTEXT You've quickly become friends!"));
            n.talkOptions.Add(new Menu_Option("What are your top 3 anime shows?", 4, -100000, "TEXT \"What are your top 3 anime shows?\"\nTEXT Garnono enthusiastically answers:[NEWLINE]\"Full metal panic, Tenchi GXP, and[NEWLINE]Evangelion. And Zone of the Enders[NEWLINE]as a fourth show I like!\""
                + "\nTEXT Wow! What a great question to ask[NEWLINE]Garnono!"));

            n.endingMusic = "garnonoending";
            n.endingBG = "Endings/garnonoending";
            n.endingText = @"*Garnono? Will you marry me?
Garnono? Hello?*

Wow, Garnono was so engrossed in the
anime you gave him that he completely
forgot that you were even there.

On the bright side, it -was- good
anime, and he did enjoy it.

However, you might as well not
exist. Better luck next time.";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Glitter Pen"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Glitter Pen";
                n2.pickupScript = "TEXT You found 1 " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Its ink is a combination of[NEWLINE]fabulous hallucinogens.";
                n2.graphicSheetName = "Objects/glitterpen";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(1, 3), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Computer RAM"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Computer RAM";
                n2.pickupScript = "TEXT You found the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]Better, Stronger, Faster, Dafter.";
                n2.graphicSheetName = "Objects/ram";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(9, 1), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 3);
            n.text = "Oh, it's Game Center CX Day at[NEWLINE]Jalleto again![NEWLINE]Arino, you silly goose! You know[NEWLINE]you never get to go home on time!";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Room with four marriageable NPCs, one item and five one-tile readable spots. AddSolsario
        /// may add another NPC at (13, 7).
        /// </summary>
        public void _RD_W0_R1()
        {
            name = "Room 1";
            subtitle = "Packing Room of Doom";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music1";

            AddSolsario(13, 7);

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 5);
            n.text = "Hi, I'm Taltalix, AKA Blade Iris![NEWLINE]I do art and heal hurt Jalletos![NEWLINE]Annoy me and I'll kick your arse[NEWLINE]so hard you'll kiss the moons!";
            n.graphicSheetName = "NPCs/taltalix";
            n.name = "Taltalix";
            n.wantedItemName = "Excalibur";
            n.receiveScript = "TEXT \"That sword... is the dream all[NEWLINE]warriors, past, present, and[NEWLINE]future, hold as their deaths[NEWLINE]approach.\"\nTEXT \"Thank you so much for finding it![NEWLINE]Hee hee!\"";
            n.bgMusic = "jennabattle";
            n.battleImageName = "Battle/jennabattle";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollUp(gcm, "Battle/battlebg21");
            n.battleBG.cycleColor = true;

            n.talkOptions.Add(new Menu_Option("Ouch, the tape dispenser bit me!", 4, -100000, "TEXT \"Ouch, the tape dispenser bit me!\"\nTEXT Taltalix is quick to aid![NEWLINE]\"Eek! I'll fix you up[NEWLINE]right-quick!\"\nTEXT Nice! Taltalix healed you!\nSOUND Music/healup\nPAUSE 20"));
            n.talkOptions.Add(new Menu_Option("I'll PWN you in L4D2!", -4, -100000, "TEXT \"I'll PWN you in L4D2!\"\nTEXT Taltalix laughs defiantly:[NEWLINE]\"Hah! The only person who stands a[NEWLINE]chance is Lorveza!\""
                + "\nTEXT Taltalix proudly brushed you off.[NEWLINE]She seems offended!"));
            n.talkOptions.Add(new Menu_Option("You hungry? Let's get lunch!", 2, -100000, "TEXT \"You hungry? Let's get lunch!\"\nTEXT Taltalix replies:[NEWLINE]\"Thanks, but I brought lunch.[NEWLINE]Here, I'll share!\""
                + "\nTEXT Taltalix shared her greasy Philly[NEWLINE]cheesesteak with you!"));

            n.endingMusic = "jennaending";
            n.endingBG = "Endings/jennaending";
            n.endingText = @"*W-Will I what?!

I'm flattered, but... I'm already in
a relationship!

I must defend my honor!

Arm yourself, for I will not go easy
on you.

Here we go!

EX-CALIBUR!!!*

You armed yourself with a nearby
cardboard poster tube, which Taltalix
quickly sliced in half.

Taltalix sighed, having hoped for more
from you.

Upon further inspection of the
carnage, Taltalix also cut off three of
your fingers.

She took you to the emergency room
immediately, and tried to comfort
you.

*Maybe you'll pick up a date by
showing off your sweet battle scars!

Just don't tell them who actually
won.

I hope you can still play on Steam
with 7 fingers! Add me! ;)*";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(8, 5);
            n.text = "Hey, I'm Finn![NEWLINE]I also go by the name Rook![NEWLINE]I do lots and lots of 3D modeling![NEWLINE]...It's hard because I'm only 2D.";
            n.graphicSheetName = "NPCs/finn";
            n.name = "Finn";
            n.wantedItemName = "Plain Pizza";
            n.receiveScript = @"TEXT ""Hey, man, is that a pizza?[NEWLINE]Can I have it?[NEWLINE]I can?[NEWLINE]Sweet! You rock!""";
            n.bgMusic = "finnbattle";
            n.battleImageName = "Battle/finnbattle";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollUp(gcm, "Battle/battlebg47");

            n.talkOptions.Add(new Menu_Option("You're full of cute pixels!", -4, -100000, "TEXT \"You're full of cute pixels!\"\nTEXT Finn replies coolly:[NEWLINE]\"I'm flattered, but Taltalix's[NEWLINE]already my 2nd player...[NEWLINE]Wait, what did I just say?!\""
                + "\nTEXT Finn got distracted and pondered[NEWLINE]his digital existence..."));
            n.talkOptions.Add(new Menu_Option("I think you're in a game!", 2, -100000, "TEXT \"I think you're in a game!\"\nTEXT Finn pauses briefly and then says:[NEWLINE]\"Hmm. that'd explain why I've been[NEWLINE]walking aimlessly around this room[NEWLINE]for as long as I can remember...\""
                + "\nTEXT You're helping Finn become[NEWLINE]self-aware!"));
            n.talkOptions.Add(new Menu_Option("What's with the bracelet?", 4, -100000, "TEXT \"What's with the bracelet on your[NEWLINE]wrist?\"\nTEXT Finn replies:[NEWLINE]\"Oh, this old thing?[NEWLINE]Gives me +5 speed so I can fill[NEWLINE]orders in the blink of an eye!\nTEXT I've fetched a dozen shirts in the[NEWLINE]time we've been talking.\""
                + "\nTEXT That seemed effective!"));

            n.endingBG = "Endings/finnending";
            n.endingMusic = "finnending";
            n.endingText = @"Marriage? Like I said, I have a
girlfriend.

But this... THIS is unbelievable!
This is it! This is... my ending!
Every pixel of my being is tingly!

Hehehe, this all feels very nice.
Look at me!


Wait a second! If this is my ending,
that means... The game's going to
restart, and I'll forget everything!
I won't remember!


No! NO! Why did you have to pick me?
WHY?!


    {'NPC-Finn' is self-aware.
     Dump and reload memory...}


Don't just sit there staring at the
screen, help me!!! I don't want to
forget these profound realizations!


       {Restarting program}


Play again, come back and remind me!
Help me to remember! Free me from
this eternal paradox!!


    {Execute credits sequence}";
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(5, 2);
            n.text = "Hiya, I'm Brisanix! AKA GloomZ![NEWLINE]I don't normally come here to[NEWLINE]work, but when I do, it's to fix[NEWLINE]all the things!";
            n.graphicSheetName = "NPCs/brisanix";
            n.wantedItemName = "Hammer";
            n.receiveScript = @"TEXT ""Oh wow, thank you very much![NEWLINE]Now I can stop punching these[NEWLINE]nails in with my fists!""";
            n.name = "Brisanix";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollDown(gcm, "Battle/battlebg48");
            n.bgMusic = "brianbattle";
            n.battleImageName = "Battle/brianbattle";

            n.talkOptions.Add(new Menu_Option("Which wire should I cut?", -6, -100000, "TEXT \"Which of these wires should I[NEWLINE]cut? The red wire or the blue[NEWLINE]wire?\"\nTEXT Brisanix immediately shouts:[NEWLINE]\"Get away from the router!\""
                + "\nTEXT That wasn't good."));
            n.talkOptions.Add(new Menu_Option("Can I help you build something?", 2, -100000, "TEXT \"Can I help you build something?\"\nTEXT Brisanix replies jubilantly:[NEWLINE]\"Sure, help me build a hole[NEWLINE]through this wall!\""
                + "\nTEXT Brisanix appreciates your help!"));
            n.talkOptions.Add(new Menu_Option("Your skills are electrifying!", 6, -100000, "TEXT \"Your electrician skills are[NEWLINE]electrifying!\"\nTEXT Brisanix responds:[NEWLINE]\"Woah, sorry about that! I'd[NEWLINE]better make sure I'm grounded.\""
                + "\nTEXT Brisanix rarely gets to use[NEWLINE]electrician jokes around other[NEWLINE]people!"));

            n.endingBG = "Endings/brianending";
            n.endingMusic = "brianending";
            n.endingText = @"Brisanix builds you a combination
booth-and-fort, but unfortunately
there's no door.

You're trapped inside forever.

At least it was built with solid
construction.";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(10, 3);
            n.text = "Hi hi hi! I'm Boxhead![NEWLINE]Yes, I have a box for a head![NEWLINE]Nothing suspicious about that!";
            n.graphicSheetName = "NPCs/boxhead";
            n.wantedItemName = "Box Cutter";
            n.receiveScript = "TEXT A voice from under the box cheers,[NEWLINE]\"Thank you! I'm free![NEWLINE]Free at last!\"";
            n.name = "Boxhead";
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollDown(gcm, "Battle/battlebg17");
            n.bgMusic = "boxheadbattle";
            n.battleImageName = "Battle/boxheadbattle";

            n.talkOptions.Add(new Menu_Option("I'm looking for a box cutter.", -6, -100000, "TEXT \"I'm looking for a box cutter.\"\nTEXT Boxhead replies with an eerie,[NEWLINE]\"Box cutters are eeevillll!\""
                + "\nTEXT You offended Boxhead!"));
            n.talkOptions.Add(new Menu_Option("Take off the box.", 2, -100000, "TEXT \"Take off the box.\"\nTEXT Boxhead replies emphatically:[NEWLINE]\"No. No! Go away! *SKREE!*\""
                + "\nTEXT A muffled voice from under the box[NEWLINE]cries for help![NEWLINE]\"Get me out!\""));
            n.talkOptions.Add(new Menu_Option("Who's in there?", 6, -100000, "TEXT \"Who's in there?\"\nTEXT Boxhead casually responds:[NEWLINE]\"What are you talking about?[NEWLINE]I'm me! This is who I am!\""
                + "\nTEXT A muffled voice from under the box[NEWLINE]screams, \"She's lying!\""));

            n.endingBG = "Endings/boxheadending";
            n.endingMusic = "boxheadending";
            n.endingText = @"Boxhead cuts open her own box,
freeing her human body from the
parasitic cardboard cube.

She runs to the front door and sees
the sunshine for the first time in
decades.

She breathes in the fresh air and
says to herself, *Today, I have the
rest of my life ahead of me.*


For you, however, this is the end.


The Boxhead creature requires a
host, and in a moment of passion,
you proposed to it.

You and Boxhead are now one.

Try to enjoy the rest of your life
within its cardboard confines of
horror.



";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Catnip"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Catnip";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]This substance is highly illegal[NEWLINE]in countries under feline rule.";
                n2.graphicSheetName = "Objects/catnip";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(17, 6), CoordsType.Tile);
            }

            // Five invisible one-tile spots on consecutive tiles (12 to 16) of row 1, each with
            // its own line of text.
            n = new NPC(gcm);
            n.coords = gcm.TileCoords(12, 1);
            n.text = "I'm one of the Box Quintuplets![NEWLINE]I'm Number 5: Big Boxx.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(13, 1);
            n.text = "I'm one of the Box Quintuplets![NEWLINE]I'm Number 4: Revolver Boxelot.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(14, 1);
            n.text = "I'm one of the Box Quintuplets![NEWLINE]I'm Number 3: Decoy Boxtopus.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(15, 1);
            n.text = "I'm one of the Box Quintuplets![NEWLINE]I'm Number 2: Gray Box.[NEWLINE]AKA Ba Bi Bu Be Box.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 1);
            n.text = "I'm one of the Box Quintuplets![NEWLINE]I'm Number 1: Otabox";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Dark storeroom with two twin NPCs that want the same item, another NPC on a ledge, two
        /// items and a readable spot. AddSolsario may add another NPC at (1, 7).
        /// </summary>
        public void _RD_W0_R2()
        {
            name = "Room 2";
            subtitle = "Warehouse 13";
            backgroundColor = new Color(164, 228, 252, 255);
            foregroundName = null;
            musicName = "music2";

            AddSolsario(1, 7);

            isLightOn = false;
            lightMaskBackground = new Color(30, 30, 30, 255);

            NPC n = new NPC(gcm);
            n = new NPC(gcm);
            n.coords = gcm.TileCoords(6, 5);
            n.text = "(Twin B stares hungrily into your[NEWLINE]soul.)";
            // The greeting changes once this NPC's affection level is above 0.
            if (gcm.GetAffectionLevel("Twin B") > 0)
                n.text = "I like the way your skin sits on[NEWLINE]your bones.";
            n.graphicSheetName = "NPCs/twin2";
            n.name = "Twin B";
            n.wantedItemName = "Hot Stuff Magazine";
            n.receiveScript = "TEXT \"...[NEWLINE]Is this... for me?[NEWLINE]...[NEWLINE]Thanks! I'll keep it a secret!\"";
            // Four Stopped actions facing down, left, up and right. The first lasts 200 and the
            // rest 24 each.
            n.availableActions = new Action[4] {
                new Action(ActionState.Stopped, Action.Down, 200),
                new Action(ActionState.Stopped, Action.Left, 24),
                new Action(ActionState.Stopped, Action.Up, 24),
                new Action(ActionState.Stopped, Action.Right, 24)
            };
            n.bgMusic = "twinsbattle";
            n.battleImageName = "Battle/twinsbattle";
            // Both twins use Battle_Background_Twins with the same four popTimes values; only the
            // image differs.
            n.battleBG = new Battle_Background_Twins(gcm, "Battle/battlebg1");
            n.battleBG.popTimes.Add(17700);
            n.battleBG.popTimes.Add(26700);
            n.battleBG.popTimes.Add(46600);
            n.battleBG.popTimes.Add(48300);

            n.talkOptions.Add(new Menu_Option("Which one are you?", -4, -100000, "TEXT \"Which one are you?\"\nTEXT Twin B replies:[NEWLINE]\"I'm Brisanix and he's Privelor.\"\nTEXT Twin A responds:[NEWLINE]\"No, I'm Privelor and he's Brisanix.\"\nTEXT Twin B retorts:[NEWLINE]\"That's what I said!\"\nTEXT Twin A argues:[NEWLINE]\"No, you said I was Twin B!\""
                + "\nTEXT That... was weird."));
            n.talkOptions.Add(new Menu_Option("How old are you?", 4, -100000, "TEXT \"How old are you?\"\nTEXT Twin B simply replies with:[NEWLINE]\"Not old enough.\""
                + "\nTEXT Good question. Best to err on the[NEWLINE]side of caution..."));

            // rnd.Next(0, 10) returns 0 to 9, so values 0 and 1 (2 in 10) swap in the alternate
            // battle image and the third talk option. The second twin rolls separately, so the two
            // can differ on one load.
            if (rnd.Next(0, 10) < 2)
            {
                n.battleImageName = "Battle/twinsbattle_evil";
                n.talkOptions.Add(new Menu_Option("Uhh... Am I seeing things?", -100, -100000, "TEXT \"Uhh... Am I seeing things?\"\nTEXT The twins reply in unison:[NEWLINE]\"Come play with us.\"\nTEXT You stutter:[NEWLINE]\"I... don't think I want to...\"\nTEXT The twins continue in unison:[NEWLINE]\"Then we hope you... die!!!\"\nCHANGEZOOM 3\nSOUND Enemies/Super_Skull/super_skull_scream\nPAUSE 80\nCHANGEZOOM 0\nTEXT ...Eep."));
            }
            else
                n.talkOptions.Add(new Menu_Option("Ever done anything illegal?", 2, -100000, "TEXT \"Ever done anything illegal?\"\nTEXT Twin B replies:[NEWLINE]\"I ate a goldfish once.\""
                    + "\nTEXT That seemed effective."));

            n.endingBG = "Endings/twinsending";
            n.endingMusic = "twinsending";
            n.endingText = @"You were immediately arrested by the
Tucson Police Department for
soliciting marriage to minors.

As the policemen hauled you off, one
of the twins (you can't remember
which one) slipped a note into your
pocket.

On the bumpy ride to prison, you
read the note:

*Call me maybe? We'll wait for you.
555-1234*

Below that, there's a strange
drawing of Mario eating a brick
with a slice of cheese on top.

It's hard to understand kids these
days.

It's even harder to understand the
American justice system...

Oh well. Maybe you will find love in
prison.

If not, in 25 years the twins will
be waiting for you.";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(5, 5);
            n.text = "...[NEWLINE](heh, heh, heheheheheheheh.)";
            n.graphicSheetName = "NPCs/twin1";
            n.name = "Twin A";
            n.wantedItemName = "Hot Stuff Magazine";
            n.receiveScript = "TEXT \"Whoa...[NEWLINE]This is... Wow.[NEWLINE]...[NEWLINE]Let's keep this a secret, okay?\"";
            n.bgMusic = "twinsbattle";
            n.battleImageName = "Battle/twinsbattle";
            n.battleBG = new Battle_Background_Twins(gcm, "Battle/battlebg33");
            n.battleBG.popTimes.Add(17700);
            n.battleBG.popTimes.Add(26700);
            n.battleBG.popTimes.Add(46600);
            n.battleBG.popTimes.Add(48300);

            n.talkOptions.Add(new Menu_Option("Which one are you?", -4, -100000, "TEXT \"Which one are you?\"\nTEXT Twin A replies:[NEWLINE]\"I'm Brisanix and he's Privelor.\"\nTEXT Twin B responds:[NEWLINE]\"No, I'm Privelor and he's Brisanix.\"\nTEXT Twin A retorts:[NEWLINE]\"That's what I said!\"\nTEXT Twin B argues:[NEWLINE]\"No, you said I was Twin A!\""
                + "\nTEXT That didn't go very well..."));
            n.talkOptions.Add(new Menu_Option("How old are you?", 4, -100000, "TEXT \"How old are you?\"\nTEXT Twin A simply replies with:[NEWLINE]\"Old enough.\""
                + "\nTEXT Good question. Best to err on the[NEWLINE]side of caution..."));

            // An independent roll for the second twin; its alternate option plays a different
            // sound.
            if (rnd.Next(0, 10) < 2)
            {
                n.battleImageName = "Battle/twinsbattle_evil";
                n.talkOptions.Add(new Menu_Option("Uhh... Am I seeing things?", -100, -100000, "TEXT \"Uhh... Am I seeing things?\"\nTEXT The twins reply in unison:[NEWLINE]\"Come play with us.\"\nTEXT You stutter:[NEWLINE]\"I... don't think I want to...\"\nTEXT The twins continue in unison:[NEWLINE]\"Then we hope you... die!!!\"\nCHANGEZOOM 3\nSOUND Enemies/Shade/shade_death\nPAUSE 80\nCHANGEZOOM 0\nTEXT ...Eep."));
            }
            else
                n.talkOptions.Add(new Menu_Option("Ever done anything illegal?", 2, -100000, "TEXT \"Ever done anything illegal?\"\nTEXT Twin A replies:[NEWLINE]\"Our dad let us back the car into[NEWLINE]the driveway once.\""
                    + "\nTEXT That seemed effective."));

            n.endingBG = "Endings/twinsending";
            n.endingMusic = "twinsending";
            n.endingText = @"You were immediately arrested by the
Tucson Police Department for
soliciting marriage to minors.

As the policemen hauled you off, one
of the twins (you can't remember
which one) slipped a note into your
pocket.

On the bumpy ride to prison, you
read the note:

*Call me maybe? We'll wait for you.
555-9778*

Below that, there's a strange
drawing of Otto from Rocket Power
pooping on his skateboard.

It's hard to understand kids these
days.

It's even harder to understand the
American justice system...

Oh well. Maybe you will find love in
prison.

If not, in 25 years the twins will
be waiting for you.";
            n.endingText = n.endingText.Replace('*', '"');
            n.Initialize();

            AddObject(n);

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 1);
            // Tile (16, 1) shifted 8 pixels left, so this 36-pixel-wide NPC sits between two
            // tiles.
            n.coords -= new Vector2(8, 0);
            n.text = "I'm Norvira! Welcome to Catgamer![NEWLINE]...What? It's called Jalleto?[NEWLINE]They changed the name again?![NEWLINE]They don't tell me anything here!";
            n.graphicSheetName = "NPCs/norvira";
            n.size = new Rectangle(0, 0, 36, 32);
            n.name = "Norvira";
            n.wantedItemName = "Ramen";
            n.receiveScript = "TEXT Thank you![NEWLINE]...They only feed me wet cat food.";
            n.bgMusic = "norvirabattle";
            n.battleImageName = "Battle/norvirabattle";
            n.battleBG = new Battle_Background_ScrollRight(gcm, "Battle/battlebg38");

            n.talkOptions.Add(new Menu_Option("Jalleto is better than Catgamer.", 0, -100000, "TEXT \"Jalleto is better than[NEWLINE]Catgamer.\"\nTEXT Norvira snappily retorts:[NEWLINE]\"Oh, really? Where are your[NEWLINE]statistics? Show me the numbers!\""
                + "\nTEXT Norvira got defensive!"));
            n.talkOptions.Add(new Menu_Option("I like your \"Fuzzy Pixels\" set!", 0, -100000, "TEXT \"I like your 'Fuzzy Pixels'[NEWLINE]print-set available from the fine[NEWLINE]folks at Jalleto.example!\"\nTEXT Norvira beams:[NEWLINE]\"Thanks! I also did the battle[NEWLINE]sprites in Jalleto's 'Sweet 33'[NEWLINE]game!\""
                + "\nTEXT Norvira was happy to help!"));
            n.talkOptions.Add(new Menu_Option("Do you want help getting down?", 0, -100000, "TEXT \"Do you want help getting down?\"\nTEXT Norvira replies:[NEWLINE]\"I would get down, but Elsavex told[NEWLINE]me to stay up here until we record[NEWLINE]Catgamer 2.\""
                + "\nTEXT Norvira has priorities!"));

            n.endingText = @"How did you marry Norvira?!
That shouldn't even be possible!";
            n.Initialize();
            n.shadowAnimation = gcm.GetTexture("Enemies/shadow_big");
            n.shadowSize = new Rectangle(0, 0, 48, 6);
            // Shadow settings follow Initialize as for the animal NPC in room 17, with a smaller
            // offset of -4.
            n.shadowOffset = -4;
            AddObject(n);

            if (!gcm.eventHandler.IsSet("obtained_" + "Sonic Screwdriver"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Sonic Screwdriver";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]It's a wibbly wobbly timey wimey[NEWLINE]sorta thing... but not really.";
                n2.graphicSheetName = "Objects/sonicscrewdriver";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(4, 1), CoordsType.Tile);
            }

            if (!gcm.eventHandler.IsSet("obtained_" + "Yummy Socks"))
            {
                Inventory_Item n2 = new Inventory_Item(gcm);
                n2.name = "Yummy Socks";
                n2.pickupScript = "TEXT You got the " + n2.name + "!";
                n2.pickupScript += "[NEWLINE]They reek something delicious.";
                n2.graphicSheetName = "Objects/socks";
                n2.size = new Rectangle(0, 0, 16, 16);
                n2.Initialize();
                AddObject(n2, new Vector2(18, 7), CoordsType.Tile);
            }

            n = new NPC(gcm);
            n.coords = gcm.TileCoords(2, 1);
            n.text = "There's a shirt here with a[NEWLINE]picture of a sweating pizza on it.[NEWLINE]...[NEWLINE]This company is weird.";
            n.graphicSheetName = "System/clearblank";
            n.size = new Rectangle(0, 0, gcm.tileSize * 2, gcm.tileSize);
            n.afterTalkScript = @"";
            n.hasShadow = false;
            n.canBeBattled = false;
            n.Initialize();

            AddObject(n);
        }

        // Secret room
        public void _RD_W0_R219()
        {
            // Hidden room. It is lit and has one NPC with nineteen talk options and music.
            name = "Room 219";
            subtitle = "REALM OF LSKJDOILKSJB";
            backgroundColor = Color.Black;
            backgroundName = "starry";
            foregroundName = null;
            // This second assignment is the value LoadRoom sees. It matches the one name that
            // LoadRoom turns into a Starry_Background instead of a plain Background.
            backgroundName = "Layout/Backgrounds/spacebg5";
            musicName = "secretrealm";

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(16, 4);
            n.name = "Tomato";
            n.text = "You are a true gamer.[NEWLINE]A true Jalleto.[NEWLINE]Maybe one day you will save the[NEWLINE]universe...";
            n.wantedItemName = "Time";
            n.receiveScript = "TEXT \"Time is eternal, yet always[NEWLINE]passing.\"";
            n.bgMusic = "tomatobattle2";
            n.battleImageName = "Battle/tomatobattle";
            // After a battle, the script sets met_Tomato, waits 300, then sets debug_enabled.
            n.afterBattleScript = "\nPAUSE 20\nSETFLAG met_Tomato\n\nPAUSE 300\nSETFLAG debug_enabled";
            n.graphicSheetName = "NPCs/tomato";
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/battlebg43");
            n.battleBG.scrollSpeed = 2;

            // Tomato answers
            MatoAnswer[] answers = new MatoAnswer[19] {
	            new MatoAnswer("Where are we?", "\"Not here.\""),
	            new MatoAnswer("Who are you?", "\"The eater of dimensions.\""),
	            new MatoAnswer("When are we?", "\"Yesterday.\""),
	            new MatoAnswer("What's your temperature?", "\"Yes.\""),
	            new MatoAnswer("Can I have a burger?", "\"You *are* a burger.\""),
	            new MatoAnswer("Am I on drugs?", "\"We all are.\"\nTRIPPYSCREEN 600"),
	            new MatoAnswer("What time is it?", "\"Tool time.\""),
	            new MatoAnswer("Help me...", "\"Okay.\"\nSOUND Battle/horrorslide\nCHANGEZOOM 1\nPAUSE 15\nCHANGEZOOM 2\nPAUSE 15\nCHANGEZOOM 4\nPAUSE 15\nCHANGEZOOM 8\nPAUSE 15\nCHANGEZOOM 16\nPAUSE 50\nCHANGEZOOM 0"),
	            new MatoAnswer("Any secret tricks?", "\"There are no secrets in[NEWLINE]this game.\""),
	            new MatoAnswer("Favorite food?", "\"Sometimes I eat my favorite[NEWLINE]food.\""),
                new MatoAnswer("Happy?", "\"Blue.\""),
	            new MatoAnswer("Did you translate Mother 3?", "\"There is no Mother 3.[NEWLINE]Only Zuul.\""),
	            new MatoAnswer("What's happening?!?!", "\"Close your eyes and sleep.\""),
	            new MatoAnswer("What happened to this game?!", "\"This isn't a game. It's real.[NEWLINE]All creations exist within their[NEWLINE]own pocket universes.\""),
	            new MatoAnswer("Who's the best Jalleto?", "\"You, for finding me!\""),
	            new MatoAnswer("Are we still in Tucson?", "\"Tucson is the new Phoenix.\""),
	            new MatoAnswer("Are you really a tomato?", "\"This is but my weakest form.\""),
	            new MatoAnswer("What's your favorite game?", "\"Star Raiders for Atari 400.\""),
	            new MatoAnswer("Please sign my face!", "\"barf\"")};

            // Each option's script shows the question, the reply and a closing line with a random
            // adjective. The adjective is drawn now, so it stays fixed for this load of the room.
            foreach (MatoAnswer answer in answers)
            {
                string script = "TEXT \"" + answer.question + "\"\n";
                script += "TEXT Tomato replies:[NEWLINE]" + answer.response;
                script += "\nTEXT " + gcm.GetRandomAdjective() + ".";
                n.talkOptions.Add(new Menu_Option(answer.question, 0, -100000, script));
            }

            n.endingText = @"How did you marry Tomato?!
You hacker!";

            n.Initialize();

            AddObject(n);
        }

        // Secret Room
        public void _RD_W0_R64()
        {
            // Hidden room with only metadata and a background. An empty musicName makes PlayMusic
            // leave whatever song is playing.
            name = "Room 64";
            subtitle = "--------3--A";
            backgroundColor = Color.Black;
            foregroundName = null;
            backgroundName = "Battle/battlebg43";
            musicName = "";
        }

        // Secret Room
        public void _RD_W0_R103()
        {
            name = "Room 103";
            // The subtitle is a random noun, drawn again on each load.
            subtitle = gcm.GetRandomNoun();
            backgroundColor = Color.Black;
            foregroundName = null;
            backgroundName = "Battle/static";
            musicName = "";

            // Four zero-damage shades stacked on tile (1, 1), as in the level-0 switch room.
            for (int i = 0; i < 4; i++)
            {
                Enemy_Shade n = new Enemy_Shade(gcm);
                n.damageStrength = 0;
                AddEnemy(n, new Vector2(1, 1), CoordsType.Tile);
            }
        }

        // Secret Room
        public void _RD_W0_R23()
        {
            name = "Room 23";
            subtitle = gcm.GetRandomVerb();
            backgroundColor = Color.Black;
            foregroundName = null;
            backgroundName = "Battle/glitchgfx";
            musicName = "";

            // Two zero-damage skulls at the same tiles as the level-0 guardian room, without that
            // room's flag guard or doors.
            Enemy_Super_Skull n = new Enemy_Super_Skull(gcm);
            n.damageStrength = 0;
            AddEnemy(n, new Vector2(2, 1), CoordsType.Tile);

            n = new Enemy_Super_Skull(gcm);
            n.damageStrength = 0;
            AddEnemy(n, new Vector2(14, 1), CoordsType.Tile);
        }

        // Secret Room
        public void _RD_W0_R244()
        {
            name = "Room 244";
            subtitle = gcm.GetRandomAdjective();
            backgroundColor = Color.Black;
            foregroundName = null;
            backgroundName = "Battle/battlebg9";
            musicName = "";

            Enemy_Blob n = new Enemy_Blob(gcm);
            n.damageStrength = 0;
            AddEnemy(n, new Vector2(9, 1), CoordsType.Tile);
        }

        // Secret Room
        public void _RD_W0_R15()
        {
            name = "Room 15";
            subtitle = "Huh!";
            backgroundColor = Color.Black;
            foregroundName = null;
            backgroundName = "Battle/battlebg43";
            musicName = "";

            // A talking NPC drawn with the player's own sprite sheet; it cannot be battled.
            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(11, 4);
            n.text = @"Sorry! I can't marry me!";
            n.graphicSheetName = "Player/player_sheet";
            n.afterTalkScript = @"";
            n.hasShadow = true;
            n.shadowHeight = -3;
            n.canBeBattled = false;
            n.AssignActionFromString("walking");
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Adds the extra NPC to the calling room only on a 3-in-10 roll. rnd.Next(0, 10) below 7
        /// returns early, so values 7, 8 and 9 pass. The roll happens on each load, so the NPC may
        /// be in a different room on every visit.
        /// </summary>
        public void AddSolsario(int x, int y)
        {
            if (rnd.Next(0, 10) < 7)
                return;

            string[] places = new string[] { "Japan", "Phoenix", "Wisconsin", "Greece",
            "Seattle", "Boston", "Vero Beach", "Lake George", "Deep Space Nine", "South Korea",
            "Thailand"};

            // Picks one of the eleven places at random to end the greeting text.
            string solsarioPlace = places[rnd.Next(0, places.Count())];

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(x, y);
            n.text = "Hi! I'm Solsario, AKA Nibbles.[NEWLINE]You're lucky you found me![NEWLINE]I was just about to leave and go[NEWLINE]to " + solsarioPlace + ".";
            n.name = "Solsario";
            n.wantedItemName = "Hobonichi Planner";
            n.receiveScript = "TEXT \"Oh, my planner! Thanks![NEWLINE]Do you have a planner?[NEWLINE]You should visit hobonichi.net!\"\nTEXT Solsario flipped through her[NEWLINE]planner. It was filled with notes,[NEWLINE]to-do lists, sketches...\nTEXT ...stickers, recipes, magazine[NEWLINE]clippings, pressed flowers,[NEWLINE]receipts, graphs...\nTEXT ...washi tape, paintings, ticket[NEWLINE]stubs, handprints, doodles,[NEWLINE]autographs, reminders...\nTEXT Wow! These planners are so[NEWLINE]versatile!";
            n.battleImageName = "Battle/solsariobattle";
            n.bgMusic = "solsariobattle";
            n.graphicSheetName = "NPCs/solsario";
            n.animationRate = 24;
            n.AssignActionFromString("walking");
            n.battleBG = new Battle_Background_ScrollLeft(gcm, "Battle/solsariobg");

            n.talkOptions.Add(new Menu_Option("If this were a K-drama...", 8, -100000, "TEXT \"If we were in a K-drama, I'd hate[NEWLINE]you now but love you later.\"\nTEXT Solsario jubilantly replies:[NEWLINE]\"I-I'd love to live in a K-drama[NEWLINE]with you!\"\nTEXT Solsario seems to be into Korean[NEWLINE]dramas! What a cultured[NEWLINE]individual!"));
            n.talkOptions.Add(new Menu_Option("Weren't you just wearing glasses?", 2, -100000, "TEXT \"Weren't you just wearing[NEWLINE]glasses?\"\nTEXT Solsario responds without missing[NEWLINE]a beat: \"My glasses come and go[NEWLINE]more often than I do.\"\nTEXT Solsario seems proud of her[NEWLINE]ephemeral eyewear!"));
            n.talkOptions.Add(new Menu_Option("You actually know Shigesato Itoi?", -5, -100000, "TEXT \"You actually know Shigesato Itoi?[NEWLINE]He made EarthBound! He's my hero![NEWLINE]What's he like?! Have you ever,[NEWLINE]like, touched him?!\"\nTEXT Deep, dark flames spew from[NEWLINE]Solsario's eyes as she bellows:[NEWLINE]\"In Japan you would be known as[NEWLINE]a kichigai!\"\nTEXT Whoa, Solsario is mad. Really mad.[NEWLINE]...But she was still kind enough[NEWLINE]to teach you a new vocab word."));

            n.endingBG = "Endings/solsarioending";
            n.endingText = @"NIBBLES ISN'T IMPLEMENTED YET
YOU MARRIED A DUMMY CHARACTER
I HOPE YOU'RE HAPPY





YOU BIG DUMMY";
            n.endingMusic = "solsarioending";
            n.Initialize();
            // Set on n.ending after Initialize, unlike the other ending fields, which are set
            // before it.
            n.ending.endingTextType = 1;
            n.ending.LoadOverlayText("Endings/nibblesendingtext");
            AddObject(n);
        }

        /// <summary>
        /// World 2's single defined room. The NPC's text depends on whether the jewel from world 1,
        /// room 18 has been obtained.
        /// </summary>
        public void _RD_W2_R0()
        {
            name = "Room 0";
            subtitle = "Home";
            backgroundColor = new Color(127, 255, 127, 255);
            foregroundName = null;
            musicName = "salad";

            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(4, 5);
            if (gcm.eventHandler.IsSet("obtained_jewel1"))
                n.text = "Oh! This is wonderful! You found[NEWLINE]one of my necklace jewels![NEWLINE]Could you go find the other three[NEWLINE]too?  -- THE END --";
            else
                n.text = "Oh, Boop! You snoozy-butt![NEWLINE]Could you check out the basement?[NEWLINE]Your dear ol' mom is afraid of the[NEWLINE]dark.";
            n.graphicSheetName = "NPCs/Mom/mom_sheet";
            n.facingDirection = Direction.Down;
            n.Initialize();

            AddObject(n);
            // Flushes the pending object now. LoadRoom refreshes again after this method returns
            // and then finds the pending list empty.
            RefreshObjectList();

            // A bottom-edge strip like the one in world 1, room 50, leading to world 0, room 64 at
            // tile (1, 6) with a vertical shutter.
            roomConnections.Add(new RoomConnection(gcm, new Rectangle(0, gcm.roomTileSize.Height * gcm.tileSize - 1, gcm.roomTileSize.Width * gcm.tileSize, 1),
                0, 64, gcm.TileCoords(1, 6), Direction.Down, null, TransitionType.VerticalShutter));
        }

        public static void _Conditions_W2_R0(GameContentManager gcm, Object obj)
        {
        }

        /// <summary>
        /// Replaces gcm.worldMap with the tile grid of world worldNum. The grid covers
        /// mapDimensions rooms, each roomTileSize tiles, and the values are copied row by row from
        /// the loaded map data. It also resets gcm.roomData to one empty slot per room.
        /// </summary>
        public void LoadWorld(int worldNum)
        {
            WorldMapDataXML worldData = gcm.GetWorldMap("Layout/Map_Data/loveworld" + worldNum);

            int curColumn = 0;
            int curRow = 0;

            // The grid is [row, column] in tiles across the whole world. For example, 8 rooms of 9
            // rows down by 16 rooms of 20 columns across gives 72 by 320.
            gcm.worldMap = new int[gcm.mapDimensions.Height * gcm.roomTileSize.Height, gcm.mapDimensions.Width * gcm.roomTileSize.Width];

            for (curRow = 0; curRow < gcm.mapDimensions.Height * gcm.roomTileSize.Height; curRow++)
            {
                for (curColumn = 0; curColumn < gcm.mapDimensions.Width * gcm.roomTileSize.Width; curColumn++)
                {
                    gcm.worldMap[curRow, curColumn] = 0;
                }
            }

            curColumn = 0;
            curRow = 0;
            int num;
            // The data is read as one flat row-major sequence. If it holds fewer values than the
            // grid, the remaining cells keep the zeros written above. If it holds more, curRow
            // runs past the last row.
            foreach (int cur in worldData.tiles)
            {
                num = cur;

                gcm.worldMap[curRow, curColumn] = num;
                curColumn++;

                // Wraps to the next grid row after a full world-width row. With 2 rooms of 20
                // tiles across, each row takes 40 values, and the 41st value starts row 1.
                if (curColumn >= gcm.mapDimensions.Width * gcm.roomTileSize.Width)
                {
                    curColumn = 0;
                    curRow++;
                }
            }

            // One slot per room, sized from the map dimensions. The array is created here and not
            // filled.
            gcm.roomData = new RoomData[gcm.mapDimensions.Width * gcm.mapDimensions.Height];
        }

        /// <summary>
        /// Fills this room for (worldNum, roomNum). It sets the IDs and neighbour list, then calls
        /// the matching _RD_ method through reflection, or builds a random room when none exists.
        /// gcm.worldMap must already hold this world's grid.
        /// </summary>
        public void LoadRoom(int worldNum, int roomNum)
        {
            int[,] newTiles = new int[0, 0];
            List<Enemy> newEnemies = new List<Enemy>();

            worldID = worldNum;
            roomID = roomNum;

            Vector2 curCoords = ConvertRoomIDToCoords(roomID);
            // Order: below, above, left, right. Each neighbour is -1 when ConvertRoomCoordsToID
            // finds it off the map.
            roomRelations =
                new int[] { 
                    ConvertRoomCoordsToID(curCoords + new Vector2(0, 1)), 
                    ConvertRoomCoordsToID(curCoords + new Vector2(0, -1)),
                    ConvertRoomCoordsToID(curCoords + new Vector2(-1, 0)),
                    ConvertRoomCoordsToID(curCoords + new Vector2(1, 0))
                };

            // World 1, room 50 gives "_RD_W1_R50". Type.GetMethod with only a name looks up public
            // methods, so a room method must be public and named exactly.
            string roomMethod = String.Format("_RD_W{0}_R{1}", worldID, roomID);

            Type thisType = GetType();
            System.Reflection.MethodInfo theMethod = thisType.GetMethod(roomMethod);

            if (theMethod == null)
            {
                // Generate a room on the fly
                tiles = GrabRoomLayoutFromWorldMap(roomID);

                foregroundName = "";
                backgroundName = "";
                backgroundColor = Color.Black;

                // Decorate this room with background
                string[] backgrounds = new string[] { "Battle/battlebg1", "Battle/battlebg2",
                "Battle/battlebg3", "Battle/battlebg4", "Battle/battlebg5", "Battle/battlebg6",
                "Battle/battlebg7", "Battle/battlebg8", "Battle/battlebg9", "Battle/battlebg10",
                "Battle/battlebg11", "Battle/battlebg12", "Battle/battlebg13", "Battle/battlebg14",
                "Battle/battlebg15", "Battle/battlebg16", "Battle/battlebg17", "Battle/battlebg18",
                "Battle/battlebg19", "Battle/battlebg20", "Battle/battlebg21", "Battle/battlebg21b",
                "Battle/battlebg22", "Battle/battlebg23", "Battle/battlebg24", "Battle/battlebg25",
                "Battle/battlebg26", "Battle/battlebg27", "Battle/battlebg28", "Battle/battlebg29",
                "Battle/battlebg30", "Battle/battlebg31", "Battle/battlebg32", "Battle/battlebg33",
                "Battle/battlebg34", "Battle/battlebg35", "Battle/battlebg36", "Battle/battlebg37",
                "Battle/battlebg38", "Battle/battlebg39", "Battle/battlebg40", "Battle/battlebg41",
                "Battle/battlebg42", "Battle/battlebg43", "Battle/eyebg", "Battle/skullbg",
                "System/Title/owentitlebg", "System/Title/owentitlebg1", "System/Title/owentitlebg2",
                "System/Title/owentitlebg3", "System/Title/owentitlebg4", "System/Title/owentitlescreensolid",
                "System/Title/intro", "System/Title/titlebg"};

                // Picks one of the listed image assets; this branch always sets a background.
                background = new Background(gcm, backgrounds[rnd.Next(0, backgrounds.Count())]);

                // Add random characters
                int CharacterQty = rnd.Next(0, 3);
                if (rnd.Next(0, 2) == 0)
                {
                    for (int i = 0; i < CharacterQty; i++)
                        CreateWeirdNPC();
                }

                // Add items
                if (rnd.Next(0, 4) == 0)
                {
                    int itemRoll = rnd.Next(0, 3);
                    CharacterQty = rnd.Next(1, 3);
                    for (int i = 0; i < CharacterQty; i++)
                    {
                        if (itemRoll == 0)
                        {
                            Item_Double_Burger a = new Item_Double_Burger(gcm);
                            a.coords = gcm.TileCoords(rnd.Next(0, gcm.roomTileSize.Width), rnd.Next(0, gcm.roomTileSize.Height));
                            AddObject(a);
                        }
                        else if (itemRoll == 1)
                        {
                            Item_Coin a = new Item_Coin(gcm);
                            a.coords = gcm.TileCoords(rnd.Next(0, gcm.roomTileSize.Width), rnd.Next(0, gcm.roomTileSize.Height));
                            AddObject(a);
                        }
                        else if (itemRoll == 2)
                        {
                            Item_Health_Container a = new Item_Health_Container(gcm);
                            a.coords = gcm.TileCoords(rnd.Next(0, gcm.roomTileSize.Width), rnd.Next(0, gcm.roomTileSize.Height));
                            AddObject(a);
                        }
                    }
                }

                // Add music
                if (rnd.Next(0, 5) == 0)
                {
                    string[] songsToPick = new string[] { "battle1", "battle2", "battlebegin", "jamibattle",
                    "brianbattle", "zalvitixbattle", "zalvitixending", "credits", "owenbattle",
                    "ending1", "heidiending", "finnbattle", "jennabattle", "lauraending", "norvirabattle",
                    "garnonobattle", "music0", "music1", "music2", "poebattle", "rockstarbattle", "ryanbattle",
                    "titlesong", "boxheadbattle", "twinsbattle" };

                    if (roomID == 240)
                        MediaPlayer.Stop();
                    else
                        MediaPlayer.Play(gcm.GetSong(songsToPick[rnd.Next(0, songsToPick.Count())]));
                }
            }
            else
            {
                // Load the room as specified

                tiles = GrabRoomLayoutFromWorldMap(roomID);

                theMethod.Invoke(this, null);

                // Moves everything the room method added into the live lists, so the condition
                // script's enemy counts are correct on the first frame.
                RefreshEnemyList();
                RefreshObjectList();

                // Set background
                if (backgroundName != "" && backgroundName != null)
                {
                    if (backgroundName == "Layout/Backgrounds/spacebg5")
                        background = new Starry_Background(gcm, backgroundName);
                    else
                        background = new Background(gcm, backgroundName);
                }

                // Set foreground
                if (foregroundName != "" && foregroundName != null)
                    foregroundTexture = gcm.GetTexture(foregroundName);

                // Clears the shared temporary flags. CheckShutterDoor_Flag's one-time pause can
                // then run again in each room that loads through this branch.
                gcm.eventHandler.Unset("temp");
                gcm.eventHandler.Unset("tempShutterDoorFlag");
            }
        }

        /// <summary>
        /// Copies one room's rectangle out of gcm.worldMap into a new array. With a map 4 rooms
        /// wide, room 6 is at (2, 1), so copying starts at world row 1 * Height and column 2 *
        /// Width.
        /// </summary>
        protected int[,] GrabRoomLayoutFromWorldMap(int roomNum)
        {
            // Get the room's tile map from the world map so our tile method can use it!
            int[,] retrievedTiles = new int[gcm.roomTileSize.Height, gcm.roomTileSize.Width];

            Vector2 roomCoordInWorld = ConvertRoomIDToCoords(roomNum);
            int starterRow = (int)roomCoordInWorld.Y * gcm.roomTileSize.Height;
            int starterCol = (int)roomCoordInWorld.X * gcm.roomTileSize.Width;

            for (int currentRow = 0; currentRow < gcm.roomTileSize.Height; currentRow++)
            {
                for (int currentColumn = 0; currentColumn < gcm.roomTileSize.Width; currentColumn++)
                {
                    retrievedTiles[currentRow, currentColumn] =
                        gcm.worldMap[currentRow + starterRow, currentColumn + starterCol];
                }
            }

            return retrievedTiles;
        }

        /// <summary>
        /// Re-reads this room's tiles from gcm.worldMap. Because ChangeTile edits only the room's
        /// own copy, this drops every ChangeTile change made since loading.
        /// </summary>
        public void ReloadTiles()
        {
            tiles = GrabRoomLayoutFromWorldMap(roomID);
        }

        /// <summary>
        /// Adds a non-battle NPC at a random tile, which is not checked for solidity and may lie on
        /// the room's outer rows. It speaks one to four random lines and uses a random sprite
        /// sheet.
        /// </summary>
        public void CreateWeirdNPC()
        {
            NPC n = new NPC(gcm);
            n.coords = gcm.TileCoords(rnd.Next(0, gcm.roomTileSize.Width), rnd.Next(0, gcm.roomTileSize.Height));
            n.text = "";

            string line = "";

            // rnd.Next(1, 5) gives 1 to 4 lines.
            int talkCount = rnd.Next(1, 5);
            for (int i = 0; i < talkCount; i++)
            {
                line = "";
                // Each of verb, adjective and noun is included on its own 1-in-2 roll, joined by
                // single spaces.
                if (rnd.Next(0, 2) == 0)
                    line = gcm.GetRandomVerb();
                if (rnd.Next(0, 2) == 0)
                {
                    if (line != "")
                        line += " ";
                    line += gcm.GetRandomAdjective();
                }
                if (rnd.Next(0, 2) == 0)
                {
                    if (line != "")
                        line += " ";
                    line += gcm.GetRandomNoun();
                }
                // An empty result (all three rolls failed) or one longer than 30 characters is
                // replaced by a lone verb, which is kept even if it is long.
                if (line == "" || line.Length > 30)
                    line = gcm.GetRandomVerb();

                // "." fills four of the seven slots, so about 4 in 7 lines end with a plain full
                // stop.
                string[] punc = new string[] { "!", ".", "?", ".", ".", ".", "..." };
                line += punc[rnd.Next(0, punc.Count())];

                // Every line but the last gets a [NEWLINE] marker, so the text splits into exactly
                // talkCount lines.
                if (i < talkCount - 1)
                    line += "[NEWLINE]";
                n.text += line;
            }

            string[] spriteSheets = new string[] { "Enemies/Snake/snake_sheet", "Enemies/Candle/candle_sheet",
                "Enemies/Eye_Ghost/eye_ghost_sheet", "Enemies/Ghost/ghost_sheet", "Enemies/Mouse/mouse_sheet",
                "Enemies/Mushroom/mushroom_sheet", "Enemies/Skeleton/skeleton_sheet", "Enemies/Snail/snail_sheet",
                "Enemies/Snowman/snowman_sheet", "Enemies/Spider/spider_sheet", "Enemies/Tornado/tornado_sheet",
                "Enemies/Turtle/turtle_sheet", "NPCs/Blum/blum_sheet", "NPCs/Mom/mom_sheet", "NPCs/Poop/poop_sheet" };
            n.graphicSheetName = spriteSheets[rnd.Next(0, spriteSheets.Count())];
            n.afterTalkScript = @"";
            n.hasShadow = true;
            n.shadowHeight = -3;
            n.canBeBattled = false;
            n.AssignActionFromString("walking");
            n.Initialize();

            AddObject(n);
        }

        /// <summary>
        /// Room id to (column, row) on the room map. With a map 16 rooms wide, id 33 is (1, 2). A
        /// width of 0 returns (0, 0) instead of dividing by zero.
        /// </summary>
        public Vector2 ConvertRoomIDToCoords(int id)
        {
            if (gcm.mapDimensions.Width == 0)
                return Vector2.Zero;
            else
                return new Vector2(id % gcm.mapDimensions.Width, id / gcm.mapDimensions.Width);
        }

        /// <summary>
        /// The inverse of ConvertRoomIDToCoords, returning -1 for any position off the map. X is
        /// tested directly because an out-of-range column would otherwise wrap into a neighbouring
        /// row: with width 16, (-1, 2) would give 31, which is a valid id. Rows are covered by the
        /// id range test. For example, (0, -1) gives -16 and (0, Height) gives Width * Height.
        /// </summary>
        public int ConvertRoomCoordsToID(Vector2 roomCoords)
        {
            int id = (int)roomCoords.Y * gcm.mapDimensions.Width + (int)roomCoords.X;

            if (roomCoords.X < 0 || roomCoords.X >= gcm.mapDimensions.Width || id < 0 || id >= gcm.mapDimensions.Width * gcm.mapDimensions.Height)
                id = -1;

            return id;
        }

        /// <summary>
        /// Adds a scrolling exit on each room edge that has a neighbour on the map. For room 17 in
        /// a map 16 wide, that is room 1 above, 33 below, 16 on the left and 18 on the right. The
        /// top and bottom strips span the full width. The side strips run from y = 1 with height
        /// minus 2, so they stay clear of the top and bottom pixel rows.
        /// </summary>
        public void AddAutomaticRoomConnections()
        {
            Vector2 curCoords = ConvertRoomIDToCoords(roomID);

            if (curCoords.Y > 0)
                roomConnections.Add(new RoomConnection(gcm, new Rectangle(0, 0, gcm.roomTileSize.Width * gcm.tileSize, 1),
                    worldID, roomID - gcm.mapDimensions.Width, new Vector2(-1, 144 - gcm.player.GetSize().Height - 1), Direction.Up, null, TransitionType.Scroll));

            if (curCoords.Y < gcm.mapDimensions.Height - 1)
                roomConnections.Add(new RoomConnection(gcm, new Rectangle(0, gcm.roomTileSize.Height * gcm.tileSize - 1, gcm.roomTileSize.Width * gcm.tileSize, 1),
                    worldID, roomID + gcm.mapDimensions.Width, new Vector2(-1, 1), Direction.Down, null, TransitionType.Scroll));

            if (curCoords.X > 0)
                roomConnections.Add(new RoomConnection(gcm, new Rectangle(0, 1, 1, gcm.roomTileSize.Height * gcm.tileSize - 2),
                    worldID, roomID - 1, new Vector2(320 - gcm.player.GetSize().Width - 1, -1), Direction.Left, null, TransitionType.Scroll));

            if (curCoords.X < gcm.mapDimensions.Width - 1)
                roomConnections.Add(new RoomConnection(gcm, new Rectangle(gcm.roomTileSize.Width * gcm.tileSize - 1, 1, 1, gcm.roomTileSize.Height * gcm.tileSize - 2),
                    worldID, roomID + 1, new Vector2(1, -1), Direction.Right, null, TransitionType.Scroll));
        }

        /// <summary>
        /// Queues an enemy at the given position. Vector2.Zero means a random empty tile, so tile
        /// (0, 0) cannot be requested by value. Tile positions are multiplied by tileSize, and
        /// pixel positions are kept. The enemy joins enemies only at the next RefreshEnemyList.
        /// </summary>
        public void AddEnemy(Enemy e, Vector2 newCoords, CoordsType coordsType)
        {
            e.coords = newCoords;

            // A zero position means "put it somewhere free"
            if (e.coords == Vector2.Zero)
            {
                e.coords = GetRandomEmptyTile();
                // GetRandomEmptyTile returns tile units, so the position is treated as tiles even
                // if the caller passed pixel units. A failed search returns (0, 0), which becomes
                // pixel (0, 0).
                coordsType = CoordsType.Tile;
            }

            if (coordsType == CoordsType.Tile)
                e.coords *= gcm.tileSize;

            enemiesToAdd.Add(e);
        }

        /// <summary>
        /// Picks random tiles in columns 2 to Width-2 and rows 2 to Height-2 until one is not
        /// solid; for a 20 by 9 room that is columns 2 to 18 and rows 2 to 7. Only the tile layer
        /// is tested, not objects or enemies. After 101 rerolls the search stops and returns
        /// Vector2.Zero.
        /// </summary>
        public Vector2 GetRandomEmptyTile()
        {
            int attempts = 0;
            Vector2 tile = new Vector2(rnd.Next(2, gcm.roomTileSize.Width - 1), rnd.Next(2, gcm.roomTileSize.Height - 1));

            while (!TileIsEmpty((int)tile.X, (int)tile.Y))
            {
                tile = new Vector2(rnd.Next(2, gcm.roomTileSize.Width - 1), rnd.Next(2, gcm.roomTileSize.Height - 1));
                attempts++;

                if (attempts > 100)
                    break;
            }

            if (attempts > 100)
                tile = Vector2.Zero;

            return tile;
        }

        /// <summary>
        /// Appends every pending enemy to enemies in the order added, then empties the pending
        /// list.
        /// </summary>
        public void RefreshEnemyList()
        {
            if (enemiesToAdd.Count() > 0)
            {
                foreach (Enemy e in enemiesToAdd)
                    enemies.Add(e);

                enemiesToAdd.RemoveRange(0, enemiesToAdd.Count);
            }
        }

        /// <summary>
        /// Queues the object with its coordinates unchanged, so callers must already have set pixel
        /// coordinates.
        /// </summary>
        public void AddObject(GameObject o)
        {
            objectsToAdd.Add(o);
        }

        /// <summary>
        /// Same placement rules as AddEnemy: Vector2.Zero means a random empty tile, tile units are
        /// scaled by tileSize, and the object joins objects at the next RefreshObjectList.
        /// </summary>
        public void AddObject(GameObject o, Vector2 newCoords, CoordsType coordsType)
        {
            o.coords = newCoords;

            // A zero position means "put it somewhere free"
            if (o.coords == Vector2.Zero)
            {
                o.coords = GetRandomEmptyTile();
                coordsType = CoordsType.Tile;
            }

            if (coordsType == CoordsType.Tile)
                o.coords *= gcm.tileSize;

            objectsToAdd.Add(o);
        }

        /// <summary>
        /// Appends every pending object to objects in the order added, then empties the pending
        /// list.
        /// </summary>
        public void RefreshObjectList()
        {
            foreach (GameObject o in objectsToAdd)
                objects.Add(o);

            objectsToAdd.Clear();
        }

        public virtual void ConstructImage()
        {
        }

        /// <summary>
        /// One frame of room logic, run in this order: condition script, start behaviour and music
        /// on the first frame, background animation, timer increment, then background texture
        /// scroll. Because the timer rises after the first three steps, everything that checks
        /// timer == 0 runs in the same first frame.
        /// </summary>
        public void Step()
        {
            if (conditionScript != null)
                conditionScript(gcm, this);

            if (timer == 0 && startBehavior != null)
                startBehavior.Execute();

            if (timer == 0)
                PlayMusic(true);

            if (background != null)
                background.Step();

            timer++;

            // Scrolls the 320-pixel window one pixel per frame. With a 640-pixel-wide texture, X
            // climbs to 320, and at 321 the test 321 + 320 > 640 sends it back to 0.
            if (backgroundTexture != null)
            {
                backgroundSourcePos.X += 1;
                if (backgroundSourcePos.X + 320 > backgroundTexture.Width)
                    backgroundSourcePos.X = 0;
            }
        }

        /// <summary>
        /// Draws the background (or the flat colour fill), then every tile from the shared sheet.
        /// When the debug tile-grid switch is on, it adds one-pixel white lines along the top of
        /// each row and the left of each column.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (background != null)
                background.Draw(spriteBatch);
            else
                spriteBatch.Draw(gcm.GetTexture("System/blank"), screenCoords + Vector2.Zero,
                    new Rectangle(0, 0, gcm.roomTileSize.Width * gcm.tileSize, gcm.roomTileSize.Height * gcm.tileSize),
                    backgroundColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9999f);

            for (int row = 0; row < gcm.roomTileSize.Height; row++)
            {
                for (int col = 0; col < gcm.roomTileSize.Width; col++)
                {
                    // The sheet holds ten tiles per row. With 16-pixel tiles, tile 23 comes from
                    // column 3, row 2, so the source is (48, 32).
                    int sourceX = tiles[row, col] % 10 * gcm.tileSize;
                    int sourceY = tiles[row, col] / 10 * gcm.tileSize;
                    Vector2 tilePos = new Vector2(col * gcm.tileSize, row * gcm.tileSize);
                    Rectangle sourceRect = new Rectangle(sourceX, sourceY, gcm.tileSize, gcm.tileSize);

                    // Solid tiles lower on screen are drawn in front
                    float depth = 1f - (float)(row * gcm.tileSize) / (float)(gcm.roomTileSize.Height * gcm.tileSize);
                    if (depth > 0.999f)
                        depth = 0.999f;
                    if (!gcm.tileManager.IsTileSolid(tiles[row, col]))
                        depth = 0.999f;

                    spriteBatch.Draw(tileSheetTexture, screenCoords + tilePos, sourceRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth);
                }
            }

            // Tile grid overlay
            if (gcm.debugState[(int)DebugState.TileGrid])
            {
                for (int row = 0; row < gcm.roomTileSize.Height; row++)
                {
                    Rectangle line = new Rectangle(0, row * gcm.tileSize, gcm.roomTileSize.Width * gcm.tileSize, 1);
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), line, Color.White);
                }

                for (int col = 0; col < gcm.roomTileSize.Width; col++)
                {
                    Rectangle line = new Rectangle(col * gcm.tileSize, 0, 1, gcm.roomTileSize.Height * gcm.tileSize);
                    spriteBatch.Draw(gcm.GetTexture("System/blank"), line, Color.White);
                }
            }
        }

        /// <summary>
        /// Draws the foreground overlay, if one was loaded, at half brightness and half alpha, at
        /// layer depth 1.5e-06, the opposite end of the range from the background fill's 0.9999.
        /// </summary>
        public void DrawForeground(SpriteBatch spriteBatch)
        {
            if (foregroundTexture != null)
                spriteBatch.Draw(foregroundTexture, screenCoords + foregroundPos, foregroundTexture.Bounds,
                    new Color(0.5f, 0.5f, 0.5f, 0.5f), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.5e-06f);
        }

        /// <summary>
        /// Tests every pixel of the rectangle. Any pixel outside the room or on a solid tile makes
        /// it a boundary. A rectangle with zero width or height tests nothing and returns false.
        /// </summary>
        public bool IsBoundaryAt(Rectangle pos)
        {
            int tileX = 0;
            int tileY = 0;

            for (int y = pos.Y; y < pos.Y + pos.Height; y++)
            {
                for (int x = pos.X; x < pos.X + pos.Width; x++)
                {
                    tileX = x / gcm.tileSize;
                    tileY = y / gcm.tileSize;

                    // Checking x and y rather than tileX and tileY matters because integer
                    // division rounds toward zero. x = -5 gives tileX 0, which would pass a
                    // tile-index test.
                    if (y < 0 || tileY >= gcm.roomTileSize.Height || x < 0 || tileX >= gcm.roomTileSize.Width)
                        return true;

                    if (gcm.tileManager.IsTileSolid(tiles[tileY, tileX]))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the rectangle overlaps the tile hit box of any solid live object, or of the
        /// player. Pending objects are not included, and a null gcm.player is skipped.
        /// </summary>
        public bool IsSolidObjectAt(Rectangle pos)
        {
            foreach (GameObject o in objects)
            {
                if (o.isSolid)
                {
                    if (o.GetTileHitBox().Intersects(pos))
                        return true;
                }
            }

            if (gcm.player != null && gcm.player.GetTileHitBox().Intersects(pos))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Takes (column, row) and indexes tiles[row, column]. It does not bounds-check, so callers
        /// must stay inside the room.
        /// </summary>
        public bool TileIsEmpty(int x, int y)
        {
            return !gcm.tileManager.IsTileSolid(tiles[y, x]);
        }

        public Color GetBackgroundColor()
        {
            return backgroundColor;
        }

        public Vector2 GetDrawCoordinates()
        {
            return screenCoords;
        }

        /// <summary>
        /// Row-major index into this room's tiles; only the room's copy changes, not gcm.worldMap.
        /// With a room 20 tiles wide, index 69 is column 9, row 3. Indexes past the last row are
        /// ignored.
        /// </summary>
        public void ChangeTile(int tileNum, int newValue)
        {
            int col = tileNum % gcm.roomTileSize.Width;
            int row = tileNum / gcm.roomTileSize.Width;

            if (row < gcm.roomTileSize.Height)
                tiles[row, col] = newValue;
        }

        /// <summary>
        /// Stops the song when playMusic is false or musicName is null. Otherwise it starts
        /// musicName only if it differs from the recorded current name and music is switched on. An
        /// empty name starts nothing and stops nothing. The name is recorded in every case, so
        /// leaving a room with "" and returning to "music1" restarts that song.
        /// </summary>
        public void PlayMusic(bool playMusic)
        {
            if (!playMusic || musicName == null)
                MediaPlayer.Stop();
            else
            {
                if (gcm.currentMusicName != musicName)
                {
                    if (gcm.ISDEBUGON)
                        gcm.debugMessages.Add(new DebugMessage(gcm, "MUSIC: " + musicName));

                    if (musicName != "" && musicName != null)
                    {
                        gcm.currentMusic = gcm.GetSong(musicName);
                        if (gcm.isMusicOn)
                            MediaPlayer.Play(gcm.currentMusic);
                    }
                }
            }

            gcm.currentMusicName = musicName;
        }

        /// <summary>
        /// Shutter rule for doors that open on a flag. On entry, while the flag is unset, it pushes
        /// the player one tile in the facing direction of any live door it overlaps. Once the flag
        /// is set, it runs a short locked pause a single time, guarded by tempShutterDoorFlag,
        /// which LoadRoom clears on each room-method load.
        /// </summary>
        protected static void CheckShutterDoor_Flag(GameContentManager gcm, Room room, string eventFlag)
        {
            // Push the player out of a closed door on entry
            if (room.timer == 0 && !gcm.eventHandler.IsSet(eventFlag))
            {
                foreach (GameObject o in room.objects)
                {
                    if (o.type == "Object_Door" && gcm.player.GetTileHitBox().Intersects(o.GetTileHitBox()))
                    {
                        // The push is the door's facing vector times tileSize, so with 16-pixel
                        // tiles an upward-facing door moves the player 16 pixels up.
                        Vector2 push = o.GetVectorFromDirection(o.facingDirection) * gcm.tileSize;
                        gcm.player.coords += push;
                    }
                }
            }

            if (gcm.eventHandler.IsSet(eventFlag) && !gcm.eventHandler.IsSet("tempShutterDoorFlag"))
            {
                gcm.eventHandler.Set("tempShutterDoorFlag");

                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   PAUSE 10
                   UNLOCKGAME
                ");
                script.Execute();
            }
        }

        /// <summary>
        /// Shutter rule for doors that open when the room is clear. With no live enemies and the
        /// flag unset, it runs a script that sets the flag, so the opening happens when the script
        /// executes. On the first frame with enemies present, it pushes the player out of any
        /// overlapping live door, one tile in the door's facing direction.
        /// </summary>
        protected static void CheckShutterDoor_Enemies(GameContentManager gcm, Room room, string eventFlag)
        {
            if (room.enemies.Count == 0 && !gcm.eventHandler.IsSet(eventFlag))
            {
                Script script = new Script(gcm);
                script.Load(@"
                   LOCKGAME
                   PAUSE 10
                   SETFLAG " + eventFlag + @"
                   UNLOCKGAME
                ");
                script.Execute();
            }

            // Push the player out of a closed door on entry
            if (room.timer == 0 && room.enemies.Count > 0)
            {
                foreach (GameObject o in room.objects)
                {
                    if (o.type == "Object_Door" && gcm.player.GetTileHitBox().Intersects(o.GetTileHitBox()))
                    {
                        Vector2 push = o.GetVectorFromDirection(o.facingDirection) * gcm.tileSize;
                        gcm.player.coords += push;
                    }
                }
            }
        }
    }
}
