/*
 * Describes an exit area in a room: a rectangle that, when touched, leads to a target world, room
 * and player position, with an optional transition sound and type. IsTouchedBy tests overlap with
 * another rectangle, GetNewPlayerCoordinates works out where the player arrives, and
 * PlayTransitionSound plays the sound if one was loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class RoomConnection
    {
        private GameContentManager gcm;

        public Rectangle rect = new Rectangle();
        public int targetWorld;
        public int targetRoom;
        public Vector2 targetCoords;
        public Direction direction = Direction.None;
        public TransitionType transitionType;
        public SoundEffect sound;

        public RoomConnection(GameContentManager newGcm, Rectangle newRect, int newTargetWorld, int newTargetRoom, 
                                Vector2 newTargetCoords, Direction newDirection, string newSound, TransitionType newType)
        {
            rect = newRect; direction = newDirection;
            gcm = newGcm; targetWorld = newTargetWorld; targetCoords = newTargetCoords; targetRoom = newTargetRoom;
            transitionType = newType;

            // A null or empty sound name leaves sound null, and PlayTransitionSound then does
            // nothing.
            if (newSound != null && newSound != "")
                sound = gcm.GetSoundEffect(newSound);
            else
                sound = null;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Fills the connection's rectangle in red using the blank system texture, so the area
            // can be seen on screen.
            spriteBatch.Draw(gcm.GetTexture("System/blank"), rect, Color.Red);
        }

        //Check to see if the Room Connection rectangle is hit on another Rectangle
        public bool IsTouchedBy(Rectangle otherRect)
        {            
            if (rect.Intersects(otherRect))
                return true;
            return false;
        }

        /// <summary>
        /// A target axis set to -1 keeps the player's current value on that axis. For example,
        /// targetCoords (-1, 200) with startCoords (48, 10) gives (48, 200), so the player keeps
        /// the same horizontal position across the transition.
        /// </summary>
        public Vector2 GetNewPlayerCoordinates(Vector2 startCoords, Direction direction, Rectangle playerSize)
        {
            Vector2 newPlayerCoords = targetCoords;
            if (targetCoords.X == -1)
                newPlayerCoords.X = startCoords.X;
            if (targetCoords.Y == -1)
                newPlayerCoords.Y = startCoords.Y;
            return newPlayerCoords;
        }

        public void PlayTransitionSound()
        {
            if (sound != null)
                sound.Play(1.0f, 0.0f, 0.0f);
        }
    }
}
