/*
 * Drives a whole Game1 through Session, pressing virtual pad buttons and the space key frame by
 * frame, and checks each job by reading the screen stack, ScreenManager's public fields and
 * private fields reached by reflection. Claim is the common first step of the pad tests: a Start
 * press, then frames until only two screens are left. Guide.IsTrialMode is static and shared by
 * every test, so the one test that turns it off puts it back in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Fireworks.Tests
{
    /// <summary>
    /// One test a job, through Game1 as the program runs it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Single throws unless exactly one PlayerScreen is on the stack.
        /// </summary>
        static PlayerScreen Player(Session session)
        {
            return session.Stack.OfType<PlayerScreen>().Single();
        }

        /// <summary>
        /// Reads PlayerScreen's private player field; the tests take null as no video player, and
        /// reach the members of a non-null one through reflection.
        /// </summary>
        static object VideoPlayer(Session session)
        {
            return Session.Field<object>(Player(session), "player");
        }

        /// <summary>
        /// Waiting for the stack to fall back to two screens lets the start box finish leaving
        /// before the caller goes on; Until fails the test if that takes more than its frame bound.
        /// </summary>
        static void Claim(Session session, IntPtr pad)
        {
            session.Press(pad, Session.Start);
            session.Until(() => session.Stack.Count == 2);
        }

        static MediaState State(object videoPlayer)
        {
            return (MediaState)videoPlayer.GetType().GetProperty("State").GetValue(videoPlayer);
        }

        [Fact]
        public void StartOnAnyPadClaimsThePlayer()
        {
            using (Session session = new Session())
            {
                // The first pad stays idle, so a claim made on the second one must come out as
                // GamePadId 1 and PlayerIndex.Two.
                session.AttachPad();
                var padTwo = session.AttachPad();
                List<GameScreen> stack = session.Stack;
                Assert.IsType<BackgroundScreen>(stack[0]);
                Assert.IsType<PlayerScreen>(stack[1]);
                Assert.IsType<MessageBoxScreen>(stack[2]);
                // Nobody has claimed the player yet, so GamePadId still holds its initial -1.
                Assert.Equal(-1, session.Screens.GamePadId);

                session.Press(padTwo, Session.Start);

                Assert.Equal(1, session.Screens.GamePadId);
                Assert.Equal(PlayerIndex.Two, Player(session).ControllingPlayer);
                // The claim is already set when Press returns, while the start box still needs
                // more frames to leave.
                session.Until(() => session.Stack.Count == 2);
            }
        }

        [Fact]
        public void SpaceLaunchesAFireworkThatBurstsIntoFadingSparks()
        {
            using (Session session = new Session())
            {
                // The test holds the same list object as Game1, so it sees each firework the game
                // adds.
                List<Firework> fireworks = Session.Field<List<Firework>>(session.Game, "Fireworks");
                session.PressSpace();
                Firework firework = Assert.Single(fireworks);
                Assert.False(firework.Dead);

                // Once the rocket is dead its Velocity.Y is at least -.5 and every spark still
                // sits at the rocket's position.
                session.Until(() => firework.Dead);
                Assert.True(firework.Velocity.Y >= -.5f);
                Assert.All(firework.Sparks, spark => Assert.Equal(firework.Position, spark.Position));

                // Five frames later at least one spark has moved off that point and every alpha is
                // below 1.
                session.Frames(5);
                Assert.Contains(firework.Sparks, spark => spark.Position != firework.Position);
                Assert.All(firework.Sparks, spark => Assert.True(spark.Alpha < 1));
            }
        }

        [Fact]
        public void BackOnPadOneEndsTheGame()
        {
            using (Session session = new Session())
            {
                var padOne = session.AttachPad();
                // Back held on the first pad ends the game with no claim and no box; Exited is set
                // by Game.Exiting.
                session.Hold(padOne, Session.Back, true);
                Assert.True(session.Exited);
            }
        }

        [Fact]
        public void TrialOfferGoesThroughSignInAndStaysTrial()
        {
            using (Session session = new Session())
            {
                var pad = session.AttachPad();
                Claim(session, pad);

                // In trial mode A puts a MessageBoxScreen on top; B dismisses it and the stack
                // goes back to two.
                session.Press(pad, Session.A);
                Assert.IsType<MessageBoxScreen>(session.Stack.Last());
                session.Press(pad, Session.B);
                session.Until(() => session.Stack.Count == 2);

                // The first A opens the box again and the second answers it, leaving a
                // PurchaseScreen with a SignInScreen above it; nobody signs in, so the stack
                // returns to two, trial mode stays on and no video player exists.
                session.Press(pad, Session.A);
                session.Press(pad, Session.A);
                Assert.Contains(session.Stack, screen => screen is PurchaseScreen);
                Assert.IsType<SignInScreen>(session.Stack.Last());
                session.Until(() => session.Stack.Count == 2);

                Assert.True(Guide.IsTrialMode);
                Assert.Null(VideoPlayer(session));
            }
        }

        [Fact]
        public void BoughtGamePlaysPausesAndStops()
        {
            // Switched off only inside try, because every later test expects the trial licence.
            Guide.IsTrialMode = false;
            try
            {
                using (Session session = new Session())
                {
                    var pad = session.AttachPad();
                    Claim(session, pad);

                    // With the game bought, A starts a looped player at once; its frame is the
                    // texture loaded as video, the same object a second Load returns from the
                    // content manager's cache.
                    session.Press(pad, Session.A);
                    object first = VideoPlayer(session);
                    Assert.Equal(MediaState.Playing, State(first));
                    Assert.True((bool)first.GetType().GetProperty("IsLooped").GetValue(first));
                    Assert.Same(session.Game.Content.Load<Texture2D>("video"), first.GetType().GetMethod("GetTexture").Invoke(first, null));

                    // Each Y press toggles between Paused and Playing on the same player.
                    session.Press(pad, Session.Y);
                    Assert.Equal(MediaState.Paused, State(first));
                    session.Press(pad, Session.Y);
                    Assert.Equal(MediaState.Playing, State(first));

                    // B drops the player, and the next A makes a new one that starts Playing.
                    session.Press(pad, Session.B);
                    Assert.Null(VideoPlayer(session));

                    session.Press(pad, Session.A);
                    Assert.NotSame(first, VideoPlayer(session));
                    Assert.Equal(MediaState.Playing, State(VideoPlayer(session)));
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void ExitBoxReturnsOrEndsTheGame()
        {
            using (Session session = new Session())
            {
                session.AttachPad();
                var padTwo = session.AttachPad();
                // The claim goes through the second pad, and all later presses use that pad.
                Claim(session, padTwo);

                // X opens a box and B cancels it, leaving isExit false.
                session.Press(padTwo, Session.X);
                Assert.IsType<MessageBoxScreen>(session.Stack.Last());
                session.Press(padTwo, Session.B);
                session.Until(() => session.Stack.Count == 2);
                Assert.False(session.Screens.isExit);

                // Back opens a box and A confirms it; isExit is set, and ScreenManager.Update
                // calls Game.Exit on a later frame of the same Press, which sets Exited.
                session.Press(padTwo, Session.Back);
                Assert.IsType<MessageBoxScreen>(session.Stack.Last());
                session.Press(padTwo, Session.A);
                Assert.True(session.Screens.isExit);
                Assert.True(session.Exited);
            }
        }
    }
}
