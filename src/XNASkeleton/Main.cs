/*
 * Runs the game's host loop. The constructor requests a 1280×720 device. LoadContent builds the
 * camera, sound, particle engine, fonts, model cache and the GameEngine that bundles them, then
 * points the back-references of those parts at the engine and creates the title, intro, high-score
 * and main game screens. Screens raise events whose handlers mainly change gameState. Update
 * notices the change, clears particles, resets the new screen and updates it, while Draw renders
 * the current screen with the particles over it. In the first frames Update also asks for a
 * storage device and loads saved high scores.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using velbevel;
using System.Collections.Generic;

namespace XNASkeleton
{
    public class Main : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        BasicEffect baseEffect;

        GraphicsDevice device = null;
        ModelCache modelCache = null;
        SoundManager soundManager = null;
        Camera camera = null;
        ParticleEngine1 particles = null;
        GameTitle gameTitle = null;
        GameIntro gameIntro = null;
        GameMain game = null;
        GameHighScore gameHighScores = null;
        GameLevels gameLevels = null;

        GameEngine ge = null;
        SpriteFont font = null;
        SpriteFont fontBold = null;
        Blob3D titleCursor;
        Texture2D cursorFlash;
        IAsyncResult result;

        /// <summary>
        /// Values for gameState. Tutorial and Game both run the same GameMain object and differ
        /// only in which reset it gets on entry.
        /// </summary>
        public enum GameState
        {
            Exit = 0,
            Title = 1,
            Intro = 2,
            Game = 3,
            Tutorial = 4,
            HighScores = 5
        }

        GameState gameState = GameState.Title;
        int gameLevel = 1;
        /// <summary>
        /// Starts unequal to gameState, so the first Update counts as a state change and resets the
        /// title screen and particles before their first update.
        /// </summary>
        GameState oldGameState = GameState.Tutorial;

        bool exitPressed = false;
        /// <summary>
        /// Cleared once the storage selector completes, whatever its outcome, so the high-score
        /// load is tried at most once per run.
        /// </summary>
        bool GameLoadRequested = true;

        public Main()
        {
            // this sets up useful data that we don't want to calc over and over
            Utils.Initialise();

            // this required for the guide and storage device selector
            Components.Add(new GamerServicesComponent(this));
            
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferMultiSampling = true;
            // PreferMultiSampling was set to true on the line above, so the window starts
            // fullscreen.
            graphics.IsFullScreen = graphics.PreferMultiSampling;
            // The handler is empty, so the device settings stay as the manager prepared them.
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
       }

        void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            soundManager = new SoundManager(Content);

            device = graphics.GraphicsDevice;

            camera = new Camera(graphics);

            // Built with a null engine because GameEngine needs a cache first; its ge is assigned
            // once the engine exists.
            modelCache = new ModelCache(null);
            baseEffect = new BasicEffect(device);
            particles = new ParticleEngine1(device, modelCache);

            font = Content.Load<SpriteFont>("Miramo");
            fontBold = Content.Load<SpriteFont>("MiramoBold");

            // Same ordering as the cache: created with null and given ge after the engine is
            // built.
            titleCursor = new Blob3D(null);
            titleCursor.Load(Content, "gfx\\cursorArrow");
            titleCursor.Dimensions = new Rectangle(0, 0, 1, 1);

            cursorFlash = Content.Load<Texture2D>("gfx\\square16x16");

            // This instance is passed to GameLevels and GameEngine and is the one LoadModelCache
            // fills, so name lookups through ge.ModelCache find these entries.
            modelCache = new ModelCache(null);

            gameLevels = new GameLevels(device, camera, Content, modelCache, font, fontBold, cursorFlash, titleCursor);
            ge = new GameEngine(graphics, ref camera, base.Window, Content, modelCache, soundManager, particles, gameLevels, baseEffect, spriteBatch,
                                font, fontBold, new HiScores(), cursorFlash, titleCursor);
            // These assignments link the engine back into the parts it was built from.
            // particles.Initialise is called only after particles.ge is set.
            gameLevels.ge = ge;
            gameLevels.particles = particles;
            titleCursor.ge = ge;
            particles.ge = ge;
            particles.Initialise();

            // Must come before LoadModelCache. Each AddModel reads ge.Content and passes ge to the
            // new Blob3D, so a null ge would fail on the first entry.
            modelCache.ge = ge;
            LoadModelCache();

            // Screens are created only after the cache is loaded. Each handler below changes
            // gameState, and Update performs the matching reset on the next frame.
            gameTitle = new GameTitle(ge, titleCursor);
            gameTitle.Exit += new StringDelegate(play_Exit);
            gameTitle.Intro += new StringDelegate(play_Intro);
            gameTitle.PlayBrane += new IntDelegate(play_PlayBrane);
            gameTitle.Tutorial += new StringDelegate(play_Tutorial);
            gameTitle.HighScores += new StringDelegate(play_HighScores);
            gameHighScores = new GameHighScore(ge, titleCursor);
            gameHighScores.Exit += new StringDelegate(play_Title);
            gameIntro = new GameIntro(ge);
            gameIntro.Title += new StringDelegate(play_Title);
            game = new GameMain(ge);
            game.Title += new StringDelegate(play_Title);
        }

        void play_Title(object obj, string s)
        {
            gameState = GameState.Title;
        }

        void play_Tutorial(object obj, string s)
        {
            gameState = GameState.Tutorial;
        }

        void play_HighScores(object obj, string s)
        {
            gameState = GameState.HighScores;
        }

        void play_PlayBrane(object obj, int i)
        {
            // ResetToLevel is called here at once, and gameLevel is kept for the reset that Update
            // runs when it sees the state change.
            gameLevel = i;
            gameState = GameState.Game;
            game.ResetToLevel(gameLevel);
        }

        void play_Intro(object obj, string s)
        {
            gameState = GameState.Intro;
        }

        void play_Exit(object obj, string s)
        {
            Exit();
        }

        // this preloads all the models we use into a Dictionary (i.e. a <'xxx', 'yyyy'> pair).
        // xxx = key to access the model, i.e in game drawing code use 'xxx'
        // yyy = model (i.e path) in the content manager
        // Lets all modules use the same model data without calling the Content.Load every time
        // makes it easier to access models once they've been preloaded
        private void LoadModelCache()
        {
            // Keys must be unique, since Dictionary.Add throws on a duplicate. They must also
            // match the names drawing code asks for; for example, Swarmer draws "swarmer".
            modelCache.AddModel("teapot", "gfx\\Teapot", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("flatSquare", "gfx\\flatSquare", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("cursor", "gfx\\cursorArrow", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("spaceGuardPlayer", "gfx\\spaceGuard", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("spaceGuardPlayerGun", "gfx\\spaceGuardPlayerGun", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("spacetickWhite", "gfx\\spaceTickWhite", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("plusSymbolSilver", "gfx\\plusSymbolSilver", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("DefenderTronTitle", "gfx\\DefenderTron", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("framedCube", "gfx\\framedCube", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("ship1", "gfx\\ship1", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("ship2", "gfx\\ship2", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("shipCargo1", "gfx\\shipCargo1", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("driller", "gfx\\driller", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("gameOver", "gfx\\gameOver", new Rectangle(0, 0, 1, 1));

            modelCache.AddModel("lander", "gfx\\lander", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("mutant", "gfx\\mutant", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("humanoid", "gfx\\Humanoid", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("geomotronBullet", "gfx\\GeometronBullet", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("landerBullet", "gfx\\LanderBullet", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("defenderPlayer", "gfx\\DefenderPlayer", new Rectangle(0, 0, 1, 1));

            modelCache.AddModel("baiter", "gfx\\Baiter", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("bomber", "gfx\\Bomber", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("bomberbomb", "gfx\\BomberBomb", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("pod", "gfx\\Pod", new Rectangle(0, 0, 1, 1));
            modelCache.AddModel("swarmer", "gfx\\Swarmer", new Rectangle(0, 0, 1, 1));
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            // ask for a storage device once and load the saved high scores from it

            if (!Guide.IsVisible && GameLoadRequested && result == null)
            {
                // The selector cannot open while the Guide is showing, hence the check above. A
                // non-null result stops the request from repeating while the player chooses.
                result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);
            }
            // Polled every frame until complete. A cancelled choice or a disconnected device skips
            // the load, leaving the HiScores object the engine was built with.
            if (GameLoadRequested && result != null && result.IsCompleted)
            {
                StorageDevice device = StorageDevice.EndShowSelector(result);
                if (device != null && device.IsConnected)
                {
                    DoLoadGame(device);
                }
                GameLoadRequested = false;
            }
            camera.Update(0,0);

            // reset the new state once when the state changes
            bool stateChanged = false;
            // Sees any change a handler made during the previous frame's screen update, such as
            // the title raising PlayBrane. Particles from the old screen are cleared on every
            // transition.
            if (oldGameState != gameState)
            {
                oldGameState = gameState;
                stateChanged = true;
                particles.Reset();
            }

            switch (gameState)
            {
                case GameState.Intro:
                    if (stateChanged)
                    {
                        ge.Camera.Reset();
                        // A fresh GameIntro is built and subscribed again on each entry, so intro
                        // state never carries over between visits.
                        gameIntro = new GameIntro(ge);
                        gameIntro.Title += new StringDelegate(play_Title);
                    }
                    gameIntro.Update(gameTime);
                    break;
                case GameState.Title:
                    if (stateChanged)
                    {
                        // Title is reset and still updated in the same frame. Game, Tutorial and
                        // HighScores only reset on their entry frame and start updating on the
                        // next one.
                        gameTitle.Reset();
                    }
                    gameTitle.Update(gameTime);
                    break;
                case GameState.Game:
                    if (stateChanged)
                    {
                        game.ResetToLevel(gameLevel);
                    }
                    else
                    {
                        game.Update(gameTime);
                    }
                    break;
                case GameState.Tutorial:
                    if (stateChanged)
                    {
                        game.ResetToTutorial();
                    }
                    else
                    {
                        game.Update(gameTime);
                    }
                    break;
                case GameState.HighScores:
                    if (stateChanged)
                    {
                        gameHighScores.Reset();
                    }
                    else
                    {
                        gameHighScores.Update(gameTime);
                    }
                    break;
                case GameState.Exit:
                    // Exit asks the XNA game loop to end.
                    Exit();
                    break;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            switch (gameState)
            {
                case GameState.Title:
                    gameTitle.Draw(gameTime);
                    break;
                case GameState.Intro:
                    gameIntro.Draw(gameTime);
                    break;
                case GameState.Game:
                    game.Draw(gameTime);
                    break;
                case GameState.Tutorial:
                    game.Draw(gameTime);
                    break;
                case GameState.HighScores:
                    gameHighScores.Draw(gameTime);
                    break;
            }

            //Set the World, View, and Projection matrix.
            baseEffect.World = Matrix.Identity;
            // Particles use the same camera View and Projection as the screens, with an identity
            // World and per-vertex colour.
            baseEffect.View = camera.View;
            baseEffect.Projection = camera.Projection;
            baseEffect.VertexColorEnabled = true;

            baseEffect.CurrentTechnique.Passes[0].Apply();

            // Particles are drawn after the screen so they appear over it, and each pass is
            // applied before the two particle draw calls.
            foreach (EffectPass pass in baseEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                particles.Draw(Vector3.Zero, camera.View, camera.Projection);
                particles.DrawParticleLine(camera.View, camera.Projection);
            }

            base.Draw(gameTime);
        }


        /// <summary>
        /// Blocks on the wait handle until the storage container opens, then reads savegame.dat as
        /// XML into a HiScores object.
        /// </summary>
        private void DoLoadGame(StorageDevice device)
        {
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult result = device.BeginOpenContainer("StorageDemoVelbevel", null, null);
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = device.EndOpenContainer(result);

                string filename = "savegame.dat";

                // Open the file.
                stream = container.OpenFile(filename, FileMode.Open);

                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(HiScores));
                // The current list is emptied first. On success ge.HighScores is replaced by the
                // deserialized object; on failure the catch installs a new one.
                ge.HighScores.PlayerScores.Clear();
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no external resources are resolved while reading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    ge.HighScores = (HiScores)serializer.Deserialize(reader);
                }

                // Close the file.
                stream.Close();

                result.AsyncWaitHandle.Close();
            }
            catch
            {
                // Any failure lands here, such as no savegame.dat yet, unreadable XML or a
                // container error. The stream is closed if it was opened, and fresh default scores
                // replace the table.
                if (stream != null)
                    stream.Close();
                ge.HighScores = new HiScores();
                ge.HighScores.DefaultScores();
            }
        }

    }}
