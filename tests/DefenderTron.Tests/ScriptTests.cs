/*
 * Checks the level script language by writing lines into the levelData's Level table under "Test"
 * and loading them with LoadLevelFromString. In a script, the first line names the level and each
 * later line is a command followed by semicolon-separated key=value parameters. The tests cover
 * repeat, random ranges, decimals under another culture, item parameters, cmd lines that act on
 * named items at a given tick, resetting a level, and loading from a file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using velbevel;
using Xunit;

namespace DefenderTron.Tests
{
    /// <summary>
    /// GameLevels' script language, run on the levels object of a started game.
    /// </summary>
    public class ScriptTests
    {
        /// <summary>
        /// Load prefixes "Test" as the first script line, so the same key both stores the script
        /// and names the level. The lines are joined with CRLF.
        /// </summary>
        private static GameLevels Load(RunningGame game, params string[] lines)
        {
            GameLevels levels = game.Ge.GameLevels;
            LevelData data = RunningGame.Field<LevelData>(levels, "levelData");
            data.Level["Test"] = "Test\r\n" + string.Join("\r\n", lines);
            levels.LoadLevelFromString("Test", null);
            return levels;
        }

        [Fact]
        public void RepeatBuildsTheNextLineThatManyTimesWithItsOwnRandomRanges()
        {
            using (RunningGame game = new RunningGame())
            {
                // repeat 4 applies to the next command line, and the comment in between does not
                // use it up. The drawtext line is therefore built four times and "b" once, giving
                // 5 items, and each copy draws its own X from −10..10 and Y from 2..3, so the X
                // values differ.
                GameLevels levels = Load(game, "repeat 4", "// a comment keeps the count", "drawtext;text=a;pos=-10..10,2..3,0", "drawtext;text=b");
                List<Blob3D> items = levels.CurrentLevel.LevelItems;
                Assert.Equal(5, items.Count);
                Assert.All(items.Take(4), i => Assert.InRange(i.Position.X, -10f, 10f));
                Assert.All(items.Take(4), i => Assert.InRange(i.Position.Y, 2f, 3f));
                Assert.True(items.Take(4).Select(i => i.Position.X).Distinct().Count() > 1);
                Assert.Equal("b", items[4].Text);
            }
        }

        [Fact]
        public void DecimalsAreReadWithAPointWhateverTheCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture writes decimals with a comma, so parsing that followed the current
            // culture would misread 1.5 and −2.25. The finally block restores the culture even if
            // an assertion fails.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (RunningGame game = new RunningGame())
                {
                    Blob3D item = Load(game, "drawtext;text=a;pos=1.5,-2.25,0;vel=0.5").CurrentLevel.LevelItems[0];
                    Assert.Equal(new Vector3(1.5f, -2.25f, 0), item.Position);
                    Assert.Equal(0.5f, item.Velocity);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ATextWithNothingOrLessToShowThanItTypedIsDrawn()
        {
            using (RunningGame game = new RunningGame())
            {
                // The first text has no text parameter. The second has its text replaced after 60
                // frames with one shorter than what may already be shown, and every item must stay
                // active through both cases.
                GameLevels levels = Load(game, "drawtext;pos=0,0,0", "drawtext;text=typed out;pos=0,2,0");
                game.Frames(60);
                levels.CurrentLevel.LevelItems[1].Text = "short";
                game.Frames(2);
                Assert.True(levels.CurrentLevel.LevelItems.All(i => i.Active));
            }
        }

        [Fact]
        public void ParametersSetNumbaddiesFocusAndDurationText()
        {
            using (RunningGame game = new RunningGame())
            {
                // duration=move stores Duration −1 and EventText "move", while a number is kept as
                // it is. focus=0 yields HasFocus 1 and focus=1 yields −1. numbaddies on a drawtext
                // line sets the level's NumBaddies.
                GameLevels levels = Load(game,
                    "drawtext;text=a;focus=0;duration=move;numbaddies=3",
                    "drawtext;text=b;focus=1;duration=40");
                DrawText a = (DrawText)levels.CurrentLevel.LevelItems[0];
                DrawText b = (DrawText)levels.CurrentLevel.LevelItems[1];
                Assert.Equal(3, levels.NumBaddies);
                Assert.Equal(1, a.HasFocus);
                Assert.Equal(-1, b.HasFocus);
                Assert.Equal(-1, a.Duration);
                Assert.Equal("move", a.EventText);
                Assert.Equal(40, b.Duration);
            }
        }

        [Fact]
        public void CommandsSendMatchingPartsToTheirDestination()
        {
            using (RunningGame game = new RunningGame())
            {
                // lander* matches lander1 and lander2, and both get the waypoint (5,6,0) along
                // with vel 0.5. setdestr adds pos to the item's own position, so other at (3,3,0)
                // gets (4,4,0). The cmd lines become items as well: items[3] is the first of them
                // and is inactive after Update(2).
                GameLevels levels = Load(game,
                    "drawtext;name=lander1;pos=1,1,0",
                    "drawtext;name=lander2;pos=2,2,0",
                    "drawtext;name=other;pos=3,3,0",
                    "cmd;name=lander*;action=setdest;pos=5,6,0;vel=0.5",
                    "cmd;name=other;action=setdestr;pos=1,1,0;tick=1");
                levels.Update(2);
                List<Blob3D> items = levels.CurrentLevel.LevelItems;
                Assert.Equal(new Vector3(5, 6, 0), items[0].WayPoints.Single());
                Assert.Equal(new Vector3(5, 6, 0), items[1].WayPoints.Single());
                Assert.Equal(0.5f, items[1].Velocity);
                Assert.Equal(new Vector3(4, 4, 0), items[2].WayPoints.Single());
                Assert.False(items[3].Active);
            }
        }

        [Fact]
        public void ResetCurrentLevelRebuildsTheLevelFromItsLines()
        {
            using (RunningGame game = new RunningGame())
            {
                GameLevels levels = Load(game, "drawtext;text=a;pos=1,2,0", "drawtext;text=b");
                // After one update, an item is removed so the level differs from its script.
                // ResetCurrentLevel must bring back both texts and leave the first item inactive
                // again.
                levels.Update(1);
                levels.CurrentLevel.LevelItems.RemoveAt(0);

                levels.ResetCurrentLevel();

                Assert.Equal("Test", levels.CurrentLevel.Name);
                Assert.Equal(new[] { "a", "b" }, levels.CurrentLevel.LevelItems.Select(i => i.Text));
                Assert.False(levels.CurrentLevel.LevelItems[0].Active);
            }
        }

        [Fact]
        public void LoadLevelFromFileReadsTheSameLanguage()
        {
            using (RunningGame game = new RunningGame())
            {
                string file = Path.GetTempFileName();
                // The file uses plain LF line ends, unlike Load's CRLF.
                File.WriteAllText(file, "From file\ndrawtext;text=a\nrepeat 2\ndrawtext;text=b\n");
                // Counts left by an earlier level.
                GameLevels levels = Load(game, "drawtext;numbaddies=2");
                // Both counts are left non-zero on purpose: loading from the file must reset each
                // of them to 0.
                levels.BaddiesDestroyed = 2;
                levels.LoadLevelFromFile(file, null);
                File.Delete(file);

                Assert.Equal("From file", levels.CurrentLevel.Name);
                Assert.Equal(0, levels.NumBaddies);
                Assert.Equal(0, levels.BaddiesDestroyed);
                Assert.Equal(new[] { "a", "b", "b" }, levels.CurrentLevel.LevelItems.Select(i => i.Text));
                // Resetting after the file load gives "a", "b" rather than "a", "b", "b", so the
                // repeat is not applied again on reset.
                levels.ResetCurrentLevel();
                Assert.Equal(new[] { "a", "b" }, levels.CurrentLevel.LevelItems.Select(i => i.Text));
            }
        }
    }
}
