/*
 * Shows the story screen. The constructor puts the camera 80 units back along Z and loads the
 * "Intro" level with ClickedPart as its click handler. Update and Draw then run that level each
 * frame, with sparkles added after the level is drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// The story screen: the "Intro" level types its lines out, and its "Back To Menu" raises
    /// Title.
    /// </summary>
    public class GameIntro
    {
        private GameEngine ge;
        private BackgroundSparkles sparkles;

        public event StringDelegate Title;

        public GameIntro(GameEngine ge)
        {
            this.ge = ge;
            sparkles = new BackgroundSparkles(ge);
            ge.Camera.Reset();
            ge.Camera.Position.Z = 80;
            ge.Camera.Update(0, 0);
            ge.GameLevels.LoadLevelFromString("Intro", ClickedPart);
        }

        public void ClickedPart(Object obj, string text)
        {
            if (text == "Back To Menu")
            {
                // Title is null while nothing has subscribed, so it is checked before it is
                // raised.
                if (Title != null)
                    Title(this, text);
            }
        }

        public void Update(GameTime gameTime)
        {
            ge.GameLevels.Update();
        }

        public void Draw(GameTime gameTime)
        {
            ge.Graphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);
            ge.GameLevels.Draw(ge.Camera.Projection, ge.Camera.View);
            sparkles.Draw();
        }
    }
}
