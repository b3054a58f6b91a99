/*
 * Defines a one-time key item. Touching it builds a script and runs it at once, then marks the
 * item touched so IsLifeTimeExpired removes it. The script locks the game, stops the music, plays
 * the pickup sound, pauses, shows a message, sets the flag obtained_jewel1, pauses again and
 * resumes. A lifeTime of -1 and blinks=false keep it on screen until touched. It uses the Space
 * Key type and sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Jewel1 : Item
    {
        bool isTouched = false;
        public Item_Jewel1(GameContentManager newGcm)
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
            // Each "\n" ends one command. The "[NEWLINE]" tokens sit inside the single TEXT
            // command.
            behaviorScript = "LOCKGAME" + "\n" +
                        "STOPMUSIC" + "\n" +
                        "SOUND Objects/getitem" + "\n" +
                        "PAUSE 60" + "\n" +
                        "TEXT You got a Shiny Jewel![NEWLINE]" +
                        "That dust monster must've been[NEWLINE]" +
                        "a hoarder!" + "\n" +
                        "SETFLAG obtained_jewel1" + "\n" +
                        "PAUSE 10" + "\n" +
                        "STARTMUSIC" + "\n" +
                        "UNLOCKGAME";
            // Marked before the script runs. Expiry therefore depends only on the touch, not on
            // how the script ends.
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
