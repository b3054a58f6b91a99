/*
 * Flips the game screen horizontally for a set number of steps. It loads the Flip_Horizontal
 * shader, and all timing and pass application come from the RenderEffect base Step and Apply.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Effect_Flip_Horizontal : RenderEffect
    {
        protected float amplitude = 0;
        protected float frequency = 0;
        public Effect_Flip_Horizontal(GameContentManager newGcm, int newLifetime)
            : base(newGcm, newLifetime)
        {
            effect = gcm.GetEffect("Flip_Horizontal");
            // Targets only the game screen, unlike the base default of the combined screen.
            target = RenderEffectTarget.GameScreen;
        }
    }
}
