/*
 * Moves a damaging game object by a fixed velocity on every step, and its Move adds the change
 * with no checks. It flips between two animation frames in the row for its facing direction. Its
 * light source is stepped only while the room's light is off.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Sweet33
{
    class Weapon : GameObject
    {
        public bool canAffectPlayer = false;
        public bool canAffectEnemies = false;
        public bool causesDamage = true;

        //Animation variables
        protected int animationRate = 8;

        public Weapon(GameContentManager newGcm, Vector2 newCoords, Vector2 newVelocity ) : base(newGcm)
        {
            type = "weapon";
            coords = newCoords;
            velocity = newVelocity;
            animationRate = 8;
            damageStrength = 1;
        }

        public override void Step(GameTime gameTime)
        {
            Move(velocity);

            UpdateAnimationFrame();

            timer++;

            if (!gcm.room.isLightOn && lightSource != null)
                lightSource.Step(gameTime);
        }

        public override void Move(Vector2 change)
        {
            coords += change;
        }

        protected override void UpdateAnimationFrame(){
            frameRow = (int)facingDirection;

            // frameNum alternates every animationRate steps: with rate 8, timer 0 to 7 gives frame
            // 0, 8 to 15 gives frame 1, and the pattern then repeats.
            if((timer % (animationRate * 2)) < animationRate){
                frameNum = 0;
            }
            else{
                frameNum = 1;
            }
        }
    }
}
