using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Sweet33;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Sweet33.Tests
{
    /// <summary>
    /// Runs the one Game1 of the test run on a thread of its own (its window and GL context live there)
    /// and presses keys the way SDL does, through MonoGame's own key list.
    /// </summary>
    static class Play
    {
        static Game1 game;
        static GameContentManager gcm;
        static List<Keys> keys;
        static BlockingCollection<System.Action> work;

        /// <summary>Runs a test body on the game's thread.</summary>
        public static void On(Action<GameContentManager> body)
        {
            // The worker thread is created on first use; every later test reuses it and the game
            // it holds.
            if (work == null)
            {
                work = new BlockingCollection<System.Action>();
                // It runs queued bodies one at a time for the rest of the run. As a background
                // thread it does not keep the process alive.
                Thread thread = new Thread(() => { foreach (System.Action a in work.GetConsumingEnumerable()) a(); });
                thread.IsBackground = true;
                thread.Start();
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        // The game is created on this thread, so its window and GL context belong
                        // to the thread that later runs its frames.
                        if (game == null) Start();
                        body(gcm);
                    }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        // Cleared even when a test fails, so no key stays held into the next test.
                        keys.Clear();
                        done.Set();
                    }
                });
                done.Wait();
            }
            // Wrapped so the rethrow keeps the original exception, with its stack, as the inner
            // one.
            if (error != null) throw new Exception(error.Message, error);
        }

        static void Start()
        {
            game = new Game1();
            // Without a fixed time step, each RunOneFrame does one Update and one Draw with no
            // waiting.
            game.IsFixedTimeStep = false;
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // One frame runs first so Game1 has created its gcm before it is read.
            game.RunOneFrame();
            gcm = (GameContentManager)typeof(Game1).GetField("gcm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        public static Game1 Game { get { return game; } }

        /// <summary>Runs n frames of the game (Update and Draw) with the given keys held down.</summary>
        public static void Frames(int n, params Keys[] held)
        {
            // The held keys apply only to these n frames; the list is emptied again afterwards.
            keys.Clear();
            keys.AddRange(held);
            for (int i = 0; i < n; i++)
                game.RunOneFrame();
            keys.Clear();
        }

        /// <summary>Presses and releases a key, one frame each.</summary>
        public static void Press(Keys key)
        {
            Frames(1, key);
            // The release frame makes each Press a separate key-down; Choose relies on this to
            // move Down once per press.
            Frames(1);
        }

        /// <summary>Runs frames until the condition holds, failing after max frames.</summary>
        public static void Until(Func<bool> condition, int max = 2000, params Keys[] held)
        {
            // The condition is checked before every frame, so no frame runs if it already holds,
            // and at most max frames run.
            for (int i = 0; i < max && !condition(); i++)
                Frames(1, held);
            // Checked once more so that a condition reached on the last frame still passes.
            if (!condition()) throw new Exception("the game never reached the expected state");
        }

        /// <summary>Forgets what earlier tests earned: achievements, debug mode, the playthrough.</summary>
        public static void Fresh()
        {
            gcm.achievementEventHandler = new GameEventHandler(gcm);
            gcm.achievementList.Clear();
            gcm.ISDEBUGON = false;
            gcm.debugState = new bool[(int)DebugState._Total];
            // Runs last, after debug mode and achievements are reset, so the new playthrough
            // starts from that cleared state.
            gcm.InitializeGameSettings();
        }

        /// <summary>From wherever the game is, to a new playthrough standing in Jalleto Headquarters, intro read.</summary>
        public static void NewGame()
        {
            gcm.InitializeGameSettings();
            gcm.LoadTitleScreenNPCs();
            gcm.gameState = GameState.TitleScreen;
            // Waits for the title screen to be ticking so the Space press is not lost.
            Until(() => gcm.titleTimer > 0);
            Press(Keys.Space);
            // Done only when the wipe is gone and headquarters (room 48) has run at least one
            // frame.
            Until(() => gcm.titleWipe == null && gcm.room.roomID == 48 && gcm.room.timer > 0);
        }

        /// <summary>Puts the player in a room of a world, as a room connection does, and lets the room start.</summary>
        public static Room GoTo(int world, int room, int x, int y)
        {
            gcm.player.worldID = world;
            gcm.player.roomID = room;
            gcm.player.SetCoordinates(new Vector2(x, y), CoordsType.Tile);
            // The room is built after the player's position is set, then one frame lets it start.
            gcm.room = new Room(gcm, world, room);
            gcm.gameState = GameState.MainGame;
            Frames(1);
            return gcm.room;
        }

        /// <summary>Stands the player just below an object, facing it, and presses Space.</summary>
        public static void TalkTo(GameObject o)
        {
            gcm.player.coords = o.coords + new Vector2(0, o.size.Height);
            gcm.player.SetFacingDirection(Direction.Up);
            Press(Keys.Space);
        }

        /// <summary>Picks a menu option the way a person does: down to it, then Space.</summary>
        public static void Choose(string option)
        {
            Until(() => Menu() != null && Menu().options.Contains(option));
            Frames(6);
            // Down presses are counted from the first option.
            int index = Menu().options.IndexOf(option);
            for (int i = 0; i < index; i++)
                Press(Keys.Down);
            Press(Keys.Space);
        }

        static Menu Menu()
        {
            // An open options menu takes precedence over the main menu.
            return gcm.optionsMenu ?? gcm.mainMenu;
        }

        /// <summary>Presses Space on every text box until the condition holds.</summary>
        public static void ReadUntil(Func<bool> condition, int max = 3000)
        {
            for (int i = 0; i < max && !condition(); i++)
            {
                // Space goes down only on every other frame, so each press is followed by a
                // release frame.
                if (gcm.mainTextDisplay != null && i % 2 == 0) Frames(1, Keys.Space);
                else Frames(1);
            }
            if (!condition()) throw new Exception("the game never reached the expected state");
        }

        /// <summary>Reads every text box of the running scripts until the game is unlocked and quiet.</summary>
        public static void ReadAll()
        {
            Func<bool> quiet = () => gcm.scripts.Count == 0 && gcm.mainTextDisplay == null && gcm.mainTextOverlay == null && gcm.gameState == GameState.MainGame;
            // A closed text box lets objects step again, and they may start scripts of their own
            for (int i = 0; i < 3; i++)
            {
                ReadUntil(quiet);
                Frames(2);
            }
            // The final read makes sure the game is quiet when ReadAll returns.
            ReadUntil(quiet);
        }
    }
}
