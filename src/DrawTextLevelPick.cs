using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    /// <summary>
    /// Menu entry with a horizontal focus from 0 to 11. The two ends page the level offset and the
    /// middle values pick a level.
    /// </summary>
    public class DrawTextLevelPick : DrawText
    {
        KeyboardState ks = new KeyboardState();
        bool navigationKeyDown = false;
        Keys navKeyDown = Keys.Space;
        int navigationKeyDir = 0;
        bool enterDown = false;

        int levelOffset = 0;
        int maxLevelOffset = 4;

        public DrawTextLevelPick(GameEngine ge) : base(ge)
        {
            
        }

        public override void Update()
        {
            if (HasFocus == 1)
            {
                if (HorizontalFocus == -1)
                    HorizontalFocus = 0;

                // ENTER key.
                ks = Keyboard.GetState();
                // Acts on release, not on press: once Enter and the A button are both up.
                if (enterDown && (ks.IsKeyUp(Keys.Enter) && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A)))
                {
                    // If it was down and now we detect UP, then.....
                    enterDown = false;
                    // Overwritten before the branch below, so the branch only sees focus 1.
                    HorizontalFocus = 1; // Reset hz focus so the whole text is focused.

                    if (click != null)
                    {
                        string str = string.Empty;
                        if (HorizontalFocus == 0)
                        {
                            // Down arrow level menu
                            if (levelOffset > 0)
                                levelOffset--;
                        }
                        else if (HorizontalFocus == 11)
                        {
                            // Up arrow level menu
                            if (levelOffset < maxLevelOffset)
                            {
                                levelOffset++;
                                // Resetting to 0 stops the next move from wrapping past the end.
                                HorizontalFocus = 0; // So we dont loop around when focus lands on '1'.
                            }
                        }                           
                        else
                        {
                            // Level Selected - must include off set.
                            str = ((levelOffset * 10) + HorizontalFocus).ToString();
                            click(this, str);
                        }
                    }
                }
                else
                {
                    if (ks.IsKeyDown(Keys.Enter) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
                    {
                        // Down, but we are waiting for UP as this is called every Update().
                        enterDown = true;
                    }
                }

                // Left,Right - Select level
                // Navigation key event logic
                if (navigationKeyDown)
                {
                    // Left arrow key, or DPAD Left, or Left thumb stick.
                    if (ks.IsKeyUp(Keys.Left) && navKeyDown == Keys.Left
                        && GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Released && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0
                        || ks.IsKeyUp(Keys.Right) && navKeyDown == Keys.Right
                        && GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Released && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0)
                    {
                        // If it was down and now we detect up, then...
                        navigationKeyDown = false;

                        // Do stuff here on nav key press is detected.
                        // Implement wrapping...
                        if (navigationKeyDir == -1)
                        {
                            // Moving left from 0 wraps to 11, and moving right from 11 wraps back
                            // to 0.
                            if (HorizontalFocus == 0)
                            {
                                HorizontalFocus = 11; // Where focus is after Down arrow is pressed.
                                
                            }
                            else
                                HorizontalFocus--;
                        }
                        else if (navigationKeyDir == 1)
                        {
                            if (HorizontalFocus == 11) // Is level too high?
                            {
                                HorizontalFocus = 0; // Where focus is after Up arrow is pressed.
                                
                            }
                            else
                                HorizontalFocus++;
                        }
                    }
                }
                else
                {
                    // Left is checked first, so holding both directions counts as left.
                    if (ks.IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0)
                    {
                        // It is down but we are waiting for UP from the above
                        // code as this method is invoked every Update().
                        navigationKeyDir = -1;
                        navKeyDown = Keys.Left;
                        navigationKeyDown = true;
                    }
                    else if (ks.IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0)
                    {
                        // It is down but we are waiting for UP from the above
                        // code as this method is invoked every Update().
                        navigationKeyDir = 1;
                        navKeyDown = Keys.Right;
                        navigationKeyDown = true;
                    }
                }
            }
        }

        public override void Draw()
        {
            if (Delayed <= 0)
            {
                ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);

                // Projects the world position to screen coordinates to place the label.
                Vector3 projectedPos = ge.Device.Viewport.Project(Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);

                if (HasFocus == 1)
                {
                    ge.Sprites.DrawString(ge.BoldFont, "Play DefenderTron", new Vector2(projectedPos.X, projectedPos.Y), Color.White);
                }
                else
                {
                    ge.Sprites.DrawString(ge.Font, "Play DefenderTron", new Vector2(projectedPos.X, projectedPos.Y), Color.White);
                }

                ge.Sprites.End();
            }
        }
    }
}
