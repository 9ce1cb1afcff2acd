/*
 * Models one obstacle block that scrolls left 10 pixels per update, fading in once X drops below
 * 1180 and fading out below X 200. Update rebuilds the colour and hitboxes from the moved
 * position, and Draw tints the texture with that colour, so Update must run before Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TIGLP
{
    class Block
    {
        public Block(Texture2D t, float x, float y)
        {
            texture = t;
            position = new Vector2(x, y);
            origY = position.Y;
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            //move towards the left, key changing carried out in level
            if (position.X < 1180 && alphaValue == 0 || (position.X < 200 && alphaValue > 0))
                fade = true;
            if(position.X < 200 && alphaValue > 0 && fadeDir == 20)
            {
                fadeDir = -20;
            }
            if (fade == true)
            {
                // Alpha moves 20 per frame: fading in runs 0, 20, up to 260 over 13 frames and
                // stops once past 255, and fading out from 260 reaches -20 after 14 frames, with
                // the clamp holding drawn opacity in 0 to 255.
                alphaValue += fadeDir;

                byte opacity = (byte)MathHelper.Clamp(alphaValue, 0, 255);

                colour = new Color(opacity, opacity, opacity, opacity);

                if (alphaValue > 255 || alphaValue < 0)
                {
                    fade = false;
                }
            }
            position.X -= 10;
            // The player hitbox is a 30-pixel strip of the 50-pixel block, offset 20 so it covers
            // the lower part when inverted and the upper part otherwise.
            if (inverted == true)
                playerRect = new Rectangle((int)position.X, (int)position.Y + 20, 50, 30);
            else
                playerRect = new Rectangle((int)position.X, (int)position.Y, 50, 30);
            rectangle = new Rectangle((int)position.X, (int)position.Y, 50, 50);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, colour);
        }

        Texture2D texture;
        public Vector2 position;
        public Rectangle rectangle;
        public Rectangle playerRect;
        public bool playerTouch = false;
        public float alphaValue = 0;
        public Color colour;
        public bool fade = false;
        public int fadeDir = 20;
        public bool landed = false;
        public bool inverted = false;

        public float origY;

        /// <summary>
        /// Save the locations of the obstacles when they first appear
        /// </summary>
        public List<Vector2> origPosition = new List<Vector2>();
        /// <summary>
        /// Each list's element type matches the field it is named after.
        /// </summary>
        public List<Color> origColour = new List<Color>();
        public List<float> origAlpha = new List<float>();
        public List<int> origFadeDir = new List<int>();
        public List<bool> origFade = new List<bool>();
        public List<bool> origPlayerTouch = new List<bool>();
        public List<bool> origLanded = new List<bool>();
        public List<bool> origInverted = new List<bool>();
    }
}
