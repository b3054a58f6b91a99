/*
 * Flashes a colour tint over the game screen. The constructor stores per-channel colour changes
 * and a half-period in steps. Step only ages the effect, and Apply sends the colour values to the
 * Screen_Flash shader on alternating stretches of time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Effect_Screen_Flash : RenderEffect
    {
        protected float rChange;
        protected float gChange;
        protected float bChange;
        protected int flashRate;
        public Effect_Screen_Flash(GameContentManager newGcm, int newLifetime, int newFlashRate, float rCh, float gCh, float bCh)
            : base(newGcm, newLifetime)
        {
            effect = gcm.GetEffect("Screen_Flash");
            target = RenderEffectTarget.GameScreen;
            rChange = rCh;
            gChange = gCh;
            bChange = bCh;
            flashRate = newFlashRate;
        }
        public override void Step()
        {
            base.Step();
        }
        public override void Apply()
        {
            // A cycle lasts flashRate*2 steps, and the tint pass is applied only in its first
            // half; with flashRate 5, timer values 0–4 and 10–14 tint while 5–9 do not.
            if ((timer) % (flashRate*2) < flashRate)
            {
                effect.Parameters["rChange"].SetValue(rChange);
                effect.Parameters["gChange"].SetValue(gChange);
                effect.Parameters["bChange"].SetValue(bChange);
                effect.CurrentTechnique.Passes[0].Apply();
            }
        }
    }
}
