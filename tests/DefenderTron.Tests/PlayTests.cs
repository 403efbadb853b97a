using System.Linq;
using Microsoft.Xna.Framework;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class PlayTests
    {
        public static RunningGame Play(string label)
        {
            RunningGame game = new RunningGame();
            RunningGame.Field<GameTitle>(game.Main, "gameTitle").ClickedPart(null, label);
            game.Frames(2);
            return game;
        }

        /// <summary>
        /// A shot from the ship placed so that its next move lands on the target.
        /// </summary>
        public static void Shoot(GameEngine ge, Blob3D target)
        {
            SpaceGuardBullet bullet = new SpaceGuardBullet(ge, 0);
            bullet.Position = target.Position - new Vector3(bullet.Velocity, 0, 0);
            bullet.Active = true;
            ge.CurrentLevel.LevelItems.Add(bullet);
        }

        /// <summary>
        /// An enemy shot on the ship for each point of its shield, then frames until it is back or
        /// the game is over.
        /// </summary>
        public static void DestroyShip(RunningGame game)
        {
            for (int i = 0; i < SpaceGuard.DEFAULT_SHIELD && game.Ge.SpaceGuard.Active; i++)
            {
                GeometronBullet shot = new GeometronBullet(game.Ge);
                shot.Position = game.Ge.SpaceGuard.Position;
                shot.Active = true;
                game.Ge.CurrentLevel.LevelItems.Add(shot);
                game.Frames(61);
            }
            Assert.False(game.Ge.SpaceGuard.Active);
            game.Frames(125);
        }

        [Fact]
        public void ShootingALevelsEnemiesOpensTheGateThatLoadsTheNextLevel()
        {
            using (RunningGame game = Play("1"))
            {
                GameEngine ge = game.Ge;
                Assert.Equal("Level 1", ge.CurrentLevel.Name);
                int expected = 0;
                for (int frame = 0; frame < 1000 && ge.GameLevels.BaddiesDestroyed < ge.GameLevels.NumBaddies; frame++)
                {
                    ge.SpaceGuard.Shield = SpaceGuard.DEFAULT_SHIELD;
                    Geometron target = ge.CurrentLevel.LevelItems.OfType<Geometron>().FirstOrDefault(g => g.Active);
                    if (target != null)
                    {
                        Shoot(ge, target);
                        expected += target.ScoreValue;
                    }
                    game.Frames(1);
                }
                Assert.Equal(expected, ge.SpaceGuard.Score);
                Assert.Equal(6, ge.GameLevels.BaddiesDestroyed);

                WarpGate gate = ge.CurrentLevel.LevelItems.OfType<WarpGate>().Single(g => g.Active);
                Assert.Contains(ge.CurrentLevel.LevelItems, i => i.Text == "W A R P    R E A D Y");
                ge.SpaceGuard.Position = gate.Position;
                game.Frames(2);

                Assert.Equal("Level 2", ge.CurrentLevel.Name);
                Assert.Equal(expected, ge.SpaceGuard.Score);
            }
        }

        [Fact]
        public void LosingTheLastLifeShowsGameOverThenTheTitle()
        {
            using (RunningGame game = Play("1"))
            {
                DestroyShip(game);
                Assert.True(game.Ge.SpaceGuard.Active);
                DestroyShip(game);
                DestroyShip(game);
                Assert.Equal("Game", game.State);
                game.Frames(300);
                Assert.Equal("Title", game.State);
            }
        }
    }
}
