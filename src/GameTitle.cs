using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    /// <summary>
    /// The title menu: a logo strip, the spinning "DefenderTronTitle" model and the "Title" level,
    /// whose clicked labels are raised as events for Main.
    /// </summary>
    public class GameTitle
    {
        private Vector3 titleSpin = new Vector3();
        private float titleSpinRate = 0.01f;
        private GameEngine ge;
        private Blob3D cursor;

        private Texture2D logo;
        private Rectangle source;
        private Rectangle dest;

        public event StringDelegate Exit;
        public event StringDelegate Intro;
        public event StringDelegate Tutorial;
        public event StringDelegate HighScores;
        public event IntDelegate PlayBrane;

        public GameTitle(GameEngine ge, Blob3D cursor)
        {
            this.ge = ge;
            this.cursor = cursor;
            this.Reset();

            logo = this.ge.Content.Load<Texture2D>(@"gfx\logo");
            source = new Rectangle(0, 0, logo.Width, logo.Height);
            dest = new Rectangle(0, 0, ge.Device.Adapter.CurrentDisplayMode.Width, ge.Device.Adapter.CurrentDisplayMode.Height / 4);
        }

        /// <summary>
        /// Puts the camera back from the playfield at Z = 80 and reloads the "Title" level.
        /// </summary>
        public void Reset()
        {
            ge.Camera.Reset();
            ge.Camera.Position.Z = 80;
            ge.GameLevels.LoadLevelFromString("Title", ClickedPart);
        }

        /// <summary>
        /// Raises the event of the clicked label; a number, from DrawTextLevelPick, is the level to
        /// play.
        /// </summary>
        public void ClickedPart(Object obj, string text)
        {
            int level;
            switch (text)
            {
                case "Tutorial":
                    if (Tutorial != null)
                        Tutorial(this, text);
                    break;
                case "High Scores":
                    if (HighScores != null)
                        HighScores(this, text);
                    break;
                case "Intro":
                    if (Intro != null)
                        Intro(this, text);
                    break;
                case "Exit":
                    if (Exit != null)
                        Exit(this, text);
                    break;
                default:
                    if (int.TryParse(text, out level) && PlayBrane != null)
                        PlayBrane(this, level);
                    break;
            }
        }

        /// <summary>
        /// Puts the cursor where the mouse's pick ray meets z = 0, then runs the level.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            ge.Camera.Update(mouse.X, mouse.Y);

            Ray ray = ge.Camera.pickRay;
            if (ray.Direction.Z != 0)
                cursor.Position = ray.Position - ray.Direction * (ray.Position.Z / ray.Direction.Z);

            titleSpin.Y += titleSpinRate;
            ge.GameLevels.Update();
        }

        public void Draw(GameTime gameTime)
        {
            ge.Graphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);

            ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, null, Matrix.Identity);
            ge.Sprites.Draw(logo, dest, source, Color.White, 0, Vector2.Zero, SpriteEffects.None, 1f);
            ge.Sprites.End();

            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel("DefenderTronTitle", new Vector3(0, 12, 0), 4.0f, titleSpin, Vector3.One);

            ge.GameLevels.Draw(ge.Camera.Projection, ge.Camera.View);

            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            cursor.Draw();
        }
    }
}
