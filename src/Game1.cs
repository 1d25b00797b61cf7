/*
 * Runs the fireworks display. Pressing Space adds a firework, and each frame updates every
 * firework. Any firework whose upward speed has fallen to 0.5 pixels per update or less is turned
 * into a burst of sparks. Everything is then drawn on a black screen. The screen manager component
 * added in the constructor is updated and drawn through the base Update and Draw calls.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        //Variables
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        List<Firework> Fireworks;

        Texture2D fireworkTexture;
        Texture2D sparkTexture;
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The screen stack of the video player draws over the fireworks.
            ScreenManager screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new PlayerScreen(), null);
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            fireworkTexture = Content.Load<Texture2D>("firework");
            sparkTexture = Content.Load<Texture2D>("spark");

            // The list is created here because LoadContent runs inside base.Initialize, before the
            // first Update or Draw reads it.
            Fireworks = new List<Firework>();
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);

            if (gamePadState.Buttons.Back == ButtonState.Pressed)
                Exit();

            //Press the space key to create fireworks
            if (Input.KeyPressed(Keys.Space))
            {
                Fireworks.Add(new Firework(Firework.TYPES.PURPLE, sparkTexture));
                Fireworks.Last().Texture = fireworkTexture;
            }

            Input.Update();

            //The update method for the firework
            for (int c = 0; c < Fireworks.Count; c ++)
            {
                Fireworks[c].Update(gameTime);

                // Spark positions are copied only on the first frame this holds, while Dead is
                // still false. On later frames the sparks move on from that burst point under
                // their own velocity.
                if (Fireworks[c].Velocity.Y >= -.5f)
                {
                    if (!Fireworks[c].Dead)// Set the position of the sparks if they are not already dead
                    {
                        for (int s = 0; s < Fireworks[c].Sparks.Count; s ++)
                            Fireworks[c].Sparks[s].Position = Fireworks[c].Position;
                    }

                    Fireworks[c].Dead = true;   // Kills the firework
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            //The draw method for the fireworks
            foreach (Firework firework in Fireworks)
                firework.Draw(spriteBatch);

            spriteBatch.End();
            // base.Draw runs after spriteBatch.End, so components drawn there render after the
            // fireworks.
            base.Draw(gameTime);
        }
    }
}
