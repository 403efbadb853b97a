/*
 * The first test plays with a score of 5500, loses the ship three times, confirms the name on the
 * entry form, then checks that both the XML save file and a fresh start hold the entry. The second
 * test checks that a score of 100 brings no entry form.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class HighScoreTests
    {
        [Fact]
        public void AScoreThatMakesTheTableIsEnteredSavedAndReadBackAtTheNextStart()
        {
            File.Delete(RunningGame.SaveFile);
            using (RunningGame game = RunningGame.Play("1"))
            {
                game.Ge.SpaceGuard.Score = 5500;
                game.DestroyShip();
                game.DestroyShip();
                game.DestroyShip();

                // Enter held for some frames on Ok, as a player presses it.
                game.Ge.CurrentLevel.LevelItems.OfType<DrawTextEnterHighScore>().Single().HorizontalFocus = 3;
                RunningGame.HeldKeys.Add(Keys.Enter);
                game.Frames(10);
                RunningGame.HeldKeys.Remove(Keys.Enter);
                game.Frames(10);
                Assert.Equal("Title", game.State);
            }

            using (Stream stream = File.OpenRead(RunningGame.SaveFile))
            {
                HiScores saved = (HiScores)new XmlSerializer(typeof(HiScores)).Deserialize(stream);
                Assert.Equal(10, saved.PlayerScores.Count);
                // Index 5 is sixth place in the ten-entry table. The name is AAA because no letter
                // was changed before Ok.
                Assert.Equal("AAA", saved.PlayerScores[5].Name);
                Assert.Equal(5500, saved.PlayerScores[5].Score);
            }

            // A new game without Play stays on the title, and the frame its constructor runs has
            // already loaded the table from the file.
            using (RunningGame game = new RunningGame())
            {
                Assert.Equal("AAA", game.Ge.HighScores.PlayerScores[5].Name);
            }
            // The file is removed again so that later tests start without it.
            File.Delete(RunningGame.SaveFile);
        }

        [Fact]
        public void AScoreTooLowForTheTableGetsNoEntry()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                game.Ge.SpaceGuard.Score = 100;
                game.DestroyShip();
                game.DestroyShip();
                game.DestroyShip();

                Assert.Empty(game.Ge.CurrentLevel.LevelItems.OfType<DrawTextEnterHighScore>());
            }
        }
    }
}
