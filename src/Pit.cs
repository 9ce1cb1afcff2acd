/*
 * Moves a pit left 10 pixels per Update along a fixed Y of 550. It fades in from invisible once it
 * passes x 1180 and fades out again below x 200. Update changes alphaValue, the colour tint and
 * the position, then rebuilds rectangle from the new position, so the collision box matches where
 * Draw puts the texture that frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TIGLP
{
    class Pit
    {
        Texture2D texture;
        public Vector2 position;
        public Rectangle rectangle;
        public Color colour;
        public float alphaValue = 0f; //0 to 255
        public bool fade = false;
        public int fadeDir = 20;

        public float origY;
        public bool landed = false;
        public bool inverted = false;

        public List<Vector2> origPosition = new List<Vector2>();
        public List<Color> origColour = new List<Color>();
        public List<float> origAlpha = new List<float>();
        public List<int> origFadeDir = new List<int>();
        public List<bool> origFade = new List<bool>();
        public List<bool> origLanded = new List<bool>();
        public List<bool> origInverted = new List<bool>();


        public Pit(Texture2D t, float x)
        {
            texture = t;
            // Only X is supplied, so every pit sits on the same row at Y 550, and origY keeps that
            // starting height.
            position = new Vector2(x, 550);

            origY = position.Y;
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            //fade on
            if (position.X < 1180 && alphaValue == 0)
            {
                // Fade-in: alpha climbs 20, 40, ... 240, 260. On the 13th frame it exceeds 255,
                // fading stops and the tint stays clamped to full white.
                fade = true;
            }
            else if (position.X < 200 && alphaValue > 0)
            {
                fade = true;

                //fade off
                if (position.X < 200 && alphaValue > 0 && fadeDir == 20)
                {
                    // Flipping the direction here turns the finished fade-in into a fade-out. From
                    // 260, alpha falls to -20 over 14 frames and then stays there, since neither
                    // branch matches a negative alpha.
                    fadeDir = -20;
                }
            }

            //set alpha value
            if (fade)
            {
                alphaValue += fadeDir;
                byte b = (byte)MathHelper.Clamp(alphaValue, 0, 255);
                // All four channels equal b, so the tint runs from transparent black to opaque
                // white.
                colour = new Color(b, b, b, b);

                if (alphaValue > 255 || alphaValue < 0)
                {
                    fade = false;
                }
            }

            position.X -= 10;

            //Collision Rectangle
            rectangle = new Rectangle((int)position.X, (int)position.Y - 10, 50, 40);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The zero origin means the vertical flip happens within the texture's own bounds at
            // the same position.
            if (inverted) spriteBatch.Draw(texture, position, null, colour, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.FlipVertically, 0);
            else spriteBatch.Draw(texture, position, colour);
        }
    }
}
