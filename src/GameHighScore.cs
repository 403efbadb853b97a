/*
 * Shows the high-score screen: the constructor loads a logo and stretches it across the full
 * display width and the top quarter of its height, then calls Reset, which repositions the camera
 * and loads the "HighScores" level with ClickedPart as its click callback. ClickedPart turns the
 * text of a clicked part into an Exit or Tutorial event. Update polls the mouse, moves the camera
 * and updates the level each frame. Draw paints the logo, the 3D level, the sparkles and then the
 * score table, one row per player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace velbevel
{
    public class GameHighScore
    {
        private Vector3 titleSpin = new Vector3();
        private float titleSpinRate = 0.001f;
        private bool leftDown = false;
        private int mouseOverIndex = 0;
        private int levelOffset = 0;
        private int maxLevelOffset = 20;
        /// <summary>
        /// World-space anchor that CheckMouse projects to screen space to place its hit boxes.
        /// </summary>
        private Vector3 Position = new Vector3(-26, -3, 0);

        private Vector2 scorePos=new Vector2();

        MouseOver mouseOver = new MouseOver();
        MouseOver mouseDown = new MouseOver();
        MouseState mouse;

        public event StringDelegate Exit;
        public event StringDelegate Tutorial;
        public event IntDelegate PlayBrane;
        public event StringDelegate Intro;

        public int CurrentLevel = 0;
        private int levelTick = 0;

        private Vector3 iconPos = new Vector3(-40, 0, 0);
        private Vector3 dummyIconPos= new Vector3(-400, 1, 0);
        private GameEngine ge;

        private MouseState oldmouse;
        private MouseState currmouse;

        public Blob3D Cursor;
        private BackgroundSparkles sparkles;

        private Texture2D logo;
        private Rectangle source;
        private Rectangle dest;
        

        public GameHighScore(GameEngine ge, Blob3D cursor)
        {
            this.ge = ge;
            this.Cursor = cursor;
            sparkles = new BackgroundSparkles(ge);
            // Reset uses ge.Camera and ge.GameLevels, so it has to run after ge is assigned.
            this.Reset();


            // Both readings are seeded with the same state so the first frame sees no spurious
            // button change.
            oldmouse = Mouse.GetState();
            currmouse = Mouse.GetState();


            logo = this.ge.Content.Load<Texture2D>(@"gfx\logo");
            source = new Rectangle(0, 0, logo.Width, logo.Height);
            // The logo is stretched to fill the top quarter of the display; on a 1920x1080 mode
            // the destination is 1920x270 at the top-left.
            dest = new Rectangle(0, 0, ge.Device.Adapter.CurrentDisplayMode.Width, ge.Device.Adapter.CurrentDisplayMode.Height / 4);
        }

        public void Reset()
        {
            ge.Camera.Reset();
            // The camera is pulled back to Z = 80 after its own reset, so this must follow
            // ge.Camera.Reset().
            ge.Camera.Position.Z = 80;
            // The level's clickable parts report their text back through ClickedPart.
            ge.GameLevels.LoadLevelFromString("HighScores", ClickedPart);
            mouseOverIndex = 0;
            CurrentLevel = 2;

        }

        /// <summary>
        /// Matches the clicked text exactly, so any other text does nothing; each event is raised
        /// only when it has subscribers.
        /// </summary>
        public void ClickedPart(Object obj, string text)
        {

            if (text == "Back To Menu")
            {
                if (Exit != null)
                {
                    Exit(this, "Back To Menu");
                }
            }
            if (text == "Tutorial")
            {
                if (Tutorial != null)
                {
                    Tutorial(this, "Tutorial");
                }
            }

        }

        public void Update(GameTime gameTime)
        {
            currmouse = Mouse.GetState();
            // The camera is driven by the raw cursor pixel coordinates each frame.
            ge.Camera.Update(currmouse.X, currmouse.Y);
            ge.GameLevels.Update();
        }

        public void Draw(GameTime gameTime)
        {
            // Both colour and depth are cleared so the 3D level starts from an empty depth buffer.
            ge.Graphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);

            // The logo is drawn opaque in its own batch, before the 3D level.
            ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, null, Matrix.Identity);
            ge.Sprites.Draw(logo, dest, source, Color.White, 0, Vector2.Zero, SpriteEffects.None, 1f);
            ge.Sprites.End();

            ge.GameLevels.Draw(ge.Camera.Projection, ge.Camera.View);

            sparkles.Draw();

            //draw scores



            ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);
            // scorePos is a field that the loop advances, so it is put back to the top of the
            // table on every draw.
            scorePos.X = 400;
            scorePos.Y = 200;

            Vector2 namePos = new Vector2();

            Color textColor = Color.White;

            foreach (Player p in ge.HighScores.PlayerScores)
            {
                // The nine-zero format pads each score, so 4200 is shown as "000004200".
                ge.Sprites.DrawString(ge.Font, string.Format("{0:000000000}", p.Score), scorePos, textColor);

                namePos = scorePos;
                // The name column sits 400 pixels right of the score column.
                namePos.X += 400;
                ge.Sprites.DrawString(ge.Font, string.Format("{0}", p.Name), namePos, textColor);

                // Rows are 38 pixels apart, so the second row is drawn at y = 238.
                scorePos.Y += 38;

                // Each row is 20 darker in every channel: the first row is 255, the second 235,
                // the third 215.
                textColor.R -= 20;
                textColor.G -= 20;
                textColor.B -= 20;
            }

            ge.Sprites.End();

            Cursor.Position.Z = 0;

            mouse = Mouse.GetState();


        }

        /// <summary>
        /// Projects the anchor and the cursor to screen space and returns the first hit, in this
        /// order: scroll-left at the anchor, number boxes 1 to 10 at 60-pixel steps to the right
        /// (recording the hit number in mouseOverIndex), then scroll-right 660 pixels right of the
        /// anchor.
        /// </summary>
        private MouseOver CheckMouse()
        {
            Vector3 posPlay = ge.Device.Viewport.Project(Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);
            Vector3 posLevelSelect = ge.Device.Viewport.Project(Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);

            if (Cursor != null)
            {


                Cursor.Position.Z = 0;


                Vector3 cursPos = ge.Device.Viewport.Project(Cursor.Position, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);

                mouse = Mouse.GetState();

                if (MouseOverChar(cursPos, posPlay.X, posPlay.Y))
                {
                    return MouseOver.ScrollLeft;

                }

                for (int l = 1; l <= 10; l++)
                {


                    posLevelSelect.X = posPlay.X + (l * 60);
                    if (MouseOverChar(cursPos, posPlay.X + (l * 60), posPlay.Y))
                    {
                        mouseOverIndex = l;
                        return MouseOver.Number;

                    }

                }

                posLevelSelect.X = posLevelSelect.X + 60;

                if (MouseOverChar(cursPos, posLevelSelect.X, posLevelSelect.Y))
                {

                    return MouseOver.ScrollRight;
                }

            }

            return MouseOver.Nothing;
        }



        /// <summary>
        /// Hit boxes are 32x32 pixels with (x, y) as the top-left corner; the comparisons are
        /// strict, so a point exactly on an edge misses.
        /// </summary>
        private bool MouseOverChar(Vector3 mousePos, float x, float y)
        {
            return (((mousePos.X) > x && mousePos.X < x + 32) && ((mousePos.Y) > y && mousePos.Y < y + 32));

        }

        private enum MouseOver
        {
            Nothing = 0,
            ScrollLeft = 1,
            ScrollRight = 2,
            Number = 3,
        }
    }
}
