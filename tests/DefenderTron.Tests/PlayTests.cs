/*
 * Plays real levels through RunningGame.Play, which starts a game from the given menu label. The
 * tests check the rules that move play along: clearing a level's enemies opens a warp gate to the
 * next level, and losing every life ends in game over and then the title. They change engine state
 * directly, such as the shield and the ship's position, instead of steering the ship.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class PlayTests
    {
        [Fact]
        public void ShootingALevelsEnemiesOpensTheGateThatLoadsTheNextLevel()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                GameEngine ge = game.Ge;
                Assert.Equal("Level 1", ge.CurrentLevel.Name);
                int expected = 0;
                // The loop ends once BaddiesDestroyed reaches NumBaddies, or after 1000 frames, so
                // a level that never clears cannot hang the test.
                for (int frame = 0; frame < 1000 && ge.GameLevels.BaddiesDestroyed < ge.GameLevels.NumBaddies; frame++)
                {
                    // Refilling the shield every frame keeps the ship alive whatever hits it while
                    // the enemies are shot down.
                    ge.SpaceGuard.Shield = SpaceGuard.DEFAULT_SHIELD;
                    Geometron target = ge.CurrentLevel.LevelItems.OfType<Geometron>().FirstOrDefault(g => g.Active);
                    if (target != null)
                    {
                        game.Shoot(target);
                        // Each shot adds the target's ScoreValue, so the score check below fails
                        // if any kill is missed or scores a different amount.
                        expected += target.ScoreValue;
                    }
                    game.Frames(1);
                }
                Assert.Equal(expected, ge.SpaceGuard.Score);

                WarpGate gate = ge.CurrentLevel.LevelItems.OfType<WarpGate>().Single(g => g.Active);
                Assert.Contains(ge.CurrentLevel.LevelItems, i => i.Text == "W A R P    R E A D Y");
                // Placing the ship on the gate's position is enough for the next level to load
                // within two frames.
                ge.SpaceGuard.Position = gate.Position;
                game.Frames(2);

                Assert.Equal("Level 2", ge.CurrentLevel.Name);
                // The score carries into Level 2 unchanged.
                Assert.Equal(expected, ge.SpaceGuard.Score);
            }
        }

        [Fact]
        public void LosingTheLastLifeShowsGameOverThenTheTitle()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                game.DestroyShip();
                // The ship is still active after the first loss, so a life remained.
                Assert.True(game.Ge.SpaceGuard.Active);
                game.DestroyShip();
                game.DestroyShip();
                // Straight after the third loss the game is still in the Game state. After 300
                // more frames it has returned to the title.
                Assert.Equal("Game", game.State);
                game.Frames(300);
                Assert.Equal("Title", game.State);
            }
        }
    }
}
