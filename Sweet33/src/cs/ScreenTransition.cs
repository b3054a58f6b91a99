/*
 * Base class for room-to-room screen transitions. It holds the content manager, a step counter, a
 * lifetime, the target world and room, and the player's destination. Step counts steps, and
 * IsFinished compares that count with lifeTime. Subclasses build the next room in gcm.tempRoom and
 * animate it in Step and Draw. Their End moves it into gcm.room before this End places the player
 * in pixel coordinates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    // * PARENT CLASS *
    internal class ScreenTransition
    {
        // ------------------------
        // --- DECLARE VARIABLES ---

        protected GameContentManager gcm;

        // Technical
        protected int timer;
        protected int lifeTime;
        protected float rate = 1f;
        protected float depth = 0.0000002f;
        protected int targetRoomID;
        protected int targetWorldID;
        public Vector2 targetPlayerCoords;
        public TransitionType type = TransitionType.None;

        // ---------------------------
        // --- DECLARE METHODS ---
        #region Methods

        public ScreenTransition(GameContentManager newGcm, Vector2 newPlayerCoords)
        {
            gcm = newGcm;  
            targetPlayerCoords = newPlayerCoords;
        }

        public virtual void Step(GameTime gameTime)
        {
            // count my steps
            timer++;
        }

        public virtual void End()
        {
            // move player to target location
            gcm.player.SetCoordinates(targetPlayerCoords, CoordsType.Pixel);
        }

        // if time is up, we're done
        public virtual bool IsFinished()
        {
            // lifeTime stays 0 unless a subclass sets it; in that case the transition reports
            // itself finished at once.
            if (timer >= lifeTime) return true;
            else return false;
        }

        // draw the sprites
        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public virtual object GetTransitionData()
        {
            // Subclasses may return data here, such as a Color; the base class returns null.
            return null;
        }

        // --- GENERATE DEBUG MESSAGE ---
        public virtual void GiveDebugMessage()
        {
            if (gcm.ISDEBUGON)
            {
                Type us = this.GetType();
                gcm.debugMessages.Add(new DebugMessage(gcm, "TRANSITION: " + us.ToString()));
            }
        }
        #endregion
    }
}
