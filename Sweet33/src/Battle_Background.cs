/*
 * Supplies the shared base for animated battle backdrops and, by default, paints every loaded
 * texture at the origin in one tint. Each frame the owner calls Step, then Draw. Step may
 * recompute a grey tint and spawn and age particle "babies", then advances a shared frame counter.
 * Subclasses override Step and Draw to move their textures, and they call base.Step so that the
 * counter, the color cycling and the particles keep running. The counter also paces DoGlitter,
 * which subclasses call from Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    class Battle_Background
    {
        protected GameContentManager gcm;
        protected List<Texture2D> textures;
        /// <summary>
        /// Counts Step calls. It is incremented last in Step, so ColorCycle and StepBabies see the
        /// count from before this frame.
        /// </summary>
        protected int timer = 0;

        /// <summary>
        /// Left null by this class, because the base IsPopTime never reads it. Twins creates it and
        /// checks it.
        /// </summary>
        public List<int> popTimes;

        protected Random rnd;
        public List<Particle> particles;

        public Color displayColor = Color.White;
        public bool cycleColor = false;
        /// <summary>
        /// Amplitude of the grey swing around 127. The default 80 keeps the channel between 47 and
        /// 207.
        /// </summary>
        public int colorCycleAmount = 80;
        /// <summary>
        /// Frames between tint recomputes. A value of 0 makes the modulo in ColorCycle throw
        /// DivideByZeroException.
        /// </summary>
        public int colorCycleSpeed = 4;

        public int scrollSpeed = 1;

        public bool isGlittery = false;

        public bool showBabies = false;

        public Battle_Background(GameContentManager newGcm)
        {
            gcm = newGcm;
            textures = new List<Texture2D>();
            rnd = new Random();
            particles = new List<Particle>();
        }

        public virtual void Step(GameTime gameTime)
        {
            if (cycleColor)
                ColorCycle();

            if (showBabies)
                StepBabies(gameTime);

            timer++;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (Texture2D currentTexture in textures)
            {
                spriteBatch.Draw(currentTexture, Vector2.Zero, displayColor);
            }
            if (showBabies)
                DrawBabies(spriteBatch);
        }

        public virtual void ColorCycle()
        {
            if (timer % colorCycleSpeed == 0)
            {
                // The sine period is 2π/0.1, about 63 frames. For example, at timer 16 with amount
                // 80, sin(1.6) is about 0.9996, so col = 127 + 79 = 206. The cast truncates toward
                // zero.
                int col = 127 + (int)(colorCycleAmount * Math.Sin(timer * 0.1f));
                displayColor = new Color(col, col, col);
            }
        }

        public virtual void DoGlitter(SpriteBatch spriteBatch)
        {
            // Runs only on frames where timer is a multiple of 3. It is called from Draw, so it
            // uses the timer value left by the last Step.
            if (timer % 3 == 0)
            {
                Texture2D pixel = gcm.GetTexture("System/blank");
                Color hue = Color.White;
                // One hue covers the whole batch: 0 gives white, 1 gold and 2 yellow. The specks'
                // positions come from gcm.rnd, not this rnd.
                int rand = rnd.Next(0, 3);
                if (rand == 1)
                    hue = Color.Gold;
                else if (rand == 2)
                    hue = Color.Yellow;
                // Draws 15 specks of 2x2 pixels, each at a random point inside miniScreenSize.
                for (int i = 0; i < 15; i++)
                {
                    spriteBatch.Draw(pixel, new Vector2(gcm.rnd.Next(0, gcm.miniScreenSize.Width), gcm.rnd.Next(0, gcm.miniScreenSize.Height)), new Rectangle(0, 0, 2, 2), hue);
                }
            }
        }

        /// <summary>
        /// The base class never pops. Twins overrides this with its music-timed check.
        /// </summary>
        public virtual bool IsPopTime() { return false; }

        /// <summary>
        /// Each call spawns a baby with odds of 1 in 75, then steps every particle and drops the
        /// finished ones.
        /// </summary>
        public virtual void StepBabies(GameTime gameTime)
        {
            //Check for spawn
            if (rnd.Next(0, 75) == 0)
            {
                // The upper bounds of Random.Next are exclusive. x therefore falls in [W/16, 2W/3)
                // and y in [30, H/2).
                Particle newParticle = new Particle(new Vector2(rnd.Next(gcm.miniScreenSize.Width / 16, gcm.miniScreenSize.Width * 2/3), rnd.Next(30, gcm.miniScreenSize.Height / 2)), Vector2.Zero, Vector2.Zero,
                    rnd.Next(50, 100), Color.White);
                // Next(1, 13) picks one of baby1 through baby12.
                String texName = "Battle/Baby/baby" + rnd.Next(1, 13);
                newParticle.AssignTexture(gcm.GetTexture(texName));
                // The starting scale is 1/30 to 9/30. It grows by 1/250 to 9/250 per step while
                // the opacity falls by 0.01.
                newParticle.scale = rnd.Next(1, 10) / 30.0f;
                newParticle.scaleVelocity = (rnd.Next(1, 10) / 250.0f);
                newParticle.opacityVelocity = -0.01f;
                newParticle.lifeTime = rnd.Next(50, 100);
                newParticle.triggerTime = 30.0f;
                newParticle.layerDepth = 0.5f;
                newParticle.deleteIfOffScreen = false;
                // Particles are removed in a second pass. Removing from a List inside its own
                // foreach throws InvalidOperationException.
                particles.Add(newParticle);
            }

            //Removal list
            List<Particle> removalList = new List<Particle>();
            
            //Step through all the particles
            foreach (Particle currentParticle in particles)
            {
                currentParticle.Step(gameTime);
                if (currentParticle.IsDone())
                    removalList.Add(currentParticle);
            }

            //Remove all the particles that are marked for removal.
            if (removalList.Count > 0)
            {
                foreach (Particle currentParticle in removalList)
                {
                    particles.Remove(currentParticle);
                }
            }
        }

        /// <summary>
        /// Draws the particles in list order, so newer babies are drawn after older ones.
        /// </summary>
        public virtual void DrawBabies(SpriteBatch spriteBatch)
        {
            //Step through all the particles
            foreach (Particle currentParticle in particles)
            {
                currentParticle.Draw(spriteBatch);
            }
        }
    }
}
