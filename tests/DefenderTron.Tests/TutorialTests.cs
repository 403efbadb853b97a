/*
 * Runs the Tutorial level and checks that its script waits on texts tied to a named event,
 * advancing LevelTick only when Event reports that name. Waiting returns the single DrawText whose
 * EventText matches, so it throws if there is none or more than one.
 */
using System.Linq;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class TutorialTests
    {
        private static DrawText Waiting(GameEngine ge, string eventText)
        {
            return ge.CurrentLevel.LevelItems.OfType<DrawText>().Single(t => t.EventText == eventText);
        }

        [Fact]
        public void TheTutorialWaitsForTheShipToMoveThenRunsOn()
        {
            using (RunningGame game = RunningGame.Play("Tutorial"))
            {
                GameEngine ge = game.Ge;
                Assert.Equal("Tutorial", ge.CurrentLevel.Name);
                game.Frames(30);
                // Thirty frames in, the tick is held at 1 with the move text showing and the fire
                // text not yet active.
                Assert.Equal(1, ge.GameLevels.LevelTick);
                Assert.True(Waiting(ge, "move").Active);
                Assert.False(Waiting(ge, "fire").Active);

                // Reporting "move" releases the wait. Thirty frames later the tick is 3 and the
                // fire text has replaced the move text.
                ge.GameLevels.Event("move");
                game.Frames(30);

                Assert.False(Waiting(ge, "move").Active);
                Assert.True(Waiting(ge, "fire").Active);
                Assert.Equal(3, ge.GameLevels.LevelTick);
            }
        }

        [Fact]
        public void AnotherEventLeavesTheTutorialWaiting()
        {
            using (RunningGame game = RunningGame.Play("Tutorial"))
            {
                GameEngine ge = game.Ge;
                // Reporting "fire" while the level waits for "move" changes nothing: the tick
                // stays at 1 and the move text remains active.
                ge.GameLevels.Event("fire");
                game.Frames(10);

                Assert.Equal(1, ge.GameLevels.LevelTick);
                Assert.True(Waiting(ge, "move").Active);
            }
        }
    }
}
