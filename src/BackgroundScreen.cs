using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    /// <summary>
    /// Background screen used for non-popup menu screens.
    /// </summary>
    public class BackgroundScreen : GameScreen
    {

        public BackgroundScreen()
        {
            // Half-second fades both on and off.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Loads graphics content for this screen. The background texture is
        /// provided by the ScreenManager, so nothing is loaded here.
        /// </summary>
        public override void LoadContent()
        {
        }

        public override void HandleInput(InputManager input)
        {
        }

        /// <summary>
        /// Updates the background screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            // Fade the popup alpha during transitions.
            // Alpha follows the transition, so the background fades in and out with the screen.
            Color color = new Color(Color.White, TransitionAlpha);
            // Source region is the top-left 1280x720 of the shared background texture, stretched
            // to ScrRect so the same art fills any screen size.
            Rectangle rect = new Rectangle(0, 0, 1280, 720);
            spriteBatch.Draw(ScreenManager.TexMainBkg, ScreenManager.ScrRect, rect, color );

            spriteBatch.End();
        }
    }
}
