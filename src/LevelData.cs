/*
 * Builds every script in the constructor and stores each one under its own name, with that name as
 * the first line and the lines joined by CRLF. Levels 1 to 5 raise numbaddies by 2 each and add
 * bombers from level 2, a baiter from level 3 and pods from level 4. Tick values stagger when each
 * group joins.
 */
using System.Collections.Generic;

namespace velbevel
{
    /// <summary>
    /// The level scripts GameLevels reads, one per name. The first line is the level's name; each
    /// other line is "type;name=value;...", "repeat N" builds the next line N times, and "a..b" is a
    /// random value between a and b. A tutorial text waits on the tick before its tutorialevent, so
    /// the clock, held at the event's tick, does not switch the text on again after the event.
    /// </summary>
    public class LevelData
    {
        /// <summary>
        /// Keyed by level name; Dictionary.Add throws on a duplicate name, so each name may be
        /// added only once.
        /// </summary>
        public Dictionary<string, string> Level = new Dictionary<string, string>();

        public LevelData()
        {
            // The label texts are what GameTitle.ClickedPart matches, and the labels sit 4 units
            // apart in Y from 6 down to -10.
            Add("Title",
                "drawtextlevelpick;text=Play DefenderTron;pos=-8,6,0;focus=0",
                "drawtext;text=Tutorial;pos=-8,2,0;focus=1;drawcursor=0",
                "drawtext;text=High Scores;pos=-8,-2,0;focus=2;drawcursor=0",
                "drawtext;text=Intro;pos=-8,-6,0;focus=3;drawcursor=0",
                "drawtext;text=Exit;pos=-8,-10,0;focus=4;drawcursor=0");

            // The menu label has the same text that GameIntro.ClickedPart looks for.
            Add("HighScores",
                "drawtext;text=H I G H    S C O R E S;pos=-11,18,0;drawcursor=0",
                "drawtext;text=Back To Menu;pos=-6,-25,0;focus=0;drawcursor=0");

            // The delayed values rise line by line (none, 360, 660, 1000), and the lines step down
            // 4 units in Y.
            Add("Intro",
                "drawtext;text=The Geometrons have come for the humanoids of the plane.;pos=-29,12,0",
                "drawtext;text=Landers carry them off and come back as mutants.;pos=-29,8,0;delayed=360",
                "drawtext;text=Only the SpaceGuard stands between them and the plane.;pos=-29,4,0;delayed=660",
                "drawtext;text=Shoot them down and fly into the warp gate when it opens.;pos=-29,0,0;delayed=1000",
                "drawtext;text=Back To Menu;pos=-6,-20,0;focus=0;drawcursor=0");

            // The move text has no tick and waits on the move event at tick 1; the fire text at
            // tick 2 waits on the fire event at tick 3. The last text and three landers share tick
            // 4, because "repeat 3" applies only to the lander line.
            Add("Tutorial",
                "spaceguard;pos=0,0,0;numbaddies=3",
                "drawtext;text=Move the ship with the arrow keys or WASD;pos=-20,-12,0;duration=move;drawcursor=0",
                "tutorialevent;text=move;tick=1",
                "drawtext;text=Press Space to fire;pos=-9,-12,0;duration=fire;drawcursor=0;tick=2",
                "tutorialevent;text=fire;tick=3",
                "drawtext;text=Shoot the landers to open the warp gate;pos=-19,-12,0;duration=600;drawcursor=0;tick=4",
                "repeat 3",
                "lander;pos=-30..30,10..20,0;dest=-30..30,-15..15,0;tick=4");

            // Humanoids start on y -21 at random x; three landers start at tick 0 and three more
            // at tick 300, all aiming at y -15.
            Add("Level 1",
                "spaceguard;pos=0,0,0;numbaddies=6",
                "repeat 5",
                "humanoid;pos=-30..30,-21,0",
                "repeat 3",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0",
                "repeat 3",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0;tick=300");

            // Each "repeat N" covers only the next line, so "repeat 2" before the bomber line
            // builds two bombers.
            Add("Level 2",
                "spaceguard;pos=0,0,0;numbaddies=8",
                "repeat 5",
                "humanoid;pos=-30..30,-21,0",
                "repeat 4",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0",
                "repeat 2",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0;tick=300",
                "repeat 2",
                "bomber;pos=-30..30,10..20,0;dest=0,0,0;tick=600");

            // The baiter line has no repeat, so one baiter joins at tick 900.
            Add("Level 3",
                "spaceguard;pos=0,0,0;numbaddies=10",
                "repeat 6",
                "humanoid;pos=-30..30,-21,0",
                "repeat 4",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0",
                "repeat 3",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0;tick=300",
                "repeat 2",
                "bomber;pos=-30..30,10..20,0;dest=0,0,0;tick=600",
                "baiter;pos=-30..30,10..20,0;dest=0,0,0;tick=900");

            Add("Level 4",
                "spaceguard;pos=0,0,0;numbaddies=12",
                "repeat 6",
                "humanoid;pos=-30..30,-21,0",
                "repeat 4",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0",
                "repeat 2",
                "pod;pos=-30..30,-10..20,0;dest=-20..20,-10..10,0;tick=200",
                "repeat 3",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0;tick=400",
                "repeat 2",
                "bomber;pos=-30..30,10..20,0;dest=0,0,0;tick=600",
                "baiter;pos=-30..30,10..20,0;dest=0,0,0;tick=900");

            // The heaviest script: seven humanoids, nine landers over ticks 0 and 500, three pods,
            // three bombers and two baiters.
            Add("Level 5",
                "spaceguard;pos=0,0,0;numbaddies=14",
                "repeat 7",
                "humanoid;pos=-30..30,-21,0",
                "repeat 5",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0",
                "repeat 3",
                "pod;pos=-30..30,-10..20,0;dest=-20..20,-10..10,0;tick=200",
                "repeat 3",
                "bomber;pos=-30..30,10..20,0;dest=0,0,0;tick=400",
                "repeat 4",
                "lander;pos=-30..30,5..20,0;dest=-30..30,-15,0;tick=500",
                "repeat 2",
                "baiter;pos=-30..30,10..20,0;dest=0,0,0;tick=800");
        }

        /// <summary>
        /// For example, Add("X", "a", "b") stores "X\r\na\r\nb" under "X"; with no lines the text
        /// is "X\r\n".
        /// </summary>
        private void Add(string name, params string[] lines)
        {
            Level.Add(name, name + "\r\n" + string.Join("\r\n", lines));
        }
    }
}
