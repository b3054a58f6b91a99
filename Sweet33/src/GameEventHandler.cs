/*
 * Keeps a table of named true/false flags for scripts to set and test. Set registers an unknown
 * name and sets it, while Unset and SetTo leave unknown names unregistered. IsSet and GetState
 * both return false for names never registered. Every write ends with GiveDebugMessage, which
 * posts the flag's value only when debug mode is on.
 */
using System.Collections.Generic;


namespace Sweet33
{
    class GameEventHandler
    {
        protected GameContentManager gcm;

        protected Dictionary<string, bool> events;

        public GameEventHandler(GameContentManager newGcm)
        {
            gcm = newGcm;
            events = new Dictionary<string,bool>();
        }

        public void AddEvent(string name)
        {
            // Dictionary.Add throws on a name already present; Set calls this only after checking
            // that the key is missing.
            events.Add(name, false);
        }

        public bool IsSet(string name)
        {
            if (events.ContainsKey(name))
                return events[name];
            return false;
        }

        public bool GetState(string name)
        {
            if (events.ContainsKey(name))
                return events[name];
            return false;
        }

        public void Set(string name)
        {
            //First see if it's on the list
            if (events.ContainsKey(name))
                events[name] = true;
            else
            {
                AddEvent(name);
                events[name] = true;
            }

            GiveDebugMessage(name);
        }

        public void Unset(string name)
        {
            if (events.ContainsKey(name))
                events[name] = false;

            GiveDebugMessage(name);
        }

        /// <summary>
        /// Unlike Set, this does not add an unknown name, so using SetTo on a new flag leaves it
        /// reading false.
        /// </summary>
        public void SetTo(string name, bool newValue)
        {
            if (events.ContainsKey(name))
                events[name] = newValue;

            GiveDebugMessage(name);
        }

        public void GiveDebugMessage(string name)
        {
            if (gcm.ISDEBUGON)
            {

                if (gcm.eventHandler.events.ContainsKey(name))
                    gcm.debugMessages.Add(new DebugMessage(gcm, "FLAG " + name + ": " + events[name]));
            }
        }

    }
}
