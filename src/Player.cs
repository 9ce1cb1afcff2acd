/*
 * Drives a player square that jumps on Space, the A button or when finished is set, then rises and
 * falls under growing gravity until it lands on Y 500, or on Y 300 when inverted, where vertical
 * motion is mirrored. Update must run each frame to latch input, advance the jump, derive rotation
 * from airtime and rebuild the collision rectangles; Clear empties the saved snapshot lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TIGLP
{
    class Player
    {
        public Player(PlayerIndex c)
        {
            controller = c;
        }

        public void Clear()
        {
            origGravity.Clear();
            origJump.Clear();
            origJumpTime.Clear();
            origPosition.Clear();
            origRotation.Clear();
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            gamePadState = GamePad.GetState(controller);

            // spaceReleased latches true on the first press and stays set, so no jump starts
            // before input has been seen once.
            if ((Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed) && !spaceReleased)
            {
                spaceReleased = true;
            }
            //allow spaceReleased2 to be triggered after 6 frames
            if (spaceTimer > 5)
            {
                // Once spaceReleased2 is cleared the timer counts one per update, reaching 6 after
                // six updates; the seventh update resets it and re-allows jumping in that same
                // update.
                spaceTimer = 0;
                spaceReleased2 = true;
            }
            else if(!spaceReleased2)
            {
                spaceTimer++;
            }

            //Jump if space is pressed...
            if (jump == false && (Keyboard.GetState().IsKeyDown(Keys.Space) || finished == true || gamePadState.Buttons.A == ButtonState.Pressed) && spaceReleased && spaceReleased2)
            {
                numbJumps++;
                jump = true;
                // Gravity starts at -15 and grows by 1.3 each airborne frame, so from Y 500 the
                // square rises 94.2 pixels over 12 frames, to about 405.8, and lands on the 25th
                // airborne frame.
                gravity = -15;
                playJump = true;
            }
            //...if space is pressed and the player isn't already jumping
            else if (jump == true)
            {
                if (invert == false)
                    position.Y += gravity;//fall
                else
                    position.Y -= gravity;//fall
                if (gravity < 40)
                    gravity += 1.3f;//increase the rate of the fall
                // At 0.75 per airborne frame the rotation below gains 7.5 degrees a frame,
                // reaching 180 degrees on the 24th; landing resets jumpTime, so rotation snaps
                // back to 0.
                jumpTime += 0.75f;

               if ((position.Y >= 500 && invert == false) || (invert == true && position.Y <= 300))
                {
                    if (invert == false)
                        position.Y = 500;
                    else
                        position.Y = 300;

                    jump = false;
                    jumpTime = 0;
                }
            }

            rotation = MathHelper.ToRadians(jumpTime * 10);

            rectangle = new Rectangle((int)position.X, (int)position.Y, 50, 50);
            rectangle2 = new Rectangle((int)position.X + 2, (int)position.Y + 2, 46, 46);  //used for obstacle detection
            if (invert == true)
            {
                // bottomRect is the 20-pixel strip facing the landing line: the top rows when
                // inverted, since that line lies above, otherwise the rows from Y+30.
                bottomRect = new Rectangle((int)position.X, (int)position.Y, 50, 20);
            }
            else
            {
                bottomRect = new Rectangle((int)position.X, (int)position.Y + 30, 50, 20);
            }
        }
        GamePadState gamePadState;

        public Rectangle rectangle;
        public Rectangle rectangle2;
        public Rectangle bottomRect;

        public Vector2 position = new Vector2(400, 500);
        public Vector2 origin = new Vector2(25, 25);
        public float rotation;
        public float gravity;

        public bool jump = false;
        public float jumpTime = 0;
        public bool finished = false;

        bool spaceReleased = false;
        public bool spaceReleased2 = true;
        int spaceTimer = 0;

        public int numbJumps = 0;
        public bool playJump = false;
        public bool invert = false;

        PlayerIndex controller;

        /// <summary>
        /// save the locations of the player every time they fire a bullet
        /// </summary>
        public List<bool> origJump = new List<bool>();
        public List<Vector2> origPosition = new List<Vector2>();
        public List<float> origJumpTime = new List<float>();
        public List<float> origRotation = new List<float>();
        public List<float> origGravity = new List<float>();
    }
}
