/*
 * Moves one particle along its heading each update while its speed and alpha both decay by 10
 * percent per frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TIGLP
{
    class Particle
    {
        public Particle(Vector2 p, float r, float s, float f)
        {
            position = p;
            rotation = r;
            speed = s;
            scale = f;
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            // Rotation 0 heads straight up, since screen Y grows downward, and pi/2 heads right;
            // after 10 updates speed and alpha are about 35 percent of their start, so alpha 255
            // falls near 89.
            position.X += speed * (float)Math.Sin(rotation);
            position.Y -= speed * (float)Math.Cos(rotation);

            speed *= 0.9f;
            alpha *= 0.9f;
        }

        public Vector2 position;
        float speed;
        public float rotation;
        public Vector2 origin = new Vector2(2.5f, 8.5f);
        public float scale;
        public float alpha = 255;
    }
}
