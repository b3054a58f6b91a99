/*
 * Draws a spotlight centred on the player over the game screen. Step samples the player's firing
 * start point and turns it into fractions of the room's pixel size. Apply then passes those
 * fractions to the Spotlight shader, so Step must run first for the centre to be current.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sweet33
{
    class Effect_Spotlight : RenderEffect
    {
        protected float centerX;
        protected float centerY;
        public Effect_Spotlight(GameContentManager newGcm, int newLifetime)
            : base(newGcm, newLifetime)
        {
            effect = gcm.GetEffect("Spotlight");
            target = RenderEffectTarget.GameScreen;
        }
        public override void Step()
        {
            Vector2 centerCoords = gcm.player.GetFiringStartCoords(new Rectangle(0,0,0,0));

            // Room pixel width is tile count times tile size; e.g. x 160 in a 20-tile room of
            // 16-pixel tiles gives 0.5.
            centerX = centerCoords.X / (gcm.roomTileSize.Width * gcm.tileSize);
            centerY = centerCoords.Y / (gcm.roomTileSize.Height * gcm.tileSize);
            
            
            base.Step();
        }
        public override void Apply()
        {
            if (gcm.gameState == GameState.RoomTransition)
            {
                // During a room transition the centre is pushed far outside the 0–1 range; the
                // next Step recomputes it from the player.
                centerX = -1000;
                centerY = -1000;
            }
            effect.Parameters["centerX"].SetValue(centerX);
            effect.Parameters["centerY"].SetValue(centerY);
            effect.CurrentTechnique.Passes[0].Apply();
        }
    }
}
