/*
 * Moves a spike left 10 pixels per Update from a given start point. It fades in below x 1180 and
 * out below x 200, stepping alphaValue by fadeDir each frame. Each Update sets the colour tint
 * from alpha before moving, then rebuilds a 50 by 50 collision rectangle at the new position.
 * Collision tests made after Update therefore use the spot that Draw renders.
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
    class Spike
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


        public Spike(Texture2D t, float x, float y)
        {
            texture = t;
            position = new Vector2(x, y);
            
            // origY records the starting height passed in.
            origY = position.Y;
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            //fade on
            if (position.X < 1180 && alphaValue == 0)
            {
                // Starting at 0 with fadeDir 20, alpha reaches 260 after 13 frames. The byte clamp
                // holds the tint at 255, and fading stops.
                fade = true;
            }
            else if (position.X < 200 && alphaValue > 0)
            {
                fade = true;

                //fade off
                if (position.X < 200 && alphaValue > 0 && fadeDir == 20)
                {
                    // The direction is reversed only while fadeDir is still 20, so this happens
                    // once. Alpha then drops by 20 each frame to -20, where no branch matches
                    // again and the spike stays invisible.
                    fadeDir = -20;
                }
            }

            //set alpha value
            if (fade)
            {
                alphaValue += fadeDir;
                byte b = (byte)MathHelper.Clamp(alphaValue, 0, 255);
                colour = new Color(b, b, b, b);

                // Fading stops only after alpha leaves the 0 to 255 range, which is why the stored
                // value ends at 260 or -20 rather than at a bound.
                if (alphaValue > 255 || alphaValue < 0)
                {
                    fade = false;
                }
            }

            // Movement is a fixed 10 pixels per call and is not scaled by gameTime, so on-screen
            // speed depends on how often Update runs.
            position.X -= 10;

            //Collision Rectangle
            rectangle = new Rectangle((int)position.X, (int)position.Y, 50, 50);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (inverted) spriteBatch.Draw(texture, position, null, colour, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.FlipVertically, 0);
            else spriteBatch.Draw(texture, position, colour);
        }
    }
}
