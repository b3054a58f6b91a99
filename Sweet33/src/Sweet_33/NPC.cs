/*
 * Models a character who can be talked to in the room and then faced in a battle screen.
 * Interacting with the character opens a text box and sets isPrimed. Once the shared text display
 * closes, Step queues a battle script or an after-talk script. During battle, StepBattleStuff and
 * DrawBattleStuff drive the opponent image, background effects and floating emotion icons. The
 * Get…MenuOptions methods build script-backed menu entries, filtered by the affection level, event
 * flags and said lines stored on the shared GameContentManager.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Linq;

namespace Sweet33
{
    class NPC : Entity
    {
        public int textSoundSpeed = 1;
        public int textSpeed = 3;
        /// <summary>
        /// Dialogue shown when the player interacts; SetData replaces it together with the two
        /// speeds.
        /// </summary>
        public string text = "";
        public bool canBeBattled = true;
        public string name = "Blank";
        /// <summary>
        /// Templates only: GetBattleMenuOptions copies each entry before appending script text, so
        /// these stored entries never grow between calls.
        /// </summary>
        public List<Menu_Option> battleOptions = null;
        public List<Menu_Option> talkOptions = null;
        public string bgMusic = "battle1";
        public Texture2D battleImage;
        public string battleImageName = "Battle/opponent_blank";
        public Vector2 battleImagePos;
        public Battle_Background battleBG;
        /// <summary>
        /// Used to build the obtained_ and gave_ event flag names that gate the Give Gift option,
        /// so it must match the flag name set elsewhere when the item is picked up.
        /// </summary>
        public string wantedItemName = "Barf";
        public string receiveScript = "";
        public string afterTalkScript = "";
        public Ending ending;
        public int endingTextSpeed = 4;
        public string endingText = "Ending text";
        public string endingMusic = "ending1";
        public string endingBG = "Endings/endingscreen0";
        public string beforeBattleScript = "";
        public string afterBattleScript = "";
        public List<Emotion> emotions = null;
        public float textPitch = 1;
        public float battleRotation = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newGcm">GameContentManager object</param>
        public NPC(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "NPC";
            size = new Rectangle(0, 0, 16, 16);
            animationRate = 24;
            actionLength = 12;
            actionChangeRate = 100;
            sound[1] = gcm.GetSoundEffect("System/Text/text_sound_main");
            canInteractWith = true;
            isSolid = true;
            hasShadow = true;
            shadowHeight = -3;
            availableActions = new Action[]{
				new Action(ActionState.Stopped, Vector2.Zero, -1, null)
			};
            // Default battle menu; Talk opens the talk submenu, and the other two get their script
            // text completed in GetBattleMenuOptions.
            battleOptions = new List<Menu_Option>();
            battleOptions.Add(new Menu_Option("Talk", 0, -10, "SHOWSUBMENU"));
            battleOptions.Add(new Menu_Option("Give Gift", 0, -10, ""));
            battleOptions.Add(new Menu_Option("Propose", 0, 10, ""));
            talkOptions = new List<Menu_Option>();
            battleBG = new Battle_Background(gcm);
            endingText = "This is the ending\r\nThis is line 2\r\nThis is line 3\r\nHow long will this go on?";
            // Runs while talkOptions is still empty, so no shuffle happens here; emotions is only
            // created after this call, which is fine because Initialize does not touch it.
            Initialize();
            emotions = new List<Emotion>();
        }

        /// <summary>
        /// Performs whatever initializations are necessary
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The ending, battle image and position are built from the current field values, so
            // after changing name, endingBG, endingMusic, endingText or battleImageName,
            // Initialize must run again for the change to show.
            ending = new Ending(gcm, name, endingBG, endingMusic, endingText, 240, endingTextSpeed);
            battleImage = gcm.GetTexture(battleImageName);
            // Horizontal center of the mini screen; DrawBattleStuff draws with a center origin, so
            // the image is centered on this point.
            battleImagePos = new Vector2(gcm.miniScreenSize.Width / 2, 86);
            RandomizeTalkOptions();
        }

        /// <summary>
        /// Randomize the order of the talkOptions field
        /// </summary>
        public void RandomizeTalkOptions()
        {
            // An empty list is left as is, so the call from the constructor does nothing; the
            // shuffle only matters when Initialize runs again after talkOptions has been filled.
            if (talkOptions.Count > 0)
            {
                List<Menu_Option> newList = new List<Menu_Option>();
                Random rnd = new Random();
                while (talkOptions.Count != 0)
                {
                    // Each pass moves one randomly chosen entry to the new list, so every entry
                    // appears exactly once and the original list ends empty before it is replaced.
                    int randomIndex = rnd.Next(0, talkOptions.Count);
                    newList.Add(talkOptions[randomIndex]);
                    talkOptions.RemoveAt(randomIndex);
                }
                talkOptions = newList;
            }
        }

        /// <summary>
        /// Override method for drawing stuff after the main drawing in Entity.Draw
        /// </summary>
        /// <param name="spriteBatch">XNA spriteBatch object</param>
        public override void DrawAfter(SpriteBatch spriteBatch)
        {
            // Characters with no name draw no emotion icons in the room.
            if (name == null || name == "")
                return;
            foreach (Emotion emo in emotions)
            {
                emo.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Loads an image for use as a spritesheet
        /// </summary>
        /// <param name="name">Name of the file</param>
        public virtual void LoadSpriteSheet(string name)
        {
            sprite = gcm.GetTexture(name);
        }

        public virtual void SetData(string newText, int newTextSpeed, int newTextSoundSpeed)
        {
            text = newText;
            textSpeed = newTextSpeed;
            textSoundSpeed = newTextSoundSpeed;
        }

        public override void PerformInteractedAction()
        {
            base.PerformTouchedAction(Vector2.Zero);
            // When the box in front of the player lies within the top four tiles, the text box
            // moves to the bottom of the room so it does not cover that spot. With a tile size of
            // 16 and a room 15 tiles high, Y becomes 240 - 64 = 176.
            Rectangle dangerBox = gcm.player.GetCloseRangeSightBox(1);
            Vector2 textCoords = new Vector2(gcm.tileSize, 0);
            if (dangerBox.Y < 4 * gcm.tileSize)
                textCoords = new Vector2(gcm.tileSize, (gcm.roomTileSize.Height * gcm.tileSize) - (4 * gcm.tileSize));
            // Turns the character to face the player.
            SetFacingDirection(GetOppositeDirection(gcm.player.facingDirection));
            gcm.mainTextDisplay = new TextDisplay(gcm, textCoords, new Vector2(304, 80), gcm.GetTexture("System/Text/text_box_main"), gcm.font);
            gcm.mainTextDisplay.LoadText(text, textSpeed);
            gcm.mainTextDisplay.SetTextSound(sound[1], textSoundSpeed);
            // Picked up by Step, which waits until mainTextDisplay becomes null again before
            // acting.
            isPrimed = true;
        }

        public virtual void DrawBattleStuff(SpriteBatch spriteBatch)
        {
            // Rotates by battleRotation around the image's center, which stays on battleImagePos.
            spriteBatch.Draw(battleImage, battleImagePos, null, Color.White, battleRotation, new Vector2(battleImage.Width / 2, battleImage.Height / 2), 1, SpriteEffects.None, 0);
            foreach (Emotion emo in emotions)
            {
                emo.Draw(spriteBatch);
            }
        }

        public virtual void StepBattleStuff()
        {
            bool chanceForNormalBG = true;
            // Operator precedence groups the last test as (position > 43000 && 1-in-200 roll), so
            // the two 20 ms windows always switch the background, and past that point it switches
            // randomly.
            if (name == "Tomato")
                if ((MediaPlayer.PlayPosition.TotalMilliseconds >= 29000 && MediaPlayer.PlayPosition.TotalMilliseconds <= 29020) ||
                    (MediaPlayer.PlayPosition.TotalMilliseconds >= 42370 && MediaPlayer.PlayPosition.TotalMilliseconds <= 42390) ||
                    MediaPlayer.PlayPosition.TotalMilliseconds > 43000 && gcm.rnd.Next(0, 200) == 0)
                    chanceForNormalBG = false;

            // For every name other than Tomato, chanceForNormalBG stays true, so only that
            // character reaches this branch and the others fall to the name checks below.
            if (!chanceForNormalBG)
            {
                string[] bgs = { "Battle/battlebg1", "Battle/battlebg2", "Battle/battlebg3", "Battle/battlebg4", "Battle/battlebg5",
                                   "Battle/battlebg6", "Battle/battlebg7", "Battle/battlebg8", "Battle/battlebg9", "Battle/battlebg10", 
                                   "Battle/battlebg11", "Battle/battlebg12", "Battle/battlebg13", "Battle/battlebg14", "Battle/battlebg15", 
                                   "Battle/battlebg16", "Battle/battlebg17", "Battle/battlebg18", "Battle/battlebg19", "Battle/battlebg20", 
                                   "Battle/battlebg21", "Battle/battlebg21b", "Battle/battlebg22", "Battle/battlebg23", "Battle/battlebg24", 
                                   "Battle/battlebg25", "Battle/battlebg26", "Battle/battlebg27", "Battle/battlebg28", "Battle/battlebg29", 
                                   "Battle/battlebg30", "Battle/battlebg31", "Battle/battlebg32", "Battle/battlebg33", "Battle/battlebg34",
                                   "Battle/battlebg35", "Battle/battlebg36", "Battle/battlebg37", "Battle/battlebg38", "Battle/battlebg39", 
                                   "Battle/battlebg40", "Battle/battlebg41", "Battle/battlebg42", "Battle/battlebg43", "Battle/eyebg", "Battle/skullbg",
                                   "System/Title/drewtitlescreensolid", "System/Title/intro", "System/Title/titlebg"};
                // Chooses one of five motion styles for a random image from the list. For the
                // rotating style, the speed is rnd.Next(1, 10) / 30, from 1/30 to 9/30.
                int type = rnd.Next(0, 5);
                string bgName = bgs[rnd.Next(0, bgs.Count())];
                if (type == 0)
                    battleBG = new Battle_Background_ScrollLeft(gcm, bgName);
                else if (type == 1)
                    battleBG = new Battle_Background_ScrollRight(gcm, bgName);
                else if (type == 2)
                    battleBG = new Battle_Background_ScrollUp(gcm, bgName);
                else if (type == 3)
                    battleBG = new Battle_Background_ScrollDown(gcm, bgName);
                else if (type == 4)
                    battleBG = new Battle_Background_Rotate(gcm, bgName, (((float)rnd.Next(1, 10) / 30)));
                // Next excludes its upper bound, so the speed is 1 to 4.
                battleBG.scrollSpeed = rnd.Next(1, 5);
            }
            else if (name == "Laura" && gcm.eventHandler.IsSet("laura_lamp_on"))
            {
                // Dims the background each step while the flag is set.
                battleBG.displayColor = new Color(200, 200, 200);
            }
            else if (name == "Reid" && gcm.eventHandler.IsSet("baby_pictures"))
            {
                if (battleBG.showBabies == false)
                {
                    battleBG.showBabies = true;
                }
            }
            else if (name == "Jon" && gcm.eventHandler.IsSet("jon_glitched"))
            {
                // About a 7% chance per battle step, and within that a 27% chance of the glitch
                // image; otherwise Jon's normal image is restored.
                if (rnd.Next(0, 100) < 7) //Chance for jon to be glitched
                {
                    if (rnd.Next(0, 100) < 27) //Chance for jon to be glitched with glitchgfx
                    {
                        Texture2D jonGlitch = gcm.GetTexture("Battle/glitchgfx");
                        SpriteBatch spriteBatch = new SpriteBatch(gcm.graphics.GraphicsDevice);
                        RenderTarget2D image = new RenderTarget2D(gcm.graphics.GraphicsDevice, 64, 64);
                        gcm.graphics.GraphicsDevice.SetRenderTarget(image);
                        gcm.graphics.GraphicsDevice.Clear(Color.Black);
                        spriteBatch.Begin();
                        // Copies a random 64x64 area of the glitch sheet into a new render target,
                        // so the sheet must be at least 64 pixels in each dimension.
                        spriteBatch.Draw(jonGlitch, Vector2.Zero, new Rectangle(rnd.Next(0, jonGlitch.Width - 64), rnd.Next(0, jonGlitch.Height - 64), 64, 64), Color.White);
                        battleImageName = "Battle/glitchgfx";
                        spriteBatch.End();
                        spriteBatch.Dispose();
                        // Only render targets built here are disposed; textures obtained through
                        // GetTexture are left alone when replaced.
                        if (battleImage is RenderTarget2D)
                            battleImage.Dispose();
                        battleImage = image;
                        string[] jonGlitchSounds = { "Battle/glitch1", "Battle/glitch2", "Battle/glitch3", "Battle/glitch4" };
                        gcm.GetSoundEffect(jonGlitchSounds[rnd.Next(0, jonGlitchSounds.Count())]).Play();
                    }
                    else
                    {
                        // Reloads and re-rolls rotation only when the glitch image is showing. The
                        // 20% roll gives rnd.Next(0, 100) * 0.025, from 0 to 2.475 radians.
                        if (battleImageName != "Battle/jonbattle")
                        {
                            battleImageName = "Battle/jonbattle";
                            if (battleImage is RenderTarget2D)
                                battleImage.Dispose();
                            battleImage = gcm.GetTexture(battleImageName);
                            if (rnd.Next(0, 10) < 2) 
                                battleRotation = rnd.Next(0, 100) * 0.025f;
                            else
                                battleRotation = 0f;
                        }
                    }
                }
                // About a 1-in-100 chance per step to switch to a scrolling static-style
                // background.
                if (rnd.Next(0, 100) == 0)
                {
                    string[] bgs = { "Battle/static", "Battle/static", "Battle/battlebg32" };
                    int type = rnd.Next(0, 5);
                    if (type == 0)
                        battleBG = new Battle_Background_ScrollLeft(gcm, bgs[rnd.Next(0, bgs.Count())]);
                    else if (type == 1)
                        battleBG = new Battle_Background_ScrollRight(gcm, bgs[rnd.Next(0, bgs.Count())]);
                    if (type == 2)
                        battleBG = new Battle_Background_ScrollUp(gcm, bgs[rnd.Next(0, bgs.Count())]);
                    if (type == 3)
                        battleBG = new Battle_Background_ScrollDown(gcm, bgs[rnd.Next(0, bgs.Count())]);
                }
            }
            // Finished emotions are gathered first and removed after the loop, because removing
            // from a List while enumerating it with foreach throws.
            List<Emotion> discards = new List<Emotion>();
            foreach (Emotion emo in emotions)
            {
                emo.Step();
                if (emo.IsReadyToDelete())
                {
                    discards.Add(emo);
                }
            }
            if (discards.Count > 0)
            {
                foreach (Emotion discard in discards)
                {
                    emotions.Remove(discard);
                }
            }
            int affection = gcm.GetAffectionLevel(name);
            // Higher absolute affection spawns icons more often. At affection 3 this gives 50 - 30
            // = 20, a 1-in-20 chance per step; at 5 or more the value drops to 0 or below and is
            // clamped to 5.
            int rndConst = 50 - (Math.Abs(10 * affection));
            if (rndConst < 5)
                rndConst = 5;
            if (affection >= 2 && rnd.Next(0, rndConst) == 0)
            {
                // X ranges from battleImagePos.X - Width/1.4 over a span of 1.4 × Width; for a
                // 64-pixel-wide image, that is from about X - 45.7 to X + 44. Y falls within 20
                // pixels below the image's top edge.
                Vector2 emotionCoords = new Vector2(rnd.Next(0, (int)(battleImage.Width * 1.4f)) + (battleImagePos.X - (battleImage.Width / 1.4f)),
                    rnd.Next(0, 20) + (battleImagePos.Y - (battleImage.Height / 2)));
                if (rnd.Next(0, 3) == 0)
                    emotions.Add(new Emotion(gcm, "System/heart8", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 4) * -1)));
                else
                    emotions.Add(new Emotion(gcm, "System/heart16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 4) * -1)));
            }
            // Affection between -1 and 1 spawns no icons in battle.
            if (affection <= -2 && rnd.Next(0, rndConst) == 0)
            {
                Vector2 emotionCoords = new Vector2(rnd.Next(0, (int)(battleImage.Width * 1.4f)) + (battleImagePos.X - (battleImage.Width / 1.4f)),
                    rnd.Next(0, 20) + (battleImagePos.Y - (battleImage.Height / 2)));
                if (rnd.Next(0, 3) == 0)
                    emotions.Add(new Emotion(gcm, "System/negative16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 4) * -1)));
                else
                    emotions.Add(new Emotion(gcm, "System/angry16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 4) * -1)));
            }
        } 

        /// <summary>
        /// Updates the animation frame of the NPC
        /// </summary>
        protected override void UpdateAnimationFrame()
        {
            // The sprite sheet row is chosen by the facing direction's enum value.
            frameRow = (int)facingDirection;
            // Toggles between two frames every animationRate ticks of the current action's timer.
            // With animationRate 24, ticks 0 to 23 show frame 0 and ticks 24 to 47 show frame 1,
            // then the cycle repeats.
            if ((currentAction.GetTimer() % (animationRate * 2)) < animationRate)
            {
                frameNum = 0;
            }
            else
            {
                frameNum = 1;
            }
        }

        /// <summary>
        /// Step
        /// </summary>
        /// <param name="gameTime">XNA gameTime object</param>
        public override void Step(GameTime gameTime)
        {
            base.Step(gameTime);
            // A battleable character clears isPrimed here, so the after-talk check below does not
            // also run in the same step.
            if (isPrimed && gcm.mainTextDisplay == null && canBeBattled)
            {
                isPrimed = false;
                // Must be set before the battle menus are built, because GetBattleMenuOptions and
                // GetTalkMenuOptions read currentOpponent.name.
                gcm.currentOpponent = this;
                Script newScript = new Script(gcm);
                newScript.Load("STARTBATTLE " + name);
                gcm.AddScript(newScript);
            }
            // afterTalkScript defaults to an empty string, not null, so a non-battleable character
            // loads it whenever it was primed.
            if (afterTalkScript != null && isPrimed && gcm.mainTextDisplay == null)
            {
                Script newScript = new Script(gcm);
                newScript.Load(afterTalkScript);
                gcm.AddScript(newScript);
                isPrimed = false;
            }
            //Emotions
            List<Emotion> discards = new List<Emotion>();
            foreach (Emotion emo in emotions)
            {
                emo.Step();
                if (emo.IsReadyToDelete())
                {
                    discards.Add(emo);
                }
            }
            if (discards.Count > 0)
            {
                foreach (Emotion discard in discards)
                {
                    emotions.Remove(discard);
                }
            }
            // Room emotions only appear for named characters while the game is in its main state.
            if (name != "" && name != null && gcm.gameState == GameState.MainGame)
            {
                int affection = gcm.GetAffectionLevel(name);
                //Hearts
                int rndConst = 80 - (Math.Abs(6 * affection));
                // A gentler curve than in battle: affection 4 gives 80 - 24 = 56, a 1-in-56 chance
                // per step, and the result is clamped so it never goes below 5.
                if (rndConst < 5)
                    rndConst = 5;
                if (affection >= 2 && rnd.Next(0, rndConst) == 0)
                {
                    // Spawns within the character's width and the top 3 pixels of its position.
                    // rnd.Next(1, 2) always returns 1, so these icons get a velocity of (0, -1).
                    Vector2 emotionCoords = new Vector2(gcm.rnd.Next((int)coords.X, (int)coords.X + size.Width), gcm.rnd.Next((int)coords.Y, (int)coords.Y + 3));
                    if (rnd.Next(0, 3) == 0)
                        emotions.Add(new Emotion(gcm, "System/heart8", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 2) * -1)));
                    else
                        emotions.Add(new Emotion(gcm, "System/heart16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 2) * -1)));
                }
                //Angry
                if (affection <= -2 && rnd.Next(0, rndConst) == 0)
                {
                    Vector2 emotionCoords = new Vector2(gcm.rnd.Next((int)coords.X, (int)coords.X + size.Width), gcm.rnd.Next((int)coords.Y, (int)coords.Y + 3));
                    if (rnd.Next(0, 3) == 0)
                        emotions.Add(new Emotion(gcm, "System/negative16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 2) * -1)));
                    else
                        emotions.Add(new Emotion(gcm, "System/angry16", emotionCoords, rnd.Next(10, 30), new Vector2(0, rnd.Next(1, 2) * -1)));
                }
            }
            // While Jon's glitched flag is set, about 4% of steps pick a random flip state, which
            // can also reset the sprite to unflipped.
            if (name == "Jon" && gcm.eventHandler.IsSet("jon_glitched") & rnd.Next(0, 100) < 4)
            {
                int randomIndex = rnd.Next(0, 3);
                if (randomIndex == 0)
                    spriteEffects = SpriteEffects.None;
                else if (randomIndex == 1)
                    spriteEffects = SpriteEffects.FlipHorizontally;
                else if (randomIndex == 2)
                    spriteEffects = SpriteEffects.FlipVertically;
            }
        }

        /// <summary>
        /// Gets the battle menu options for the NPC to the Battle class can use
        /// </summary>
        /// <returns>The battle menu options for the NPC</returns>
        public virtual List<Menu_Option> GetBattleMenuOptions()
        {
            // A fresh list of copies is built on each call, so the strings appended below never
            // pile up in battleOptions.
            List<Menu_Option> options = new List<Menu_Option>();
            Menu_Option o;
            int affection;
            foreach (Menu_Option thisOption in battleOptions)
            {
                o = new Menu_Option();
                affection = 0;
                // Creates a zero affection entry for a name not yet in the table, so later lookups
                // find it.
                if (gcm.affectionLevels.ContainsKey(name))
                    affection = gcm.affectionLevels[name];
                else
                    gcm.affectionLevels.Add(name, affection);
                o.scriptText = thisOption.scriptText;
                o.minAffection = thisOption.minAffection;
                o.affectionChange = thisOption.affectionChange;
                o.text = thisOption.text;
                if (o.text == "Give Gift")
                {
                    if (name == "Tomato")
                    {
                        // Gift scripts raise affection by 8 and set the gave_ flag, which hides
                        // Give Gift afterwards through the check below.
                        o.scriptText = o.scriptText + "\nPAUSE 2\nTEXT You gave " + name + " the gift of Time!\nPAUSE 2\n" +
                            receiveScript + "\nPAUSE 2\nCHANGEAFFECTION 8 \nSETFLAG gave_" + wantedItemName + "\nSHOWBATTLEMENU";
                    }
                    else if (name == "Melissa")
                    {
                        o.scriptText = o.scriptText + "\nPAUSE 2\nTEXT You gave " + name + " some ramen you[NEWLINE]happened to have on you!\nPAUSE 2\n" + receiveScript + "\nPAUSE 2\nCHANGEAFFECTION 8 \nSETFLAG gave_" + wantedItemName + "\nSHOWBATTLEMENU";
                    }
                    else
                    {
                        o.scriptText = o.scriptText + "\nPAUSE 2\nTEXT You gave " + name + " the[NEWLINE]" + wantedItemName + "!\nPAUSE 2\n" + receiveScript + "\nPAUSE 2\nCHANGEAFFECTION 8 \nSETFLAG gave_" + wantedItemName + "\nSHOWBATTLEMENU";
                    }
                }
                if (o.text == "Propose")
                {
                    // Depends on gcm.currentOpponent already being set, as Step does before
                    // starting a battle.
                    o.scriptText = o.scriptText + "\nTEXT You proposed to " + gcm.currentOpponent.name + "!\nPAUSE 2\nSHOWENDING";
                }
                if (affection >= o.minAffection)
                {
                    if (o.text == "Give Gift")
                    {
                        // Give Gift appears only after the wanted item was obtained and before it
                        // was given.
                        if (gcm.eventHandler.IsSet("obtained_" + wantedItemName) && !gcm.eventHandler.IsSet("gave_" + wantedItemName))
                        {
                            options.Add(o);
                        }
                    }
                    else if (o.text == "Propose")
                    {
                        // Propose additionally requires the ring flag, on top of the minimum
                        // affection.
                        if (gcm.eventHandler.IsSet("obtained_Wedding Ring"))
                            options.Add(o);
                    }
                    else
                        options.Add(o);
                }
            }
            // Always appended last with a minimum so low that no affection check could hide it.
            options.Add(new Menu_Option("Run", 0, -100000, "TEXT You ran away!\nPAUSE 10\nENDBATTLE"));
            return options;
        }

        /// <summary>
        /// Gets the talk menu options for the NPC to the Battle class can use
        /// </summary>
        /// <returns>The talk menu options for the NPC</returns>
        public virtual List<Menu_Option> GetTalkMenuOptions()
        {
            List<Menu_Option> options = new List<Menu_Option>();
            Menu_Option o;
            int affection;
            foreach (Menu_Option thisOption in talkOptions)
            {
                o = new Menu_Option();
                affection = 0;
                if (gcm.affectionLevels.ContainsKey(name))
                    affection = gcm.affectionLevels[name];
                else
                    gcm.affectionLevels.Add(name, affection);
                o.scriptText = thisOption.scriptText;
                o.minAffection = thisOption.minAffection;
                o.affectionChange = thisOption.affectionChange;
                o.text = thisOption.text;
                // Each shown line is wrapped with an intro text, its own affection change, a
                // pause, and a return to the battle menu.
                o.scriptText = string.Format("TEXT You tried talking to {0}!\n", gcm.currentOpponent.name) + o.scriptText;
                o.scriptText += string.Format("\nCHANGEAFFECTION {0}", o.affectionChange); 
                o.scriptText += "\nPAUSE 2\nSHOWBATTLEMENU";
                if (affection >= o.minAffection)
                {
                    // Lines are tracked per character as name_text; once recorded in saidLines, a
                    // line is no longer offered.
                    if (!(gcm.saidLines.Contains(name + "_" + o.text)))
                        options.Add(o);
                }
                // Stops after three eligible lines. Because talkOptions may have been shuffled,
                // which three appear can vary, and with Never Mind the menu has at most four
                // entries.
                if (options.Count() >= 3) //When NPC has enough talk options
                    break;
            }
            options.Add(new Menu_Option("Never Mind", 0, -100000, "PAUSE 2\nSHOWBATTLEMENU"));
            return options;
        }

        /// <summary>
        /// Gets the NPC's opinion on the player
        /// </summary>
        /// <returns>NPC's affection level</returns>
        public virtual string GetEmotionalStatus()
        {
            int affection = gcm.GetAffectionLevel(name);
            // The glitched flag takes precedence over affection for Jon.
            if (name == "Jon" && gcm.eventHandler.IsSet("jon_glitched"))
                return "glitched";
            // Negative affection maps to mad, zero to wild, and any positive value to happy.
            if (affection < 0)
                return "mad";
            else if (affection == 0)
                return "wild";
            else
                return "happy";
        }
    }
}
