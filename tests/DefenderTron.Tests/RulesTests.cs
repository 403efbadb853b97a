/*
 * Checks small rule helpers on their own: heading and angle maths in Utils, clamping to the
 * playfield in consts, and loading and ordering the HiScores table. Only the loading test starts a
 * game. It deletes the save file before and after, so no file is left behind for other tests.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    public class RulesTests
    {
        [Fact]
        public void RandomHeadingWrapsIntoTheCircle()
        {
            // With both bounds equal the offset is fixed: 355 + 10 = 365 wraps to 5, and 2 − 10 =
            // −8 wraps to 352.
            Assert.Equal(5, Utils.RandomHeading360(355, 10, 10));
            Assert.Equal(352, Utils.RandomHeading360(2, -10, -10));
        }

        [Fact]
        public void RandomIntIncludesBothEnds()
        {
            bool[] seen = new bool[4];
            // In 400 draws from 0..3, the chance of never seeing a given value is (3/4)^400. A
            // false entry therefore means an end of the range is never returned.
            for (int i = 0; i < 400; i++)
                seen[Utils.RandomInt(0, 3)] = true;
            Assert.All(seen, Assert.True);
        }

        [Theory]
        [InlineData(0, 1, 90)]
        [InlineData(-1, 0, 180)]
        [InlineData(0, -1, 270)]
        [InlineData(1, -1, 315)]
        public void VectorToAngleMatchesTheRotationOfAHeadingThatPointsAtTheTarget(float x, float y, int heading)
        {
            // The expected rotation is the heading turned into radians, less a quarter turn.
            // Heading 90 toward (0,1) gives 0, and heading 315 toward (1,−1) gives −π/2 + 5.4978 ≈
            // 3.927, compared to four decimals.
            float rotation = -MathHelper.PiOver2 + heading * Utils.RADIANS_PER_DEGREE;
            Assert.Equal(rotation, Utils.VectorToAngle(new Vector3(5, 5, 0), new Vector3(5 + x, 5 + y, 0)), 4);
        }

        [Fact]
        public void FixPosAtPlayfieldClampsXAndYOnly()
        {
            Vector3 pos = new Vector3(-40, 30, 7);
            consts.FixPosAtPlayfield(ref pos);
            // X is clamped to ±33 and Y to ±22, so (−40, 30) becomes (−33, 22), while Z keeps its
            // 7.
            Assert.Equal(new Vector3(-33, 22, 7), pos);
            pos = new Vector3(40, -30, 0);
            consts.FixPosAtPlayfield(ref pos);
            Assert.Equal(new Vector3(33, -22, 0), pos);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a table")]
        public void DoLoadGameFallsBackToTheDefaultScores(string save)
        {
            File.Delete(RunningGame.SaveFile);
            if (save != null)
                File.WriteAllText(RunningGame.SaveFile, save);
            using (RunningGame game = new RunningGame())
            {
                HiScores defaults = new HiScores();
                defaults.DefaultScores();
                Assert.Equal(defaults.PlayerScores.Count, game.Ge.HighScores.PlayerScores.Count);
                Assert.Equal(defaults.PlayerScores[0].Score, game.Ge.HighScores.PlayerScores[0].Score);
            }
            File.Delete(RunningGame.SaveFile);
        }

        [Fact]
        public void AddScoreKeepsTheBestTenInOrder()
        {
            HiScores scores = new HiScores();
            scores.DefaultScores();
            int lowest = scores.PlayerScores[9].Score;

            // A tie with the third score goes in after it, at index 3. That pushes the old tenth
            // score off the table, so the last entry changes while the count stays ten.
            scores.AddScore("TIE", scores.PlayerScores[2].Score);
            Assert.Equal("TIE", scores.PlayerScores[3].Name);
            Assert.Equal(10, scores.PlayerScores.Count);
            Assert.NotEqual(lowest, scores.PlayerScores[9].Score);

            // A score of 1 is below the tenth entry, so it is not added.
            scores.AddScore("LOW", 1);
            Assert.DoesNotContain(scores.PlayerScores, p => p.Name == "LOW");

            scores.AddScore("TOP", 1000000);
            Assert.Equal("TOP", scores.PlayerScores[0].Name);
            Assert.Equal(10, scores.PlayerScores.Count);
        }
    }
}
