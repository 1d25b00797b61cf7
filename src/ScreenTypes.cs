using System;
using Microsoft.Xna.Framework;

namespace Fireworks
{
    /// <summary>
    /// How a screen stacks: a Normal screen covers the screens below it, a Popup or a
    /// Transparent screen lets them show.
    /// </summary>
    public enum ScreenType
    {
        Normal,
        Popup,
        Transparent,
    }

    /// <summary>
    /// Describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// The buttons a MessageBoxScreen answers to.
    /// </summary>
    public enum MessageKind
    {
        Confirmation,
        Information,
        Start,
    }

    /// <summary>
    /// Horizontal alignment of the lines that DrawStringExt draws.
    /// </summary>
    public enum AlignText
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Custom event argument which includes the index of the player who
    /// triggered the event.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Gets the index of the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
