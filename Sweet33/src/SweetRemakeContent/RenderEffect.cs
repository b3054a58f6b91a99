/*
 * Base for timed screen shader effects, holding the shared content manager, the shader and a step
 * counter. Its owner calls Step to age the effect and Apply to run the shader's first pass.
 * Subclasses must assign effect in their constructors before Apply is used, and may change target.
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
    class RenderEffect
    {
        protected GameContentManager gcm;
        protected Effect effect;
        protected int timer = 0;
        protected int lifetime = 0;
        public bool isDone = false;
        public RenderEffectTarget target = RenderEffectTarget.CombinedScreen;
        public RenderEffect(GameContentManager newGcm, int newLifetime)
        {
            gcm = newGcm;
            lifetime = newLifetime;
            // Runs from the base constructor before any subclass constructor body, but GetType
            // still reports the subclass name.
            GiveDebugMessage();
        }
        public virtual void Step()
        {
            timer++;
            // A lifetime of -1 never expires; otherwise isDone becomes true once timer exceeds
            // lifetime, e.g. lifetime 60 ends on the 61st Step.
            if(timer > lifetime && lifetime != -1)
                isDone = true;
        }
        public virtual void Apply()
        {
            effect.CurrentTechnique.Passes[0].Apply();
        }
        public virtual void GiveDebugMessage()
        {
            if (gcm.ISDEBUGON)
            {
                Type t = this.GetType();
                gcm.debugMessages.Add(new DebugMessage(gcm, "EFFECT: " + t.ToString()));
            }
        }
    }
}
