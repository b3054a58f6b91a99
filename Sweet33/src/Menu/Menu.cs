using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    /// <summary>
    /// A list menu. result stays -1 until Action picks an option, then holds that option's index.
    /// </summary>
    class Menu
    {
        private GameContentManager gcm;

        private Texture2D image;
        private Texture2D arrow;

        public List<string> options;
        public int type;

        public Vector2 coords = Vector2.Zero;
        int timer = 0;
        int selected = 0;
        public int result = -1;
        public bool isPaused = false;
        public bool heldFromStart = false;

        public Menu(GameContentManager newGcm, int newType)
        {
            gcm = newGcm;
            type = newType;
            // Only types 0 to 2 get a box texture; any other type leaves image unset.
            if (type == 0)
                image = gcm.GetTexture("System/Text/text_box_battle_menu");
            else if (type == 1)
                image = gcm.GetTexture("System/Text/text_box_main");
            else if (type == 2)
                image = gcm.GetTexture("System/Text/text_box_option_menu");

            arrow = gcm.GetTexture("System/Text/menu_arrow");

            options = new List<string>();
        }

        /// <summary>
        /// This overload relies on the MenuState values matching those type numbers.
        /// </summary>
        public Menu(GameContentManager newGcm, MenuState newState) : this(newGcm, (int)newState)
        {
        }

        public void Step(GameTime gameTime)
        {
            // While the options menu is open, only a type 2 menu reads input.
            if (gcm.optionsMenu == null || type == 2)
                Get_Input();

            timer++;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, coords, Color.White);
            int i = 0;
            Color color;
            foreach (string o in options)
            {
                color = Color.White;
                // "Propose" flashes red for 15 of every 30 steps.
                if (o == "Propose" && timer % 30 < 15)
                    color = Color.Red;

                spriteBatch.DrawString(gcm.font, o, new Vector2(coords.X + 16, coords.Y + 8 + (8 * i++)), color);
                // The arrow blinks 8 of every 16 steps but stays solid while paused. Rows are 8
                // pixels apart, matching the text rows.
                if (isPaused || timer % 16 < 8)
                    spriteBatch.Draw(arrow, new Vector2(coords.X + 8, coords.Y + 8 + 8 * selected), Color.White);
            }
        }

        protected void Get_Input()
        {
            if (isPaused)
                return;
            // Input is ignored for the first five steps after the menu is made.
            if (timer < 5)
                return;

            if (gcm.input.IsPressed(GameButton.Up, ButtonPressType.Single))
            {
                selected--;
                // Selection clamps at the ends, and the sound plays only when the selection
                // actually moved.
                if (selected < 0)
                    selected = 0;
                else
                    gcm.GetSoundEffect("System/Text/menu_option_sound").Play();
            }
            else if (gcm.input.IsPressed(GameButton.Down, ButtonPressType.Single))
            {
                selected++;
                if (selected >= options.Count)
                    selected = options.Count - 1;
                else
                    gcm.GetSoundEffect("System/Text/menu_option_sound").Play();
            }
            
            if (gcm.input.IsPressed(GameButton.Action, ButtonPressType.Single))
            {
                // While heldFromStart is set, Action can't choose. It clears on the first step
                // Action isn't pressed, so the button has to be let go first.
                if(!heldFromStart)
                    result = selected;
            }
            else if (!gcm.input.IsPressed(GameButton.Action, ButtonPressType.Single) && heldFromStart)
            {
                heldFromStart = false;
            }
        }
    }
}
