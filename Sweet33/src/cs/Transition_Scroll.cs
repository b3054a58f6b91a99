/*
 * Slides from the current room to a neighbouring one. Each Step shifts gcm.room's screen position
 * and the player a quarter tile away from the direction of travel. It keeps gcm.tempRoom one
 * room's width or height beyond, so after lifeTime steps the new room fills the screen. The
 * constructor dims the current room if the new room is unlit and decides whether the background
 * can be carried over; End applies that before swapping rooms.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    // * CHILD CLASS *
    internal class Transition_Scroll : ScreenTransition
    {
        protected Direction direction;

        public Transition_Scroll(GameContentManager newGcm, int newTargetWorldID, int newTargetRoomID, Vector2 newPlayerCoords, Direction newDirection)
            : base(newGcm, newPlayerCoords)
        {
            type = TransitionType.Scroll;
            targetWorldID = newTargetWorldID;
            targetRoomID = newTargetRoomID;
            direction = newDirection;

            // Four steps per tile: each Step moves tileSize / 4 pixels, and lifeTime is the tile
            // count times 4. A room 20 tiles wide therefore takes 80 steps, covering exactly its
            // width. For any other direction lifeTime stays 0, and IsFinished is true at once.
            rate = 4;


            // technical
            if (direction == Direction.Right || direction == Direction.Left) lifeTime = gcm.roomTileSize.Width * (int)rate;
            else if (direction == Direction.Up || direction == Direction.Down) lifeTime = gcm.roomTileSize.Height * (int)rate;

            // create new room
            gcm.tempRoom = new Room(gcm, targetWorldID, targetRoomID);

            // SEE IF THE ROOM IS DARK OR LIGHT
            if (!gcm.tempRoom.isLightOn) gcm.room.isLightOn = false;

            // SEE IF THE BACKGROUND IS STATIC
            if (gcm.room.backgroundName == gcm.tempRoom.backgroundName)
            {
                // The background counts as static when both rooms name the same one and it is
                // either absent or marked isStatic. End then hands this room's background object
                // to the new room.
                if (gcm.room.background == null) gcm.room.isStaticBackground = true;
                else if (gcm.room.background.isStatic) gcm.room.isStaticBackground = true;
                else gcm.room.isStaticBackground = false;
            }
            else gcm.room.isStaticBackground = false;
        }

        public override void Step(GameTime gameTime)
        {
            // scroll the screen in specified direction
            switch (direction)
            {
                case Direction.Right:
                    gcm.room.screenCoords -= new Vector2(gcm.tileSize / rate, 0);
                    gcm.player.coords -= new Vector2(gcm.tileSize / rate, 0);

                    // temp room follows
                    gcm.tempRoom.screenCoords = gcm.room.screenCoords + new Vector2(gcm.roomTileSize.Width * gcm.tileSize, 0);
                    break;

                case Direction.Left:
                    gcm.room.screenCoords += new Vector2(gcm.tileSize / rate, 0);
                    gcm.player.coords += new Vector2(gcm.tileSize / rate, 0);

                    // temp room follows
                    gcm.tempRoom.screenCoords = gcm.room.screenCoords - new Vector2(gcm.roomTileSize.Width * gcm.tileSize, 0);
                    break;

                case Direction.Down:
                    gcm.room.screenCoords -= new Vector2(0, gcm.tileSize / rate);
                    gcm.player.coords -= new Vector2(0, gcm.tileSize / rate);

                    // temp room follows
                    gcm.tempRoom.screenCoords = gcm.room.screenCoords + new Vector2(0, gcm.roomTileSize.Height * gcm.tileSize);
                    break;

                case Direction.Up:
                    gcm.room.screenCoords += new Vector2(0, gcm.tileSize / rate);
                    gcm.player.coords += new Vector2(0, gcm.tileSize / rate);

                    // temp room follows
                    gcm.tempRoom.screenCoords = gcm.room.screenCoords - new Vector2(0, gcm.roomTileSize.Height * gcm.tileSize);
                    break;
            }


            base.Step(gameTime);
        }
        // move player to target location
        public override void End()
        {
            // paste part of the background onto the new room
            if (gcm.room.isStaticBackground) gcm.tempRoom.background = gcm.room.background;


            // The swap must come after the background hand-off above, which reads gcm.room as the
            // old room.
            gcm.room = gcm.tempRoom;
            gcm.tempRoom = null;

            gcm.room.screenCoords = Vector2.Zero;

            base.End();
        }

        // draw the sprites
        public override void Draw(SpriteBatch spriteBatch)
        {
            gcm.room.Draw(spriteBatch);
            gcm.room.DrawForeground(spriteBatch);

            // tempRoom's screenCoords are set only in Step, which also raises timer, so the new
            // room is drawn only after it has been positioned.
            if (timer > 0)
            {
                gcm.tempRoom.Draw(spriteBatch);
                gcm.tempRoom.DrawForeground(spriteBatch);
            }
        }
    }
}
