/*
 * Runs the whole game loop on a 320x180 logical screen and shows it scaled in a 640x360 window or
 * full screen. LoadContent builds the shared GameContentManager (gcm), which must exist before any
 * Update or Draw, together with the render targets. Each Update brackets its input queries between
 * gcm.input.StepBefore and StepAfter. It handles the exit key and options menu, then runs one
 * Step_ method chosen by gcm.gameState, then steps text, render effects, debug messages, scripts
 * and achievements. Draw picks a renderer by the same state: each composes into a small target,
 * scales that into rt_final, and then draws rt_final to the back buffer.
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
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor; its preferred back-buffer size is read into
        /// gcm.fullScreenSize, and ToggleFullScreen changes it and applies the change.
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// The one batch reused by every pass; each Begin is ended before the render target
        /// changes, because sprites sorted BackToFront are only sent to the device at End.
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// Status bar image (held items and room subtitle), 512x64, later drawn at the top-left of
        /// rt_combinedScreen.
        /// </summary>
        RenderTarget2D rt_statusBar;
        /// <summary>
        /// Room view, 512x256; filled twice per main-game frame: first with the raw scene, then
        /// with the lit copy from rt_temp plus any text on top.
        /// </summary>
        RenderTarget2D rt_gameScreen;
        /// <summary>
        /// Same size as the game screen; cleared to the room's lightMaskBackground and then lit by
        /// light sources drawn with additive blending, so overlapping lights sum.
        /// </summary>
        RenderTarget2D rt_lightMask;
        /// <summary>
        /// Logical screen where status bar and game screen are combined; its content outlives the
        /// frame, so the battle and ending intros fade out whatever frame was last left here.
        /// </summary>
        RenderTarget2D rt_combinedScreen;
        /// <summary>
        /// Scratch target for the battle intro, so hearts can be drawn over a copy of the last
        /// main-game frame without changing rt_combinedScreen itself.
        /// </summary>
        RenderTarget2D rt_combinedScreen2;
        /// <summary>
        /// Intermediate needed because rt_gameScreen cannot be sampled while it is also the render
        /// target; the lighting pass writes here and the result is copied back.
        /// </summary>
        RenderTarget2D rt_temp;
        /// <summary>
        /// Sized to the back buffer at load time and not rebuilt by ToggleFullScreen; the logical
        /// screen is scaled into it by gcm.gfxScale before it reaches the window.
        /// </summary>
        RenderTarget2D rt_final;

        /// <summary>
        /// Holds nearly all game state (room, player, menus, flags, timers); every Step_ and Draw_
        /// method reads and writes through it.
        /// </summary>
        GameContentManager gcm;
        /// <summary>
        /// Shader taken from content in LoadContent; used only in the main-game Draw and only while
        /// the current room's light is off.
        /// </summary>
        Effect lightingEffect;

        /// <summary>
        /// Frame counter, increased once at the end of each Update; throttles enemy steps (time %
        /// gcm.objectSpeed) and flips item icon frames (time % 24).
        /// </summary>
        int time = 0;
        /// <summary>
        /// Local generator used only for heart speeds in the battle intro; every other random
        /// choice there comes from gcm.rnd.
        /// </summary>
        Random rnd = new Random();
        /// <summary>
        /// Number of enemies removed during the latest Step_Game call, overwritten on every call.
        /// </summary>
        int simulDefeated = 0;

        /// <summary>
        /// Requests a 640x360 windowed back buffer, twice the 320x180 mini screen in each direction
        /// that LoadContent sets up.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 360;
            graphics.IsFullScreen = false;
        }

        /// <summary>
        /// Only defers to the base class, which in XNA-style frameworks calls LoadContent during
        /// initialization.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Order matters here: gcm must be built and its assets loaded before the Player is created
        /// with it, and the render targets need the GraphicsDevice that exists by now.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Content;
            gcm = new GameContentManager(content, graphics);
            // miniScreenSize is the logical resolution used for centring text and battle zoom;
            // fullScreenSize records the windowed 640x360 size that ToggleFullScreen returns to.
            gcm.miniScreenSize = new Rectangle(0, 0, 320, 180);
            gcm.fullScreenSize = new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            gcm.LoadEverything();
            gcm.player = new Player(gcm);

            // The status bar target is 64 tall but the game screen is later drawn over it from y =
            // 36, so only the status bar's top 36 rows stay visible where the game screen is
            // opaque.
            rt_statusBar = new RenderTarget2D(GraphicsDevice, 512, 64);
            rt_gameScreen = new RenderTarget2D(GraphicsDevice, 512, 256);
            rt_lightMask = new RenderTarget2D(GraphicsDevice, rt_gameScreen.Width, rt_gameScreen.Height);
            rt_temp = new RenderTarget2D(GraphicsDevice, rt_gameScreen.Width, rt_gameScreen.Height);
            rt_combinedScreen = new RenderTarget2D(GraphicsDevice, 512, 256);
            rt_combinedScreen2 = new RenderTarget2D(GraphicsDevice, 512, 256);
            // Width and height come from the back buffer present now, 640x360 given the
            // constructor, so rt_final keeps that size even after a switch to full screen.
            rt_final = new RenderTarget2D(GraphicsDevice, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The game starts in the Intro state with the title timer and logo position reset;
            // repeating media keeps every song looping until it is stopped.
            gcm.InitializeGameSettings();
            gcm.gameState = GameState.Intro;
            gcm.titleTimer = 0;
            gcm.titlePos = 0;
            MediaPlayer.IsRepeating = true;

            lightingEffect = gcm.GetEffect("Additive_Lighting");
        }

        /// <summary>
        /// Stops any playing song when content is unloaded.
        /// </summary>
        protected override void UnloadContent()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Order per frame: input refresh, exit/options toggle, menu steps, debug keys, state
        /// logic, text, options result, input finish, then effects, messages, scripts and
        /// achievements.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Must run before any IsPressed query this frame; StepAfter near the end closes the
            // frame after the menus, text and state logic have read input.
            gcm.input.StepBefore();

            // Exit quits outright during the intro; in any other state it toggles the options
            // menu, playing the same sound at pitch 1 (an octave up) on opening and pitch 0 on
            // closing.
            if (gcm.input.IsPressed(GameButton.Exit, ButtonPressType.Single))
            {
                if (gcm.gameState == GameState.Intro) this.Exit();
                else
                {
                    if (gcm.optionsMenu != null)
                    {
                        gcm.GetSoundEffect("System/Text/optionsmenu_on").Play(1, 0, 0);
                        gcm.optionsMenu = null;
                    }
                    else
                    {
                        gcm.GetSoundEffect("System/Text/optionsmenu_on").Play(1, 1, 0);
                        // The four options are added in the order that DoOptionsMenuStuff expects:
                        // result 0 resume, 1 full screen, 2 title screen, 3 exit.
                        gcm.optionsMenu = new Menu(gcm, 2);
                        gcm.optionsMenu.coords = gcm.TileCoords(1, 1);
                        gcm.optionsMenu.options.Add("Resume Game");
                        // The label is chosen from the current mode when the menu opens, so after
                        // a toggle the next opening shows the opposite wording.
                        if (graphics.IsFullScreen) gcm.optionsMenu.options.Add("Turn Full Screen OFF");
                        else gcm.optionsMenu.options.Add("Turn Full Screen ON");
                        gcm.optionsMenu.options.Add("Return to Title Screen");
                        gcm.optionsMenu.options.Add("Exit Game");
                    }
                }
            }
            // Menus step after the exit check, so a menu opened this frame already gets its first
            // step now.
            if (gcm.mainMenu != null)
            {
                gcm.mainMenu.Step(gameTime);
            }
            if (gcm.optionsMenu != null)
            {
                gcm.optionsMenu.Step(gameTime);
            }

            // Runs in every game state, but returns at once unless gcm.ISDEBUGON is set.
            DoDebugButtonChecks();

            // Logic
            switch (gcm.gameState)
            {
                // Exactly one state routine runs per frame; states that change gcm.gameState take
                // effect from the next frame's dispatch.
                case GameState.TitleScreen:
                    Step_TitleScreen(gameTime);
                    break;
                case GameState.MainGame:
                    if (gcm.mainTextDisplay == null) // Don't do player input if the player is reading text
                        Step_Game(gameTime);
                    break;
                case GameState.Battle:
                    Step_Battle(gameTime);
                    break;
                case GameState.Ending:
                    Step_Ending(gameTime);
                    break;
                case GameState.Intro:
                    Step_Intro(gameTime);
                    break;
                // Locked goes through Step_Game like MainGame, but Step_Game returns immediately
                // in that state, so all room, enemy, weapon and player logic is frozen.
                case GameState.Locked:
                    if (gcm.mainTextDisplay == null) // Don't do player input if the player is reading text
                        Step_Game(gameTime);
                    break;
                case GameState.RoomTransition:
                    Step_Transition(gameTime);
                    break;
                // Any state not listed ends the game.
                default:
                    this.Exit();
                    break;
            }

            // Step text displays
            if (gcm.mainTextDisplay != null)
            {
                // Text steps after the state logic, so the frame the display closes, Step_Game was
                // still skipped; it runs again from the next frame.
                gcm.mainTextDisplay.Step();
                if (gcm.mainTextDisplay.readyToClose)
                    gcm.mainTextDisplay = null;
            }
            if (gcm.mainTextOverlay != null)
            {
                // The overlay does not block gameplay; it is only stepped and dropped once
                // IsFinished reports true.
                gcm.mainTextOverlay.Step(gameTime);
                if (gcm.mainTextOverlay.IsFinished())
                    gcm.mainTextOverlay = null;
            }
            if(gcm.optionsMenu != null)
            {
                // Runs after the menu's Step above, so a choice confirmed this frame is acted on
                // in the same frame.
                DoOptionsMenuStuff();
            }

            // Closes this frame's input handling; code after this point does not read buttons.
            gcm.input.StepAfter();

            // Step render effects
            List<RenderEffect> remove_list = new List<RenderEffect>();
            // Finished effects are collected first and removed after the loop, because removing
            // from a List while enumerating it with foreach throws InvalidOperationException.
            foreach (RenderEffect r in gcm.renderEffects)
            {
                r.Step();
                if (r.isDone) remove_list.Add(r);
            }
            if (remove_list.Count > 0)
            {
                foreach (RenderEffect r in remove_list)
                {
                    gcm.renderEffects.Remove(r);
                }
            }

            // Step debug messages
            List<DebugMessage> finishedMessages = new List<DebugMessage>();
            // Same collect-then-remove pattern; messages are stepped in every state, although only
            // the main-game Draw shows them.
            foreach(DebugMessage d in gcm.debugMessages)
            {
                d.Step();
                if (d.IsFinished()) finishedMessages.Add(d);
            }
            if (finishedMessages.Count > 0)
            {
                for (int i = 0; i < finishedMessages.Count; i++)
                {
                    DebugMessage d = finishedMessages[i];
                    gcm.debugMessages.Remove(d);
                }
            }

            // Step scripts
            gcm.RefreshScriptList();
            // A script already finished is removed without another step; one that finishes during
            // this Step stays until next frame's check removes it.
            List<Script> finishedScripts = new List<Script>();
            foreach (Script scr in gcm.scripts)
            {
                if (scr.IsFinished()) { finishedScripts.Add(scr); continue; }
                scr.Step(gameTime);
            }
            if (finishedScripts.Count > 0)
            {
                foreach (Script scr in finishedScripts)
                {
                    gcm.scripts.Remove(scr);
                }
            }

            // Step achievements
            Step_Achievements(gameTime);

            // Remove main menu if required
            if (gcm.mainMenu != null && gcm.mainMenu.result != -1) gcm.mainMenu = null;

            // The main menu is cleared just above only after Step_Battle, which runs earlier in
            // the frame, has turned its result into a script; time then advances once per Update.
            time++;
            
            base.Update(gameTime);
        }

        /// <summary>
        /// Fades the title in from white: brightness = titleTimer * 4 clamped to 0..255, e.g. timer
        /// 16 gives 64 and any timer from 64 on gives full 255.
        /// </summary>
        protected void Draw_TitleScreen(GameTime gameTime)
        {
            int brightness = gcm.titleTimer * 4;
            if (brightness > 255) brightness = 255;
            if (brightness < 0) brightness = 0;

            // Clears the target current at this point, before the title is composed into
            // rt_combinedScreen.
            GraphicsDevice.Clear(Color.White);

            GraphicsDevice.SetRenderTarget(rt_combinedScreen);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            if(gcm.titleBG != null) gcm.titleBG.Draw(spriteBatch);
            if (gcm.room != null)
            {
                foreach (GameObject g in gcm.room.objects)
                {
                    g.Draw(spriteBatch);
                }
            }
            // logoPos is moved by Step_TitleScreen's bounce; it is drawn here every frame at its
            // current value.
            spriteBatch.Draw(gcm.GetTexture("System/Title/logoplus"), gcm.logoPos, Color.White);

            // The prompt appears once the timer passes logoDuration and blinks with a 60-frame
            // cycle, visible while titleTimer % 60 is below 30; x = 160 - width/2 centres it on
            // the 320-wide mini screen.
            if(gcm.titleTimer > gcm.logoDuration)
            {
                string indicator = "Press Space to Begin";
                Vector2 size = gcm.font.MeasureString(indicator);
                if (gcm.titleTimer % 60 < 30)
                    spriteBatch.DrawString(gcm.font, indicator, new Vector2(gcm.miniScreenSize.Width / 2 - size.X / 2, gcm.tileSize * 10), Color.Red);
            }

            if (gcm.optionsMenu != null)
            {
                gcm.optionsMenu.Draw(spriteBatch);
            }

            // While a wipe exists its screenOpacity replaces the timer-based brightness, so the
            // wipe controls the fade to or from white.
            if(gcm.titleWipe != null)
            {
                gcm.titleWipe.Draw(spriteBatch);
                brightness = gcm.titleWipe.screenOpacity;
            }

            // Badges are drawn inside the same batch, on top of the title scene.
            DrawBadges(spriteBatch);

            spriteBatch.End();

            // All four channels of the tint equal brightness, so over the white-cleared rt_final a
            // low value fades the scaled title toward white.
            GraphicsDevice.SetRenderTarget(rt_final);
            GraphicsDevice.Clear(Color.White);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            Color opacity = new Color(brightness, brightness, brightness, brightness);
            spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, rt_combinedScreen.Bounds, opacity, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);
            spriteBatch.End();

            // Full screen draws viewportBackground at depth 0.9 and rt_final at 0.5; with
            // BackToFront sorting the larger depth is drawn first, so the game sits in front of
            // the background.
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            if (graphics.IsFullScreen)
            {
                spriteBatch.Draw(gcm.viewportBackground, Vector2.Zero, gcm.viewportBackground.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
            }
            else
            {
                spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);     
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// States without their own renderer (MainGame, Locked, RoomTransition) share the room
        /// renderer in the final branch.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            if(gcm.gameState == GameState.TitleScreen)
            {
                Draw_TitleScreen(gameTime);
            }
            else if(gcm.gameState == GameState.Battle)
            {
                Draw_Battle(gameTime);
            }
            else if (gcm.gameState == GameState.Ending)
            {
                Draw_Ending(gameTime);
            }
            else if (gcm.gameState == GameState.Intro)
            {
                Draw_Intro(gameTime);
            }
            else
            {
                Texture2D blackPixel = gcm.GetTexture("System/blank");
                // Stays white except during black or white fade transitions, where
                // GetTransitionData yields a Color; that colour tints the whole composed frame,
                // status bar included, when it is drawn to rt_final.
                Color color_filter = Color.White;
                
                if (gcm.gameState == GameState.RoomTransition)
                {
                    if (gcm.transition.type == TransitionType.FadeBlack || gcm.transition.type == TransitionType.FadeWhite)
                        color_filter = (Color)gcm.transition.GetTransitionData();
                }
                
                // Status bar pass; the only pass here sampling with LinearClamp, drawing held
                // items and the room subtitle at (8,4).
                GraphicsDevice.SetRenderTarget(rt_statusBar);
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
                DrawObtainedItems(spriteBatch);
                spriteBatch.DrawString(gcm.font, gcm.room.subtitle, new Vector2(8,4), Color.White);
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(rt_gameScreen);
                // Texture sort mode groups sprites by texture, so stacking in this pass follows
                // texture grouping rather than call order or layer depth.
                spriteBatch.Begin(SpriteSortMode.Texture, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                // During a transition the transition object draws the whole view over black, and
                // the room, actors and objects are not drawn here.
                if (gcm.gameState == GameState.RoomTransition)
                {                    
                    GraphicsDevice.Clear(Color.Black);
                    gcm.transition.Draw(spriteBatch);
                }
                else
                {
                    gcm.room.Draw(spriteBatch);
                    
                    foreach (Enemy e in gcm.room.enemies)
                    {
                        e.Draw(spriteBatch);
                    }
                    foreach (Weapon w in gcm.room.weapons)
                    {
                        w.Draw(spriteBatch);
                    }

                    foreach (GameObject g in gcm.room.objects)
                    {
                        g.Draw(spriteBatch);
                    }

                    // Room connections and hotspots are drawn only while the PlayerCoords debug
                    // flag is on.
                    if (gcm.debugState[(int)DebugState.PlayerCoords]) // Print blue lines at room connections
                    {
                        foreach (RoomConnection r in gcm.room.roomConnections)
                        {
                            r.Draw(spriteBatch);
                        }
                        foreach (HotSpot h in gcm.room.hotspots)
                        {
                            h.Draw(spriteBatch);
                        }
                    }

                    // Player, then foreground, come last among the calls so the foreground layer
                    // is submitted after everything else in the room.
                    gcm.player.Draw(spriteBatch);
                    gcm.room.DrawForeground(spriteBatch);
                }
                spriteBatch.End();

                // Light mask pass: normally every actor, object and weapon adds its light; during
                // a Scroll transition only the player's light is added, and other transitions
                // leave just the background colour.
                GraphicsDevice.SetRenderTarget(rt_lightMask);
                GraphicsDevice.Clear(gcm.room.lightMaskBackground);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, SamplerState.PointClamp, null, null);
                if (gcm.gameState != GameState.RoomTransition)
                {                    
                    gcm.player.DrawLightSource(spriteBatch);
                    foreach (Enemy e in gcm.room.enemies)
                    {
                        e.DrawLightSource(spriteBatch);
                    }
                    foreach (GameObject g in gcm.room.objects)
                    {
                        g.DrawLightSource(spriteBatch);
                    }
                    foreach (Weapon w in gcm.room.weapons)
                    {
                        w.DrawLightSource(spriteBatch);
                    }
                }
                else
                {
                    if (gcm.transition.type == TransitionType.Scroll)
                    {
                        gcm.player.DrawLightSource(spriteBatch);
                    }
                }
                spriteBatch.End();

                // Lighting pass into rt_temp; when the room's light is off the shader gets the
                // mask as its lightMask parameter before the scene is drawn, and with the light on
                // the scene is drawn with no effect applied.
                GraphicsDevice.SetRenderTarget(rt_temp);
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (!gcm.room.isLightOn)
                {                    
                    lightingEffect.Parameters["lightMask"].SetValue(rt_lightMask);
                    lightingEffect.CurrentTechnique.Passes[0].Apply();
                }
                spriteBatch.Draw(rt_gameScreen, Vector2.Zero, Color.White);
                spriteBatch.End();

                // The lit image goes back into rt_gameScreen at depth 1, the back of a BackToFront
                // batch, so the text display and overlay drawn after lighting sit on top and are
                // not darkened.
                GraphicsDevice.SetRenderTarget(rt_gameScreen);                
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                spriteBatch.Draw(rt_temp, Vector2.Zero, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                if(gcm.mainTextDisplay != null)
                {
                    gcm.mainTextDisplay.Display(spriteBatch);
                }
                if(gcm.mainTextOverlay != null)
                {
                    gcm.mainTextOverlay.Draw(spriteBatch);
                }
                spriteBatch.End();

                // Status bar goes to (0,0) of the combined screen in its own batch, with Apply
                // called only on effects whose target is StatusBar.
                GraphicsDevice.SetRenderTarget(rt_combinedScreen);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.StatusBar)
                    {
                        r.Apply();
                    }
                }
                spriteBatch.Draw(rt_statusBar, Vector2.Zero, Color.White);
                spriteBatch.End();

                // The game screen is drawn in a separate, later batch at (0,36), with only
                // GameScreen effects applied, so it covers the status bar from row 36 down.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.GameScreen)
                    {
                        r.Apply();
                    }
                }
                spriteBatch.Draw(rt_gameScreen, new Vector2(0, 36), Color.White);
                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);

                // Achievement notices and the options menu go on top of the composed screen,
                // outside the lighting and outside both target-specific effect batches.
                foreach (AchievementNotice a in gcm.achievementList)
                {
                    a.Draw(spriteBatch);
                }

                if (gcm.optionsMenu != null)
                {
                    gcm.optionsMenu.Draw(spriteBatch);
                }
                spriteBatch.End();

                // CombinedScreen effects are applied before the combined screen is scaled by
                // gfxScale into rt_final, tinted by color_filter.
                GraphicsDevice.SetRenderTarget(rt_final);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.CombinedScreen)
                    {
                        r.Apply();
                    }
                }
                spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, rt_combinedScreen.Bounds, color_filter, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);

                // Debug text is drawn on the upscaled target, so enemy coordinates are multiplied
                // by gfxScale; five lines start 144 pixels lower and step by 8 (144, 152, 160,
                // 168, 176).
                if (gcm.debugState[(int)DebugState.ObjectInfo]) // enemy action queue counters
                {
                    foreach (Enemy enemy in gcm.room.enemies)
                    {
                        // With gfxScale 2 as an example, an enemy at (40,20) gets its health line
                        // at (80,184) and its timer line at (80,216).
                        spriteBatch.DrawString(gcm.font, string.Format("H: {0}",enemy.health), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 144), Color.White);
                        spriteBatch.DrawString(gcm.font, string.Format("Q: {0}", enemy.GetActionQueueLength()), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 152), Color.White);
                        spriteBatch.DrawString(gcm.font, string.Format("S: {0}", enemy.GetState()), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 160), Color.White);
                        spriteBatch.DrawString(gcm.font, string.Format("A: {0}", enemy.GetActionState()), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 168), Color.White);
                        spriteBatch.DrawString(gcm.font, string.Format("T: {0}", enemy.GetActionTimer()), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 176), Color.White);
                    }
                }

                if (gcm.debugState[(int)DebugState.LayerBoxes]) // Layer Data
                {
                    foreach (Enemy enemy in gcm.room.enemies)
                    {
                        // Layer depth text is drawn at depth 0, the front of the BackToFront
                        // batch, at the same 144-pixel offset as the health line above.
                        spriteBatch.DrawString(gcm.font, string.Format("{0}", enemy.GetLayerDepth()), new Vector2(enemy.coords.X * gcm.gfxScale, enemy.coords.Y * gcm.gfxScale + 144), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                    }
                }

                if (gcm.debugState[(int)DebugState.LayerBoxes]) // Layer Data
                {
                    // The player's layer depth is drawn under the same LayerBoxes flag and at the
                    // same offset rule as the enemies'.
                    spriteBatch.DrawString(gcm.font, string.Format("{0}", gcm.player.GetLayerDepth()),
                        new Vector2(gcm.player.coords.X * gcm.gfxScale, gcm.player.coords.Y * gcm.gfxScale + 144),
                        Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
                // Messages stack upward from the bottom edge, 16 pixels apart: on a 360-high
                // rt_final the first is given y 360, the second 344, the third 328.
                int yOffset = 0;
                foreach (DebugMessage d in gcm.debugMessages)
                {
                    d.Draw(spriteBatch, new Vector2(0, rt_final.Height - (16 * yOffset)));
                    yOffset++;
                }
                spriteBatch.End();

                // Last pass to the back buffer; Upscaled effects get Apply called here, then full
                // screen draws the background and the scaled rt_final, while windowed mode draws
                // rt_final at its own bounds.
                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.Upscaled)
                    {
                        r.Apply();
                    }
                }
                if (graphics.IsFullScreen)
                {
                    spriteBatch.Draw(gcm.viewportBackground, Vector2.Zero, gcm.viewportBackground.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                    spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
                }
                spriteBatch.End();

                base.Draw(gameTime);
            }
        }

        #region Step Routine Methods
        /// <summary>
        /// Each check pairs a gameplay flag in eventHandler with a flag in achievementEventHandler;
        /// the achievement flag is set as the notice is queued, so each notice is queued only once.
        /// Runs every frame from Step_Achievements.
        /// </summary>
        private void DoAchievementChecks()
        {
            // The married_ key has the same name in both handlers, once per entry in jalletoNames.
            foreach (string name in gcm.jalletoNames)
            { // Did the player marry each jalleto?
                if(gcm.eventHandler.IsSet("married_"+name) && !gcm.achievementEventHandler.IsSet("married_"+name))
                {
                    AchievementNotice notice = new AchievementNotice(gcm, "Saw " + name + "'s ending", 0);
                    gcm.achievementList.Add(notice);
                    gcm.achievementEventHandler.Set("married_" + name);
                }
            }
            // Did player save Melissa?
            if(gcm.eventHandler.IsSet("gave_Ramen") && !gcm.achievementEventHandler.IsSet("saved_Melissa"))
            {
                // This achievement is keyed on the gameplay flag gave_Ramen, not on any name flag.
                AchievementNotice notice = new AchievementNotice(gcm, "Saved Melissa", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("saved_Melissa");
            }
            // Did the player meet Dan?
            if (gcm.eventHandler.IsSet("met_Dan") && !gcm.achievementEventHandler.IsSet("met_Dan"))
            {
                AchievementNotice notice = new AchievementNotice(gcm, "Met Dan", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("met_Dan");
            }
            // Did the player meet Drew?
            if (gcm.eventHandler.IsSet("met_Drew") && !gcm.achievementEventHandler.IsSet("met_Drew"))
            {
                AchievementNotice notice = new AchievementNotice(gcm, "Met Drew", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("met_Drew");
            }
            // Did the player meet Tomato?
            if (gcm.eventHandler.IsSet("met_Tomato") && !gcm.achievementEventHandler.IsSet("met_Tomato"))
            {
                AchievementNotice notice = new AchievementNotice(gcm, "Met Tomato", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("met_Tomato");
            }
            // Did the player turn on debug mode?
            if (gcm.eventHandler.IsSet("debug_enabled") && !gcm.achievementEventHandler.IsSet("debug_enabled"))
            {
                // Besides the notice, this is where ISDEBUGON is set, which lets
                // DoDebugButtonChecks respond to the debug keys.
                AchievementNotice notice = new AchievementNotice(gcm, "Debug Mode Enabled", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("debug_enabled");
                gcm.ISDEBUGON = true;
            }
            // Did the player obtain every item?
            if (gcm.GetTotalItemsObtained() == gcm.itemNames.Count() && !gcm.achievementEventHandler.IsSet("got_all_items"))
            {
                // Compares the obtained-item count with the full itemNames count; for example 19
                // of 20 obtained leaves this unset.
                AchievementNotice notice = new AchievementNotice(gcm, "Got Every Item", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("got_all_items");
            }
            // Did the player give every item?
            if (gcm.GetTotalItemsGiven() == gcm.itemNames.Count() && !gcm.achievementEventHandler.IsSet("given_all_items"))
            {
                // Same comparison, using the count of items given away.
                AchievementNotice notice = new AchievementNotice(gcm, "Given Every Item", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("given_all_items");
            }
            // Did the player wooed every jalleto?
            if (gcm.gameState == GameState.MainGame && gcm.GetTotalReadyToMarry() == gcm.jalletoNames.Count() && !gcm.achievementEventHandler.IsSet("wooed_everyone"))
            {
                // Only checked while the state is MainGame, so reaching the count during a battle
                // or ending waits until play returns to the main game.
                AchievementNotice notice = new AchievementNotice(gcm, "Wooed Everyone", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("wooed_everyone");
            }
            // Did the player anger every jalleto?
            if (gcm.GetTotalHaters() == gcm.jalletoNames.Count() && !gcm.achievementEventHandler.IsSet("everyone_hates_you"))
            {
                // Fires when the hater count equals the number of names in jalletoNames.
                AchievementNotice notice = new AchievementNotice(gcm, "Everyone Hates You!", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("everyone_hates_you");
            }
            // Did the player see every jalleto's ending?
            if (gcm.GetEndingsSeen() == gcm.jalletoNames.Count() && !gcm.achievementEventHandler.IsSet("seen_every_ending"))
            {
                // Fires when the endings seen equal the number of names in jalletoNames.
                AchievementNotice notice = new AchievementNotice(gcm, "Seen Every Ending", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("seen_every_ending");
            }
            // Did the player do everything?!
            if (gcm.achievementEventHandler.IsSet("debug_enabled") && gcm.achievementEventHandler.IsSet("got_all_items") &&
                gcm.achievementEventHandler.IsSet("given_all_items") && gcm.achievementEventHandler.IsSet("wooed_everyone") &&
                gcm.achievementEventHandler.IsSet("everyone_hates_you") && gcm.achievementEventHandler.IsSet("seen_every_ending") &&
                gcm.achievementEventHandler.IsSet("met_Tomato") && gcm.achievementEventHandler.IsSet("met_Drew") &&
                gcm.achievementEventHandler.IsSet("saved_Melissa") && gcm.achievementEventHandler.IsSet("met_Dan") &&
                !gcm.achievementEventHandler.IsSet("gotten_every_secret"))
            {
                // Needs ten other achievement flags; it is checked after those in the same call,
                // so the frame the last of them is set this one is unlocked too. The married_
                // achievements are not among the ten.
                AchievementNotice notice = new AchievementNotice(gcm, "Gotten Every Secret", 0);
                gcm.achievementList.Add(notice);
                gcm.achievementEventHandler.Set("gotten_every_secret");
            }
        }

        /// <summary>
        /// Title behaviour is driven by titleTimer, which rises by one per call: the song starts at
        /// 0, the logo bounces during frames 50 to 149, and the prompt appears after logoDuration.
        /// </summary>
        public void Step_TitleScreen(GameTime gameTime)
        {
            if (gcm.titleTimer == 0)
            {
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong("titlesong"));
            }

            if (gcm.titleTimer >= 50 && gcm.titleTimer < 150)
            {
                // The bounce uses time since frame 50, e.g. at timer 100 it asks EaseOutBounce for
                // t = 50 of logoDuration between the start and target Y.
                gcm.logoPos.Y = gcm.EaseOutBounce(gcm.titleTimer - 50f, gcm.logoStartPos.Y, gcm.logoTargetPos.Y, gcm.logoDuration);
            }
            // Action starts the heart wipe only when no options menu is open; titleButtonPressed
            // stops a second press from creating a new wipe.
            if (gcm.optionsMenu == null && gcm.titleButtonPressed == false && gcm.input.IsPressed(GameButton.Action, ButtonPressType.Single))
            {
                gcm.titleWipe = new Wipe(gcm, "System/Title/heartwipe", 80);
                gcm.titleButtonPressed = true;
                gcm.GetSoundEffect("System/Title/kisslow").Play(1, 0, 0);
            }

            // titleWipe is created together with titleButtonPressed, so it exists here; once it
            // finishes, volume returns to 1, settings are reset, and only then is the main game
            // initialised.
            if (gcm.titleButtonPressed && gcm.titleWipe.IsFinished())
            {
                MediaPlayer.Stop();
                MediaPlayer.Volume = 1;
                gcm.gameState = GameState.MainGame;
                gcm.InitializeGameSettings();
                gcm.InitializeMainGame();
            }

            // While unfinished, the wipe advances and its volume drives the media player, fading
            // the title song out as the wipe plays.
            if(gcm.titleWipe != null && !gcm.titleWipe.IsFinished())
            {
                gcm.titleWipe.Step();
                MediaPlayer.Volume = gcm.titleWipe.volume;
            }

            // The background and any room objects keep stepping so the title scene animates behind
            // the logo.
            if (gcm.titleBG != null) gcm.titleBG.Step(gameTime);
            if (gcm.room != null)
            {
                gcm.room.Step();
                // Step all room objects
                foreach (GameObject g in gcm.room.objects)
                {
                    g.Step(gameTime);
                }
            }

            gcm.titleTimer++;
        }

        /// <summary>
        /// Step order: room, movement input, room exits, hotspots, interaction or firing, enemies,
        /// player, weapons, objects; later phases see the effects of earlier ones in the same
        /// frame.
        /// </summary>
        public void Step_Game(GameTime gameTime)
        {
            if (gcm.gameState == GameState.Locked) return;

            gcm.room.Step();
            // Movement is read only when the player is not busy and no options menu is open.
            if (!gcm.player.IsBusy() && gcm.optionsMenu == null)
            {
                Game_GetInput();
            }



            // Check port collision
            foreach (RoomConnection r in gcm.room.roomConnections)
            {
                // A valid direction indexes roomRelations; with 4 relations, direction 3 takes the
                // connection's target room, while direction 4 or a negative one keeps the same
                // room and world ids and moves the player to tile (2,2).
                if (r.IsTouchedBy(gcm.player.GetBoundingBox()))
                {
                    int nextRoomID = gcm.player.roomID;
                    int nextWorldID = gcm.player.worldID;
                    if (r.direction >= 0 && (int)r.direction < gcm.room.roomRelations.Count())
                    {
                        nextRoomID = r.targetRoom;
                        nextWorldID = r.targetWorld;
                    }
                    else
                    { // The player is trying to fall off the edge of the world!
                        gcm.player.SetCoordinates(new Vector2(2, 2), CoordsType.Tile);
                    }

                    gcm.player.roomID = nextRoomID;
                    gcm.player.worldID = nextWorldID;

                    // The connection's sound plays whether or not a transition follows.
                    r.PlayTransitionSound();

                    // Any transition switches the state to RoomTransition; the new player
                    // coordinates come from the current coordinates, size and direction, and only
                    // the Scroll transition is also given the direction.
                    if (r.transitionType != TransitionType.None)
                    {
                        gcm.gameState = GameState.RoomTransition;

                        if (r.transitionType == TransitionType.Scroll)
                        {
                            gcm.transition = new Transition_Scroll(gcm, gcm.player.worldID, gcm.player.roomID,
                            r.GetNewPlayerCoordinates(gcm.player.GetCoordinates(), r.direction, gcm.player.GetSize()),
                            r.direction);
                        }
                        if (r.transitionType == TransitionType.FadeBlack)
                        {
                            gcm.transition = new Transition_FadeBlack(gcm, gcm.player.worldID, gcm.player.roomID,
                                r.GetNewPlayerCoordinates(gcm.player.GetCoordinates(), r.direction, gcm.player.GetSize()));
                        }
                        if (r.transitionType == TransitionType.FadeWhite)
                        {
                            gcm.transition = new Transition_FadeWhite(gcm, gcm.player.worldID, gcm.player.roomID,
                                r.GetNewPlayerCoordinates(gcm.player.GetCoordinates(), r.direction, gcm.player.GetSize()));
                        }
                        if (r.transitionType == TransitionType.VerticalShutter)
                        {
                            gcm.transition = new Transition_VerticalShutter(gcm, gcm.player.worldID, gcm.player.roomID,
                                r.GetNewPlayerCoordinates(gcm.player.GetCoordinates(), r.direction, gcm.player.GetSize()));
                        }
                    }
                    else gcm.room = new Room(gcm, gcm.player.worldID, gcm.player.roomID);
                }
            }

            // Check hotspot collision
            // Runs each touched hotspot whose condition is met, then marks it as finished.
            foreach (HotSpot h in gcm.room.hotspots)
            {
                // Hotspots are tested against the player's tile hit box, not the hit box used for
                // damage, and isFinished keeps each one from running twice.
                if (h.IsTouchedBy(gcm.player.GetTileHitBox()) && h.IsConditionMet() && !h.isFinished)
                {
                    h.ExecuteBehavior();
                    h.isFinished = true;
                }
            }

            // Check object interaction
            bool didInteraction = false;
            // Every interactable object within the close-range sight box of range 1 reacts to the
            // same press, not just the first found.
            if (!gcm.player.IsBusy() && gcm.input.IsPressed(GameButton.Action, ButtonPressType.Single))
            {
                foreach (GameObject g in gcm.room.objects)
                {
                    if (g.canInteractWith && g.IsTouchedBy(gcm.player.GetCloseRangeSightBox(1)))
                    {
                        didInteraction = true;
                        g.PerformInteractedAction();
                    }
                }

                // If no object was interacted with, try firing a fireball
                if (!didInteraction)
                {
                    // Firing depends on the met_Tomato achievement flag, not on a gameplay flag;
                    // the throwaway fireball exists only to measure the size needed for the start
                    // coordinates.
                    if (gcm.achievementEventHandler.IsSet("met_Tomato"))
                    {
                        Vector2 vel = gcm.player.GetVectorFromDirection(gcm.player.facingDirection);
                        Fireball tempball = new Fireball(gcm, Vector2.Zero, Vector2.Zero);
                        Fireball bullet = new Fireball(gcm, gcm.player.GetFiringStartCoords(tempball.GetSize()), vel);
                        // The player's own shot cannot hurt the player but can hurt enemies and
                        // hit objects.
                        bullet.canAffectPlayer = false;
                        bullet.canAffectEnemies = true;
                        gcm.room.weapons.Add(bullet);                        
                    }
                }
            }

            // Step enemies
            gcm.room.RefreshEnemyList();
            // Terminated enemies are collected and removed after the loop for the same foreach
            // reason as above.
            List<Enemy> edestroy = new List<Enemy>();

            foreach (Enemy e in gcm.room.enemies)
            {
                if (e.IsTerminated())
                {
                    // Each terminated enemy adds one kill and runs its final action before being
                    // queued for removal.
                    gcm.player.kills++;
                    e.PerformFinalAction(gameTime);
                    edestroy.Add(e);
                    continue;
                }
                // Contact damage needs a harmful, living, fully born enemy and a player who is not
                // invincible; the player is pushed back along their facing vector times -16.
                if (e.isHarmful && !gcm.player.IsInvincible() && !e.IsDead() && !e.IsBeingBorn() && e.IsTouchedBy(gcm.player.GetHitBox()))
                {
                    gcm.player.TakeDamage(e.damageStrength);
                    gcm.player.Stagger(gcm.player.GetVectorFromDirection(gcm.player.facingDirection) * -16);
                    e.PerformTouchedAction(gcm.player.GetCenterCoords());
                }

                // Enemies wait until the room timer passes 15 and then step only on frames where
                // time % objectSpeed is 0, e.g. objectSpeed 3 steps them every third frame;
                // objectSpeed 0 would throw DivideByZeroException.
                if (gcm.room.timer > 15 && time % gcm.objectSpeed == 0) e.Step(gameTime);
            }

            // Records how many enemies were removed this call.
            simulDefeated = edestroy.Count;

            if (edestroy.Count > 0)
            {
                foreach (Enemy e in edestroy)
                {
                    gcm.room.enemies.Remove(e);
                }
            }

            // Step player
            gcm.player.Step(gameTime);

            // Step Weapons
            List<Weapon> remove_weapon_list = new List<Weapon>();
            // A weapon past its lifetime runs its final action and skips stepping and collisions;
            // all others step first and then test against player, enemies and objects.
            foreach (Weapon w in gcm.room.weapons)
            {
                if (w.IsLifeTimeExpired())
                {
                    w.PerformFinalAction(gameTime);
                    remove_weapon_list.Add(w);
                    continue;
                }
                w.Step(gameTime);

                // Weapon collisions
                // Check Player Collision
                if (w.IsTouchedBy(gcm.player.GetHitBox()))
                {
                    // With fireball resistance a fireball is reflected: its dominant velocity axis
                    // flips, e.g. (3,-1) becomes (-3,-1), and it switches to hurting enemies
                    // instead of the player.
                    if (w.causesDamage && w.canAffectPlayer)
                    {
                        if(gcm.player.isFireballResistant && w.type == "Fireball")
                        {
                            w.canAffectEnemies = true;
                            w.canAffectPlayer = false;
                            if (Math.Abs(w.velocity.X) > Math.Abs(w.velocity.Y)) w.velocity.X *= -1;
                            else w.velocity.Y *= -1;
                            gcm.GetSoundEffect("Weapons/Fireball/fireball_deflected").Play(1, 0, 0);
                        }
                        else if (gcm.player.isFireballResistant && w.type == "Beam")
                        {
                            // A beam against a resistant player only plays the deflect sound; it
                            // deals no damage and keeps its course.
                            gcm.GetSoundEffect("Weapons/Fireball/fireball_deflected").Play(1, 0, 0);
                        }
                        else
                        {
                            // Otherwise the player takes the weapon's damage and is pushed 16
                            // pixels opposite the facing direction, e.g. facing Down gives
                            // (0,-16).
                            w.PerformTouchedAction(gcm.player.GetCenterCoords());
                            gcm.player.TakeDamage(w.damageStrength);
                            if (gcm.player.facingDirection == Direction.Down) gcm.player.Stagger(new Vector2(0, -16));
                            else if (gcm.player.facingDirection == Direction.Up) gcm.player.Stagger(new Vector2(0, 16));
                            else if (gcm.player.facingDirection == Direction.Left) gcm.player.Stagger(new Vector2(16, 0));
                            else if (gcm.player.facingDirection == Direction.Right) gcm.player.Stagger(new Vector2(-16, 0));
                        }
                    }
                    // The touched action may end the weapon's lifetime, so expiry is checked again
                    // and the weapon is queued for removal with its final action.
                    if (w.IsLifeTimeExpired())
                    {
                        w.PerformFinalAction(gameTime);
                        remove_weapon_list.Add(w);
                    }
                }

                // Check Enemy Collision
                foreach (Enemy enemy in gcm.room.enemies)
                {
                    // Dead or invincible enemies are ignored; a hit pushes the enemy 16 pixels
                    // against its own facing vector.
                    if (w.IsTouchedBy(enemy.GetHitBox()) && !enemy.IsDead() && !enemy.IsInvincible())
                    {
                        if (w.causesDamage && w.canAffectEnemies)
                        {
                            w.PerformTouchedAction(enemy.GetCenterCoords());
                            enemy.TakeDamage(w.damageStrength);
                            enemy.Stagger(enemy.GetVectorFromDirection(enemy.facingDirection) * -16);
                        }
                    }
                    // The Contains check keeps a weapon that expired from getting its final
                    // action, and a removal entry, more than once.
                    if (w.IsLifeTimeExpired() && !remove_weapon_list.Contains(w))
                    {
                        w.PerformFinalAction(gameTime);
                        remove_weapon_list.Add(w);
                    }
                }

                // Check Object Collision
                foreach (GameObject g in gcm.room.objects)
                {
                    // Objects react only to weapons that can affect enemies, so player shots and
                    // reflected fireballs hit objects and enemy fire does not.
                    if (w.IsTouchedBy(g.GetHitBox()) && !g.IsFinished())
                    {
                        if (w.causesDamage && w.canAffectEnemies)
                        {
                            w.PerformTouchedAction(g.GetCenterCoords());
                            g.PerformHitAction();
                        }
                    }
                    if (w.IsLifeTimeExpired() && !remove_weapon_list.Contains(w))
                    {
                        w.PerformFinalAction(gameTime);
                        remove_weapon_list.Add(w);
                    }
                }
            }

            // Weapons leave the room only after every weapon has been processed.
            if (remove_weapon_list.Count > 0)
            {
                foreach (Weapon w in remove_weapon_list)
                {
                    gcm.room.weapons.Remove(w);
                }
            }

            // Step room objects
            gcm.room.RefreshObjectList();
            // Expired or finished objects run their final action and are removed; the rest react
            // to the player on every frame of overlap, then step.
            List<GameObject> remove_object_list = new List<GameObject>();
            foreach (GameObject g in gcm.room.objects)
            {
                if (g.IsLifeTimeExpired() || g.IsFinished())
                {
                    g.PerformFinalAction(gameTime);
                    remove_object_list.Add(g);
                    continue;
                }
                if (g.IsTouchedBy(gcm.player.GetHitBox()))
                {
                    g.PerformTouchedAction(gcm.player.GetCenterCoords());
                }
                g.Step(gameTime);
            }

            if (remove_object_list.Count > 0)
            {
                foreach (GameObject g in remove_object_list)
                {
                    gcm.room.objects.Remove(g);
                }
            }
        }

        /// <summary>
        /// When the transition reports finished, End runs before the transition is dropped and play
        /// returns to the MainGame state on the next dispatch.
        /// </summary>
        public void Step_Transition(GameTime gameTime)
        {
            if (gcm.transition != null)
            {
                gcm.transition.Step(gameTime);
                if (gcm.transition.IsFinished())
                {
                    gcm.transition.End();
                    gcm.transition = null;
                    gcm.gameState = GameState.MainGame;
                }
            }
        }

        /// <summary>
        /// Finished notices run their final action and are removed; new checks run last, so a
        /// notice queued now is first stepped next frame.
        /// </summary>
        public void Step_Achievements(GameTime gameTime)
        {
            List<AchievementNotice> remove_list = new List<AchievementNotice>();
            foreach (AchievementNotice a in gcm.achievementList)
            {
                a.Step(gameTime);
                if (a.IsFinished()) remove_list.Add(a);
            }
            if (remove_list.Count > 0)
            {
                foreach (AchievementNotice a in remove_list)
                {
                    a.PerformFinalAction(gameTime);
                    gcm.achievementList.Remove(a);
                }
            }

            DoAchievementChecks();
        }

        /// <summary>
        /// Keys 1 to 8 each flip debug flags and log the new value; key 7 flips two flags at once.
        /// </summary>
        protected void DoDebugButtonChecks()
        {
            if (!gcm.ISDEBUGON) return;
            if (gcm.input.IsPressed(GameButton._Key1, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.PlayerCoords] = !gcm.debugState[(int)DebugState.PlayerCoords];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Player Coords: " + gcm.debugState[(int)DebugState.PlayerCoords].ToString()));
            }
            if (gcm.input.IsPressed(GameButton._Key2, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.BoundingBoxes] = !gcm.debugState[(int)DebugState.BoundingBoxes];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Bounding Boxes: " + gcm.debugState[(int)DebugState.BoundingBoxes].ToString()));
            }
            if (gcm.input.IsPressed(GameButton._Key3, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.HitBoxes] = !gcm.debugState[(int)DebugState.HitBoxes];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Hit Boxes: " + gcm.debugState[(int)DebugState.HitBoxes].ToString()));

            }
            if (gcm.input.IsPressed(GameButton._Key4, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.TileBoxes] = !gcm.debugState[(int)DebugState.TileBoxes];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Tile Boxes: " + gcm.debugState[(int)DebugState.TileBoxes].ToString()));

            }
            if (gcm.input.IsPressed(GameButton._Key5, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.TileGrid] = !gcm.debugState[(int)DebugState.TileGrid];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Tile Grid: " + gcm.debugState[(int)DebugState.TileGrid].ToString()));

            }
            if (gcm.input.IsPressed(GameButton._Key6, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.ObjectInfo] = !gcm.debugState[(int)DebugState.ObjectInfo];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Object Info: " + gcm.debugState[(int)DebugState.ObjectInfo].ToString()));
            }
            if (gcm.input.IsPressed(GameButton._Key7, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.SightBoxes] = !gcm.debugState[(int)DebugState.SightBoxes];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Sight Boxes: " + gcm.debugState[(int)DebugState.SightBoxes].ToString()));
                gcm.debugState[(int)DebugState.CloseRangeSight] = !gcm.debugState[(int)DebugState.CloseRangeSight];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Close Sight: " + gcm.debugState[(int)DebugState.CloseRangeSight].ToString()));
            }
            if (gcm.input.IsPressed(GameButton._Key8, ButtonPressType.Single))
            {
                gcm.debugState[(int)DebugState.LayerBoxes] = !gcm.debugState[(int)DebugState.LayerBoxes];
                gcm.debugMessages.Add(new DebugMessage(gcm, "Layer Info: " + gcm.debugState[(int)DebugState.LayerBoxes].ToString()));
            }
            // Flips the room's light flag, which decides whether the lighting shader is applied in
            // Draw.
            if (gcm.input.IsPressed(GameButton._Key9, ButtonPressType.Single))
            {
                // Toggle light
                gcm.room.isLightOn = !gcm.room.isLightOn;
            }
            // Writes obtained_ flags and achievement flags directly; because married_, met_ and
            // saved_ flags are set in achievementEventHandler here, DoAchievementChecks will not
            // queue notices for them.
            if (gcm.input.IsPressed(GameButton._Backspace, ButtonPressType.Single))
            {
                foreach (string item in gcm.itemNames)
                {
                    gcm.eventHandler.Set("obtained_" + item);
                }
                foreach (string name in gcm.jalletoNames)
                {
                    gcm.achievementEventHandler.Set("married_" + name);
                    // Two names get affection level 9 and all others get 10.
                    if (name != "Heidi" && name != "Twin A") gcm.UpdateAffectionLevel(name, 10);
                    else gcm.UpdateAffectionLevel(name, 9);
                }
                gcm.achievementEventHandler.Set("met_Dan");
                gcm.achievementEventHandler.Set("saved_Melissa");
                gcm.achievementEventHandler.Set("met_Drew");
                gcm.achievementEventHandler.Set("met_Tomato");
            }
            if (gcm.input.IsPressed(GameButton._KeyMinus, ButtonPressType.Single))
            {
                // Turning music back on first sets currentMusicName to a fixed track name, then
                // the room starts or stops its music from the new flag.
                gcm.isMusicOn = !gcm.isMusicOn;
                if (gcm.isMusicOn) gcm.currentMusicName = "oiqwlerk";
                gcm.room.PlayMusic(gcm.isMusicOn);
            }

            if (gcm.input.IsPressed(GameButton._Special1, ButtonPressType.Single))
            {
            }
        }
        #endregion

        #region Input Loops
        /// <summary>
        /// Only one direction is taken per frame, checked in the order Down, Up, Left, Right, so
        /// holding Down and Right moves down only; these checks use the Default press type rather
        /// than Single.
        /// </summary>
        protected void Game_GetInput()
        {
            if (gcm.input.IsPressed(GameButton.Down, ButtonPressType.Default))
            {
                gcm.player.SetFacingDirection(Direction.Down);
                gcm.player.Move(new Vector2(0, 1));
            }
            else if (gcm.input.IsPressed(GameButton.Up, ButtonPressType.Default))
            {
                gcm.player.SetFacingDirection(Direction.Up);
                gcm.player.Move(new Vector2(0, -1));
            }
            else if (gcm.input.IsPressed(GameButton.Left, ButtonPressType.Default))
            {
                gcm.player.SetFacingDirection(Direction.Left);
                gcm.player.Move(new Vector2(-1, 0));
            }
            else if (gcm.input.IsPressed(GameButton.Right, ButtonPressType.Default))
            {
                gcm.player.SetFacingDirection(Direction.Right);
                gcm.player.Move(new Vector2(1, 0));
            }
        }

        /// <summary>
        /// Adds to A a copy of B turned by a quarter turn: with A = (0,0) and B = (1,0), false
        /// gives (0,1) and true gives (0,-1).
        /// </summary>
        public static Vector2 CrossProduct(Vector2 A, Vector2 B, bool return_left_cross)
        {
            if (return_left_cross == false) { return new Vector2(-B.Y + A.X, B.X + A.Y); }
            else { return new Vector2(B.Y + A.X, -B.X + A.Y); }
        }
        #endregion

        #region Battle Mode Loops
        /// <summary>
        /// battleTimer drives the intro: at 0 the opening song starts; frames 26 to 149 spawn and
        /// move hearts; at 150 the opponent's song and encounter script start; after that the
        /// opponent's battle logic runs.
        /// </summary>
        public void Step_Battle(GameTime gameTime)
        {
            // Battle transition
            if (gcm.battleTimer == 0)
            {
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong("battlebegin"));
                gcm.gfxZoom = 0;
                gcm.battleTransObjects.Clear();
            }
            else if (gcm.battleTimer > 25 && gcm.battleTimer < 150)
            {
                // Three hearts per frame start at x 0..319 and 0..63 pixels below the 180-high
                // screen, rise 1 to 7 pixels per frame, and half of them get a scale of 0.5 to
                // 0.9.
                for (int i = 0; i < 3; i++)
                {
                    Battle_Transition bt = new Battle_Transition(gcm, "System/heart32");
                    bt.centerCoords = new Vector2(gcm.rnd.Next(0, gcm.miniScreenSize.Width), gcm.miniScreenSize.Height + gcm.rnd.Next(0, 64));
                    bt.velocity = new Vector2(0, -1 * rnd.Next(1, 8));
                    if (gcm.rnd.Next(0, 2) == 0) bt.scale = gcm.rnd.Next(5, 10) / 10f;
                    gcm.battleTransObjects.Add(bt);
                }
                foreach (Battle_Transition bt in gcm.battleTransObjects)
                {
                    bt.Step(gameTime);
                }
            }
            else if (gcm.battleTimer == 150)
            {
                gcm.battleTransObjects.Clear();
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong(gcm.currentOpponent.bgMusic));

                // The script shows the encounter line, pauses 20, then shows the battle menu; menu
                // choices are read back below.
                Script s = new Script(gcm);
                s.Load("TEXT You encountered a " + gcm.currentOpponent.GetEmotionalStatus() + " " + gcm.currentOpponent.name + "!\nPAUSE 20\nSHOWBATTLEMENU");
                gcm.AddScript(s);
            }

            if (gcm.battleTimer > 150) gcm.currentOpponent.StepBattleStuff();

            if (gcm.currentOpponent.battleBG != null) gcm.currentOpponent.battleBG.Step(gameTime);

            // Main menu stuff

            if (gcm.mainMenu != null && gcm.mainMenu.result != -1)
            {
                // Menu type 0 runs the chosen battle option's script; any other type is the talk
                // menu, which also records name_text in saidLines unless the choice is Never Mind.
                // The result is used as a list index, so it must be within the options list.
                if (gcm.mainMenu.type == 0)
                {
                    List<Menu_Option> options = gcm.currentOpponent.GetBattleMenuOptions();
                    Script s = new Script(gcm);
                    s.Load(options[gcm.mainMenu.result].scriptText);
                    gcm.AddScript(s);
                }
                else
                {
                    List<Menu_Option> options = gcm.currentOpponent.GetTalkMenuOptions();
                    if (options[gcm.mainMenu.result].text != "Never Mind") gcm.saidLines.Add(gcm.currentOpponent.name + "_" + options[gcm.mainMenu.result].text);
                    Script s = new Script(gcm);
                    s.Load(options[gcm.mainMenu.result].scriptText);
                    gcm.AddScript(s);
                }
            }

            // Stepping
            gcm.battleTimer++;

            // Called only while no options menu is open.
            if (gcm.optionsMenu == null) Battle_GetInput();
        }

        public void Battle_GetInput()
        {

        }

        /// <summary>
        /// Before frame 150 the last frame left in rt_combinedScreen is copied to
        /// rt_combinedScreen2 with hearts over it, then faded on white; after that the battle scene
        /// is composed normally.
        /// </summary>
        protected void Draw_Battle(GameTime gameTime)
        {    
            if (gcm.battleTimer < 150)
            {
                GraphicsDevice.SetRenderTarget(rt_combinedScreen2);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, Color.White);
                if (gcm.battleTimer > 25)
                {
                    foreach (Battle_Transition b in gcm.battleTransObjects)
                    {
                        b.Draw(spriteBatch);
                    }
                }
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(rt_final);
                GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);

                // alpha = 255 - (int)(battleTimer * 2.14), held at 255 below frame 25: frame 60
                // gives 127, frame 119 gives 1, frame 120 gives -1 which is clamped to 0.
                int alpha = 255 - (int)(gcm.battleTimer * 2.14);
                if (alpha < 0) alpha = 0;
                if (gcm.battleTimer < 25) alpha = 255;
                Color color = new Color(255, 255, 255, alpha);

                spriteBatch.Draw(rt_combinedScreen2, Vector2.Zero, null, color, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (graphics.IsFullScreen)
                {
                    spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
                }
                spriteBatch.End();
            }
            else
            {
                // Battle scene: combined screen cleared black, CombinedScreen effects, background,
                // opponent, text and menu, then notices and the options menu in a second batch.
                GraphicsDevice.SetRenderTarget(rt_combinedScreen);
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.CombinedScreen)
                    {
                        r.Apply();
                    }
                }
                if (gcm.currentOpponent.battleBG != null) gcm.currentOpponent.battleBG.Draw(spriteBatch);

                gcm.currentOpponent.DrawBattleStuff(spriteBatch);

                if (gcm.mainTextDisplay != null)
                {
                    gcm.mainTextDisplay.Display(spriteBatch);
                }

                if (gcm.mainMenu != null)
                {
                    gcm.mainMenu.Draw(spriteBatch);
                }

                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (AchievementNotice a in gcm.achievementList)
                {
                    a.Draw(spriteBatch);
                }
                if (gcm.optionsMenu != null)
                {
                    gcm.optionsMenu.Draw(spriteBatch);
                }
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(rt_final);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                foreach (RenderEffect r in gcm.renderEffects)
                {
                    if (r.target == RenderEffectTarget.Upscaled)
                    {
                        r.Apply();
                    }
                }
                Color opaque = Color.White;
                // Drawn with its origin at the mini screen centre (160,90) and positioned at the
                // centre of rt_final, so raising gfxZoom zooms around the middle; gfxZoom is reset
                // to 0 when the battle begins.
                spriteBatch.Draw(rt_combinedScreen, new Vector2(rt_final.Width / 2, rt_final.Height / 2), rt_combinedScreen.Bounds, opaque, 0, new Vector2(gcm.miniScreenSize.Width / 2, gcm.miniScreenSize.Height / 2), gcm.gfxScale + gcm.gfxZoom, SpriteEffects.None, 0.9f);
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (graphics.IsFullScreen)
                {
                    spriteBatch.Draw(gcm.viewportBackground, Vector2.Zero, gcm.viewportBackground.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                    spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
                }
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
        #endregion

        #region Ending Screen Loops
        /// <summary>
        /// The ending song starts at frame 128 and the ending itself steps only from 129 on; the
        /// game returns to the title once the ending's status is 2, the credits are done, and no
        /// achievement notice is still showing.
        /// </summary>
        public void Step_Ending(GameTime gameTime)
        {
            if (gcm.endingTimer == 128)
            {
                MediaPlayer.Play(gcm.GetSong("ending1"));
            }
            else if (gcm.endingTimer > 128) gcm.currentOpponent.ending.Step(gameTime);

            gcm.endingTimer++;

            if (gcm.currentOpponent.ending.status == 2 && gcm.currentOpponent.ending.CreditsAreDone() && gcm.achievementList.Count() == 0)
            {
                MediaPlayer.Stop();
                MediaPlayer.Volume = 1;
                gcm.InitializeGameSettings();
                gcm.LoadTitleScreenNPCs();
                gcm.gameState = GameState.TitleScreen;
            }

            if (gcm.optionsMenu == null) Ending_GetInput();
        }

        public void Ending_GetInput()
        {
        }

        /// <summary>
        /// Frames below 128 fade the last frame in rt_combinedScreen over white with alpha 255 -
        /// endingTimer * 2, e.g. 0 gives 255, 64 gives 127, 127 gives 1.
        /// </summary>
        public void Draw_Ending(GameTime gameTime)
        {
            if (gcm.endingTimer < 128)
            {
                GraphicsDevice.SetRenderTarget(rt_final);
                GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                Color color = new Color(255, 255, 255, 255 - gcm.endingTimer * 2);
                spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, null, color, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (graphics.IsFullScreen)
                {
                    spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
                }
                spriteBatch.End();
            }
            else
            {
                // From frame 128 the ending draws onto its own background colour with text,
                // notices and the options menu on top.
                GraphicsDevice.SetRenderTarget(rt_combinedScreen);
                GraphicsDevice.Clear(gcm.currentOpponent.ending.bgColor);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (gcm.mainTextDisplay != null)
                {
                    gcm.mainTextDisplay.Display(spriteBatch);
                }
                gcm.currentOpponent.ending.Draw(spriteBatch);

                foreach (AchievementNotice a in gcm.achievementList)
                {
                    a.Draw(spriteBatch);
                }
                if (gcm.optionsMenu != null)
                {
                    gcm.optionsMenu.Draw(spriteBatch);
                }
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(rt_final);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                Color opaque = Color.White;
                spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, rt_combinedScreen.Bounds, opaque, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);
                spriteBatch.End();

                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                if (graphics.IsFullScreen)
                {
                    spriteBatch.Draw(gcm.viewportBackground, Vector2.Zero, gcm.viewportBackground.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                    spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
                }
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
        #endregion

        #region Intro Loops
        /// <summary>
        /// A missing intro, or one that has finished, sends the game to the title at once without
        /// stepping further.
        /// </summary>
        public void Step_Intro(GameTime gameTime)
        {
            if (gcm.intro == null)
            {
                GoToTitleFromIntro();
                return;
            }

            gcm.intro.Step();
            if (gcm.intro.IsFinished())
            {
                GoToTitleFromIntro();
                return;
            }

            gcm.introTimer++;

            Intro_GetInput();
        }

        public void Intro_GetInput()
        {

        }

        /// <summary>
        /// Also used by the options menu's return-to-title choice from any state other than the
        /// title itself; resets volume and settings and reloads the title NPCs.
        /// </summary>
        public void GoToTitleFromIntro()
        {
            MediaPlayer.Stop();
            MediaPlayer.Volume = 1;
            gcm.InitializeGameSettings();
            gcm.LoadTitleScreenNPCs();
            gcm.gameState = GameState.TitleScreen;
        }

        /// <summary>
        /// Draws the intro onto a white logical screen, scales it into rt_final, then shows it
        /// windowed or full screen like the other renderers.
        /// </summary>
        public void Draw_Intro(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(rt_combinedScreen);
            GraphicsDevice.Clear(Color.White);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            gcm.intro.Draw(spriteBatch);
            spriteBatch.End();

            GraphicsDevice.SetRenderTarget(rt_final);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            Color opaque = Color.White;
            spriteBatch.Draw(rt_combinedScreen, Vector2.Zero, rt_combinedScreen.Bounds, opaque, 0, Vector2.Zero, gcm.gfxScale, SpriteEffects.None, 0.9f);
            spriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            if (graphics.IsFullScreen)
            {
                spriteBatch.Draw(gcm.viewportBackground, Vector2.Zero, gcm.viewportBackground.Bounds, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                spriteBatch.Draw(rt_final, gcm.fullScreenDrawPosition, rt_final.Bounds, Color.White, 0, Vector2.Zero, gcm.fullScreenDrawScale, SpriteEffects.None, 0.5f);
            }
            else
            {
                spriteBatch.Draw(rt_final, rt_final.Bounds, Color.White);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion

        #region Status Bar
        /// <summary>
        /// Held items fill rightward-anchored rows in a fixed order: pos starts at (312,16) and
        /// each icon moves it left by its width, e.g. ring at 296, pop tart at 280, a 32-wide
        /// Excalibur then at 248.
        /// </summary>
        public void DrawObtainedItems(SpriteBatch spriteBatch)
        {
            Vector2 pos = new Vector2(312, 16);
            if (CurrentlyHaveItem("Wedding Ring")) DrawAcquiredItem("Objects/ring", ref pos, 16, 16);
            if (CurrentlyHaveItem("Pop Tart")) DrawAcquiredItem("Objects/poptart", ref pos, 16, 16);
            if (CurrentlyHaveItem("Cheap Hair Gel")) DrawAcquiredItem("Objects/gel", ref pos, 16, 16);
            if (CurrentlyHaveItem("To-Do List")) DrawAcquiredItem("Objects/todolist", ref pos, 16, 16);
            if (CurrentlyHaveItem("Plain Pizza")) DrawAcquiredItem("Objects/pizza", ref pos, 16, 16);
            if (CurrentlyHaveItem("Excalibur")) DrawAcquiredItem("Objects/excalibur", ref pos, 32, 16);
            if (CurrentlyHaveItem("Sonic Screwdriver")) DrawAcquiredItem("Objects/sonicscrewdriver", ref pos, 16, 16);
            if (CurrentlyHaveItem("Glitter Pen")) DrawAcquiredItem("Objects/glitterpen", ref pos, 16, 16);
            if (CurrentlyHaveItem("Candy")) DrawAcquiredItem("Objects/candy", ref pos, 16, 16);
            if (CurrentlyHaveItem("Catnip")) DrawAcquiredItem("Objects/catnip", ref pos, 16, 16);
            if (CurrentlyHaveItem("Hot Stuff Magazine")) DrawAcquiredItem("Objects/hotstuff", ref pos, 16, 16);
            if (CurrentlyHaveItem("Anime")) DrawAcquiredItem("Objects/anime", ref pos, 16, 16);
            if (CurrentlyHaveItem("Synthesizer")) DrawAcquiredItem("Objects/keyboard", ref pos, 32, 16);
            if (CurrentlyHaveItem("Hammer")) DrawAcquiredItem("Objects/hammer", ref pos, 16, 16);
            if (CurrentlyHaveItem("Yummy Socks")) DrawAcquiredItem("Objects/socks", ref pos, 16, 16);
            if (CurrentlyHaveItem("Cleaning Supplies")) DrawAcquiredItem("Objects/cleaningsupplies", ref pos, 16, 16);
            if (CurrentlyHaveItem("Computer RAM")) DrawAcquiredItem("Objects/ram", ref pos, 16, 16);
            if (CurrentlyHaveItem("Magic Paintbrush")) DrawAcquiredItem("Objects/paintbrush", ref pos, 16, 16);
            if (CurrentlyHaveItem("Box Cutter")) DrawAcquiredItem("Objects/boxcutter", ref pos, 16, 16);
            if (CurrentlyHaveItem("Hobonichi Planner")) DrawAcquiredItem("Objects/techo", ref pos, 16, 16);
        }

        /// <summary>
        /// An item counts as held when it was obtained and not given away: obtained_Candy set and
        /// gave_Candy unset gives true, and setting gave_Candy makes it false.
        /// </summary>
        public bool CurrentlyHaveItem(string str)
        {
            return gcm.eventHandler.IsSet("obtained_" + str) && !gcm.eventHandler.IsSet("gave_" + str);
        }

        /// <summary>
        /// Wraps before drawing: once pos.X is 8 or less it resets to 312 on row 0, so after
        /// nineteen 16-wide icons (312 - 19*16 = 8) the twentieth starts the upper row.
        /// </summary>
        public void DrawAcquiredItem(string name, ref Vector2 pos, int width, int height)
        {
            if(pos.X <= 8)
            {
                pos.X = 312;
                pos.Y = 0;
            }
            pos.X -= width;
            Rectangle sRect;
            int x = 0;
            // Two frames side by side in each texture; the source switches from x = 0 to x = width
            // every 12 frames of the time counter.
            if (time % 24 >= 12) x = width;
            sRect = new Rectangle(x, 0, width, height);
            Texture2D itemTex = gcm.GetTexture(name);
            spriteBatch.Draw(itemTex, pos, sRect, Color.White);
        }
        #endregion

        #region Main Game Helper Methods
        /// <summary>
        /// Full screen takes the display mode's size and windowed mode returns to fullScreenSize
        /// (640x360); the render targets are not recreated, so rt_final keeps its load-time size.
        /// </summary>
        public void ToggleFullScreen()
        {
            graphics.IsFullScreen = !graphics.IsFullScreen;
            if (graphics.IsFullScreen)
            {
                graphics.PreferredBackBufferWidth = graphics.GraphicsDevice.DisplayMode.Width;
                graphics.PreferredBackBufferHeight = graphics.GraphicsDevice.DisplayMode.Height;
            }
            else
            {
                graphics.PreferredBackBufferWidth = gcm.fullScreenSize.Width;
                graphics.PreferredBackBufferHeight = gcm.fullScreenSize.Height;
            }
            graphics.ApplyChanges();

            int x = graphics.GraphicsDevice.DisplayMode.Width;
            int y = graphics.GraphicsDevice.DisplayMode.Height;
            // Both messages are added regardless of ISDEBUGON.
            gcm.debugMessages.Add(new DebugMessage(gcm, "Full-screen: " + graphics.IsFullScreen.ToString()));
            gcm.debugMessages.Add(new DebugMessage(gcm, String.Format("Screen size: {0} x {1}", x, y)));
        }

        /// <summary>
        /// Result -1 means nothing chosen yet; every other value is handled and the menu is always
        /// cleared at the end, so toggling full screen also closes it.
        /// </summary>
        public void DoOptionsMenuStuff()
        {
            if (gcm.optionsMenu.result == -1) return;
            switch (gcm.optionsMenu.result)
            {
                case 0:
                    gcm.optionsMenu = null;
                    gcm.GetSoundEffect("System/Text/optionsmenu_on").Play(1, 0, 0);
                    break;
                case 1:
                    ToggleFullScreen();
                    break;
                case 2:
                    // On the title screen this choice only closes the menu; elsewhere it goes back
                    // to the title through the intro's exit routine.
                    if(gcm.gameState == GameState.TitleScreen)
                    {
                        gcm.optionsMenu = null;
                        gcm.GetSoundEffect("System/Text/optionsmenu_on").Play(1, 0, 0);
                    }
                    else GoToTitleFromIntro();
                    break;
                case 3:
                    this.Exit();
                    break;
            }
            gcm.optionsMenu = null;
        }

        /// <summary>
        /// Up to seven badges fill the top tile row from column roomTileSize.Width - 1 leftward;
        /// each badge shown takes the next column, e.g. with width 20 the first shown is at column
        /// 19 and the second at 18.
        /// </summary>
        public void DrawBadges(SpriteBatch spriteBatch)
        {
            int badgeOffsetX = gcm.roomTileSize.Width - 1;

            if (gcm.achievementEventHandler.IsSet("gotten_every_secret"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/gotten_every_secret"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("debug_enabled"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/debug_enabled"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("seen_every_ending"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/seen_every_ending"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("everyone_hates_you"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/everyone_hates_you"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("wooed_everyone"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/wooed_everyone"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("given_all_items"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/given_all_items"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
            if (gcm.achievementEventHandler.IsSet("got_all_items"))
                spriteBatch.Draw(gcm.GetTexture("Achievements/got_all_items"), gcm.TileCoords(badgeOffsetX--, 0), Color.White);
        }
        #endregion
    }
}
