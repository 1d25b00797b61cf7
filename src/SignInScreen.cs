using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Fireworks
{
    /// <summary>
    /// A popup screen for signing in.
    /// </summary>
    class SignInScreen : GameScreen
    {
        #region Fields

        bool isSignedInToLive;
        bool isConnecting;
        SignedInGamer signedInGamer;

        #endregion


        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion


        #region Initialization

        /// <summary>
        /// Gets or sets the signed-in gamer associated with this screen.
        /// </summary>
        public SignedInGamer SignedInGamer
        {
            get
            {
                return signedInGamer;
            }
            set
            {
                signedInGamer = value;
            }
        }

        /// <summary>
        /// Sent when the gamer has successfully signed into Xbox LIVE.
        /// </summary>
        public void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // ControllingPlayer is nullable, so with no controlling player the comparison is false
            // and the event is ignored.
            if (e.Gamer.PlayerIndex == ControllingPlayer)
            {
                isSignedInToLive = true;
            }
        }


        /// <summary>
        /// Sent when the gamer has successfully signed out of Xbox LIVE.
        /// </summary>
        public void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == ControllingPlayer)
            {
                isSignedInToLive = false;
            }
        }


        /// <summary>
        /// Creates the sign in popup.
        /// </summary>
        public SignInScreen()
        {
            ScreenType = ScreenType.Popup;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads content for this screen.
        /// We use this to keep track of the SignIn state.
        /// </summary>
        public override void LoadContent()
        {
            // These are static events of SignedInGamer, so they fire for every profile. The
            // handlers filter by ControllingPlayer.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs> (SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs> (SignedInGamer_SignedOut);

            SignedInGamerCollection signedInGamers = SignedInGamer.SignedInGamers;

            foreach (SignedInGamer gamer in signedInGamers)
            {
                // ControllingPlayer.Value throws if the screen was added without a player.
                if ((gamer.PlayerIndex == ControllingPlayer.Value) &&
                    (gamer.IsSignedInToLive))
                {
                    // The gamer is already signed in: go on to the purchase, with no sign-in pane
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                    ExitScreen();
                    return;
                }
            }

            // Starts out unsigned. Only a SignedIn event for the controlling player can set it
            // true before the Guide closes.
            isSignedInToLive = false;
            isConnecting = true;
        }


        /// <summary>
        /// Unloads content for this screen.
        /// We stop tracking the SignIn state here.
        /// </summary>
        public override void UnloadContent()
        {
            SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs> (SignedInGamer_SignedIn);
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs> (SignedInGamer_SignedOut);
        }


        #endregion


        #region Update and Draw

        /// <summary>
        /// Updates the state of the sign in screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Two phases. First wait for the Guide to be free and open it, then wait for it to
            // close and report the result.
            if (isConnecting)
            {
                if (!Guide.IsVisible)
                {
                    // Cleared before the call so the Guide is opened only once. ShowSignIn(1,
                    // true) asks for one pane and online profiles only.
                    isConnecting = false;

                    // Bring the blade to let the user sign
                    Guide.ShowSignIn(1, true);
                }
            }
            else
            {
                // This extra check makes the code more robust:
                // We can get called again in certain situations
                if (!Guide.IsVisible && ScreenState == ScreenState.Active)
                {
                    // Either we have been signed in, or not
                    if (isSignedInToLive) 
                    {
                        // The user is now signed. Let's remove this screen and go to the next
                        // step, which is purchasing
                        if (Accepted != null)
                            Accepted(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                    }
                    else
                    {
                        // The sign in failed for some reason. We lost.
                        if (Cancelled != null)
                            Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                    }
                    // ExitScreen starts a 0.2 s fade-off that leaves the Active state, so the
                    // event above is raised only once.
                    ExitScreen();
                }
            }
        }
        #endregion

    }
}
