/*
 * Runs one game from its first level back to the title. ResetToLevel and ResetToTutorial clear the
 * score and lives and load a script. Each Update runs the level, copies the ship's score, moves on
 * once the LevelComplete event has fired, and handles a lost ship by counting down to a respawn or
 * ending the game. GameOver either builds a high-score entry inside the current level, whose click
 * saves the table, or starts a timed spinning model; both paths end by raising Title.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNASkeleton.LevelParts;

namespace velbevel
{
    /// <summary>
    /// A game: the levels "Level 1" to "Level 5" (or the "Tutorial") with the ship, lives, the
    /// radar, the border round the playfield and the score line, then game over and, for a score
    /// that makes the table, the high-score entry.
    /// </summary>
    public class GameMain
    {
        private const int START_LIVES = 3;
        private const int LAST_LEVEL = 5;
        /// <summary>
        /// Counted in Update calls between losing the ship and its return.
        /// </summary>
        private const int RESPAWN_TICKS = 120;
        private const int GAME_OVER_TICKS = 300;

        private GameEngine ge;
        private Radar radar;
        private RectBorder border;

        /// <summary>
        /// Names the script as "Level N"; completing level LAST_LEVEL ends the game instead of
        /// loading a further level.
        /// </summary>
        private int levelNumber = 1;
        private bool tutorial = false;
        private int score = 0;
        private int lives = START_LIVES;
        private int respawnTick = 0;
        /// <summary>
        /// Nonzero while the game-over model is shown; Update and Draw both test it before anything
        /// else.
        /// </summary>
        private int gameOverTick = 0;
        private bool levelComplete = false;
        private Vector3 gameOverSpin = Vector3.Zero;
        /// <summary>
        /// Non-null while initials are being entered, which stops Update from counting or
        /// respawning a lost ship.
        /// </summary>
        private DrawTextEnterHighScore enterHighScore = null;

        public event StringDelegate Title;

        public GameMain(GameEngine ge)
        {
            this.ge = ge;
            ge.GameLevels.LevelComplete += new IntDelegate(GameLevels_LevelComplete);
            // Sized to the playfield: PF_RIGHT - PF_LEFT wide and PF_TOP - PF_BOTTOM high.
            border = new RectBorder(ge, consts.PF_RIGHT - consts.PF_LEFT, consts.PF_TOP - consts.PF_BOTTOM, 0, 0, 0.25f, Color.SteelBlue);
        }

        public void ResetToLevel(int level)
        {
            tutorial = false;
            // NewGame runs before LoadLevel, so the reset score of 0 is what LoadLevel copies into
            // the new ship.
            NewGame();
            levelNumber = level;
            LoadLevel("Level " + level);
        }

        public void ResetToTutorial()
        {
            tutorial = true;
            NewGame();
            LoadLevel("Tutorial");
        }

        private void NewGame()
        {
            score = 0;
            lives = START_LIVES;
            respawnTick = 0;
            gameOverTick = 0;
            enterHighScore = null;
        }

        /// <summary>
        /// Loads a level script with a camera that shows the whole playfield; the new ship keeps the
        /// score.
        /// </summary>
        private void LoadLevel(string name)
        {
            levelComplete = false;
            ge.Camera.Reset();
            ge.Camera.Position.Z = 80;
            ge.Camera.Update(0, 0);
            ge.GameLevels.LoadLevelFromString(name, null);
            // The script's spaceguard line builds a new ship and the engine's SpaceGuard is
            // replaced, so the score is copied after the load. For example, 1500 points at the end
            // of level 1 carry into level 2.
            ge.SpaceGuard.Score = score;
            // The radar is rebuilt to follow the new ship.
            radar = new Radar(ge, ge.SpaceGuard);
        }

        void GameLevels_LevelComplete(object sender, int value)
        {
            // Acted on after the level's update, which is still running when the gate raises it.
            levelComplete = true;
        }

        public void Update(GameTime gameTime)
        {
            // Escape is checked first, so it leaves at once, even during the game-over countdown
            // or the initials entry.
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                RaiseTitle("Escape");
                return;
            }

            if (gameOverTick > 0)
            {
                // Over the 300 countdown ticks the model turns 300 × 0.02 = 6 radians, a little
                // under one full turn.
                gameOverSpin.Y += 0.02f;
                gameOverTick--;
                if (gameOverTick == 0)
                    RaiseTitle("Game Over");
                return;
            }

            ge.GameLevels.Update();
            // GameOver and the status line read this copy, not the ship.
            score = ge.SpaceGuard.Score;

            if (levelComplete)
            {
                // Cleared here so that a completed level is handled only once.
                levelComplete = false;
                // The tutorial returns to the title with "Tutorial". Otherwise levelNumber 2, for
                // example, becomes 3 and "Level 3" is loaded.
                if (tutorial)
                    RaiseTitle("Tutorial");
                else if (levelNumber >= LAST_LEVEL)
                    GameOver();
                else
                {
                    levelNumber++;
                    LoadLevel("Level " + levelNumber);
                }
                return;
            }

            if (!ge.SpaceGuard.Active && enterHighScore == null)
            {
                // The ship was destroyed: a life is lost at once and the ship comes back after a
                // pause while lives remain.
                if (respawnTick == 0)
                {
                    lives--;
                    respawnTick = RESPAWN_TICKS;
                }
                respawnTick--;
                // Losing the last life ends the game in the same update: lives goes from 1 to 0
                // and GameOver runs. With 3 lives, lives drops to 2, respawnTick is set to 120 and
                // counts down to 119, and 119 more updates bring the ship back.
                if (lives <= 0)
                {
                    respawnTick = 0;
                    GameOver();
                }
                else if (respawnTick == 0)
                {
                    // The ship returns at the centre with a full default shield.
                    ge.SpaceGuard.Shield = SpaceGuard.DEFAULT_SHIELD;
                    ge.SpaceGuard.Position = Vector3.Zero;
                    ge.SpaceGuard.Active = true;
                }
            }
        }

        /// <summary>
        /// A score that makes the table gets the initials entry; any other shows the "gameOver"
        /// model, then the title.
        /// </summary>
        private void GameOver()
        {
            var table = ge.HighScores.PlayerScores;
            // A score qualifies when it is above 0 and the table has room or it beats the last
            // entry. With a full table whose last score is 1000, a score of 1000 does not qualify
            // but 1001 does.
            if (score > 0 && (table.Count < HiScores.MAX_SCORES || score > table[table.Count - 1].Score))
            {
                // The level's items are cleared so that only the entry and the prompt remain to be
                // updated and drawn.
                ge.CurrentLevel.LevelItems.Clear();
                enterHighScore = new DrawTextEnterHighScore(ge);
                enterHighScore.Position = new Vector3(-4, 0, 0);
                enterHighScore.Active = true;
                // The entry raises Click when it is done; the handler adds the score, saves the
                // table and passes the text on to Title.
                enterHighScore.Click = EnterHighScore_Click;
                ge.CurrentLevel.LevelItems.Add(enterHighScore);

                DrawText prompt = new DrawText(ge);
                prompt.Text = "N E W    H I G H    S C O R E";
                prompt.Position = new Vector3(-14, 6, 0);
                prompt.DrawCursor = false;
                prompt.Active = true;
                ge.CurrentLevel.LevelItems.Add(prompt);
            }
            else
                gameOverTick = GAME_OVER_TICKS;
        }

        void EnterHighScore_Click(object sender, string text)
        {
            ge.HighScores.AddScore(enterHighScore.PlayerNameEntered, score);
            SaveHighScores();
            RaiseTitle(text);
        }

        /// <summary>
        /// Writes the table where Main.DoLoadGame reads it.
        /// </summary>
        private void SaveHighScores()
        {
            // The End calls and WaitOne block, so the table is written before Title is raised.
            IAsyncResult result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);
            StorageDevice device = StorageDevice.EndShowSelector(result);
            result = device.BeginOpenContainer("StorageDemoVelbevel", null, null);
            result.AsyncWaitHandle.WaitOne();
            StorageContainer container = device.EndOpenContainer(result);

            Stream stream = container.CreateFile("savegame.dat");
            XmlSerializer serializer = new XmlSerializer(typeof(HiScores));
            serializer.Serialize(stream, ge.HighScores);
            stream.Close();
        }

        private void RaiseTitle(string text)
        {
            if (Title != null)
                Title(this, text);
        }

        public void Draw(GameTime gameTime)
        {
            ge.Graphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);

            // Main draws the tutorial once before it resets it, in the frame the menu is clicked.
            if (radar == null)
                return;

            if (gameOverTick > 0)
            {
                // SpriteBatch leaves its own blend and depth states on the device, so they are
                // reset before the 3D model is drawn.
                ge.Device.BlendState = BlendState.Opaque;
                ge.Device.DepthStencilState = DepthStencilState.Default;
                ge.ModelCache.DrawModel("gameOver", Vector3.Zero, 8.0f, gameOverSpin, Vector3.One);
                return;
            }

            border.Draw();
            ge.GameLevels.Draw(ge.Camera.Projection, ge.Camera.View);
            radar.Draw();

            ge.Sprites.Begin();
            // The humanoid count comes from NumLifeBoats, and the line sits 50 pixels above the
            // bottom of the viewport.
            string line = string.Format("Score {0}    Lives {1}    Shield {2}    Humanoids {3}    Level {4}",
                score, lives, ge.SpaceGuard.Shield, ge.GameLevels.NumLifeBoats, tutorial ? "Tutorial" : levelNumber.ToString());
            ge.Sprites.DrawString(ge.Font, line, new Vector2(40, ge.Device.Viewport.Height - 50), Color.White);
            ge.Sprites.End();
        }
    }
}
