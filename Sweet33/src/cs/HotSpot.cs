using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    // Level Hot Spots are rectangular regions of the room tile grid.
    // They can be entered by the player which triggers interesting behavior
    class HotSpot
    {
        // --- DECLARE LOCAL VARIABLES ---
        protected GameContentManager gcm;
        protected Rectangle rectangle;
        public EventScript reactionScript;
        public bool isFinished = false;


        // --- CONSTRUCTORS ---
        public HotSpot(GameContentManager newGcm, Rectangle newRect, EventScript newReactionScript)
        {
            gcm = newGcm;
            rectangle = newRect;
            reactionScript = newReactionScript;
        }


        // --- FIND IF COLLIDED ---
        public virtual bool IsTouchedBy(Rectangle otherRectangle)
        {
            // XNA's Intersects counts only overlap, so a rectangle that merely shares an edge with
            // the hot spot does not touch it.
            return rectangle.Intersects(otherRectangle);
        }


        // --- IS CONDITION MET ---
        public virtual bool IsConditionMet()
        {
            // The base hot spot has no condition. Subclasses override this to gate the reaction.
            return true;
        }


        // --- RUN REACTION SCRIPT ---
        public virtual void ExecuteBehavior()
        {
            // The script gets the content manager and this hot spot. A null script throws here.
            reactionScript(gcm, this);
        }


        // --- DRAW ---
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Debug overlay: the blank texture tinted a translucent pink, stretched over the
            // region.
            spriteBatch.Draw(gcm.GetTexture("System/blank"), rectangle, new Color(255, 27, 127, 200));
        }
    }
}
