using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    // * CHILD CLASS *
    internal class Transition_FadeWhite : ScreenTransition
    {
        Texture2D blank;

        // effect params
        private float colorLevel = 255;

        public Transition_FadeWhite(GameContentManager newGcm, int newTargetWorldID, int newTargetRoomID, Vector2 newPlayerCoords)
            : base(newGcm, newPlayerCoords)
        {
            type = TransitionType.FadeWhite;
            targetWorldID = newTargetWorldID;
            targetRoomID = newTargetRoomID;


            // technical
            lifeTime = 100;
            rate = 1;

            blank = gcm.GetTexture("System/blank");

            rate = colorLevel / lifeTime;

            // create new room
            gcm.tempRoom = new Room(gcm, targetWorldID, targetRoomID);
        }

        public override void Step(GameTime gameTime)
        {
            // START NEW MUSIC
            if (timer == (lifeTime * 2 / 3))
            {
                // Fires at timer 66 (100 * 2 / 3 in integer math), just before the fade back in
                // starts.
                gcm.tempRoom.PlayMusic(true);
            }


            base.Step(gameTime);
        }

        // move player to target location
        public override void End()
        {
            // The new room takes over and tempRoom is cleared. Its offset is zeroed so it draws at
            // the origin.
            gcm.room = gcm.tempRoom;
            gcm.tempRoom = null;

            gcm.room.screenCoords = Vector2.Zero;

            base.End();
        }

        /// <summary>
        /// Each call changes colorLevel, so the fade speed depends on how often this is called. The
        /// level is truncated each call, e.g. 255 - 7.65 = 247.35 becomes 247.
        /// </summary>
        public override object GetTransitionData()
        {
            // fade to white
            if (timer < (lifeTime / 3))
                colorLevel -= rate * 3;

            // fade out of current screen
            else if (timer > (lifeTime * 2 / 3))
                colorLevel += rate * 3;

            // full white
            else colorLevel = 0;

            // make sure the color doesn't go below 0
            colorLevel = (int)MathHelper.Clamp(colorLevel, 0f, 255f);

            // tell this room to brighten
            int myColorLevel = 255 - ((int)colorLevel / 24) * 24;
            // Inverted from the black fade: colorLevel 0 gives 255 (full white), and colorLevel
            // 100 gives 255 - 96 = 159.
            return new Color(myColorLevel, myColorLevel, myColorLevel);
        }

        // draw the sprites
        public override void Draw(SpriteBatch spriteBatch)
        {
            // draw first half of transition
            if (timer < lifeTime / 3)
            {
                // The old room shows until timer 33, when colorLevel has reached 0. From then on,
                // the new room is drawn.
                gcm.room.Draw(spriteBatch);
                gcm.room.DrawForeground(spriteBatch);
            }
            // draw last half of transition
            else
            {
                gcm.tempRoom.Draw(spriteBatch);
                gcm.tempRoom.DrawForeground(spriteBatch);
            }
        }
    }
}
