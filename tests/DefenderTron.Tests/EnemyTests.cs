/*
 * Each test starts level 1 from the title through RunningGame.Play, then places enemies straight
 * into the level's items and reaches private state by reflection. The tests cover the heading turn
 * across zero, the rule for hitting the ship, the pod bursting into swarmers and a lander taking a
 * humanoid.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    /// <summary>
    /// The enemies' rules, on the parts of a level started from the title.
    /// </summary>
    public class EnemyTests
    {
        private static int Turn(Geometron enemy, int heading, Vector3 dest)
        {
            // Slots 4 and 5 start at zero and are read back after the call, because Invoke writes
            // ref and out parameters back into this array.
            object[] args = { Vector3.Zero, dest, heading, 1.0f, Vector3.Zero, 0 };
            typeof(Geometron).GetMethod("CalcNewPositionAndHeading", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(enemy, args);
            // The new direction must be exactly the Dir360 entry of the new heading.
            Assert.Equal(Utils.Dir360[(int)args[5]], (Vector3)args[4]);
            return (int)args[5];
        }

        [Fact]
        public void HeadingTurnsTheShorterWayRoundZero()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                Lander lander = new Lander(game.Ge);
                // 350 to 10 is 20 degrees the short way through 359, so the heading must rise
                // above 350 without wrapping yet. The second call mirrors this downward through 1.
                int up = Turn(lander, 350, Utils.Dir360[10]);
                int down = Turn(lander, 10, Utils.Dir360[350]);
                Assert.InRange(up, 351, 359);
                Assert.InRange(down, 1, 9);
                // Near the target, the turn ends exactly on 90 rather than passing it.
                Assert.Equal(90, Turn(lander, 88, Utils.Dir360[90]));
            }
        }

        [Fact]
        public void OnlyAnActiveBornEnemyInTheRectangleHitsTheShip()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                Lander lander = new Lander(game.Ge) { Position = new Vector3(1.5f, 0, 0) };
                int shield = 0;
                // The same rectangle is tried three times: inactive, then active but not yet grown
                // in, then with modelScaleTick forced to 1. Only the last try hits, and it writes
                // a damage of 1.
                Assert.False(lander.CollideRectF(Vector3.Zero, 2, 2, ref shield));
                lander.Active = true;
                Assert.False(lander.CollideRectF(Vector3.Zero, 2, 2, ref shield));
                RunningGame.SetField(lander, "modelScaleTick", 1.0f);
                Assert.True(lander.CollideRectF(Vector3.Zero, 2, 2, ref shield));
                Assert.Equal(1, shield);
                // A 2 by 2 rectangle three units up is out of reach.
                Assert.False(lander.CollideRectF(new Vector3(0, 3, 0), 2, 2, ref shield));
            }
        }

        [Fact]
        public void AShotPodBurstsIntoSwarmersAndIsGone()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                GameEngine ge = game.Ge;
                Pod pod = new Pod(ge) { Position = new Vector3(5, 5, 0), Active = true };
                bool destroyed = false;
                pod.Destroyed = part => destroyed = true;
                ge.CurrentLevel.LevelItems.Add(pod);
                // The bullet starts one step left of the pod, so its first Update lands on it. The
                // two frames cover the hit and the pod's removal from the list.
                game.Shoot(pod);
                game.Frames(2);

                Assert.Equal(pod.ScoreValue, ge.SpaceGuard.Score);
                Assert.True(destroyed);
                Assert.DoesNotContain(pod, ge.CurrentLevel.LevelItems);
                Swarmer[] swarmers = ge.CurrentLevel.LevelItems.OfType<Swarmer>().ToArray();
                Assert.Equal(4, swarmers.Length);
                Assert.All(swarmers, s => Assert.True(s.Active && s.WayPoints.Count == 1));
            }
        }

        [Fact]
        public void ALanderThatTakesAHumanoidBecomesAMutant()
        {
            using (RunningGame game = RunningGame.Play("1"))
            {
                GameEngine ge = game.Ge;
                // Clearing the other humanoids and enemies leaves only this pair to interact.
                ge.CurrentLevel.LevelItems.RemoveAll(i => i is Humanoid || i is Geometron);
                Humanoid humanoid = new Humanoid(ge) { Position = new Vector3(0, -21.5f, 0), Active = true, Velocity = 0 };
                Lander lander = new Lander(ge) { Position = new Vector3(0, -18, 0), Active = true };
                lander.AddWaypoint(new Vector3(0, -21, 0));
                ge.CurrentLevel.LevelItems.Add(humanoid);
                ge.CurrentLevel.LevelItems.Add(lander);

                for (int i = 0; i < 600 && humanoid.Active; i++)
                    game.Frames(1);
                game.Frames(1);

                Assert.False(humanoid.Active);
                Assert.True(RunningGame.Field<bool>(lander, "mutant"));
                Assert.Equal(0, ge.GameLevels.NumLifeBoats);
            }
        }
    }
}
