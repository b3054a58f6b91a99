/*
 * Turns keyboard and first-gamepad state into game buttons with press-edge detection. In each
 * frame the caller must call StepBefore to sample, then query IsPressed, then call StepAfter so
 * that the last-state fields hold this frame for the next comparison. IsPressed ORs the keyboard
 * key and the pad button for each GameButton. Default reports "down now", Single reports "down now
 * but not last frame", and Held reports "down now and last frame". BlankNewPresses copies the
 * current state into the last state early, which suppresses Single for the rest of the frame.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Sweet33
{
    class UserInput
    {
        /// <summary>
        /// The current frame's snapshots, filled by StepBefore. They are structs, so later reads
        /// see this frame's copy.
        /// </summary>
        protected KeyboardState keyState;
        protected GamePadState padState;

        /// <summary>
        /// The previous frame's snapshots. Before the first StepAfter they are default structs with
        /// nothing down. A key held at startup therefore reads as a Single press on the first
        /// frame.
        /// </summary>
        protected KeyboardState lastKeyState;
        protected GamePadState lastPadState;

        /// <summary>
        /// Fixed to PlayerIndex.One in the constructor. No member here changes it.
        /// </summary>
        protected PlayerIndex controllerID;

        public UserInput()
        {
            controllerID = PlayerIndex.One;
        }

        //Save the current input state.
        public void StepBefore()
        {
            // Must run before any IsPressed call in a frame. Otherwise the comparisons use stale
            // current state.
            keyState = Keyboard.GetState();
            padState = GamePad.GetState(controllerID);
        }

        //Store the current state as the last state, so it is compared against on the next step.
        public void StepAfter()
        {
            // After this, last and current are equal until the next StepBefore. Single then
            // returns false for every button.
            lastKeyState = keyState;
            lastPadState = padState;
        }

        /// <summary>
        /// Useful mid-frame after a press has been handled. Until the next StepBefore, every
        /// currently-down button reads as Held and none as Single, so a second handler in the same
        /// frame does not see the press again.
        /// </summary>
        public void BlankNewPresses()
        {
            StepAfter();
        }

        public bool IsPressed(GameButton button, ButtonPressType pressType)
        {
            // Both flags start false. A GameButton with no case below leaves them false, so
            // IsPressed returns false for it in every press type.
            bool wasPressed = false, isCurrentlyPressed = false;
            switch (button)
            {
                case GameButton.Exit:
                    // Exit accepts Escape or the pad's Back button.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.Escape) || padState.IsButtonDown(Buttons.Back));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.Escape) || lastPadState.IsButtonDown(Buttons.Back));
                    break;
                case GameButton.Action:
                    // Action accepts Space or pad X.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.Space) || padState.IsButtonDown(Buttons.X));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.Space) || lastPadState.IsButtonDown(Buttons.X));
                    break;
                case GameButton.SubAction:
                    // SubAction accepts Z or pad A.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.Z) || padState.IsButtonDown(Buttons.A));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.Z) || lastPadState.IsButtonDown(Buttons.A));
                    break;
                case GameButton.Up:
                    // Each direction accepts the arrow key, the D-pad or the left thumbstick
                    // pushed that way. Any one of the three counts.
                    isCurrentlyPressed = ((keyState.IsKeyDown(Keys.Up) || padState.IsButtonDown(Buttons.DPadUp)) || padState.IsButtonDown(Buttons.LeftThumbstickUp));
                    wasPressed = ((lastKeyState.IsKeyDown(Keys.Up) || lastPadState.IsButtonDown(Buttons.DPadUp)) || lastPadState.IsButtonDown(Buttons.LeftThumbstickUp));
                    break;
                case GameButton.Down:
                    isCurrentlyPressed = ((keyState.IsKeyDown(Keys.Down) || padState.IsButtonDown(Buttons.DPadDown)) || padState.IsButtonDown(Buttons.LeftThumbstickDown));
                    wasPressed = ((lastKeyState.IsKeyDown(Keys.Down) || lastPadState.IsButtonDown(Buttons.DPadDown)) || lastPadState.IsButtonDown(Buttons.LeftThumbstickDown));
                    break;
                case GameButton.Left:
                    isCurrentlyPressed = ((keyState.IsKeyDown(Keys.Left) || padState.IsButtonDown(Buttons.DPadLeft)) || padState.IsButtonDown(Buttons.LeftThumbstickLeft));
                    wasPressed = ((lastKeyState.IsKeyDown(Keys.Left) || lastPadState.IsButtonDown(Buttons.DPadLeft)) || lastPadState.IsButtonDown(Buttons.LeftThumbstickLeft));
                    break;
                case GameButton.Right:
                    isCurrentlyPressed = ((keyState.IsKeyDown(Keys.Right) || padState.IsButtonDown(Buttons.DPadRight)) || padState.IsButtonDown(Buttons.LeftThumbstickRight));
                    wasPressed = ((lastKeyState.IsKeyDown(Keys.Right) || lastPadState.IsButtonDown(Buttons.DPadRight)) || lastPadState.IsButtonDown(Buttons.LeftThumbstickRight));
                    break;
                case GameButton._Special1:
                    // Tab or the right thumbstick pushed down.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.Tab) || padState.IsButtonDown(Buttons.RightThumbstickDown));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.Tab) || lastPadState.IsButtonDown(Buttons.RightThumbstickDown));
                    break;
                case GameButton._Special2:
                    // The tilde key or the right thumbstick pushed up.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.OemTilde) || padState.IsButtonDown(Buttons.RightThumbstickUp));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.OemTilde) || lastPadState.IsButtonDown(Buttons.RightThumbstickUp));
                    break;
                case GameButton._Key0:
                    // The digit keys, minus and backspace are keyboard-only and have no pad
                    // equivalent.
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D0));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D0));
                    break;
                case GameButton._Key1:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D1));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D1));
                    break;
                case GameButton._Key2:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D2));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D2));
                    break;
                case GameButton._Key3:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D3));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D3));
                    break;
                case GameButton._Key4:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D4));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D4));
                    break;
                case GameButton._Key5:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D5));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D5));
                    break;
                case GameButton._Key6:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D6));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D6));
                    break;
                case GameButton._Key7:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D7));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D7));
                    break;
                case GameButton._Key8:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D8));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D8));
                    break;
                case GameButton._Key9:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.D9));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.D9));
                    break;
                case GameButton._KeyMinus:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.OemMinus));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.OemMinus));
                    break;
                case GameButton._Backspace:
                    isCurrentlyPressed = (keyState.IsKeyDown(Keys.Back));
                    wasPressed = (lastKeyState.IsKeyDown(Keys.Back));
                    break;
            }

            // Default ignores the previous frame and reports only the current state.
            if (pressType == ButtonPressType.Default)
                return isCurrentlyPressed;
            else if (pressType == ButtonPressType.Single)
            {
                // A rising edge. If Space is up in frame 1 and down in frames 2 and 3, this is
                // true only in frame 2.
                if ((isCurrentlyPressed == true) && (wasPressed == false))
                    return true;
            }
            else if (pressType == ButtonPressType.Held)
            {
                // Continuous hold. In the same example it is false in frame 2 and true from frame
                // 3 on.
                if ((isCurrentlyPressed == true) && (wasPressed == true))
                    return true;
            }
            // Reached when a Single or Held condition fails, or when pressType matches none of the
            // three branches.
            return false;

        }
    }
}
