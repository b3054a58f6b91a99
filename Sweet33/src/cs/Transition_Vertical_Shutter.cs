/*
 * Closes two black shutters from the left and right edges over the current room, holds briefly,
 * then opens them over gcm.tempRoom. Draw changes the stage counter (0 closing, 1 hold, 2 opening,
 * 3 done) and resets timer between stages, so IsFinished depends on Draw being called. Step only
 * counts steps, and during the hold it calls PlayMusic(false) on the current room. End moves the
 * new room in and places the player.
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
    internal class Transition_VerticalShutter : ScreenTransition
    {
        protected Texture2D blank;
        public Vector2 startCenter;
        public Vector2 endCenter;
        private float xRate;
        private float yRate;
        private int stage = 0;
        private float restartTimer;

        public Transition_VerticalShutter(GameContentManager newGcm, int newTargetWorldID, int newTargetRoomID, Vector2 newPlayerCoords)
            : base(newGcm, newPlayerCoords)
        {
            type = TransitionType.FocusBox;
            targetWorldID = newTargetWorldID;
            targetRoomID = newTargetRoomID;


            // technical
            lifeTime = 100;
            startCenter = new Vector2((gcm.roomTileSize.Width * gcm.tileSize) / 2, (gcm.roomTileSize.Height * gcm.tileSize) / 2);
            endCenter = startCenter;
            xRate = startCenter.X / (lifeTime / 3);
            yRate = startCenter.Y / (lifeTime / 3);

            blank = gcm.GetTexture("System/blank");

            // create new room
            gcm.tempRoom = new Room(gcm, targetWorldID, targetRoomID);
        }

        // if time is up, we're done
        public override bool IsFinished()
        {
            if (stage >= 3) return true;
            else return false;
        }

        public override void Step(GameTime gameTime)
        {
            // HANDLE THE MIDDLE PART OF THE TRANSITION
            if (stage == 1)
            {
                // Stage changes only in Draw, so this runs during the hold, after Draw has moved
                // to stage 1 and reset timer.
                if (timer == 1)
                {
                    gcm.room.PlayMusic(false);
                }
            }

            base.Step(gameTime);
        }

        // move player to target location
        public override void End()
        {
            gcm.room = gcm.tempRoom;
            gcm.tempRoom = null;

            gcm.room.screenCoords = Vector2.Zero;

            base.End();
        }

        // draw the sprites
        public override void Draw(SpriteBatch spriteBatch)
        {
            Rectangle[] rects = new Rectangle[4];
            // Tripling timer makes the shutters move faster: with rate 1, each shutter's width
            // grows by 3 per step before it is snapped.
            float time = timer * 3;
            int halfWidth = (gcm.roomTileSize.Width * gcm.tileSize) / 2;

            // FOLLOW FIRST PATH
            if (stage == 0)
            {
                // GET RECT
                Rectangle blank = GetBaseRectangle(startCenter, time);

                // DRAW NORMAL ROOM
                if (blank.Width < halfWidth)
                {
                    // draw room first
                    gcm.room.Draw(spriteBatch);
                    gcm.room.DrawForeground(spriteBatch);

                    // DRAW RECTS
                    rects[0] = blank;
                    // The right shutter mirrors the left one, so its right edge sits at x 320.
                    rects[1] = new Rectangle(320 - blank.Width, blank.Y, blank.Width, blank.Height);
                    spriteBatch.Draw(this.blank, rects[0], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[1], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                }

                // FINISH PHASE
                if (blank.Width >= halfWidth)
                {
                    // Once each shutter reaches half the room width, the screen is covered.
                    // restartTimer keeps the time reached, so the opening can run it backwards.
                    stage = 1;
                    restartTimer = time;
                    timer = 0;
                }
            }
            // FOLLOW MIDDLE PATH
            else if (stage == 1)
            {
                // The hold lasts until timer passes 20, then timer restarts for the opening.
                if (timer > 20)
                {
                    timer = 0;
                    stage = 2;
                }
            }
            // FOLLOW LAST PATH
            else if (stage == 2)
            {
                // GET RECT
                Rectangle blank = GetBaseRectangle(startCenter, restartTimer - time);

                // DRAW NORMAL ROOM
                if (blank.Width < halfWidth)
                {
                    // draw room first
                    gcm.tempRoom.Draw(spriteBatch);
                    gcm.tempRoom.DrawForeground(spriteBatch);

                    // DRAW RECTS
                    rects[0] = blank;
                    rects[1] = new Rectangle(320 - blank.Width, blank.Y, blank.Width, blank.Height);
                    spriteBatch.Draw(this.blank, rects[0], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[1], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                }

                // FINISH PHASE
                if (blank.Width <= 0)
                {
                    // The shutters are fully open once the width snaps down to 0.
                    stage = 3;
                }
            }
        }

        protected Rectangle GetBaseRectangle(Vector2 center, float time)
        {
            int x1 = 0;
            int y1 = 0;
            // rate is the inherited 1, so the width equals time. It is then rounded down to a
            // multiple of half a tile; with 16-pixel tiles, a time of 15 gives 8 and 24 gives 24,
            // so the shutters move in half-tile jumps.
            int x2 = (int)(time * rate);
            // Each shutter spans the full room height, starting at the top edge.
            int y2 = gcm.tileSize * gcm.roomTileSize.Height;

            x2 = ((x2 / (gcm.tileSize / 2)) * (gcm.tileSize / 2));


            return new Rectangle(x1, y1, x2, y2);
        }
    }
}
