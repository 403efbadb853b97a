/*
 * A three-letter initials picker with an Ok button, driven by keyboard and gamepad.
 * HorizontalFocus 0 to 2 selects a letter slot and 3 selects Ok. Up and Down cycle the focused
 * letter through A to Z, and Left and Right move the focus; each fires on release, not press.
 * Enter or A rebuilds PlayerNameEntered from the three slots and, with Ok focused, raises Click.
 * Draw shows the letters side by side, with the focused one bracketed in bold.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    public class DrawTextEnterHighScore : DrawText
    {
        KeyboardState ks;

        public string PlayerNameEntered;

        /// <summary>
        /// Set when a direction is pressed: navKeyDown records which key, and navigationKeyDir
        /// whether it moves back (-1) or forward (1). The action runs once that input is released.
        /// </summary>
        bool navigationKeyDown = false;
        Keys navKeyDown = Keys.Space;
        int navigationKeyDir = 0;


        public DrawTextEnterHighScore(GameEngine ge)
            : base(ge)
        {
        }

        /// <summary>
        /// Tracks an Enter or A press until release, separately from the base class's private flag,
        /// since Update here does not call the base Update.
        /// </summary>
        bool enterDown = false;

        char[] letters = new char[]{
                          'A','B','C','D','E','F','G','H','I','J',
                          'K','L','M','N','O','P','Q','R','S','T',
                          'U','V','W','X','Y','Z'};

        /// <summary>
        /// Indexes into letters for each of the three slots; all start at 0, so the initial name is
        /// AAA.
        /// </summary>
        int[] playerInitials = new int[3] { 0, 0, 0 };

        public override void Update()
        {
            // Focus starts on the first letter the first time this updates.
            if (this.HorizontalFocus == -1)
            {
                this.HorizontalFocus = 0;
            }

            // HasFocus is 1 only while Ok is focused.
            if (this.HorizontalFocus == 3)
            {
                this.HasFocus = 1;
            }
            else { this.HasFocus = 0; }

            ks = Keyboard.GetState();

            // A press ends once both Enter and A are up again. PlayerNameEntered is rebuilt on
            // every release, but Click only fires when focus is on Ok.
            if (enterDown && (ks.IsKeyUp(Keys.Enter) && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A)))
            {
                enterDown = false;

                // Example: slots {7, 8, 0} give "HIA".
                this.PlayerNameEntered = this.letters[playerInitials[0]].ToString()
                                       + this.letters[playerInitials[1]].ToString()
                                       + this.letters[playerInitials[2]].ToString();

                if (this.HorizontalFocus == 3)
                {
                    if (Click != null)
                    {
                        this.Click(this, "Back To Menu");
                    }
                }
            }
            else
            {
                if (ks.IsKeyDown(Keys.Enter) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
                {
                    enterDown = true;
                }
            }

            if (navigationKeyDown)
            {

                // A release requires the keyboard key up, the D-pad released and the stick's axis
                // back at exactly 0, and only for the key recorded at press time.
                if (ks.IsKeyUp(Keys.Up) && navKeyDown == Keys.Up &&
                    GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0)
                {
                    navigationKeyDown = false;

                    // Up moves the letter back one place, wrapping from A to Z; on Ok (focus 3) it
                    // does nothing.
                    if (this.HorizontalFocus <= 2)
                    {
                        this.playerInitials[this.HorizontalFocus] = this.playerInitials[this.HorizontalFocus] - 1;
                        if (this.playerInitials[this.HorizontalFocus] < 0)
                        {
                            this.playerInitials[this.HorizontalFocus] = this.letters.Length-1;
                        }
                    }
                }


                if (ks.IsKeyUp(Keys.Down) && navKeyDown == Keys.Down &&
                    GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0)
                {
                    navigationKeyDown = false;

                    // Down moves the letter forward, wrapping from Z to A.
                    if (this.HorizontalFocus <= 2)
                    {
                        this.playerInitials[this.HorizontalFocus] = this.playerInitials[this.HorizontalFocus] + 1;
                        if (this.playerInitials[this.HorizontalFocus] > this.letters.Length-1)
                        {
                            this.playerInitials[this.HorizontalFocus] = 0;
                        }
                    }
                }

                if ((ks.IsKeyUp(Keys.Left) && navKeyDown == Keys.Left &&
                    GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0) ||
                    (ks.IsKeyUp(Keys.Right) && navKeyDown == Keys.Right &&
                    GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0))
                {
                    navigationKeyDown = false;

                    // Focus wraps around the four positions: Left from 0 goes to Ok (3), and Right
                    // from Ok returns to 0.
                    if (this.navigationKeyDir == -1)
                    {
                        // moves left

                        if (HorizontalFocus == 0) { HorizontalFocus = 3; }
                        else { HorizontalFocus--; }
                    }
                    else if (this.navigationKeyDir == 1)
                    {
                        // moves right
                        if (HorizontalFocus == 3) { HorizontalFocus = 0; }
                        else { HorizontalFocus++; }
                    }
                }
            }
            else
            {
                // Only one direction is captured per press, checked in the order Left, Right, Up,
                // Down. Nothing new is captured until that one is released.
                if (ks.IsKeyDown(Keys.Left) ||
                    GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0)
                {
                    this.navigationKeyDir = -1;
                    this.navKeyDown = Keys.Left;
                    this.navigationKeyDown = true;
                }
                else if (ks.IsKeyDown(Keys.Right) ||
                    GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0)
                {
                    this.navigationKeyDir = 1;
                    this.navKeyDown = Keys.Right;
                    this.navigationKeyDown = true;
                }
                else if (ks.IsKeyDown(Keys.Up) ||
                    GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0)
                {
                    this.navigationKeyDir = -1;
                    this.navKeyDown = Keys.Up;
                    this.navigationKeyDown = true;
                }
                else if (ks.IsKeyDown(Keys.Down) ||
                    GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < 0)
                {
                    this.navigationKeyDir = 1;
                    this.navKeyDown = Keys.Down;
                    this.navigationKeyDown = true;
                }
                
            }

        }

        public override void Draw()
        {     

            if (this.Delayed <= 0)
            {
                ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);

                Vector3 v3pos = ge.Device.Viewport.Project(this.Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);

                // Letters are laid out from the projected Position, 50 pixels apart, so Ok lands
                // 150 pixels right of the first letter. The focused letter gets brackets 15 pixels
                // left and 24 pixels right.
                float increment = 50f;

                for (int i = 0; i < 3; i++)
                {
                    if (i == this.HorizontalFocus)
                    {
                        ge.Sprites.DrawString(ge.BoldFont, "[",
                            new Vector2(v3pos.X-15, v3pos.Y), Color.White);

                        ge.Sprites.DrawString(ge.BoldFont, this.letters[this.playerInitials[i]].ToString(),
                           new Vector2(v3pos.X, v3pos.Y), Color.White);

                        ge.Sprites.DrawString(ge.BoldFont, "]",
                            new Vector2(v3pos.X + 24, v3pos.Y), Color.White);

                    }
                    else
                    {
                        ge.Sprites.DrawString(ge.Font, this.letters[this.playerInitials[i]].ToString(),
                            new Vector2(v3pos.X, v3pos.Y), Color.Yellow);
                    }

                    v3pos.X = v3pos.X + increment;

                }

                if (this.HorizontalFocus == 3)
                {
                    ge.Sprites.DrawString(ge.BoldFont, "Ok", new Vector2(v3pos.X, v3pos.Y), Color.White);
                }
                else
                {
                    ge.Sprites.DrawString(ge.Font, "Ok", new Vector2(v3pos.X, v3pos.Y), Color.Yellow);
                }

                ge.Sprites.End();
            }
        }
    }
}
