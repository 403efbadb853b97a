using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// The shared services, built once in Main.LoadContent and handed to every screen and part.
    /// The window, sound manager and effect that Main passes are not used by any part.
    /// </summary>
    public class GameEngine
    {
        public GraphicsDeviceManager Graphics;
        public Camera Camera;
        public ContentManager Content;
        public ModelCache ModelCache;
        public ParticleEngine1 Particles;
        public GameLevels GameLevels;
        public SpriteBatch Sprites;
        public SpriteFont Font;
        public SpriteFont BoldFont;
        public HiScores HighScores;
        public Texture2D CursorFlash;
        public Blob3D TitleCursor;
        /// <summary>
        /// The player's ship, set by the SpaceGuard constructor.
        /// </summary>
        public SpaceGuard SpaceGuard;

        public GameEngine(GraphicsDeviceManager graphics, ref Camera camera, GameWindow window, ContentManager content,
                          ModelCache modelCache, SoundManager sounds, ParticleEngine1 particles, GameLevels gameLevels,
                          BasicEffect effect, SpriteBatch sprites, SpriteFont font, SpriteFont fontBold,
                          HiScores highScores, Texture2D cursorFlash, Blob3D titleCursor)
        {
            Graphics = graphics;
            Camera = camera;
            Content = content;
            ModelCache = modelCache;
            Particles = particles;
            GameLevels = gameLevels;
            Sprites = sprites;
            Font = font;
            BoldFont = fontBold;
            HighScores = highScores;
            CursorFlash = cursorFlash;
            TitleCursor = titleCursor;
        }

        public GraphicsDevice Device
        {
            get { return Graphics.GraphicsDevice; }
        }

        public Level CurrentLevel
        {
            get { return GameLevels.CurrentLevel; }
        }
    }
}
