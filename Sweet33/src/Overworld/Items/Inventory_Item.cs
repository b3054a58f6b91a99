/*
 * A pickup that, on first touch, queues a script which locks the game, stops music, plays a sound,
 * runs pickupScript, then restores music and control. The event flag "obtained_" plus name records
 * the pickup, so later touches and IsLifeTimeExpired treat the item as gone.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    class Inventory_Item : Item
    {
        public string pickupScript;
        public string name;

        public Inventory_Item(GameContentManager newGcm)
            : base(newGcm)
        {
            sound[1] = newGcm.GetSoundEffect("Objects/getitem");
            lifeTime = -1;
            blinks = false;
            graphicSheetName = "Objects/Space_Key/space_key_sheet";
            size = new Rectangle(0, 0, 16, 16);
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Already obtained: the item zeroes its lifeTime and skips the script.
            if (gcm.eventHandler.IsSet("obtained_" + name))
            {
                lifeTime = 0;
                return;
            }
            Script s = new Script(gcm);
            // pickupScript is spliced in between the two pauses, so it runs after the pickup sound
            // and before the music restarts.
            s.Load("LOCKGAME\nSTOPMUSIC\nSOUND Objects/getitem3\nPAUSE 60\n" + pickupScript + "\nPAUSE 10\nSTARTMUSIC\nUNLOCKGAME");
            gcm.AddScript(s);
            // The flag is set right after queuing, so a touch on a later frame takes the early
            // return above.
            gcm.eventHandler.Set("obtained_" + name);
        }

        public override bool IsLifeTimeExpired()
        {
            return gcm.eventHandler.IsSet("obtained_" + name);
        }
    }
}
