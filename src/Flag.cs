/*
 * Scrolls a numbered marker left across the screen and fades it out near the left edge. Update
 * must run each frame before Draw: it steps alphaValue by fadeDir, turns the result into the
 * colour tint, then moves the marker 10 pixels left. Draw reads colour and inverted and draws the
 * texture flipped or plain, with the number 50 pixels above it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TIGLP
{
    class Flag
    {
        Texture2D texture;
        public Vector2 position;
        public int flagNumb;
        SpriteFont font;

        public float alphaValue = 255f; //0 to 255
        public Color colour = Color.White;
        public bool fade = false;
        public int fadeDir = -20;

        public Vector2 origPosition;
        public Color origColour;
        public float origAlpha;
        public int origFadeDir;
        public bool origFade;
        public Vector2 distMoved;

        public bool inverted = false;
        public bool blocksFall = false;
        public bool blocksRise = false;
        public bool invert;
        public bool invertRecovering = false;


        public Flag(Texture2D t, Vector2 p, int f, SpriteFont f2)
        {
            texture = t;
            // Y is raised 46 pixels so the marker sits above the point passed in.
            position = new Vector2(p.X, p.Y - 46);
            flagNumb = f;
            font = f2;
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            //fade on
            if (position.X < 1180 && alphaValue == 0)
            {
                // A flag starts at alpha 255, so this fade-in branch fires only if alphaValue is
                // exactly 0. A finished fade-out ends at -5 rather than 0, so it does not restart.
                fade = true;
            }
            else if (position.X < 200 && alphaValue > 0)
            {
                fade = true;

                //fade off
                if (position.X < 200 && alphaValue > 0 && fadeDir == 20)
                {
                    fadeDir = -20;
                }
            }

            //set alpha value
            if (fade)
            {
                // Example: from 255 at -20 per frame, alpha goes 235, 215, ... 15, -5, so the
                // fade-out takes 13 frames.
                alphaValue += fadeDir;
                // Clamping keeps the byte cast in range when alpha overshoots past 0 or 255.
                byte b = (byte)MathHelper.Clamp(alphaValue, 0, 255);
                colour = new Color(b, b, b, b);

                if (alphaValue > 255 || alphaValue < 0)
                {
                    fade = false;
                }
            }

            position.X -= 10;
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if(inverted) spriteBatch.Draw(texture, position, null, colour, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.FlipVertically, 0);
            else spriteBatch.Draw(texture, position, colour);
            
            // flagNumb is shown plus one, so flag 0 is labelled 1.
            spriteBatch.DrawString(font, "" + (flagNumb + 1), new Vector2(position.X, position.Y - 50), colour);
        }
    }
}
