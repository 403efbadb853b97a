/*
 * Text shown at a world or screen position that types itself out one character at a time, and can
 * flash, expire, and act as a button. Update reads the mouse, title cursor, keyboard and gamepad
 * to fire the click handler. It also advances the delay, lifetime, cursor blink, typing and flash
 * counters. Draw then renders the revealed characters and the cursor. While Delayed is positive,
 * the timers and drawing are held off, but input is still read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    public class DrawText : Blob3D
    {
        Color colour; 
        /// <summary>
        /// Setting the colour also keeps colourDark at half brightness; for example, (1, 0.5, 0)
        /// gives (0.5, 0.25, 0).
        /// </summary>
        public Vector3 Colour 
        {

            get {
                return colour.ToVector3();
            }
            set
            {
                colour = new Color(value);
                colourDark = new Color(value / 2f); 
            }
        }

        Color colourDark; 

        public int FlashRate;
        public int FlashDuration;

        int flashTick = 0;
        int sprayTick = 0;
        /// <summary>
        /// Number of characters revealed, starting at 1 so the first character shows at once.
        /// </summary>
        int sprayPos = 1;

        bool visible = true;

        bool cursorVisible = true;
        
        bool leftDown = false;
        bool enterDown = false;
        bool buttonADown = false;

        bool mouseOver = false;
        bool mouseClickOnText = false;

        public int Focus = -1;
        /// <summary>
        /// 1 means this text takes Enter and gamepad A directly and is drawn bold.
        /// </summary>
        public int HasFocus = -1;
        public int HorizontalFocus = -1;
        public int Delayed = 0;
        public int Duration = 0;
        public string EventText = String.Empty;
        public bool DrawCursor = true;
        /// <summary>
        /// 0 projects Position from world space. Any other value centres the text on the display
        /// and treats Position as a pixel offset.
        /// </summary>
        public int Fixed = 0;

        MouseState mouse;
        public bool BoldTextOnMouseOver = false;

        KeyboardState ks;

        int cursorFlashTick=0;

        public DrawText(GameEngine ge)
            : base(ge)
        {
            colour = Color.White;
        }

        /// <summary>
        /// Reveals the whole text at once, skipping the typing effect.
        /// </summary>
        public void NoSpray()
        {
            sprayPos = Text.Length;
        }

        public override void Update()
        {
            // With focus, Enter or A fires click on release: a press sets its flag, and the first
            // update after that key or button is up again fires.
            if (HasFocus == 1)
            {
                ks = Keyboard.GetState();

                if (enterDown && ks.IsKeyUp(Keys.Enter) || (buttonADown && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A)))
                {
                    enterDown = false;
                    buttonADown = false;
                    if (click != null)
                    {
                        click(this, this.Text);
                    }
                }
                else
                {
                    if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
                    {
                        buttonADown = true;
                    }

                    if (ks.IsKeyDown(Keys.Enter))
                    {
                        enterDown = true;
                    }
                }
            }

            mouse = Mouse.GetState();

            mouseOver = MouseOverText();

            // A mouse or A press only counts as a click if the title cursor is over the text both
            // when it starts and when it ends; mouseClickOnText remembers the start.
            if (!leftDown)
            {
                // Gamepad A also starts a "mouse" click, which ends once the left mouse button and
                // A are both up.
                if (mouse.LeftButton == ButtonState.Pressed || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
                {
                    leftDown = true;
                    mouseClickOnText = mouseOver;
                }
            }
            else
            {
                if (leftDown)
                {
                    if (mouse.LeftButton != ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A))
                    {
                        if (mouseClickOnText)
                        {
                            // has mouse left been released within the text
                            if (mouseOver)
                            {
                                if (click != null)
                                {
                                    click(this, this.Text);
                                }
                            }
                        }

                        leftDown = false;
                        mouseClickOnText = false;
                    }
                }
            }

            if (Delayed > 0)
            {
                Delayed--;
            }
            else
            {

                // Duration 0 means no limit; a positive value counts down and deactivates the text
                // when it runs out.
                if (Duration > 0)
                {
                    Duration--;
                    if (Duration <= 0)
                    {
                        Duration = 0;
                        Active = false;
                    }
                }


                // The blink counter resets to 4 and is decremented until it goes below 0, so the
                // cursor toggles every 5 ticks.
                cursorFlashTick--;
                if (cursorFlashTick < 0)
                {
                    cursorFlashTick = 4;
                    cursorVisible = !cursorVisible;
                }


                // sprayTick counts from 5 down to 0, and the next tick reveals one more character:
                // one character per 6 ticks until the whole text shows.
                if (sprayTick > 0)
                {
                    sprayTick--;
                }
                else
                {
                    sprayTick = 5;

                    if (sprayPos < Text.Length)
                    {
                        sprayPos++;
                    }
                }

                // Flashing lasts FlashDuration ticks; once that runs out, FlashRate is zeroed,
                // which stops the toggling below.
                if (FlashDuration > 0)
                {
                    FlashDuration--;
                }
                else
                {
                    FlashRate = 0;
                }

                // visible flips every FlashRate ticks, so a rate of 10 gives 10 ticks shown, then
                // 10 hidden.
                if (FlashRate > 0)
                {
                    flashTick--;
                    if (flashTick <= 0)
                    {
                        flashTick = FlashRate;
                        visible = !visible;
                    }
                }
            }
        }

        // find out if the screen point is over text
        private bool MouseOverText()
        {
            // The hit box is in world units: one unit per character right of Position and 2.4
            // units down from it, tested against the title cursor. With no cursor, this returns
            // false.
            if (ge.TitleCursor != null)
            {
                return ge.TitleCursor.Position.X > this.Position.X
                       && ge.TitleCursor.Position.X < this.Position.X + (this.Text.Length * 1f)
                       && ge.TitleCursor.Position.Y < this.Position.Y
                       && ge.TitleCursor.Position.Y > this.Position.Y - 2.4f;
            }
            else return false;
        }

        public override void Draw()
        {
            if (Delayed <= 0)
            {
                ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Microsoft.Xna.Framework.Matrix.Identity);

                if (visible)
                {
                    Vector2 measure;
                    Vector3 v3pos;

                    if (Fixed == 0)
                    {
                        // Projects the world Position to screen pixels with the camera's matrices.
                        v3pos = ge.Device.Viewport.Project(Position, ge.Camera.Projection, ge.Camera.View, Microsoft.Xna.Framework.Matrix.Identity);
                    }
                    else
                    {
                        // Centred using the bold font's measure, even when the characters are then
                        // drawn in the regular font.
                        measure = ge.BoldFont.MeasureString(Text);

                        v3pos.X = ( ge.Device.DisplayMode.Width - measure.X ) / 2f + Position.X;
                        v3pos.Y = ( ge.Device.DisplayMode.Height - measure.Y) / 2f +  Position.Y;
                    }

                    // Characters are drawn one at a time so the typing effect can stop at
                    // sprayPos, or the end of a shorter text. Each advance uses the same font the
                    // character was drawn in.
                    for (int i = 0; i < sprayPos && i < Text.Length; i++)
                    {
                        if (mouseOver && BoldTextOnMouseOver || HasFocus == 1)
                        {
                            ge.Sprites.DrawString(ge.BoldFont, Text[i].ToString(), new Vector2(v3pos.X, v3pos.Y), colour);
                            measure = ge.BoldFont.MeasureString(Text[i].ToString());
                        }
                        else
                        {
                            ge.Sprites.DrawString(ge.Font, Text[i].ToString(), new Vector2(v3pos.X, v3pos.Y), colour);

                            measure = ge.Font.MeasureString(Text[i].ToString());
                        }
                        v3pos.X = v3pos.X + measure.X;
                    }

                    if (DrawCursor)
                    {
                        if (cursorVisible)
                        {
                            // The cursor sits just after the last drawn character, 8 pixels lower.
                            ge.Sprites.Draw(ge.CursorFlash, new Vector2(v3pos.X, v3pos.Y+8), Color.White);
                        }
                    }
                }

                ge.Sprites.End();
            }
        }
    }
}
