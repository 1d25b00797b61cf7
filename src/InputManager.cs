using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    /// <summary>
    /// Helper for reading input from the gamepads. Keeps the current and the
    /// previous state of each pad, so a press can be told from a held button.
    /// </summary>
    public class InputManager
    {
        #region Fields

        const int MaxInputs = 4;

        readonly GamePadState[] currentGamePadStates = new GamePadState[MaxInputs];
        readonly GamePadState[] lastGamePadStates = new GamePadState[MaxInputs];

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the latest state of the gamepads.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                lastGamePadStates[i] = currentGamePadStates[i];
                currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }


        /// <summary>
        /// Helper for checking if a button was newly pressed during this update.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player. When a button press
        /// is detected, the output playerIndex reports which player pressed it.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer,
                                                     out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (currentGamePadStates[i].IsButtonDown(button) &&
                        lastGamePadStates[i].IsButtonUp(button));
            }
            else
            {
                // Accept input from any player.
                for (int i = 0; i < MaxInputs; i++)
                {
                    if (IsNewButtonPress(button, (PlayerIndex)i, out playerIndex))
                        return true;
                }
                playerIndex = PlayerIndex.One;
                return false;
            }
        }


        /// <summary>
        /// Checks for a "menu select" input action: a new press of A.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex);
        }


        /// <summary>
        /// Checks for a "menu cancel" input action: a new press of B.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex);
        }

        #endregion
    }
}
