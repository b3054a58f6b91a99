/*
 * Models one drifting background star whose random size from 1 to 4 sets its speed, draw depth and
 * sprite frame. Move advances it by a shared flow vector and counts down while it is outside the
 * room. IsFinished turns that countdown into a removal signal, so it is meant to be called once
 * after each Move.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class Star
    {
        private static Random rnd = new Random();
        private GameContentManager gcm;
        public Vector2 coords;
        public int speed;
        public int size;
        protected int timer = 0;
        public float layer = 0.9998f;
        public Color color = Color.White;
        public int deathTimer = 50;
        protected bool wasOffScreenLastTime = false;

        public Star(GameContentManager newGcm, Vector2 newCoords)
        {
            gcm = newGcm;
            coords = newCoords;
            size = rnd.Next(1, 5);
            Reinitialize();
        }

        protected void Reinitialize()
        {
            // Smaller means faster: size 1 gives speed 4, size 4 gives speed 1.
            speed = 5 - size;
            if (size == 0) // Big rock
            {
                layer = 1 / 10000000f;
                color = Color.White;
                speed = 7;
            }
            else // Small star
            {
                // Depth grows with speed: speed 4 gives 0.99984 and speed 1 gives 0.99981, so all
                // stars sit in a narrow band ordered by speed.
                layer = 0.9998f + (speed * 0.00001f);
                color = Color.White;
            }
        }

        public Rectangle GetFrameRectangle()
        {
            if (size == 0) return new Rectangle(0, 0, 16, 16);
            // Frames are 8x8 tiles stacked in the sheet's first column: size 1 reads from y 16,
            // size 4 from y 40.
            return new Rectangle(0, 8 + (size * 8), 8, 8);
        }

        public void Move(Vector2 change)
        {
            // Displacement is half the speed times the flow vector; with speed 4 and a flow of
            // length 1.5, the star moves 3 pixels.
            coords += 0.5f * speed * change;
            timer++;
            // The countdown runs only while offscreen, and any onscreen move resets it to 20, so a
            // star must stay outside for 20 consecutive moves before it can finish.
            if (IsOffscreen()) deathTimer--;
            else deathTimer = 20;
            // About one move in 40, the size shifts by -1, 0 or +1, is clamped to 1..4, and
            // Reinitialize recomputes speed and depth to match.
            if (rnd.Next(0, 40) == 0 && size != 0) // Small chance of increasing/decreasing size
            {
                size += rnd.Next(-1, 2);
                if (size < 1) size = 1;
                else if (size > 4) size = 4;
                Reinitialize();
            }
        }

        public void RefreshDeathTimers()
        {
            deathTimer = 100;
        }

        public bool IsFinished() // Goes away when it's been offscreen for a while;
        {
            bool offscreen = IsOffscreen();
            // Needs two consecutive offscreen checks plus an expired countdown; the flag is
            // updated only when not finishing, so it always holds the previous call's result.
            if (offscreen && wasOffScreenLastTime && deathTimer <= 0) return true;
            wasOffScreenLastTime = offscreen;
            return false;
        }

        public bool IsOffscreen()
        {
            Rectangle unit;
            if (size == 0) unit = new Rectangle((int)coords.X, (int)coords.Y, 16, 16);
            else unit = new Rectangle((int)coords.X, (int)coords.Y, 8, 8);
            // The room rectangle is tileSize times the room's tile width and height in pixels; any
            // overlap counts as onscreen.
            if (unit.Intersects(new Rectangle(0, 0, gcm.tileSize * gcm.roomTileSize.Width, gcm.tileSize * gcm.roomTileSize.Height))) return false;
            return true;
        }
    }
}
