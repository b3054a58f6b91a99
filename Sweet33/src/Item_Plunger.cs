/*
 * Defines a one-time weapon pickup. Touching it runs a script that locks the game, stops the
 * music, plays a sound, pauses, shows a message, sets the flag obtained_plunger and resumes, and
 * then sets the player's main weapon to index 0. IsLifeTimeExpired reports only the touch flag, so
 * lifeTime -1 and blinks=false leave it in place until then. Its type string is "Space Key".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Item_Plunger : Item
    {
        bool isTouched = false;
        public Item_Plunger(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Space Key";
            graphicSheetName = "Objects/Plunger/plunger_sheet";
            size = new Rectangle(0, 0, 16, 16);
            sound[1] = newGcm.GetSoundEffect("Objects/getitem");
            lifeTime = -1;
            blinks = false;
            Initialize();
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Each "\n" ends one command. This TEXT command ends with a "[NEWLINE]" token just
            // before its terminating "\n".
            behaviorScript = "LOCKGAME" + "\n" +
                        "STOPMUSIC" + "\n" +
                        "SOUND Objects/getitem" + "\n" +
                        "PAUSE 60" + "\n" +
                        "TEXT You got the Plunger![NEWLINE]" +
                        "Use it to plunge your enemies into[NEWLINE]" +
                        "darkness![NEWLINE]" + "\n" +
                        "SETFLAG obtained_plunger" + "\n" +
                        "PAUSE 10" + "\n" +
                        "STARTMUSIC" + "\n" +
                        "UNLOCKGAME";
            // Set before running the script, so the item expires even before the weapon is
            // assigned below.
            isTouched = true;

            Script touchScript = new Script(gcm);
            touchScript.Load(behaviorScript);
            touchScript.Execute();

            // Runs after Execute returns, so the weapon change follows the script's commands.
            gcm.player.mainWeaponNum = 0;
        }

        public override bool IsLifeTimeExpired()
        {
            return isTouched;
        }
    }
}
