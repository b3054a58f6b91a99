using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sweet33
{
    /// <summary>
    /// The box's open state is never stored on the box. It is read from the event flag named by
    /// itemEventFlag, so it lasts exactly as long as that flag does.
    /// </summary>
    class NPC_Treasure_Box : NPC
    {
        protected string itemEventFlag;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newGcm">GameContentManager object</param>
        public NPC_Treasure_Box(GameContentManager newGcm)
            : base(newGcm)
        {
            type = "Treasure_Box";
            size = new Rectangle(0, 0, 16, 16);
            // This stays empty until AssignEventFlag or SetData supplies a flag name. IsOpen
            // queries the event handler with whatever string is here.
            itemEventFlag = "";
            sound[1] = gcm.GetSoundEffect("System/Text/text_sound_main");
            sound[3] = gcm.GetSoundEffect("NPCs/Treasure_Box/treasure_box_open");
            canInteractWith = true;
            isSolid = true;
            hasShadow = false;
            frameRow = 0;
            frameNum = 0;
            availableActions = new Action[]{
                new Action(ActionState.Stopped, Vector2.Zero, -1, null)
            };
            Initialize();
        }

        /// <summary>
        /// Constructor with initial coordinate values
        /// </summary>
        /// <param name="newGcm">GameContentManager object</param>
        /// <param name="newCoords">Initial coordinates</param>
        public NPC_Treasure_Box(GameContentManager newGcm, Vector2 newCoords)
            : this(newGcm)
        {
            coords = newCoords;
        }

        /// <summary>
        /// Assigns the NPC an event flag for its content
        /// </summary>
        /// <param name="newItemEventFlag">Event flag for the component</param>
        public virtual void AssignEventFlag(string newItemEventFlag)
        {
            itemEventFlag = newItemEventFlag;
        }

        /// <summary>
        /// Returns true if the box is open
        /// </summary>
        /// <returns>True if the box in the open state</returns>
        public virtual bool IsOpen()
        {
            return gcm.eventHandler.IsSet(itemEventFlag);
        }

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="spriteBatch">XNA spriteBatch object</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The frame is recomputed on every draw so the sprite follows the flag even when
            // something else sets it.
            UpdateAnimationFrame();
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Updates the animation frame of the object
        /// </summary>
        protected override void UpdateAnimationFrame()
        {
            frameRow = 0;
            if (IsOpen())
            {
                frameNum = 1;
            }
            else
            {
                frameNum = 0;
            }
        }

        /// <summary>
        /// Performed when the player interacts with the box
        /// </summary>
        public override void PerformInteractedAction()
        {
            string scriptText = "";
            if (IsOpen())
            {
                scriptText = "This is an empty box.";
            }
            else
            {
                scriptText = "Boop opened the present even[NEWLINE]though it wasn't his birthday.[NEWLINE]......[NEWLINE]Inside was an angry alligator!";
            }
            // The closed branch does not set the flag here. It queues a script that runs SETFLAG,
            // plays the open sound, pauses 50 and then shows the text. IsOpen stays false until
            // that script reaches its SETFLAG line.
            string scriptStr = (IsOpen() ? "" : "SETFLAG " + itemEventFlag + "\nSOUND NPCs/Treasure_Box/treasure_box_open\nPAUSE 50\n") + "TEXT " + scriptText;
            Script newScript = new Script(gcm);
            newScript.Load(scriptStr);
            gcm.AddScript(newScript);
        }

        /// <summary>
        /// Sets initialization data for the treasure box using specific arguments
        /// </summary>
        /// <param name="newText">Item event flag</param>
        /// <param name="newTextSpeed">Irrelevant</param>
        /// <param name="newTextSoundSpeed">Irrelevant</param>
        public override void SetData(string newText, int newTextSpeed, int newTextSoundSpeed)
        {
            // Only the first argument is used, as the flag name. Both speed arguments are ignored.
            itemEventFlag = newText;
        }
    }
}
