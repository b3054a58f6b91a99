/*
 * A box-shaped transition that runs in three stages. First, Draw shows the current room through a
 * shrinking clear box centred on startCenter, with black strips covering the rest. Then it pauses,
 * and finally it shows gcm.tempRoom through a box that grows from endCenter. The stage counter (0
 * shrink, 1 pause, 2 grow, 3 done) changes only inside Draw, which also resets timer between
 * stages, so IsFinished depends on Draw being called. End moves tempRoom into gcm.room.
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
    internal class Transition_FocusBox : ScreenTransition
    {
        protected Texture2D blank;
        public Vector2 startCenter;
        public Vector2 endCenter;
        private float xRate;
        private float yRate;
        private int stage = 0;

        public Transition_FocusBox(GameContentManager newGcm, int newTargetWorldID, int newTargetRoomID, Vector2 newPlayerCoords, Vector2 newStartCenter, Vector2 newEndCenter)
            : base(newGcm, newPlayerCoords)
        {
            type = TransitionType.FocusBox;
            targetWorldID = newTargetWorldID;
            targetRoomID = newTargetRoomID;


            // technical
            lifeTime = 100;
            // lifeTime / 3 is the integer 33, so xRate is about 6.45 and yRate about 2.91. Each
            // side of the box moves in by rate times time, closing the 320-by-144 box in about
            // 24.8 units of time.
            xRate = 213f / (lifeTime / 3);
            yRate = 96f / (lifeTime / 3);

            blank = gcm.GetTexture("System/blank");

            startCenter = newStartCenter;
            endCenter = newEndCenter;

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
            // Dividing by 1.5 slows each phase down: the box closes after about 37 timer steps
            // instead of 25.
            float time = timer / 1.5f;

            // FOLLOW FIRST PATH
            if (stage == 0)
            {
                // GET RECT
                Rectangle blank = GetBaseRectangle(startCenter, time);

                // DRAW NORMAL ROOM
                if (blank.Width > 0 && blank.Height > 0)
                {
                    // draw room first
                    gcm.room.Draw(spriteBatch);
                    gcm.room.DrawForeground(spriteBatch);

                    // DRAW RECTS
                    rects[0] = new Rectangle(0, 0, blank.X, gcm.roomTileSize.Height * gcm.tileSize);
                    rects[1] = new Rectangle(blank.X + blank.Width, 0, (320 - blank.X + blank.Width), gcm.roomTileSize.Height * gcm.tileSize);
                    rects[2] = new Rectangle(0, 0, 320, blank.Y);
                    rects[3] = new Rectangle(0, blank.Y + blank.Height, 320, 144 - blank.Y + blank.Height);
                    // The strips use this.blank, the texture field, not the local rectangle with
                    // the same name, and are drawn at the transition's depth.
                    spriteBatch.Draw(this.blank, rects[0], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[1], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[2], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[3], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                }

                // FINISH PHASE
                if (blank.Width <= 0)
                {
                    // Resetting timer here lets the pause stage count its steps from zero.
                    stage = 1;
                    timer = 0;
                }
            }
            // FOLLOW MIDDLE PATH
            else if (stage == 1)
            {
                // Plays the new room's music once, on the step where timer reads 1 during the
                // pause.
                if (timer == 1)
                {
                    gcm.tempRoom.PlayMusic(true);
                }

                if (timer > 20)
                {
                    timer = 0;
                    // Timer restarts at 0, so stage 2 begins with a time argument of about 24.8,
                    // which is a zero-size box, and grows it from there.
                    stage = 2;
                }
            }
            // FOLLOW LAST PATH
            else if (stage == 2)
            {
                // GET RECT
                Rectangle blank = GetBaseRectangle(endCenter, 160 / xRate - time);

                // DRAW NORMAL ROOM
                if (blank.Width > 0 && blank.Height > 0)
                {
                    // draw room first
                    gcm.tempRoom.Draw(spriteBatch);
                    gcm.tempRoom.DrawForeground(spriteBatch);

                    // DRAW RECTS
                    rects[0] = new Rectangle(0, 0, blank.X, gcm.roomTileSize.Height * gcm.tileSize);
                    rects[1] = new Rectangle(blank.X + blank.Width, 0, (320 - blank.X + blank.Width), gcm.roomTileSize.Height * gcm.tileSize);
                    rects[2] = new Rectangle(0, 0, 320, blank.Y);
                    rects[3] = new Rectangle(0, blank.Y + blank.Height, 320, 144 - blank.Y + blank.Height);
                    spriteBatch.Draw(this.blank, rects[0], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[1], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[2], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                    spriteBatch.Draw(this.blank, rects[3], new Rectangle?(this.blank.Bounds), Color.Black, 0f, Vector2.Zero, SpriteEffects.None, this.depth);
                }

                // FINISH PHASE
                if (time >= 160 / xRate) stage = 3;
            }
        }

        protected Vector2 CenterCoordinates(Vector2 coords)
        {
            // Offsets a top-left position by half the player's size, which gives the player's
            // centre.
            coords += new Vector2(gcm.player.GetSize().Width / 2, gcm.player.GetSize().Height / 2);
            return coords;
        }

        protected Rectangle GetBaseRectangle(Vector2 center, float time)
        {
            // For example, with centre (160, 72) and time 10, x1 is 64, x2 is 255, y1 is 29 and y2
            // is 114, giving a 191-by-85 box at (65, 30).
            int x1 = (int)(xRate * time);
            int x2 = (int)(320 - xRate * time);
            int y1 = (int)(yRate * time);
            int y2 = (int)(144 - yRate * time);

            int width = x2 - x1;
            int height = y2 - y1;


            // Once the sides cross, width and height turn zero or negative. Both stages then skip
            // drawing, and stage 0 takes this as the end of shrinking.
            return new Rectangle((int)center.X - width / 2, (int)center.Y - height / 2, width, height);
        }
    }
}
