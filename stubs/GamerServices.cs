// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and marketplace),
// which MonoGame lacks. There is no LIVE service here: nobody is signed in, the sign-in pane signs
// nobody in, no Guide pane is shown, and the marketplace answers unpaid, so trial mode stays on.
// Only a test's own call may turn trial mode off or sign a gamer in, through the internal members.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The Guide: sign-in pane, marketplace and the trial licence.
    /// </summary>
    public static class Guide
    {
        static bool isTrialMode = true;

        /// <summary>
        /// True while the game is not bought. Nothing here buys it.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// No Guide pane is ever shown here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// How often the marketplace was asked for.
        /// </summary>
        internal static int MarketplaceShown { get; private set; }

        /// <summary>
        /// The sign-in pane: with no LIVE service, nobody signs in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// The marketplace: it answers unpaid, so the licence stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            MarketplaceShown++;
        }
    }

    /// <summary>
    /// A gamer signed in on a pad.
    /// </summary>
    public class SignedInGamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        PlayerIndex playerIndex;
        bool isSignedInToLive;

        internal SignedInGamer(PlayerIndex playerIndex, bool isSignedInToLive)
        {
            this.playerIndex = playerIndex;
            this.isSignedInToLive = isSignedInToLive;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public bool IsSignedInToLive
        {
            get { return isSignedInToLive; }
        }

        /// <summary>
        /// The gamers signed in now.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public static event EventHandler<SignedInEventArgs> SignedIn;

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        /// <summary>
        /// Signs a gamer in and raises SignedIn.
        /// </summary>
        internal static void SignIn(SignedInGamer gamer)
        {
            signedInGamers.Add(gamer);
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }

        /// <summary>
        /// Signs a gamer out and raises SignedOut.
        /// </summary>
        internal static void SignOut(SignedInGamer gamer)
        {
            signedInGamers.Remove(gamer);
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    /// <summary>
    /// The gamers signed in now.
    /// </summary>
    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
            : base(new List<SignedInGamer>())
        {
        }

        internal void Add(SignedInGamer gamer)
        {
            Items.Add(gamer);
        }

        internal void Remove(SignedInGamer gamer)
        {
            Items.Remove(gamer);
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        SignedInGamer gamer;

        public SignedInEventArgs(SignedInGamer gamer)
        {
            this.gamer = gamer;
        }

        public SignedInGamer Gamer
        {
            get { return gamer; }
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        SignedInGamer gamer;

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            this.gamer = gamer;
        }

        public SignedInGamer Gamer
        {
            get { return gamer; }
        }
    }
}
