/*
 * A plain data holder for one menu choice: display text, a script string, an affection change and
 * a minimum affection value. The parameterless constructor leaves text and scriptText null,
 * affectionChange at 0 and minAffection at -10.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Menu_Option
    {
        // --- DECLARE LOCAL VARIABLES ---
        public string text;
        public string scriptText;
        public int affectionChange = 0;
        public int minAffection = -10;

        // --- CONSTRUCTOR ---
        public Menu_Option()
        {

        }

        public Menu_Option(string newText, int newAffectionChange, int newMinAffection, string newScriptText)
        {
            text = newText;
            affectionChange = newAffectionChange;
            minAffection = newMinAffection;
            scriptText = newScriptText;
        }
    }
}
