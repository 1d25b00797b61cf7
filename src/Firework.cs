/*
 * Launches one firework from (400, 600) with a random sideways and upward velocity. Once its owner
 * flags it dead, it stops moving and hands updates and drawing to its 430 sparks. The constructor
 * builds every spark up front with the shared spark texture. The owning game sets Texture for the
 * shell, then copies Position into each spark before setting Dead. Update and Draw both branch on
 * Dead, so the shell and its sparks are never moved or drawn in the same frame.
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
    partial class Firework
    {
        //Variables
        static System.Random rand = new System.Random();
        Texture2D texture;
        public enum TYPES
        {
            RED,
            BLUE,
            PINK,
            PURPLE
        }

        public TYPES TYPE;
        bool dead = false;
        Vector2 position;
        Vector2 velocity;
        List<Spark> sparks = new List<Spark>();
        float life;

        //Constructor
        public Firework(TYPES type, Texture2D sparkTexture)
        {
            Color color = new Color();
            TYPE = type;

            switch (type)
            {
                case TYPES.RED:
                    color = new Color(1, 0, 0, 1);
                    break;
                case TYPES.BLUE:
                    color = new Color(0, 0, 1, 1);
                    break;
                case TYPES.PINK:
                    color = new Color(1, 0, 1, 1);
                    break;
                case TYPES.PURPLE:
                    color = new Color(.7f, 0, 1, 1);
                    break;
            }

            // Each channel is 0..999 divided by 1000, giving 0.000 to 0.999.
            float r = rand.Next(0, 1000) / 1000f;
            float g = rand.Next(0, 1000) / 1000f;
            float b = rand.Next(0, 1000) / 1000f;
            color = new Color(r, g, b);

            // The 30 yellow sparks use speed denominator 50, so they reach up to 199/50 = 3.98
            // pixels per update and form the widest ring. The 100 white sparks (denominator 170)
            // top out near 1.17, and the 300 colored ones (100) near 1.99.
            for (int i = 0; i < 30; i ++)
            {
                sparks.Add(new Spark(Color.Yellow, 50f));
                sparks.Last().Texture = sparkTexture;
            }

            for (int i = 0; i < 100; i ++)
            {
                sparks.Add(new Spark(Color.White, 170f));
                sparks.Last().Texture = sparkTexture;
            }

            for (int i = 0; i < 300; i ++)
            {
                sparks.Add(new Spark(color, 100f));
                sparks.Last().Texture = sparkTexture;
            }
            // Sparks keep their default position until the game copies this position into them at
            // the burst.
            position = new Vector2(400, 600);
            // Before dividing by 100, X is -300..299 and Y is -899..-600. That gives -3.00..2.99
            // and -8.99..-6.00 pixels per update, where negative Y moves up the screen.
            velocity = new Vector2(rand.Next(-300, +300), -rand.Next(600, 900));
            velocity /= 100;

            // Next(50, 100) returns 50..99, so life starts between 0.50 and 0.99 seconds.
            life = rand.Next(50, 100);
            life /= 100;
        }

        //Updates the firework
        public void Update(GameTime gameTime)
        {
            if (dead)
            {
                foreach (Spark spark in sparks)
                    spark.Update(gameTime);
            }
            else
            {
                position += velocity;
                // Gravity is added once per update and is not scaled by elapsed time. For example,
                // a launch Y speed of -6.00 rises past -0.5 after 69 updates (6.00 - 0.08 * 69 =
                // 0.48), and the game then marks the firework dead.
                velocity.Y += 0.08f;
                life -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        //Draws the firework
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!dead)
                spriteBatch.Draw(texture, position, Color.White);
            else
            {
                foreach (Spark spark in sparks)
                    spark.Draw(spriteBatch);
            }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public bool Dead
        {
            get { return dead; }
            set { dead = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public List<Spark> Sparks
        {
            get { return sparks; }
            set { sparks = value; }
        }

        public float Life
        {
            get { return life; }
            set { life = value; }
        }
    }
}
