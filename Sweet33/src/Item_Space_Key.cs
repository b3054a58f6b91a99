/*
 * Defines a one-time key pickup. Touching it runs a script that locks the game, stops the music,
 * plays a sound, pauses, shows "You got the Space Key!", sets the flag obtained_space_key and
 * resumes. isTouched then makes IsLifeTimeExpired remove the item. A lifeTime of -1 and
 * blinks=false keep it on screen until touched.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Space_Key : Item
    {
        bool isTouched = false;
        public Item_Space_Key(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Space Key";
            graphicSheetName = "Objects/Space_Key/space_key_sheet";
            size = new Rectangle(0, 0, 16, 16);
            sound[1] = newGcm.GetSoundEffect("Objects/getitem");
            lifeTime = -1;
            blinks = false;
            Initialize();
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Nine commands separated by "\n". Unlike the jewel and plunger scripts, the TEXT
            // command is a single line with no "[NEWLINE]" tokens.
            behaviorScript = "LOCKGAME" + "\n" +
                        "STOPMUSIC" + "\n" +
                        "SOUND Objects/getitem" + "\n" +
                        "PAUSE 60" + "\n" +
                        "TEXT You got the Space Key!" + "\n" +
                        "SETFLAG obtained_space_key" + "\n" +
                        "PAUSE 10" + "\n" +
                        "STARTMUSIC" + "\n" +
                        "UNLOCKGAME";
            // Set before running the script, so expiry depends only on the touch.
            isTouched = true;

            Script touchScript = new Script(gcm);
            touchScript.Load(behaviorScript);
            touchScript.Execute();
        }

        public override bool IsLifeTimeExpired()
        {
            return isTouched;
        }
    }
}
