/*
 * Turns a line-based command text into a queue of small command objects and runs them in order,
 * one command per frame or longer. Load splits the text into lines and takes the first word of
 * each as the command name and the rest as its parameter string. It then appends the matching
 * MiniScript. Execute hands the Script to the content manager, and each Step checks whether the
 * current command has finished, moves on if so, and steps the command now current. Every command
 * works through the shared GameContentManager, changing its state, menus, room, player, music or
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


//FORMAT: Text [text], "text" gives text to the bottom of the screen
//FORMAT: Pause [length], "pause" adds a pause for the given amount of frames (fps/60)
namespace Sweet33
{
    class Script
    {
        //Variables
        protected GameContentManager gcm;
        /// <summary>
        /// Commands are kept in the order Load read them; Load only appends, so calling it twice
        /// concatenates both texts.
        /// </summary>
        protected List<MiniScript> miniScripts;
        /// <summary>
        /// Index of the command being run. It only grows, and the script counts as finished once it
        /// reaches the command count.
        /// </summary>
        protected int currentScript = 0;

        //A list of strings for each line if the script has multiple lines
        protected string[] dataLines = null;

        public Script(GameContentManager newGcm)
        {
            gcm = newGcm;
            miniScripts = new List<MiniScript>();
        }

        /// <summary>
        /// Sets the line table that ifsetrun and ifnotsetrun look up by index, so it must be passed
        /// before Load reaches such a line.
        /// </summary>
        public void PassDataLines(string[] str)
        {
            dataLines = str;
        }

        /// <summary>
        /// Commands are appended in line order. Blank lines and unrecognised command names match no
        /// case and are skipped without error.
        /// </summary>
        public void Load(string str)
        {
            //First split the given string up into subStrings
            string[] subStrings = str.Split('\n');

            int i = 0;

            for (i = 0; i < subStrings.Count(); i++)
            {
                // Trim also strips the carriage return left by Windows line endings, which would
                // otherwise end up in the command name or the last parameter.
                subStrings[i] = subStrings[i].Trim();
            }

            foreach (string ss in subStrings)
            {

                string scriptName = "";
                string paramStr = "";

                // Only the first space separates the name from the parameters, so a text command
                // keeps its inner spaces: "Text Hello there" gives the name Text and the
                // parameters "Hello there".
                int space = ss.IndexOf(' ');
                if (space > 0)
                {
                    scriptName = ss.Substring(0, space);
                    paramStr = ss.Substring(space + 1);
                }
                else scriptName = ss;

                //Turn the script name to all lower case for easier comparison
                scriptName = scriptName.ToLower().Trim();

                //A list of all the script names
                switch (scriptName)
                {
                    case "text":
                        //Add a new miniscript for displaying text
                        miniScripts.Add(new MiniScript_Text(gcm, paramStr));
                        break;
                    case "pause":
                        // int.Parse throws on a missing or non-numeric count, which aborts the
                        // whole Load; the same holds for every numeric command below.
                        miniScripts.Add(new MiniScript_Pause(gcm, int.Parse(paramStr)));
                        break;
                    case "closetext":
                        //Add a new miniscript for removing text from the screen
                        miniScripts.Add(new MiniScript_CloseText(gcm));
                        break;
                    case "pausemenu":
                        //Add a new miniscript for pausing the menu
                        miniScripts.Add(new MiniScript_PauseMenu(gcm));
                        break;
                    case "unpausemenu":
                        //Add a new miniscript for unpausing the menu
                        miniScripts.Add(new MiniScript_UnpauseMenu(gcm));
                        break;
                    case "sound":
                        //Add a new miniscript that plays sounds
                        miniScripts.Add(new MiniScript_Sound(gcm, paramStr));
                        break;
                    case "setflag":
                        //Add a new miniscript that sets a flag state
                        miniScripts.Add(new MiniScript_SetFlag(gcm, paramStr));
                        break;
                    case "unsetflag":
                        //Add a new miniscript that unsets a flag state
                        miniScripts.Add(new MiniScript_UnsetFlag(gcm, paramStr));
                        break;
                    case "stopmusic":
                        //Add a new miniscript that stops the music
                        miniScripts.Add(new MiniScript_StopMusic(gcm));
                        break;
                    case "loadmusic":
                        //Add a new miniscript that sets the room's music
                        miniScripts.Add(new MiniScript_LoadMusic(gcm, paramStr));
                        break;
                    case "startmusic":
                        //Add a new miniscript that starts the music
                        miniScripts.Add(new MiniScript_StartMusic(gcm));
                        break;
                    case "lockgame":
                        //Call to lock input, but allow things to move
                        miniScripts.Add(new MiniScript_LockGame(gcm));
                        break;
                    case "unlockgame":
                        //Unlock the game, allowing the player to walk around
                        miniScripts.Add(new MiniScript_UnlockGame(gcm));
                        break;
                    case "overlay":
                        //Blank out the screen, put text in the middle
                        paramStr = paramStr.Replace("\\n", "\n");
                        miniScripts.Add(new MiniScript_Overlay(gcm, paramStr));
                        break;
                    // The parameters are a flag name and a line index: "ifsetrun door_open 4" runs
                    // dataLines[4] as its own script if the flag is set when this command is
                    // reached. Without a space, nothing is added.
                    case "ifsetrun":
                        string flagName1 = "";
                        string scriptLine1 = "";
                        space = paramStr.IndexOf(' ');
                        if(space > 0) {
                            flagName1 = paramStr.Substring(0, space);
                            scriptLine1 = paramStr.Substring(space + 1);
                            miniScripts.Add(new MiniScript_ConditionalExecute(gcm, flagName1, true, dataLines[int.Parse(scriptLine1)]));
                        }
                        break;
                    // Same as ifsetrun, but runs the indexed line when the flag is unset or
                    // unknown, since GetState returns false for names never registered.
                    case "ifnotsetrun":
                        string flagName2 = "";
                        string scriptLine2 = "";
                        space = paramStr.IndexOf(' ');
                        if(space > 0) {
                            flagName2 = paramStr.Substring(0, space);
                            scriptLine2 = paramStr.Substring(space + 1);
                            miniScripts.Add(new MiniScript_ConditionalExecute(gcm, flagName2, false, dataLines[int.Parse(scriptLine2)]));
                        }
                        break;
                    case "changetiles":
                        //FORMAT changetiles [tile 1 x]:[tile 1 y] [tile 2 x]:[tile 2 y]...  <- the list of the tiles
                        miniScripts.Add(new MiniScript_ChangeTiles(gcm, paramStr.Split(' ')));
                        break;
                    case "reloadtiles":
                        //Reset all tiles to their original state
                        miniScripts.Add(new MiniScript_ReloadTiles(gcm));
                        break;
                    // Both effect commands pass the command name on, so the RenderEffect
                    // constructor can choose which effect to build.
                    case "shakescreen":
                        miniScripts.Add(new MiniScript_RenderEffect(gcm, scriptName, paramStr));
                        break;
                    case "trippyscreen":
                        miniScripts.Add(new MiniScript_RenderEffect(gcm, scriptName, paramStr));
                        break;
                    case "moveplayer":
                        // Needs two integers separated by one space, e.g. "moveplayer 0 -16" gives
                        // the vector (0, -16). Without a space, nothing is added.
                        space = paramStr.IndexOf(' ');
                        if(space > 0) {
                            int newX = int.Parse(paramStr.Substring(0, space));
                            int newY = int.Parse(paramStr.Substring(space + 1));
                            miniScripts.Add(new MiniScript_MovePlayer(gcm, new Vector2(newX, newY)));
                        }
                        break;
                    case "addobject":
                        // Expects a type name, a graphic sheet name and two tile coordinates,
                        // which the command's constructor splits.
                        miniScripts.Add(new MiniScript_AddObject(gcm, paramStr));
                        break;
                    case "reducehealth":
                        miniScripts.Add(new MiniScript_ReduceHealth(gcm, int.Parse(paramStr)));
                        break;
                    case "startbattle":
                        miniScripts.Add(new MiniScript_StartBattle(gcm, paramStr));
                        break;
                    case "endbattle":
                        miniScripts.Add(new MiniScript_EndBattle(gcm));
                        break;
                    case "showbattlemenu":
                        miniScripts.Add(new MiniScript_ShowBattleMenu(gcm));
                        break;
                    case "closebattlemenu":
                        miniScripts.Add(new MiniScript_CloseBattleMenu(gcm));
                        break;
                    case "changeaffection":
                        miniScripts.Add(new MiniScript_ChangeAffection(gcm, int.Parse(paramStr)));
                        break;
                    case "showsubmenu":
                        miniScripts.Add(new MiniScript_ShowSubMenu(gcm));
                        break;
                    case "showending":
                        miniScripts.Add(new MiniScript_ShowEnding(gcm));
                        break;
                    case "changezoom":
                        miniScripts.Add(new MiniScript_ChangeZoom(gcm, int.Parse(paramStr)));
                        break;
                }
            }

        }

        /// <summary>
        /// Registers the script with the content manager through AddScript; nothing is run here.
        /// </summary>
        public void Execute()
        {
            gcm.AddScript(this);
        }

        /// <summary>
        /// A finished command is passed over in the same call, and the next one receives its first
        /// Step at once. Trace for commands with lifeTime 1: call 1 sees timer 0, so the command is
        /// not finished; it is stepped, its action runs and timer becomes 1. Call 2 sees it
        /// finished, moves on and steps the next command, so one-step commands advance one per
        /// frame.
        /// </summary>
        public void Step(GameTime gameTime)
        {
            if (miniScripts[currentScript].IsFinished())
                currentScript++;
            // Guards the step after the last command has finished and currentScript has moved past
            // the end.
            if (currentScript < miniScripts.Count())
                miniScripts[currentScript].Step();
        }

        public bool IsFinished()
        {
            if (currentScript >= miniScripts.Count())
                return true;
            return false;
        }
    }

    /// <summary>
    /// Base for every script command. timer counts the Steps received, and subclasses mostly act
    /// when timer is 0 and report finished once timer reaches their lifeTime.
    /// </summary>
    class MiniScript
    {
        protected GameContentManager gcm;
        protected int timer = 0;

        public MiniScript(GameContentManager newGcm)
        {
            gcm = newGcm;
        }

        /// <summary>
        /// Because Script.Step checks for finish before stepping, a subclass that keeps this
        /// default is passed over before it is ever stepped.
        /// </summary>
        public virtual bool IsFinished()
        {
            return true;
        }

        public virtual void Step()
        {
            timer++;
        }
    }

    class MiniScript_Text : MiniScript
    {
        protected string text;
        private TextDisplay td;

        public MiniScript_Text(GameContentManager newGcm, string str) : base(newGcm)
        {
            text = str;
        }


        public override void Step()
        {
            // All setup happens on the first step; later steps only advance timer while the text
            // box runs.
            if(timer == 0){
                int speed = 3;
                int opensound = 1;
                SoundEffect sound = gcm.GetSoundEffect("System/Text/text_sound_main");

                Rectangle playerRect = gcm.player.GetCloseRangeSightBox(1);
                Vector2 coords;

                // In battle, the box always sits one tile in from the top-left. Elsewhere it moves
                // to the bottom when the player's sight box starts within the top four tiles of
                // the room.
                if(gcm.gameState == GameState.Battle)
                    coords = new Vector2(gcm.tileSize, 0);
                else{
                    coords = new Vector2(gcm.tileSize, 0);

                    if(playerRect.Y < gcm.tileSize * 4)
                        coords = new Vector2(gcm.tileSize, gcm.roomTileSize.Height  * gcm.tileSize - gcm.tileSize * 4);
                }

                td = new TextDisplay(gcm, coords, new Vector2(304, 80), gcm.GetTexture("System/Text/text_box_main"), gcm.font);
                td.LoadText(text, speed);
                td.SetTextSound(sound, opensound);
                // Making this the main text display replaces whatever box was shown before.
                gcm.mainTextDisplay = td;
            }

            base.Step();
        }

        /// <summary>
        /// Before the first Step, td is null, so this returns false and Script.Step steps the
        /// command rather than skipping it. Afterwards the command lasts until the display reports
        /// it can close.
        /// </summary>
        public override bool IsFinished()
        {
            if (td == null)
                return false;
            return td.readyToClose;
        }
    }

    class MiniScript_Pause : MiniScript
    {
        /// <summary>
        /// Number of steps to wait. With 3, the command is stepped three times and seen as finished
        /// on the fourth check; 0 or less finishes before any step.
        /// </summary>
        protected int lifeTime;

        public MiniScript_Pause(GameContentManager newGcm, int amount) : base(newGcm)
        {
            lifeTime = amount;
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_Sound : MiniScript
    {
        string soundName;

        /// <summary>
        /// A lifeTime of 1 makes the command act on its single step and finish on the next check;
        /// the other one-shot commands below follow the same pattern.
        /// </summary>
        private int lifeTime = 1;

        public MiniScript_Sound(GameContentManager newGcm, string newSoundName)
            : base(newGcm)
        {
            soundName = newSoundName;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Plays at full volume with no pitch shift and centred pan.
                gcm.GetSoundEffect(soundName).Play(1f, 0f, 0f);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_SetFlag : MiniScript
    {
        string flagName;

        private int lifeTime = 1;

        public MiniScript_SetFlag(GameContentManager newGcm, string newFlagName)
            : base(newGcm)
        {
            flagName = newFlagName;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Set registers the flag if it is unknown, so a script can introduce new flags.
                gcm.eventHandler.Set(flagName);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_UnsetFlag : MiniScript
    {
        string flagName;

        private int lifeTime = 1;

        public MiniScript_UnsetFlag(GameContentManager newGcm, string newFlagName)
            : base(newGcm)
        {
            flagName = newFlagName;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Unset leaves a flag that was never registered unregistered, apart from the debug
                // message call.
                gcm.eventHandler.Unset(flagName);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_StopMusic : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_StopMusic(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.room.PlayMusic(false);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_CloseText : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_CloseText(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.mainTextDisplay = null;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_PauseMenu : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_PauseMenu(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                // With no menu open, nothing changes, and the command still finishes on the next
                // check.
                if(gcm.mainMenu != null)
                    gcm.mainMenu.isPaused = true;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_UnpauseMenu : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_UnpauseMenu(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                if (gcm.mainMenu != null)
                    gcm.mainMenu.isPaused = false;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_LoadMusic : MiniScript
    {
        private string musicName;

        private int lifeTime = 1;

        public MiniScript_LoadMusic(GameContentManager newGcm, string newMusicName)
            : base(newGcm)
        {
            musicName = newMusicName;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Only stores the name on the room; nothing is played here.
                gcm.room.musicName = musicName;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_StartMusic : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_StartMusic(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                // The stored current music name is replaced by the text of a random integer before
                // the room is told to play its music.
                Random rand = new Random();
                gcm.currentMusicName = rand.Next().ToString();
                gcm.room.PlayMusic(true);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_LockGame : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_LockGame(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                // A later unlockgame sets the state to MainGame, not back to whatever state was
                // active before the lock.
                gcm.gameState = GameState.Locked;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_UnlockGame : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_UnlockGame(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.gameState = GameState.MainGame;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }


    class MiniScript_Overlay : MiniScript
    {
        private string text;
        private Vector2 pos;

        /// <summary>
        /// Passed to the TextOverlay as its life span; this command itself does not wait for it.
        /// </summary>
        private int lifeTime = 0;

        public MiniScript_Overlay(GameContentManager newGcm, string newText)
            : base(newGcm)
        {
            text = newText;
            pos = new Vector2(0, 0);

            //Let this go for 200 frames until destroyed
            lifeTime = 200;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.mainTextOverlay = new TextOverlay(gcm, text, pos, lifeTime);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            // Finishes after its single step, so the script moves on at once and leaves the
            // overlay running with its 200-frame life span.
            return timer > 0;
        }
    }

    class MiniScript_ConditionalExecute : MiniScript
    {
        string flag;
        bool compValue;
        string scriptText;
        Script script;

        private int lifeTime = 1;

        //Will run a script if the flag is either set or not set when this step is reached
        public MiniScript_ConditionalExecute(GameContentManager newGcm, string newFlag, bool compValue, string newScript)
            : base(newGcm)
        {
            flag = newFlag;
            this.compValue = compValue;
            scriptText = newScript;
            script = null;
        }

        public override void Step()
        {
            // The flag is tested only on the first step, so the outcome depends on the flag when
            // this command is reached, not when the script was loaded.
            if (timer == 0 && gcm.eventHandler.GetState(flag) == compValue)
            {
                script = new Script(gcm);
                script.Load(scriptText);
                // The nested script is handed to the content manager as a script of its own; this
                // command finishes on the next check without waiting for it.
                script.Execute();
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ChangeTiles : MiniScript
    {
        //The list of tiles to remove (in the form X:Y)

        string[] tileChanges;

        int lifeTime = 1;

        public MiniScript_ChangeTiles(GameContentManager newGcm, string[] newTileChanges) : base(newGcm)
        {
            tileChanges = newTileChanges;
        }

        public override void Step()
        {
            if (timer == 0 && tileChanges != null)
            {
                string[] temp;

                int i = 0;
                for (i = 0; i < tileChanges.Count(); i++)
                {
                    // Tokens without exactly one colon are skipped: "3:4" changes the tile at 3,
                    // 4, while "3" is ignored. A non-numeric part throws from int.Parse.
                    temp = tileChanges[i].Split(':');

                    if (temp != null && temp.Count() == 2)
                        gcm.room.ChangeTile(int.Parse(temp[0]), int.Parse(temp[1]));
                }
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }


    class MiniScript_ReloadTiles : MiniScript
    {
        int lifeTime = 1;

        public MiniScript_ReloadTiles(GameContentManager newGcm)
            : base(newGcm)
        {
        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.room.ReloadTiles();
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_RenderEffect : MiniScript
    {
        string type;
        string paramStr;

        RenderEffect effect;
        int lifeTime = 1;


        /// <summary>
        /// The effect is built at load time. shakescreen needs exactly two tokens, an integer and a
        /// float, and trippyscreen exactly one integer. Any other count leaves effect null, and the
        /// command then does nothing.
        /// </summary>
        public MiniScript_RenderEffect(GameContentManager newGcm, string newType, string newParamStr)
            : base(newGcm)
        {
            type = newType;
            paramStr = newParamStr;

            string[] temp;

            switch(type)
            {
                case "shakescreen":
                    temp = paramStr.Split(' ');
                    if (temp != null && temp.Count() == 2)
                    {
                        effect = new Effect_Shake(gcm, int.Parse(temp[0]), float.Parse(temp[1]));
                    }
                    break;
                case "trippyscreen":
                    temp = paramStr.Split(' ');
                    if(temp != null && temp.Count() == 1)
                    {
                        effect = new Effect_Trippy(gcm, int.Parse(temp[0]));
                        // Only the trippy effect has its target set to the upscaled image.
                        effect.target = RenderEffectTarget.Upscaled;
                    }
                    break;
            }
        }

        public override void Step()
        {
            if (timer == 0 && effect != null)
            {
                gcm.renderEffects.Add(effect);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_MovePlayer : MiniScript
    {
        Vector2 moveVector;

        int lifeTime = 1;

        public MiniScript_MovePlayer(GameContentManager newGcm, Vector2 newMoveVector)
            : base(newGcm)
        {
            moveVector = newMoveVector;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.player.Move(moveVector);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_AddObject : MiniScript
    {

        string paramStr;
        string[] tempParams;
        int lifeTime = 1;

        public MiniScript_AddObject(GameContentManager newGcm, string newParamStr)
            : base(newGcm)
        {
            paramStr = newParamStr;
            // Split once in the constructor. The step needs at least four tokens, and any beyond
            // the fourth are ignored.
            tempParams = paramStr.Split(' ');
        }

        public override void Step()
        {
            if (timer == 0)
            {
                if(tempParams.Count() > 3){
                    // The type is looked up by name inside the Sweet33 namespace and built with a
                    // constructor that takes the content manager. For example, "addobject Villager
                    // sheetA 5 7" would create Sweet33.Villager at tile 5, 7.
                    Type objType = Type.GetType("Sweet33." + tempParams[0]);
                    NPC obj = Activator.CreateInstance(objType, gcm) as NPC;

                    // graphicSheetName is set before Initialize runs; the object is placed and the
                    // room's object list refreshed only after both.
                    obj.graphicSheetName = tempParams[1];

                    obj.Initialize();

                    gcm.room.AddObject(obj, new Vector2(int.Parse(tempParams[2]), int.Parse(tempParams[3])), CoordsType.Tile);
                    gcm.room.RefreshObjectList();
                }
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ReduceHealth : MiniScript
    {
        protected int amount;

        private int lifeTime = 1;

        public MiniScript_ReduceHealth(GameContentManager newGcm, int newAmount)
            : base(newGcm)
        {
            amount = newAmount;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // A negative amount raises health, with no upper bound applied here. A result
                // below zero is clamped, e.g. health 2 and amount 5 give -3, then 0.
                gcm.player.health -= amount;

                if(gcm.player.health < 0)
                    gcm.player.health = 0;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_StartBattle : MiniScript
    {
        private string battleName;

        private int lifeTime = 1;

        public MiniScript_StartBattle(GameContentManager newGcm, string newBattleName)
            : base(newGcm)
        {
            battleName = newBattleName;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // The battle state is entered before the opponent's before-battle script is
                // queued; currentOpponent must already be set.
                gcm.battleTimer = 0;
                gcm.gameState = GameState.Battle;

                Script tempScript = new Script(gcm);
                tempScript.Load(gcm.currentOpponent.beforeBattleScript);
                gcm.AddScript(tempScript);

                //Remove previous responses
                gcm.currentOpponent.emotions.Clear();
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_EndBattle : MiniScript
    {
        private int lifeTime = 1;

        public MiniScript_EndBattle(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Music is restarted from the song named by the content manager's current music
                // name. Control then returns to the main game, and the after-battle script is
                // queued.
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong(gcm.currentMusicName));
                gcm.gameState = GameState.MainGame;

                Script tempScript = new Script(gcm);
                tempScript.Load(gcm.currentOpponent.afterBattleScript);
                gcm.AddScript(tempScript);

                //Remove previous responses
                gcm.currentOpponent.emotions.Clear();
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ShowBattleMenu : MiniScript
    {

        private int lifeTime = 1;

        public MiniScript_ShowBattleMenu(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                //Create a new battle menu
                gcm.mainMenu = null;
                // Only the option text strings are copied into the new menu, in the order the
                // opponent returns them.
                gcm.mainMenu = new Menu(gcm, MenuState.Battle);
                // Placed at tile 7, 8 and shifted left by half a tile; the talking sub-menu uses
                // tile 1, 8 with no shift.
                gcm.mainMenu.coords = gcm.TileCoords(7, 8) - new Vector2(gcm.tileSize / 2, 0);

                List<Menu_Option> tempOptions = gcm.currentOpponent.GetBattleMenuOptions();
                foreach(Menu_Option op in tempOptions){
                    gcm.mainMenu.options.Add(op.text);
                }
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_CloseBattleMenu : MiniScript
    {

        private int lifeTime = 1;

        public MiniScript_CloseBattleMenu(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            //Remove the menu
            if (timer == 0)
            {
                // Clears whatever menu is held in mainMenu, not only a battle menu.
                gcm.mainMenu = null;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ChangeAffection : MiniScript
    {
        protected int amount;

        private int lifeTime = 1;

        public MiniScript_ChangeAffection(GameContentManager newGcm, int newAmount)
            : base(newGcm)
        {
            amount = newAmount;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // The change is keyed by the current opponent's name, so currentOpponent must be
                // set before this command runs.
                gcm.UpdateAffectionLevel(gcm.currentOpponent.name, amount);
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ShowSubMenu : MiniScript
    {

        private int lifeTime = 1;

        public MiniScript_ShowSubMenu(GameContentManager newGcm)
            : base(newGcm)
        {

        }

        public override void Step()
        {
            if (timer == 0)
            {
                //Create a new talking menu
                gcm.mainMenu = null;
                // Replaces any existing menu with a talking menu filled from the opponent's talk
                // options.
                gcm.mainMenu = new Menu(gcm, MenuState.Talking);
                gcm.mainMenu.coords = gcm.TileCoords(1, 8);

                List<Menu_Option> tempOptions = gcm.currentOpponent.GetTalkMenuOptions();
                foreach (Menu_Option op in tempOptions)
                {
                    gcm.mainMenu.options.Add(op.text);
                }
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ShowEnding : MiniScript
    {

        private int lifeTime = 1;

        public MiniScript_ShowEnding(GameContentManager newGcm)
            : base(newGcm)
        {
        }

        public override void Step()
        {
            if (timer == 0)
            {
                gcm.gameState = GameState.Ending;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }

    class MiniScript_ChangeZoom : MiniScript
    {
        protected int amount;

        private int lifeTime = 1;

        public MiniScript_ChangeZoom(GameContentManager newGcm, int newAmount)
            : base(newGcm)
        {
            amount = newAmount;
        }

        public override void Step()
        {
            if (timer == 0)
            {
                // Replaces the zoom value outright rather than adding to it.
                gcm.gfxZoom = amount;
            }

            base.Step();
        }

        public override bool IsFinished()
        {
            return timer >= lifeTime;
        }
    }
}
