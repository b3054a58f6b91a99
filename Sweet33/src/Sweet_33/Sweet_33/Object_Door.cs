/*
 * A solid door whose sprite sheet and size follow its facing direction, and whose life is tied to
 * a named event flag. It expires once that flag is set, which Object_Switch does when touched. The
 * shut sound plays in PerformInitialAction. The open sound plays in PerformFinalAction, and only
 * when timer is above zero.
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
    class Object_Door : GameObject
    {
        String flagName;
        public Object_Door(GameContentManager newGcm, Direction newDirection, String newFlagName) : base(newGcm)
        {
            type = "Object_Door";
            isSolid = true;
            sound[0] = gcm.GetSoundEffect("Objects/Door/door_shut");
            sound[2] = gcm.GetSoundEffect("Objects/Door/door_open");
            flagName = newFlagName;
            facingDirection = newDirection;
            // Up and Down doors are 32 wide by 16 tall, while Left and Right doors are 16 wide by
            // 32 tall.
            switch (facingDirection)
            {
                case Direction.Down:
                    graphicSheetName = "Objects/Door/door_down";
                    size = new Rectangle(0, 0, 32, 16);
                    break;
                case Direction.Up:
                    graphicSheetName = "Objects/Door/door_up";
                    size = new Rectangle(0, 0, 32, 16);
                    break;
                case Direction.Left:
                    graphicSheetName = "Objects/Door/door_left";
                    size = new Rectangle(0, 0, 16, 32);
                    break;
                case Direction.Right:
                    graphicSheetName = "Objects/Door/door_right";
                    size = new Rectangle(0, 0, 16, 32);
                    break;
            }
            Initialize();
        }


        public override void Step(GameTime gameTime)
        {
            // Once the flag is set, delayTimer is loaded with 20 before base.Step runs. This
            // happens only when timer is above zero and delayTimer is still zero, so it is not
            // reloaded while nonzero.
            if (gcm.eventHandler.IsSet(flagName) && timer > 0 && delayTimer==0)
            {
                delayTimer = 20;
            }
            base.Step(gameTime);
        }

        public override void PerformInitialAction(GameTime gameTime)
        {
            base.PerformInitialAction(gameTime);
            sound[0].Play(1.0f, 0.0f, 0.0f);
        }

        public override void PerformFinalAction(GameTime gameTime)
        {
            base.PerformFinalAction(gameTime);
            if(timer>0)
                sound[2].Play(1.0f, 0.0f, 0.0f);
        }
        /// <summary>
        /// Expiry depends only on the flag, not on timer or lifeTime.
        /// </summary>
        public override bool IsLifeTimeExpired()
        {
            return gcm.eventHandler.IsSet(flagName);
        }
        public override Rectangle GetTileHitBox()
        {
            return GetBoundingBox();
        }
    }
}
