/*
 * Plays a two-stage ending and reports when it has finished. In the ending stage it starts the
 * ending song, fades the background image in and holds it. It then dims the image while the script
 * lines scroll up from below the screen, and fades image and music out once the last line passes
 * the top. In the credits stage it starts a second song and builds a column of CreditsLine
 * entries, whose cast rows show an item icon only when a matching "gave_" event is set in
 * gcm.eventHandler. It steps and draws those entries, fades the music as the last entry leaves,
 * and sets a "married_" event keyed by npcName. Step and Draw both dispatch on status, and one
 * frame counter, timer, is reset to zero between stages so each stage runs its setup on its own
 * first frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Sweet33;

namespace Lorvevik {
    /// <summary>
    /// The caller is expected to call Step once per frame and Draw after it; once status reaches 2,
    /// both calls do nothing.
    /// </summary>
    class Ending {
        //Requirements
        public GameContentManager gcm;
        /// <summary>
        /// The constructor splits this on newlines, and each resulting entry becomes one 16-pixel
        /// row of the scrolling script.
        /// </summary>
        public string text; //Script
        public string bgName;
        public string bgMusic;
        Texture2D image;
        /// <summary>
        /// A script ending in a newline yields an empty final entry, which still counts toward the
        /// 16-pixel-per-line height used by TextIsDoneShowing.
        /// </summary>
        string[] lines;
        /// <summary>
        /// Y position of the first script line; it starts at the mini screen's height so the text
        /// begins just below view, and it only ever decreases.
        /// </summary>
        int textPos;
        public string npcName = "asdf"; //For childhood friend

        //Counters
        int timer = 0;
        /// <summary>
        /// Frames to hold the faded-in image before the text starts scrolling; the constructor
        /// always overwrites this default.
        /// </summary>
        int startDelay = 120;

        //Settings
        Color displayColor = new Color(255,255,255, 0);
        /// <summary>
        /// Frames per one-pixel text move; Step_Ending uses it as a modulus, so it must be nonzero.
        /// With 4 the text rises 15 pixels every 60 frames.
        /// </summary>
        int textSpeed = 4;
        /// <summary>
        /// Counts frames since the script fully left the screen, and drives the fade to black and
        /// the music fade.
        /// </summary>
        int fadeOutTimer = 0;

        //State
        public Color bgColor = Color.White;
        /// <summary>
        /// Only Step_Ending moves this from 0 to 1, and only Step_Credits moves it from 1 to 2.
        /// </summary>
        public int status = 0; //0 = Show image + script. 1 = Credits. 2 = Done.

        //Special Effects
        public List<CreditsLine> credits;

        //Init
        public Ending(GameContentManager newGcm, string newNPCName, string newBgName, string newBgMusic, string newText, int newStartDelay, int newTextSpeed) {
            gcm = newGcm;
            text = newText;
            bgName = newBgName;
            bgMusic = newBgMusic;
            // The background texture is loaded once here; Draw_Ending draws it at the origin
            // tinted by displayColor.
            image = gcm.GetTexture(bgName);
            startDelay = newStartDelay;
            // Splitting on '\n' alone leaves any '\r' from Windows line endings at the end of each
            // entry.
            lines = text.Split('\n');
            textPos = gcm.miniScreenSize.Height;
            npcName = newNPCName;
            textSpeed = newTextSpeed;
        }

        //Step
        public void Step(GameTime gameTime) {
            // Status 2, or any other value, makes this a no-op.
            if (status == 0) Step_Ending();
            else if (status == 1) Step_Credits();
        }

        //Step_Ending
        public void Step_Ending() {
            // Runs on the first ending frame only, because timer is incremented below and is not
            // reset until this stage ends.
            if (timer == 0) {
                MediaPlayer.Stop();
                MediaPlayer.Play(gcm.GetSong(bgMusic));
            }

            int alpha;
            // Fade-in: for frames 101 to 179, alpha = (timer - 100) * 4. For example, timer 150
            // gives 200, and at timer 164 the value 256 is clamped to 255. Between 180 and 180 +
            // startDelay neither branch runs, so the last full-alpha color is held.
            if (timer > 100 && timer < 180) {
                alpha = ((timer - 100) * 4);
                if (alpha > 255) alpha = 255;
                displayColor = new Color(255, 255, 255, alpha);
            }
            else if (timer >= 180 + startDelay) {
                // After the hold, gcm.EaseInCubic is given the frames since the hold together with
                // 255, -128 and 48. The result is floored at 127, so the image is tinted toward
                // half gray rather than made transparent.
                alpha = (int)gcm.EaseInCubic(timer - (180 + startDelay), 255, -128, 48);
                if (alpha < 127) alpha = 127;
                displayColor = new Color(alpha, alpha, alpha, 255);
                // Text moves only in this branch, so scrolling starts after the hold. With
                // textSpeed 4 it moves on every fourth frame.
                if (timer % textSpeed == 0) textPos--;
            }

            // The increment comes after the timer == 0 check, so the song starts exactly once per
            // stage.
            timer++;

            // This block runs after the branches above in the same frame, so its color overrides
            // the dimmed tint. The else-if branch keeps lowering textPos, which keeps this
            // condition true on every later frame.
            if (TextIsDoneShowing()) { //Silly Anim
                fadeOutTimer++;
                // The fade continues from the 127 floor: after 127 frames alpha is 0, the color is
                // transparent black, and the volume has been eased down over the same 127 frames.
                alpha = 127 - fadeOutTimer;
                if (alpha < 0) alpha = 0;
                displayColor = new Color(alpha, alpha, alpha, alpha);
                bgColor = Color.Black;
                MediaPlayer.Volume = gcm.EaseInCubic(fadeOutTimer, 1, -1, 127);
                if (alpha == 0) {
                    // Resetting timer here is what makes Step_Credits treat its next call as its
                    // first frame.
                    timer = 0;
                    status = 1;
                }
            }
        }

        //Step_Credits
        public void Step_Credits() { //Step method for credits stage
            bgColor = Color.Black;

            // First-frame setup. The volume is restored to 1 because the ending fade left it near
            // zero. Then the credits song starts, and the list is built before the loop below
            // reads it.
            if (timer == 0) {
                MediaPlayer.Stop();
                MediaPlayer.Volume = 1.0f;
                MediaPlayer.Play(gcm.GetSong("credits"));
                LoadCreditsData();
            }

            // Each CreditsLine updates itself; the end checks below look only at the last entry's
            // textPos.
            foreach (CreditsLine cr in credits) {
                cr.Step();
            }

            // The fade starts once the last entry's Y drops below -8, and the counter is its
            // distance above zero. For example, Y = -20 gives 20, which is passed with 1.0, -1 and
            // 42 to gcm.EaseInCubic.
            int fadeOut = GetCreditsFadeOutCounter();
            if (fadeOut > 0) MediaPlayer.Volume = gcm.EaseInCubic(fadeOut, 1.0f, -1, 42);

            // The key joins "married_" with npcName, and it is set again on every frame of the
            // fade.
            if (fadeOut > 0) {
                gcm.eventHandler.Set("married_" + npcName);
            }

            // The credits finish once the last entry's Y is below -50; from then on Step does
            // nothing.
            if (CreditsAreDone()) {
                status = 2;
                gcm.eventHandler.Set("married_" + npcName);
            }

            timer++;
        }

        /// <summary>
        /// True once textPos plus the script height (16 pixels per line) is negative, meaning the
        /// bottom of the last line is above the top edge. For example, 10 lines need textPos below
        /// -160; on a 144-pixel-high screen that is 305 one-pixel steps, or 1220 frames at
        /// textSpeed 4.
        /// </summary>
        public bool TextIsDoneShowing() {
            if ((textPos + (lines.Count() * 16)) < 0) return true; //Start with image, move text in, then move bg up
            return false;
        }

        //Draw
        public void Draw(SpriteBatch spriteBatch) {
            // At status 2 nothing is drawn.
            if (status == 0) Draw_Ending(spriteBatch);
            else if (status == 1) Draw_Credits(spriteBatch);
        }
        public void Draw_Ending(SpriteBatch spriteBatch) {
            // displayColor carries the fade-in alpha, the dimmed gray tint, or the final fade
            // toward transparent black, depending on how far Step_Ending has progressed.
            spriteBatch.Draw(image, Vector2.Zero, displayColor);

            //Draw Script Text
            int offset = 0;
            // Lines are drawn at x 16, spaced 16 pixels apart starting at textPos. This matches
            // the height TextIsDoneShowing assumes, so changing the spacing here needs the same
            // change there.
            foreach (string c in lines) {
                spriteBatch.DrawString(gcm.font, c, new Vector2(16, textPos + offset), Color.White);
                offset += 16;
            }
        }
        public void Draw_Credits(SpriteBatch spriteBatch) {
            // credits stays null until Step_Credits has run its first frame, so a draw before that
            // shows nothing.
            if (credits == null) return;
            foreach (CreditsLine cr in credits) {
                cr.Draw(spriteBatch);
            }
        }

        public void LoadCreditsData() {
            // curPos is a tile row passed to gcm.TileCoords along with a column. Every entry's
            // position comes from it, and the gaps between groups come from how far it is
            // advanced.
            int curPos = 13;
            credits = new List<CreditsLine>();
            credits.Add(new CreditsLine(gcm, "- Cast -", gcm.TileCoords(8, curPos), null, Vector2.Zero, null));
            curPos += 3;

            if (true) {
                // The cast row pattern puts the name at column 9 and the portrait at column 7,
                // using the top-left 16 by 16 area of the sheet and lifted 4 pixels. The next line
                // adds the gift icon at column 6 on the same row only when the matching "gave_"
                // event is set, and each cast row then advances curPos by 2.
                credits.Add(new CreditsLine(gcm, "QuillMerchant", gcm.TileCoords(9, curPos), "NPCs/hazel", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Sonic Screwdriver")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/sonicscrewdriver", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "GLOBEFIN", gcm.TileCoords(9, curPos), "NPCs/owen", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Pop Tart")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/poptart", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if(true) {
                credits.Add(new CreditsLine(gcm, "Neilster", gcm.TileCoords(9, curPos), "NPCs/neil", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Candy")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/candy", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if(true) {
                credits.Add(new CreditsLine(gcm, "Nora", gcm.TileCoords(9, curPos), "NPCs/nora", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Glitter Pen")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/glitterpen", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Gavin", gcm.TileCoords(9, curPos), "NPCs/gavin", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Cheap Hair Gel")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/gel", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Rockstar", gcm.TileCoords(9, curPos), "NPCs/rockstar", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Catnip")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/catnip", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Rendo", gcm.TileCoords(9, curPos), "NPCs/carl", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                // Icons with a 32-pixel-wide source area sit at column 5, one column further left
                // than the 16-pixel icons.
                if (gcm.eventHandler.IsSet("gave_Synthesizer")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/keyboard", gcm.TileCoords(5, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 32, 16)));
                curPos += 2;
            }

            if (true) {
                // This is a paired row: the two names sit at columns 6 and 12, their portraits at
                // 9 and 11 between them, and the optional icon at column 10 between the portraits.
                credits.Add(new CreditsLine(gcm, "Twin A", gcm.TileCoords(6, curPos), "NPCs/twin1", gcm.TileCoords(9, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Hot Stuff Magazine")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/hotstuff", gcm.TileCoords(10, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                credits.Add(new CreditsLine(gcm, "Twin B", gcm.TileCoords(12, curPos), "NPCs/twin2", gcm.TileCoords(11, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "DarkZed", gcm.TileCoords(9, curPos), "NPCs/dennis", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Hammer")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/hammer", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Vargo", gcm.TileCoords(9, curPos), "NPCs/felix", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Plain Pizza")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/pizza", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Lance Iris", gcm.TileCoords(9, curPos), "NPCs/mira", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Excalibur")) credits.Add( new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/excalibur", gcm.TileCoords(5, curPos) + new Vector2(0, -4), new Rectangle(0,0,32,16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Victor", gcm.TileCoords(9, curPos), "NPCs/victor", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Anime")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/anime", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Zub", gcm.TileCoords(9, curPos), "NPCs/martin", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Cleaning Supplies")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/cleaningsupplies", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "The Drifter", gcm.TileCoords(9, curPos), "NPCs/oscar", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_To-Do List")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/todolist", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                // The larger advance leaves room for the taller portrait in the next row, which is
                // anchored at curPos - 2.
                curPos += 4;
            }

            if (true) {
                // This portrait uses a 64 by 32 source area anchored two rows above the name row,
                // and its optional icon is anchored one row above.
                credits.Add(new CreditsLine(gcm, "Blip", gcm.TileCoords(9, curPos), "NPCs/blipputer", gcm.TileCoords(8, curPos - 2), new Rectangle(0, 0, 64, 32)));
                if (gcm.eventHandler.IsSet("gave_Computer RAM")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/ram", gcm.TileCoords(7, curPos - 1) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 2;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Ruby", gcm.TileCoords(9, curPos), "NPCs/ruby", gcm.TileCoords(7, curPos) + new Vector2(8, -4), new Rectangle(0, 0, 32, 16)));
                if (gcm.eventHandler.IsSet("gave_Yummy Socks")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/socks", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 5;
            }

            if (true) {
                // The name sits at column 8, and the 36 by 32 portrait is anchored two rows up and
                // 5 pixels left of column 9.
                credits.Add(new CreditsLine(gcm, "Paula", gcm.TileCoords(8, curPos), "NPCs/paula", gcm.TileCoords(9, curPos - 2) - new Vector2(5, 0), new Rectangle(0, 0, 36, 32)));
                if (gcm.eventHandler.IsSet("gave_Ramen")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/ramen", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 5;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Simon", gcm.TileCoords(9, curPos), "NPCs/simon", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Magic Paintbrush")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/paintbrush", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 5;
            }

            if (true) {
                credits.Add(new CreditsLine(gcm, "Turnip", gcm.TileCoords(9, curPos), "NPCs/turnip", gcm.TileCoords(7, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                if (gcm.eventHandler.IsSet("gave_Time")) credits.Add(new CreditsLine(gcm, "", gcm.TileCoords(9, curPos), "Objects/time", gcm.TileCoords(6, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16)));
                curPos += 5;
            }

            if (true) {
                // The section heading is drawn in red at the current row. Each following entry
                // uses curPos += 1 inside the call, so the row advances before TileCoords reads
                // it, which puts the entries on consecutive rows beneath the heading.
                CreditsLine line = new CreditsLine(gcm, "Game Staff", gcm.TileCoords(8, curPos), null, Vector2.Zero, null);
                line.color = Color.Red;
                credits.Add(line);
                line = new CreditsLine(gcm, "Gavin Hollis", gcm.TileCoords(7, curPos+=1), null, Vector2.Zero, null );
                credits.Add(line);
                line = new CreditsLine(gcm, "Cyrus Brandt", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Simon Ambler", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Paula Greer", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Nora Pratt", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Hazel Brandt", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Oscar Lindqvist", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Felix Carney", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Mira Falk", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Martin Quell", gcm.TileCoords(7, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                curPos += 5;
            }

            { //Music Credits
                CreditsLine line = new CreditsLine(gcm, "Music By", gcm.TileCoords(8, curPos), null, Vector2.Zero, null);
                line.color = Color.Red;
                credits.Add(line);
                // This is a two-column list. The left column at x 1 starts one row below the
                // heading, and columnStart keeps the heading row so the right column can restart
                // from it.
                int columnStart = curPos;
                int x = 1;

                line = new CreditsLine(gcm, "Kevin MacLeod", gcm.TileCoords(x, curPos+=1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, " (incompetech.com)", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Carl Dufresne", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Hirokazu Tanaka", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Keiichi Suzuki", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Warren Tilly", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Tramhopper", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Fernhead42", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "chipforge", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Dale Voss", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Naoki Kodaka", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Nobuo Uematsu", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Finch2041", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Toby \"Radiation\" Fox", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);


                // Rewinding to the heading row puts the right column's first entry level with the
                // left's. The left column has 14 entries and the right 13, so the following curPos
                // += 5 is counted from the shorter right column's last row.
                curPos = columnStart;
                x = 11;

                line = new CreditsLine(gcm, "LoudRex71", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "The Robotz", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Mona Tarrant", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Masami Ueda", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Shogo Sakai", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "I am the Will", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "bitsplz", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "keyvole", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "anyfog", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "Taco Bravo", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "chipwaveFM", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "pixelcousins", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                line = new CreditsLine(gcm, "sellthrough", gcm.TileCoords(x, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
                curPos += 5;
            }

            { //Special Thanks
                CreditsLine line = new CreditsLine(gcm, "Special Thanks To", gcm.TileCoords(6, curPos), null, Vector2.Zero, null);
                line.color = Color.Red;
                credits.Add(line);
                line = new CreditsLine(gcm, "patterncooler.com", gcm.TileCoords(6, curPos+=1), null, Vector2.Zero, null);
                credits.Add(line);
                // This entry's portrait comes from the player sheet at column 9, beside its text
                // at column 10.
                line = new CreditsLine(gcm, "You!", gcm.TileCoords(10, curPos+=1), "NPCS/player_sheet", gcm.TileCoords(9, curPos) + new Vector2(0, -4), new Rectangle(0, 0, 16, 16));
                credits.Add(line);
                curPos += 5;
            }

            { //Presented By
                CreditsLine line = new CreditsLine(gcm, "Presented By", gcm.TileCoords(7, curPos), null, Vector2.Zero, null);
                line.color = Color.Green;
                credits.Add(line);
                // This must remain the last line added, because CreditsAreDone and
                // GetCreditsFadeOutCounter read credits.Last() to decide when the fade starts and
                // when the credits end.
                line = new CreditsLine(gcm, "Jalleto", gcm.TileCoords(8, curPos += 1), null, Vector2.Zero, null);
                credits.Add(line);
            }

        }

        /// <summary>
        /// Returns false for the first ten credits frames. After LoadCreditsData the list always
        /// has entries, so Last() has an element to return; the final return true covers the case
        /// where no list exists.
        /// </summary>
        public bool CreditsAreDone() {
            if (timer < 10) return false;

            if (credits != null) {
                CreditsLine lastLine = credits.Last();
                if (lastLine.textPos.Y < -50) return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 for the first ten frames and while the last entry is still at or above Y -8.
        /// After that it returns the entry's distance above the top, truncated to int, which grows
        /// each frame the entry keeps moving.
        /// </summary>
        public int GetCreditsFadeOutCounter() {
            if (timer < 10) return 0;

            if (credits != null) {
                CreditsLine lastLine = credits.Last();
                if (lastLine.textPos.Y < -8) return (int)lastLine.textPos.Y * -1;
            }
            return 0;
        }
    }
}
