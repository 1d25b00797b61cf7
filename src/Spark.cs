/*
 * Models one particle that starts from its assigned Position, moves by its velocity each update,
 * falls under gravity and fades out over about one second. A Firework creates it with a color and
 * speed denominator, sets its texture, and positions and updates it once the firework bursts.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    partial class Spark
    {
        //Variables
        static Random rand = new Random();
        Texture2D texture;
        Vector2 position;
        Vector2 velocity;
        Color color;
        bool dead = false;
        float alpha;

        //Constructor
        public Spark(Color color_, float speedDenom)
        {
            color = color_;
            alpha = 1;

            // Speed is 0..199 divided by speedDenom, so a larger denominator gives a slower spark.
            // For example, 199/100 = 1.99 pixels per update.
            float speed = rand.Next(0, 200) / speedDenom;
            // The angle is 0..3599 tenths of a degree, giving 0 to 359.9 degrees, so sparks spread
            // in every direction.
            float rotation = MathHelper.ToRadians(rand.Next(0, 3600) / 10f);

            velocity = new Vector2(speed * (float)Math.Cos(rotation), speed * (float)Math.Sin(rotation));
        }

        //Spark updates
        public void Update(GameTime gameTime)
        {
            position += velocity;
            velocity.Y += .05f;
            // Alpha drops by elapsed seconds, so starting from 1 it reaches 0 after about one
            // second of updates.
            alpha -= (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        //Draws the spark with its alpha
        public void Draw(SpriteBatch spriteBatch)
        {
            // Only the alpha byte is overwritten; the red, green and blue channels stay as given
            // to the constructor.
            color.A = (byte)(alpha * 255);
            // A negative alpha has no meaningful byte value, so A is forced to 0 and the spark
            // stays invisible.
            if (alpha < 0) color.A = 0;
            spriteBatch.Draw(texture, position, color);
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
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

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool Dead
        {
            get { return dead; }
            set { dead = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }
    }
}
