/*
 * Applies a wobbling Trippy shader to the combined screen, with its amplitude driven by the
 * effect's own step counter.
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
    class Effect_Trippy : RenderEffect
    {
        protected float amplitude = 0;
        protected float frequency = 0;
        public Effect_Trippy(GameContentManager newGcm, int newLifetime)
            : base(newGcm, newLifetime)
        {
            effect = gcm.GetEffect("Trippy");
            target = RenderEffectTarget.CombinedScreen;
        }
        public override void Step()
        {
            frequency = timer;
            // Amplitude swings between -0.01 and 0.01 along the cosine of timer*0.2, so one full
            // swing takes about 31 steps; it is computed before base.Step advances the timer.
            amplitude = (float)Math.Cos(timer * 0.2) * 0.01f;
            base.Step();
        }
        public override void Apply()
        {
            effect.Parameters["amplitude"].SetValue(amplitude);
            effect.CurrentTechnique.Passes[0].Apply();
        }
    }
}
