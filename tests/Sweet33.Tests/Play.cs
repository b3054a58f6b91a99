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

        public static GameContentManager Gcm { get { return gcm; } }

        /// <summary>Runs a test body on the game's thread.</summary>
        public static void On(Action<GameContentManager> body)
        {
            if (work == null)
            {
                work = new BlockingCollection<System.Action>();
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
                        if (game == null) Start();
                        body(gcm);
                    }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        keys.Clear();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        static void Start()
        {
            game = new Game1();
            game.IsFixedTimeStep = false;
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            game.RunOneFrame();
            gcm = (GameContentManager)typeof(Game1).GetField("gcm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        public static Game1 Game { get { return game; } }

        /// <summary>Runs n frames of the game (Update and Draw) with the given keys held down.</summary>
        public static void Frames(int n, params Keys[] held)
        {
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
            Frames(1);
        }

        /// <summary>Runs frames until the condition holds, failing after max frames.</summary>
        public static void Until(Func<bool> condition, int max = 2000, params Keys[] held)
        {
            for (int i = 0; i < max && !condition(); i++)
                Frames(1, held);
            if (!condition()) throw new Exception("the game never reached the expected state");
        }

        /// <summary>From wherever the game is, to a new playthrough standing in Jalleto Headquarters, intro read.</summary>
        public static void NewGame()
        {
            gcm.InitializeGameSettings();
            gcm.LoadTitleScreenNPCs();
            gcm.gameState = GameState.TitleScreen;
            Until(() => gcm.titleTimer > 0);
            Press(Keys.Space);
            Until(() => gcm.titleWipe == null && gcm.room.roomID == 48 && gcm.room.timer > 0);
        }

        /// <summary>Reads every text box of the running scripts until the game is unlocked and quiet.</summary>
        public static void ReadAll(int max = 3000)
        {
            for (int i = 0; i < max; i++)
            {
                if (gcm.mainTextDisplay != null && i % 2 == 0) Frames(1, Keys.Space);
                else Frames(1);
                if (gcm.scripts.Count == 0 && gcm.mainTextDisplay == null && gcm.mainTextOverlay == null && gcm.gameState == GameState.MainGame) return;
            }
            throw new Exception("the scripts never finished");
        }
    }
}
