using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Fireworks
{
    /// <summary>
    /// A popup screen for purchasing a product from the marketplace.
    /// </summary>
    class PurchaseScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Set when the controlling gamer is signed in to LIVE, either at load or through
        /// SignInScreen. Cleared once the marketplace is opened, so it opens only once.
        /// </summary>
        bool showMarketPlace;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion


        #region Initialization


        /// <summary>
        /// Creates the purchase popup.
        /// </summary>
        public PurchaseScreen()
        {
            ScreenType = ScreenType.Popup;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        #endregion


        #region Handle Input

        void OnSignedIn(object sender, PlayerIndexEventArgs e)
        {
            showMarketPlace = true;
        }


        void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }


        /// <summary>
        /// This screen takes no direct input.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
        }


        #endregion


        #region Update and Draw


        /// <summary>
        /// Loads the screen, asking the gamer to sign in first when needed.
        /// </summary>
        public override void LoadContent()
        {
            // A purchase only makes sense if the gamer is signed in to LIVE
            SignedInGamerCollection signedInGamers = SignedInGamer.SignedInGamers;

            foreach (SignedInGamer gamer in signedInGamers)
            {
                // ControllingPlayer must be set when this screen is added, because .Value throws
                // on null.
                if ((gamer.PlayerIndex == ControllingPlayer.Value) &&
                    (gamer.IsSignedInToLive))
                {
                    // The gamer is signed in, let's go directly to the marketplace
                    showMarketPlace = true;
                    break;
                }
            }

            // With no matching gamer a SignInScreen is stacked on top. Its outcome either enables
            // the marketplace or exits this screen.
            if (!showMarketPlace)
            {
                // We need some gamer to sign in
                SignInScreen newScreen = new SignInScreen();

                newScreen.Accepted += OnSignedIn;
                newScreen.Cancelled += OnCancel;

                ScreenManager.AddScreen(newScreen, ControllingPlayer);
            }
        }


        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // This extra check makes the code more robust:
            // We can get called again in certain situations
            if (ScreenState == ScreenState.Active)
            {
                // Nothing here runs during the 0.2 s fade-in or once ExitScreen has started the
                // fade-off. A full licence ends the flow whatever the Guide is doing.
                if (!Guide.IsTrialMode)
                {
                    // The license has been purchased (or simulated)

                    // Let's exit the screen
                    ExitScreen();
                }

                // The marketplace can only be opened while the Guide is closed. When the Guide
                // closes again with the flag already cleared, the flow is over and the screen
                // exits.
                if (!Guide.IsVisible)
                {
                    if (showMarketPlace)
                    {
                        // The sign in happened, let's go to the marketplace
                        Guide.ShowMarketplace(ControllingPlayer.Value);
                        showMarketPlace = false;
                    }
                    else
                    {
                        // Either something failed or the purchase was done,
                        // let's get out
                        ExitScreen();
                    }
                }
            }
        }

        #endregion
    }
}
