/*
 * Displays one selectable capital letter in the 3D scene, with up and down icons that cycle it
 * through A to Z. Update detects a press, then acts when both the mouse button and pad button A
 * are up: it steps the letter with wrap-around, or raises the inherited click event when the press
 * and release were both over the text. After any Delayed count runs out, Update also advances
 * timers for lifetime, cursor blink, letter-by-letter reveal and flashing. Draw projects Position
 * to screen pixels and draws the hover icons, the revealed characters and the blinking cursor. Hit
 * tests compare ge.TitleCursor against Position in world units.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class InputChar : Blob3D
    {
        /// <summary>
        /// charIndex indexes this table and is kept within 0 to 25 by wrap-around in Update.
        /// </summary>
        private char[] letters = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
        private int charIndex=0;
        private Vector2 iconPos;
        private Texture2D upIcon;
        private Texture2D downIcon;
        private Color colour;
        private Color colourDark;
        private bool mouseOver = false;
        private bool mouseClickOnText = false;
        private bool mouseClickOnUpIcon = false;
        private bool mouseClickOnDownIcon = false;
        private int flashTick = 0;
        private int sprayTick = 0;
        /// <summary>
        /// Number of characters of Text that Draw shows; it restarts at 1 and grows while Text is
        /// revealed.
        /// </summary>
        private int sprayPos = 1;
        private bool visible = true;
        private bool cursorVisible = true;

        MouseState mouse;
        /// <summary>
        /// Update frames to wait before the timers run and the text is drawn.
        /// </summary>
        public int Delayed = 0;
        public int FlashRate = 0;
        /// <summary>
        /// Frames left before Active is cleared; a value of zero means no time limit.
        /// </summary>
        public int Duration = 0;

        /// <summary>
        /// Frames that flashing lasts; once it reaches zero, Update sets FlashRate back to 0.
        /// </summary>
        public int FlashDuration = 0;

        public string EventText = string.Empty;
        bool leftDown = false;
        public bool DrawCursor = true;
        private int cursorFlashTick = 0;

        public Vector3 Colour
        {
            get { return colour.ToVector3(); }
            // Also stores a half-intensity colour, so (1, 0.5, 0) gives a dark colour of (0.5,
            // 0.25, 0).
            set { colour = new Color(value); 
                  colourDark = new Color(value/2);
            }
        }

        public InputChar(GameEngine ge)
            : base(ge)
        {
            upIcon = this.ge.Content.Load<Texture2D>(@"gfx\InputCharUp");
            downIcon = this.ge.Content.Load<Texture2D>(@"gfx\InputCharDown");
            colour = Color.White;
            charIndex = 0;
            // Starts showing "A".
            Text = letters[charIndex].ToString();
           
        }

        public override void Update()
        {
          

            mouse = Mouse.GetState();

           
            mouseOver = MouseOverText();

            // Records the press only on its first frame; leftDown then blocks repeats until
            // release. Either the left mouse button or pad A counts as a press.
            if (!leftDown && ((mouse.LeftButton == ButtonState.Pressed) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A)))
            {
                leftDown = true;
                mouseClickOnText = mouseOver;
                mouseClickOnUpIcon = MouseOverUpIcon();
                mouseClickOnDownIcon = MouseOverDownIcon();

            }
            else
            {
                // Everything below acts on release, once the mouse button and pad A are both up.
                if (leftDown)
                {
                    // Release requires both the mouse button and pad A to be up.
                    if (mouse.LeftButton != ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A))
                    {
                        // Hover is tested at release time against the current cursor position.
                        if (MouseOverDownIcon() == true)
                        {
                            charIndex--;
                            // Stepping down from A wraps to Z; stepping up from Z wraps to A.
                            if (charIndex < 0)
                            {
                                charIndex = 25;
                            }
                            Text = letters[charIndex].ToString();

                            // Restarts the reveal from the first character after the letter
                            // changes.
                            sprayPos = 1;
                        }

                        if (MouseOverUpIcon() == true)
                        {
                            charIndex++;
                            if (charIndex > 25)
                            {
                                charIndex = 0;
                            }
                            
                            Text = letters[charIndex].ToString();

                            sprayPos = 1;
                        }


                        // A click is raised only when the press started over the text and the
                        // cursor is still over it on release.
                        if (mouseClickOnText == true && mouseOver == true)
                        {
                            if (click != null)
                            {
                                click(this, Text);

                            }
                        }

                        leftDown = false;
                        mouseClickOnText = false;

                    }
                }
            }

            // While Delayed is counting down, every other timer stays frozen.
            if (Delayed > 0)
            {
                Delayed--;
            }
            else
            {

                if (Duration > 0)
                {
                    Duration--;

                    // The countdown clears Active once, when Duration reaches zero; a Duration
                    // that starts at 0 never deactivates the letter.
                    if (Duration <= 0)
                    {
                        Duration = 0;
                        Active = false;
                    }
                }

               
                // The tick runs from 4 down past 0, so the cursor toggles every five updates.
                cursorFlashTick--;
                if (cursorFlashTick < 0)
                {
                    cursorFlashTick = 4;
                    cursorVisible = !cursorVisible;
                }

                // One more character is revealed every six updates until the whole Text is shown.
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


                // Once FlashDuration is used up, FlashRate is zeroed, which stops flashing;
                // visible keeps whatever state it had last.
                if (FlashDuration > 0)
                {
                    FlashDuration--;
                }
                else
                {
                    FlashRate = 0;
                }

                if (FlashRate > 0)
                {
                    flashTick--;
                    // With FlashRate 3, visibility toggles every three updates.
                    if (flashTick <= 0)
                    {
                        flashTick = FlashRate;
                        visible = !visible;
                    }
                }
            }
        }

        private bool MouseOverText()
        {
            if (ge.TitleCursor != null)
            {
                // The text box is Text.Length world units wide and spans 3 units above and below
                // Position.Y; for one letter at X = 0, the cursor X must lie strictly between 0
                // and 1.
                return (ge.TitleCursor.Position.X > Position.X && ge.TitleCursor.Position.X < (Position.X + Text.Length * 1) && ge.TitleCursor.Position.Y < Position.Y + (3) && ge.TitleCursor.Position.Y > (Position.Y - (3)));
            }
            else
            {
                return false;
            }
        }

        private bool MouseOverUpIcon()
        {
            if (ge.TitleCursor != null)
            {
                // The up band is the unit strip just above Position.Y, inside the text box.
                return (ge.TitleCursor.Position.X > Position.X && ge.TitleCursor.Position.X < (Position.X + Text.Length * 1) && ge.TitleCursor.Position.Y < Position.Y + (1) && ge.TitleCursor.Position.Y > (Position.Y));
            }
            else
            {
                return false;
            }
        }

        private bool MouseOverDownIcon()
        {
            if (ge.TitleCursor != null)
            {
                // The down band runs from 4 to 1 units below Position.Y, so part of it lies below
                // the text box.
                return (ge.TitleCursor.Position.X > Position.X && ge.TitleCursor.Position.X < (Position.X + Text.Length * 1) && ge.TitleCursor.Position.Y < Position.Y - (1) && ge.TitleCursor.Position.Y > (Position.Y - (4)));
            }
            else
            {
                return false;
            }
        }

        public override void Draw()
        {



            // Converts the world position to screen pixels so the sprite calls can place the icons
            // and text.
            Vector3 pos = ge.Device.Viewport.Project(Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);

            if (mouseOver)
            {
                // Icons appear only while the text is hovered, 7 pixels left of the text, 24
                // pixels above and 28 pixels below it.
                ge.Sprites.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

                iconPos.X = pos.X - 7;
                iconPos.Y = pos.Y - 24;

                
                ge.Sprites.Draw(upIcon, iconPos, Color.White);

                iconPos.X = pos.X - 7;
                iconPos.Y = pos.Y + 28;

         
                ge.Sprites.Draw(downIcon, iconPos, Color.White);

                

                ge.Sprites.End();
            }

            if (Delayed <= 0)
            {


                ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);


                if (visible == true)
                {
                    // Draws the revealed characters one at a time, moving right by each glyph's
                    // measured width; the bold font is used while the text is hovered.
                    for (int i = 0; i < sprayPos; i++)
                    {
                        Vector2 size;

                        if (mouseOver)
                        {
                            ge.Sprites.DrawString(ge.BoldFont, Text[i].ToString(), new Vector2(pos.X, pos.Y), colour);

                            size = ge.BoldFont.MeasureString(Text[i].ToString());

                        }
                        else
                        {
                            ge.Sprites.DrawString(ge.Font, Text[i].ToString(), new Vector2(pos.X, pos.Y), colour);

                            size = ge.Font.MeasureString(Text[i].ToString());
                        }

                        pos.X += (size.X );
                    }

                }

                if (DrawCursor)
                {
                    if (cursorVisible == true)
                    {
                        // The cursor is drawn just after the last revealed character, 8 pixels
                        // lower.
                        ge.Sprites.Draw(ge.CursorFlash, new Vector2(pos.X, pos.Y+8), Color.White);
                    }
                
                }

                ge.Sprites.End();

            }
        }
    }
}
