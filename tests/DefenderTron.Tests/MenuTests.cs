/*
 * Drives a RunningGame through its title menu and checks which screen Main shows afterwards,
 * reading the result from State and from the engine's current level. Each test builds its own game
 * and disposes it when done. Menu choices are made either through ClickTitle or by calling a
 * screen's ClickedPart directly with a label and a null sender. At least one frame follows each
 * direct click, so the game has run an update before State is checked.
 */
using System.IO;
using Microsoft.Xna.Framework.Input;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartReachesTheTitleWithItsScriptAndTheScoresLoaded()
        {
            // Deleting the save file first means the ten scores checked below come from what the
            // game loads when no file exists, not from an earlier run.
            File.Delete(RunningGame.SaveFile);
            using (RunningGame game = new RunningGame())
            {
                Assert.Equal("Title", game.State);
                Assert.Equal("Title", game.Ge.CurrentLevel.Name);
                Assert.Equal(5, game.Ge.CurrentLevel.LevelItems.Count);
                Assert.Equal(10, game.Ge.HighScores.PlayerScores.Count);
            }
        }

        /// <summary>
        /// Three labels lead to a state of the same name, apart from the space in High Scores,
        /// while "1" is expected to start play and reach the Game state.
        /// </summary>
        [Theory]
        [InlineData("Tutorial", "Tutorial")]
        [InlineData("High Scores", "HighScores")]
        [InlineData("Intro", "Intro")]
        [InlineData("1", "Game")]
        public void EachMenuLabelSwitchesMainsScreen(string label, string state)
        {
            using (RunningGame game = new RunningGame())
            {
                game.ClickTitle(label);
                Assert.Equal(state, game.State);
            }
        }

        [Fact]
        public void EnterOnPlayStartsLevelOneOnceItIsReleased()
        {
            using (RunningGame game = new RunningGame())
            {
                // HeldKeys is static, so Enter stays held for the game until it is removed. Ten
                // frames with it held must leave the title in place, so holding the key alone
                // starts nothing.
                RunningGame.HeldKeys.Add(Keys.Enter);
                game.Frames(10);
                Assert.Equal("Title", game.State);
                // Releasing Enter is what starts the game: two more frames are enough to reach
                // Level 1.
                RunningGame.HeldKeys.Remove(Keys.Enter);
                game.Frames(2);
                Assert.Equal("Game", game.State);
                Assert.Equal("Level 1", game.Ge.CurrentLevel.Name);
            }
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            using (RunningGame game = new RunningGame())
            {
                // Exit is chosen through the title screen's own click handler, with no mouse input
                // involved.
                RunningGame.Field<GameTitle>(game.Main, "gameTitle").ClickedPart(null, "Exit");
                game.Frames(1);
                // MonoGame's SDL platform ends its run loop once this count is set.
                object platform = RunningGame.Field<object>(game.Main, "Platform");
                Assert.Equal(1, RunningGame.Field<int>(platform, "_isExiting"));
            }
        }

        [Fact]
        public void HighScoresAndIntroReturnToTheTitle()
        {
            using (RunningGame game = new RunningGame())
            {
                game.ClickTitle("High Scores");
                RunningGame.Field<GameHighScore>(game.Main, "gameHighScores").ClickedPart(null, "Back To Menu");
                game.Frames(1);
                Assert.Equal("Title", game.State);

                // Main builds a new GameIntro each time the intro opens.
                for (int i = 0; i < 2; i++)
                {
                    // The loop runs twice, so a second intro must also load its level and return
                    // to the title from Back To Menu.
                    game.ClickTitle("Intro");
                    Assert.Equal("Intro", game.Ge.CurrentLevel.Name);
                    RunningGame.Field<GameIntro>(game.Main, "gameIntro").ClickedPart(null, "Back To Menu");
                    game.Frames(1);
                    Assert.Equal("Title", game.State);
                }
            }
        }
    }
}
