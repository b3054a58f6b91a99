/*
 * Shakes the combined screen using the Shake_Circle shader at a fixed amplitude. The effect's step
 * counter is fed in as the shader's frequency parameter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Effect_Shake : RenderEffect
    {
        protected float amplitude;
        protected float frequency;
        public Effect_Shake(GameContentManager newGcm, int newLifetime, float newAmplitude)
            :base(newGcm, newLifetime)
        {
            amplitude = newAmplitude;
            frequency = timer;
            effect = gcm.GetEffect("Shake_Circle");
            target = RenderEffectTarget.CombinedScreen;
        }
        public override void Step()
        {
            // Copied before base.Step increments timer, so the value sent by Apply lags the
            // counter by one.
            frequency = timer;
            base.Step();
        }
        public override void Apply()
        {
            effect.Parameters["frequency"].SetValue(frequency);
            effect.Parameters["amplitude"].SetValue(amplitude);
            effect.CurrentTechnique.Passes[0].Apply();
        }
    }
}
