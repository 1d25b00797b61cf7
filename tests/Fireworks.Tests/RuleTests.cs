/*
 * Checks the rules the jobs rest on one at a time: transition timing with hand-fed GameTime steps,
 * how ScreenManager hands out input and hides covered screens, new-press detection on a separate
 * InputManager, and the sign-in and marketplace path. The transition test calls GameScreen.Update
 * directly instead of running frames, so each step's elapsed time is exact. The sign-in test signs
 * a gamer in through the internal member and signs it out in finally, because the collection of
 * signed-in gamers is static and outlives the session.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Fireworks.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: screen transitions and stacking, pad input, sign-in.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Counts each HandleInput call; everything else comes from GameScreen.
        /// </summary>
        class Probe : GameScreen
        {
            public int Inputs;

            public Probe(double onSeconds, double offSeconds, ScreenType screenType)
            {
                TransitionOnTime = TimeSpan.FromSeconds(onSeconds);
                TransitionOffTime = TimeSpan.FromSeconds(offSeconds);
                ScreenType = screenType;
            }

            public override void HandleInput(InputManager input)
            {
                Inputs++;
            }
        }

        static GameTime Step(double seconds)
        {
            // Elapsed game time is the given seconds; total game time stays zero.
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void TransitionsTakeTheirTimeAndExitingScreensLeave()
        {
            using (Session session = new Session())
            {
                Probe fading = new Probe(0.5, 0.5, ScreenType.Popup);
                session.Screens.AddScreen(fading, null);
                // A quarter second into a half-second fade the screen is still TransitionOn, and
                // its alpha is expected to read 127.
                fading.Update(Step(0.25), false, false);
                Assert.Equal(ScreenState.TransitionOn, fading.ScreenState);
                Assert.Equal(127, fading.TransitionAlpha);
                // The second quarter completes the fade.
                fading.Update(Step(0.25), false, false);
                Assert.Equal(ScreenState.Active, fading.ScreenState);

                fading.ExitScreen();
                // After ExitScreen the screen stays on the stack through the first quarter of its
                // fade-off and is gone after the second.
                fading.Update(Step(0.25), false, false);
                Assert.Equal(ScreenState.TransitionOff, fading.ScreenState);
                Assert.Contains(fading, session.Stack);
                fading.Update(Step(0.25), false, false);
                Assert.DoesNotContain(fading, session.Stack);

                // With zero transition times one tiny step makes the screen Active, and ExitScreen
                // removes it at once, with no Update.
                Probe instant = new Probe(0, 0, ScreenType.Popup);
                session.Screens.AddScreen(instant, null);
                instant.Update(Step(0.001), false, false);
                Assert.Equal(ScreenState.Active, instant.ScreenState);
                instant.ExitScreen();
                Assert.DoesNotContain(instant, session.Stack);
            }
        }

        [Fact]
        public void TopScreenTakesTheInputAndOnlyANormalScreenCoversTheOthers()
        {
            using (Session session = new Session())
            {
                GameScreen startBox = session.Stack.Last();
                // The start box is on top when the session starts; waiting until it is Active
                // gives a settled stack below the probes.
                session.Until(() => startBox.ScreenState == ScreenState.Active);
                // The popup on top gets one HandleInput each frame, three in all, while the start
                // box stays Active because a Popup never sets coveredByOtherScreen.
                Probe popup = new Probe(0, 0, ScreenType.Popup);
                session.Screens.AddScreen(popup, null);
                session.Frames(3);
                Assert.Equal(3, popup.Inputs);
                Assert.Equal(ScreenState.Active, startBox.ScreenState);

                // A Normal screen above takes the input, so the popup's count stays 3, and it sets
                // coveredByOtherScreen for every screen below, so the popup and the start box both
                // end up Hidden.
                Probe cover = new Probe(0, 0, ScreenType.Normal);
                session.Screens.AddScreen(cover, null);
                session.Until(() => startBox.ScreenState == ScreenState.Hidden);
                Assert.Equal(3, popup.Inputs);
                Assert.True(cover.Inputs > 0);
                Assert.Equal(ScreenState.Hidden, popup.ScreenState);
            }
        }

        [Fact]
        public void OnlyANewPressOnTheControllingPadCounts()
        {
            using (Session session = new Session())
            {
                session.AttachPad();
                var padTwo = session.AttachPad();
                // A separate InputManager, so its states move only with the Update calls here, not
                // with the game's frames.
                InputManager input = new InputManager();
                PlayerIndex playerIndex;
                // This first read, with nothing held, becomes the previous state for the next
                // Update.
                input.Update();

                session.Hold(padTwo, Session.A, true);
                input.Update();
                // A null player accepts any pad and reports the pad that pressed, Two; pad One
                // never pressed, and B was never pressed anywhere.
                Assert.True(input.IsMenuSelect(null, out playerIndex));
                Assert.Equal(PlayerIndex.Two, playerIndex);
                Assert.False(input.IsMenuSelect(PlayerIndex.One, out playerIndex));
                Assert.True(input.IsMenuSelect(PlayerIndex.Two, out playerIndex));
                Assert.False(input.IsMenuCancel(null, out playerIndex));

                // With A still held, this Update copies the down state into the previous states,
                // so it no longer counts as new.
                input.Update();
                Assert.False(input.IsMenuSelect(null, out playerIndex));
            }
        }

        [Fact]
        public void SignedInGamerGetsTheMarketplaceOnce()
        {
            SignedInGamer gamer = new SignedInGamer(PlayerIndex.Two, true);
            try
            {
                using (Session session = new Session())
                {
                    // MarketplaceShown is static and other tests may have raised it, so only the
                    // change from this baseline is checked.
                    int shown = Guide.MarketplaceShown;
                    // Nobody is signed in, so the PurchaseScreen puts a SignInScreen on top;
                    // signing in raises SignedIn, both leave, and the marketplace count rises by
                    // one.
                    session.Screens.AddScreen(new PurchaseScreen(), PlayerIndex.Two);
                    Assert.IsType<SignInScreen>(session.Stack.Last());
                    SignedInGamer.SignIn(gamer);
                    session.Until(() => session.Stack.Count == 3);
                    Assert.Equal(shown + 1, Guide.MarketplaceShown);

                    // Signed in already: straight to the marketplace, with no sign-in pane.
                    session.Screens.AddScreen(new PurchaseScreen(), PlayerIndex.Two);
                    Assert.IsType<PurchaseScreen>(session.Stack.Last());
                    session.Until(() => session.Stack.Count == 3);
                    // ShowMarketplace only counts, so trial mode stays on.
                    Assert.Equal(shown + 2, Guide.MarketplaceShown);
                    Assert.True(Guide.IsTrialMode);

                    // A sign-in screen that finds the gamer signed in accepts at once.
                    bool accepted = false;
                    SignInScreen signIn = new SignInScreen();
                    // The handler is attached before AddScreen, so it is already in place when the
                    // screen accepts.
                    signIn.Accepted += (sender, e) => accepted = true;
                    session.Screens.AddScreen(signIn, PlayerIndex.Two);
                    session.Until(() => session.Stack.Count == 3);
                    Assert.True(accepted);
                }
            }
            finally
            {
                // Signing out restores the empty static collection for later tests.
                SignedInGamer.SignOut(gamer);
            }
        }
    }
}
