/*
 * A breakable object that takes one hit. The constructor gives it 1 health, makes it solid and
 * harmless, and assigns sounds and a single stopped action. Each hit deals 1 damage, and after its
 * final action it drops an item. Subclasses set their sheet, size, drops and death frames, then
 * call Initialize again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    internal class Simple_Object : Entity
    {
        protected bool isFinished = false;

        // --- CONSTRUCTORS ---
        public Simple_Object(GameContentManager newGcm)
            : base(newGcm)
        {
            health = 1;
            isSolid = true;
            isHarmful = false;

            sound[(int)SoundAction.Die] = gcm.GetSoundEffect("Enemies/Bosses/boss_hurt_sound");
            sound[(int)SoundAction.Hurt] = gcm.GetSoundEffect("Enemies/Bosses/boss_hurt_sound");

            availableActions = new Action[] { new Action(ActionState.Stopped, Vector2.Zero, 32, null) };

            deathFrames = new int[13];

            Initialize();
        }

        public override void PerformFinalAction(GameTime gameTime)
        {
            base.PerformFinalAction(gameTime);
            DropItem();
        }

        public override void PerformHitAction()
        {
            // With health set to 1, a single hit is enough to bring the object down.
            TakeDamage(1);
        }

        public override bool IsFinished()
        {
            return IsTerminated();
        }

        protected override void UpdateAnimationFrame()
        {
            frameNum = 0;
            frameRow = 0;
        }
    }
}
