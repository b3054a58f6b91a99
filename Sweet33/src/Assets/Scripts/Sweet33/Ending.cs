/*
 * Runs a game's ending sequence as a small state machine driven by a per-frame Step and a matching
 * Draw. While status is 0, the ending background fades in, then the ending text scrolls up from
 * below the screen. Once the text is gone, the picture and music fade out. status then becomes 1
 * and the timer is reset, which makes the credits phase start its song and build a list of
 * CreditsLine entries. Those entries are stepped and drawn until the last one scrolls off the top,
 * and then status becomes 2. The credits also set a marriage event for the ending's NPC and show
 * gift icons only for the gift events the player has set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Ending
    {
        /// <summary>
        /// Shared services: textures, songs, font, easing, tile coordinates and the event handlers
        /// that both phases read and write.
        /// </summary>
        public GameContentManager gcm;
        /// <summary>
        /// Replaced in the constructor; used to build the "married_" event key and compared against
        /// one NPC name to set a reveal event.
        /// </summary>
        public string npcName = "asdf";
        /// <summary>
        /// Frame counter for the current phase; Step_Ending resets it to 0 when switching to
        /// credits, so Step_Credits sees timer == 0 on its first frame.
        /// </summary>
        int timer = 0;
        /// <summary>
        /// Frames to wait after the fade-in window (which ends at frame 180) before the text starts
        /// scrolling and the background dims.
        /// </summary>
        int startDelay = 120;
        public string text;
        public string bgName;
        public string bgMusic;
        Texture2D image;
        /// <summary>
        /// Starts fully transparent so the background is invisible until the fade-in begins at
        /// frame 101.
        /// </summary>
        Color displayColor = new Color(255, 255, 255, 0);
        string[] lines;
        /// <summary>
        /// Y position of the top of the scrolling text in pixels; it starts at the screen height
        /// and only decreases.
        /// </summary>
        int textPos;
        /// <summary>
        /// Frames per one-pixel scroll step; must be positive because Step_Ending takes timer
        /// modulo this value.
        /// </summary>
        int textSpeed = 4;
        /// <summary>
        /// Counts frames once the text has left the screen; it drives the 127-frame fade to black.
        /// </summary>
        int fadeOutTimer = 0;
        public Color bgColor = Color.White;
        /// <summary>
        /// Phase: 0 = ending, 1 = credits, 2 = finished (Step and Draw do nothing).
        /// </summary>
        public int status = 0;
        public List<CreditsLine> credits;
        /// <summary>
        /// 0 draws the split text lines with the font; 1 scrolls the overlayText texture instead.
        /// </summary>
        public int endingTextType;
        Texture2D overlayText;

        /// <summary>
        /// Loads the background texture right away and places the text just below the visible area;
        /// newText must not be null because it is split on '\n' into lines drawn 16 pixels apart.
        /// </summary>
        public Ending(GameContentManager newGcm, string newNPCName, string newBgName, string newBgMusic, string newText, int newStartDelay, int newTextSpeed)
        {
            gcm = newGcm;
            text = newText;
            bgName = newBgName;
            bgMusic = newBgMusic;
            image = gcm.GetTexture(bgName);
            startDelay = newStartDelay;
            lines = text.Split('\n');
            textPos = gcm.miniScreenSize.Height;
            npcName = newNPCName;
            textSpeed = newTextSpeed;
            endingTextType = 0;
        }

        /// <summary>
        /// Routes the frame to the active phase; once status is 2 no further work happens.
        /// </summary>
        public void Step(GameTime gameTime)
        {
            if (status == 0)
                Step_Ending();
            else if (status == 1)
                Step_Credits();
        }

        /// <summary>
        /// Each ending frame: set up the music on frame 0, compute the background tint from the
        /// timer, scroll the text, then take over the tint and volume once the text is off screen.
        /// </summary>
        public void Step_Ending()
        {
            // Runs once at the start; MediaPlayer is stopped before the ending song plays.
            if (timer == 0)
            {
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong(bgMusic));

                // Sets the reveal event that LoadCreditsData later checks to pick the alternate
                // label for this character.
                if (npcName == "Boxhead")
                    gcm.eventHandler.Set("boxhead_name_is_revealed");
            }

            int alpha;
            // Fade-in window: at timer 101 alpha is 4, at 163 it is 252, and from 164 on the clamp
            // holds 255 (164 gives 256). Between 180 and 180 + startDelay neither branch runs, so
            // the last value stays.
            if (timer > 100 && timer < 180)
            {
                alpha = (timer - 100) * 4;
                if (alpha > 255)
                    alpha = 255;

                displayColor = new Color(255, 255, 255, alpha);
            }
            else if (timer >= 180 + startDelay)
            {
                // After the delay, brightness is eased from the frames elapsed since the delay
                // ended, and it is never allowed below 127. The dimming is done through the RGB
                // channels with alpha held at 255.
                alpha = (int)gcm.EaseInCubic(timer - (180 + startDelay), 255, -128, 48);
                if (alpha < 127)
                    alpha = 127;

                displayColor = new Color(alpha, alpha, alpha, 255);

                // One pixel of scroll every textSpeed frames; with textSpeed 4 the text moves 15
                // pixels per 60 frames.
                if (timer % textSpeed == 0)
                    textPos--;
            }

            timer++;

            // Checked after the scroll branch so its tint overrides the one set above on the same
            // frame.
            if (TextIsDoneShowing())
            {
                fadeOutTimer++;
                // Alpha drops by one per frame from 127, so the fade takes 127 frames. All four
                // channels shrink together.
                alpha = 127 - fadeOutTimer;
                if (alpha < 0)
                    alpha = 0;

                displayColor = new Color(alpha, alpha, alpha, alpha);
                bgColor = Color.Black;
                // Music volume is eased over the same 127 frames as the picture fade.
                MediaPlayer.Volume = gcm.EaseInCubic(fadeOutTimer, 1, -1, 127);

                // When fully faded, timer goes back to 0 and the phase changes, which triggers the
                // credits setup on the next Step.
                if (alpha == 0)
                {
                    timer = 0;
                    status = 1;
                }
            }
        }

        /// <summary>
        /// Each credits frame: on the first frame, restart the music at full volume and build the
        /// list; then step every line, fade the music based on how far the last line has gone, and
        /// finish when it is far enough off screen.
        /// </summary>
        public void Step_Credits()
        {
            bgColor = Color.Black;
            if (timer == 0)
            {
                MediaPlayer.Stop();
                // Volume is reset here because the ending fade left it near 0.
                MediaPlayer.Volume = 1;

                MediaPlayer.Play(gcm.GetSong("credits"));
                // Loaded on the first credits frame, so credits stays null until then;
                // Draw_Credits and the two helpers below guard for that.
                LoadCreditsData();
            }

            foreach (CreditsLine cl in credits)
            {
                cl.Step();
            }

            // Returns 0 until the last credit line is above Y = -8, then its distance above the
            // top, e.g. Y = -20 gives 20.
            int fadeOutCounter = GetCreditsFadeOutCounter();

            if (fadeOutCounter > 0)
                MediaPlayer.Volume = gcm.EaseInCubic(fadeOutCounter, 1, -1, 42);

            // Set on every frame of the fade, and again when the credits finish, so the event is
            // set even if the fade window is short.
            if (fadeOutCounter > 0)
            {
                gcm.eventHandler.Set("married_" + npcName);
            }

            // Once done, status 2 stops further Step and Draw work in this object.
            if (CreditsAreDone())
            {
                status = 2;

                gcm.eventHandler.Set("married_" + npcName);
            }

            timer++;
        }

        /// <summary>
        /// Decides when the ending text has fully left the screen. In overlay mode this is when
        /// textPos is above the texture's height, and it stays false while no overlay is loaded. In
        /// line mode it needs lines × 16 pixels, e.g. 10 lines finish when textPos &lt; -160.
        /// </summary>
        public bool TextIsDoneShowing()
        {
            if (endingTextType == 1)
            {
                if (overlayText != null && textPos < -overlayText.Height)
                    return true;
                else
                    return false;
            }
            else
            {
                if (textPos + lines.Count() * 16 < 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Mirrors Step: only statuses 0 and 1 draw anything.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (status == 0)
                Draw_Ending(spriteBatch);
            else if (status == 1)
                Draw_Credits(spriteBatch);
        }

        /// <summary>
        /// Background first, then text on top, both at positions set by Step_Ending.
        /// </summary>
        public void Draw_Ending(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, Vector2.Zero, displayColor);

            // Overlay mode draws overlayText, so LoadOverlayText must have been called before
            // endingTextType is set to 1 and drawing starts.
            if (endingTextType == 1)
            {
                spriteBatch.Draw(overlayText, new Vector2(0, textPos), Color.White);
            }
            else
            {
                // Lines sit 16 pixels apart at x = 16, matching the 16-per-line height used by
                // TextIsDoneShowing.
                int yPos = 0;
                foreach (string line in lines)
                {
                    spriteBatch.DrawString(gcm.font, line, new Vector2(16, textPos + yPos), Color.White);
                    yPos += 16;
                }
            }
        }

        /// <summary>
        /// Loads the texture used when endingTextType is 1; its height also sets when the overlay
        /// counts as off screen.
        /// </summary>
        public void LoadOverlayText(string filename)
        {
            overlayText = gcm.GetTexture(filename);
        }

        public void Draw_Credits(SpriteBatch spriteBatch)
        {
            // Null until the first Step_Credits call builds the list.
            if (credits == null)
                return;

            foreach (CreditsLine cl in credits)
            {
                cl.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Builds every credit line in screen order, using ypos as a running tile-row cursor. Each
        /// cast row puts the name at tile column 9 and the portrait at column 7, raised 4 pixels,
        /// with a source rectangle sized to the sprite. A gift icon is added at column 6 only when
        /// the matching "gave_" (or "met_") event is set. The last line added must be the
        /// bottom-most, since CreditsAreDone and GetCreditsFadeOutCounter read only credits.Last().
        /// </summary>
        public void LoadCreditsData()
        {
            // Rows start at 13 tile rows down, so the list begins below the visible area and,
            // presumably via CreditsLine.Step, scrolls into view.
            int ypos = 13;

            credits = new List<CreditsLine>();
            credits.Add(new CreditsLine(gcm, "- Cast -", gcm.TileCoords(8, ypos), null, Vector2.Zero, null));
            ypos += 3;

            credits.Add(new CreditsLine(gcm, "MapleWren", gcm.TileCoords(9, ypos), "NPCs/odile", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Sonic Screwdriver"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/sonicscrewdriver", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "GLIMFIN", gcm.TileCoords(9, ypos), "NPCs/tobin", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Pop Tart"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/poptart", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Corwinator", gcm.TileCoords(9, ypos), "NPCs/corwin", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Candy"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/candy", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "SabineQT", gcm.TileCoords(9, ypos), "NPCs/sabine", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Glitter Pen"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/glitterpen", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Oswin", gcm.TileCoords(9, ypos), "NPCs/oswin", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Cheap Hair Gel"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/gel", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Rockstar", gcm.TileCoords(9, ypos), "NPCs/rockstar", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Catnip"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/catnip", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Rennie", gcm.TileCoords(9, ypos), "NPCs/piers", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            // Sprites 32 pixels wide start at column 5 instead of 6 so they end next to the name
            // column.
            if (gcm.eventHandler.IsSet("gave_Synthesizer"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/keyboard", gcm.TileCoords(5, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 32, 16)));
            ypos += 2;

            // Two names share this row: the first name sits left of its portrait and the second
            // name sits right of its portrait, with the optional icon between them.
            credits.Add(new CreditsLine(gcm, "Twin A", gcm.TileCoords(6, ypos), "NPCs/twin1", gcm.TileCoords(9, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            if (gcm.eventHandler.IsSet("gave_Hot Stuff Magazine"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/hotstuff", gcm.TileCoords(10, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            credits.Add(new CreditsLine(gcm, "Twin B", gcm.TileCoords(12, ypos), "NPCs/twin2", gcm.TileCoords(11, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "GloomRay", gcm.TileCoords(9, ypos), "NPCs/lucan", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Hammer"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/hammer", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Tavish", gcm.TileCoords(9, ypos), "NPCs/emeric", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Plain Pizza"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/pizza", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Lance Clover", gcm.TileCoords(9, ypos), "NPCs/isolde", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Excalibur"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/excalibur", gcm.TileCoords(5, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 32, 16)));
            ypos += 2;

            // The choice between the two label strings depends on either the achievement flag or
            // the reveal event set during the ending phase.
            if (gcm.achievementEventHandler.IsSet("married_Boxhead") || gcm.eventHandler.IsSet("boxhead_name_is_revealed"))
                credits.Add(new CreditsLine(gcm, "[\\]^", gcm.TileCoords(9, ypos), "NPCs/boxhead", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            else
                credits.Add(new CreditsLine(gcm, "Boxhead", gcm.TileCoords(9, ypos), "NPCs/boxhead", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Box Cutter"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/boxcutter", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Fenwick", gcm.TileCoords(9, ypos), "NPCs/fenwick", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Anime"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/anime", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Zib", gcm.TileCoords(9, ypos), "NPCs/halden", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Cleaning Supplies"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/cleaningsupplies", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "The Wobbler", gcm.TileCoords(9, ypos), "NPCs/merrick", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_To-Do List"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/todolist", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            credits.Add(new CreditsLine(gcm, "Nibbles", gcm.TileCoords(9, ypos), "NPCs/marguerite", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Hobonichi Planner"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/techo", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 4;


            // This 64×32 sprite is placed two rows above the name, and its optional icon one row
            // up, so the taller sprite ends level with the text.
            credits.Add(new CreditsLine(gcm, "Jonk", gcm.TileCoords(9, ypos), "NPCs/jonputer", gcm.TileCoords(8, ypos - 2), new Rectangle(0, 0, 64, 32)));

            if (gcm.eventHandler.IsSet("gave_Computer RAM"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/ram", gcm.TileCoords(7, ypos - 1) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 2;

            // The extra 8 pixels to the right nudge this 32-wide sprite relative to the others at
            // column 7.
            credits.Add(new CreditsLine(gcm, "Ruby", gcm.TileCoords(9, ypos), "NPCs/ruby", gcm.TileCoords(7, ypos) - new Vector2(0, 4) + new Vector2(8, 0), new Rectangle(0, 0, 32, 16)));

            if (gcm.eventHandler.IsSet("gave_Yummy Socks"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/socks", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            // This 36×32 sprite sits two rows up and right of its name, shifted 5 pixels left.
            credits.Add(new CreditsLine(gcm, "Delphine", gcm.TileCoords(8, ypos), "NPCs/delphine", gcm.TileCoords(9, ypos - 2) - new Vector2(5, 0), new Rectangle(0, 0, 36, 32)));

            if (gcm.eventHandler.IsSet("gave_Ramen"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/ramen", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            credits.Add(new CreditsLine(gcm, "TallTaleTeller", gcm.TileCoords(9, ypos), "NPCs/barnaby", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("met_Barnaby"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/earthboundguide", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            credits.Add(new CreditsLine(gcm, "Leopold", gcm.TileCoords(9, ypos), "NPCs/leopold", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Magic Paintbrush"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/paintbrush", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            credits.Add(new CreditsLine(gcm, "Turnip", gcm.TileCoords(9, ypos), "NPCs/turnip", gcm.TileCoords(7, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));

            if (gcm.eventHandler.IsSet("gave_Time"))
                credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, ypos), "Objects/time", gcm.TileCoords(6, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            // Staff section: a red header, then one name per row via the pre-increment of ypos.
            CreditsLine cl;
            cl = new CreditsLine(gcm, "Game Staff", gcm.TileCoords(8, ypos), null, Vector2.Zero, null);
            cl.color = Color.Red;
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Ambrose Kettlewell", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Oswin Tarrow", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Leopold Verity", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Delphine Ashgrove", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Sabine Fairholt", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Odile Halvorsby", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Merrick Stallworth", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Emeric Dunleavy", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Isolde Brannock", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Halden Ostrova", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            ypos += 5;


            // The post-increment puts the header on row Y and leaves ypos at Y+1. The next line
            // uses ++ypos and lands on Y+2, leaving a one-row gap.
            cl = new CreditsLine(gcm, "Music By", gcm.TileCoords(8, ypos++), null, Vector2.Zero, null);
            cl.color = Color.Red;
            credits.Add(cl);

            int columnStart = ypos;
            int indent = 0;
            cl = new CreditsLine(gcm, "Kevin MacLeod (incompetech.com)", gcm.TileCoords(indent + 2, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            // Overwrites the earlier columnStart so both song columns start on the row below the
            // artist line. Example: artist on Y+2, left column on Y+3..Y+8, then ypos is reset to
            // Y+2 and the right column fills Y+3..Y+7.
            columnStart = ypos;
            cl = new CreditsLine(gcm, "\"Pinball Spring\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Itty Bitty 8-Bit\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Video Dungeon Crawl\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"The House of Leaves\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Truth of the Legend\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Pop Goes the Weasel\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            ypos = columnStart;
            // The second column is 11 tile columns to the right of the first.
            indent += 11;
            cl = new CreditsLine(gcm, "\"Cupid's Revenge\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Show Your Moves\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Kick Shock\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Blockman\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "\"Ambler\"", gcm.TileCoords(indent, ++ypos) + new Vector2(4, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            // Added to the right column's last row (Y+7), which is one row above the left column's
            // last row.
            ypos += 4;


            cl = new CreditsLine(gcm, "Additional Audio By", gcm.TileCoords(6, ypos), null, Vector2.Zero, null);
            cl.color = Color.Red;
            credits.Add(cl);
            indent = 5;
            cl = new CreditsLine(gcm, "Alaric Penwright (alaricpenwright.example)", gcm.TileCoords(1, ++ypos) + new Vector2(8, 0), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Rennie Vasquell", gcm.TileCoords(indent, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Rupert \"Static\" Hale", gcm.TileCoords(indent, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Casimir Fenn", gcm.TileCoords(indent, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Brass Otter Studios", gcm.TileCoords(indent, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            ypos += 5;


            cl = new CreditsLine(gcm, "Special Thanks To", gcm.TileCoords(6, ypos), null, Vector2.Zero, null);
            cl.color = Color.Red;
            credits.Add(cl);
            cl = new CreditsLine(gcm, "patterncooler.com", gcm.TileCoords(6, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Marguerite Oakby", gcm.TileCoords(7, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            cl = new CreditsLine(gcm, "Barnaby Quince", gcm.TileCoords(8, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
            // The only non-cast line with a sprite; the icon is one column left of the text.
            credits.Add(new CreditsLine(gcm, "You!", gcm.TileCoords(10, ++ypos), "NPCS/player_sheet", gcm.TileCoords(9, ypos) - new Vector2(0, 4), new Rectangle(0, 0, 16, 16)));
            ypos += 5;


            cl = new CreditsLine(gcm, "Presented By", gcm.TileCoords(7, ypos), null, Vector2.Zero, null);
            cl.color = Color.Green;
            credits.Add(cl);
            // The final line added; the end-of-credits checks track this line.
            cl = new CreditsLine(gcm, "Jalleto", gcm.TileCoords(8, ++ypos), null, Vector2.Zero, null);
            credits.Add(cl);
        }

        /// <summary>
        /// Waits at least 10 frames, then finishes once the last line is more than 50 pixels above
        /// the top. With no list it counts as done.
        /// </summary>
        public bool CreditsAreDone()
        {
            if (timer < 10)
                return false;

            if (credits == null)
                return true;

            CreditsLine endingCredit = credits.Last();
            return (endingCredit.textPos.Y < -50);
        }

        /// <summary>
        /// Returns how many pixels the last line is above the top once it passes -8, else 0. The
        /// 10-frame wait and the null check keep this at 0 before the list exists. The value feeds
        /// the 42-step volume ease in Step_Credits.
        /// </summary>
        public int GetCreditsFadeOutCounter()
        {
            if (timer < 10)
                return 0;

            if (credits == null)
                return 0;

            CreditsLine endingCredit = credits.Last();
            if (endingCredit.textPos.Y < -8)
                return (int)endingCredit.textPos.Y * -1;

            return 0;
        }
    }
}
