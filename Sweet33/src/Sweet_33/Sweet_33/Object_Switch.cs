/*
 * A floor switch that sets its named event flag the first time something touches it, and plays its
 * sound once. Doors that share that flag name then report their lifetime as expired. The switch
 * itself never expires, and its frame shows whether the flag is set.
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
    class Object_Switch : GameObject
    {
        protected String flagName;
        public Object_Switch(GameContentManager newGcm,String newFlagName)
            : base(newGcm)
        {
            flagName = newFlagName;
            graphicSheetName = "Objects/Switch/switch_sheet";
            size = new Rectangle(0, 0, 16, 16);
            sound[1] = gcm.GetSoundEffect("Objects/Switch/switch_sound");
            Initialize();
        }

        public override bool IsLifeTimeExpired()
        {
            return false;
        }

        public override void SetLayerDepth()
        {
            layerDepth = 0.998f;
        }
        public override Rectangle GetHitBox()
        {
            Rectangle behind = base.GetHitBox();
            // Trims 7 pixels from every side, so a 16 by 16 box shrinks to a 2 by 2 box at its
            // centre.
            behind.Inflate(-7, -7);
            return behind;
        }

        public override void PerformTouchedAction(Vector2 intersection)
        {
            // Touches after the flag is set do nothing, so the sound does not repeat.
            if (!gcm.eventHandler.IsSet(flagName))
            {
                gcm.eventHandler.Set(flagName);
                sound[1].Play(1.0f, 0.0f, 0.0f);
            }
        }

        protected override void UpdateAnimationFrame()
        {
            frameRow = 0;
            if (gcm.eventHandler.IsSet(flagName))
                frameNum = 1;
            else
                frameNum = 0;
        }
    }
}
