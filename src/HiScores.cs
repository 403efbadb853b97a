using System.Collections.Generic;

namespace velbevel
{
    /// <summary>
    /// The high-score table, best first, at most MAX_SCORES entries. XmlSerializer saves and loads
    /// it, so it keeps public fields and a parameterless constructor.
    /// </summary>
    public class HiScores
    {
        public const int MAX_SCORES = 10;

        public List<Player> PlayerScores = new List<Player>();

        public void DefaultScores()
        {
            string[] names = { "VEL", "BEV", "ELL", "DEF", "TRN", "GEO", "LND", "BAI", "POD", "SWM" };
            PlayerScores.Clear();
            for (int i = 0; i < MAX_SCORES; i++)
                PlayerScores.Add(new Player() { Name = names[i], Score = (MAX_SCORES - i) * 1000 });
        }

        /// <summary>
        /// Inserts the score after every entry that is as good or better, and keeps the best ten;
        /// a score below a full table's last entry is not entered.
        /// </summary>
        public void AddScore(string name, int score)
        {
            int index = 0;
            while (index < PlayerScores.Count && PlayerScores[index].Score >= score)
                index++;
            PlayerScores.Insert(index, new Player() { Name = name, Score = score });
            if (PlayerScores.Count > MAX_SCORES)
                PlayerScores.RemoveRange(MAX_SCORES, PlayerScores.Count - MAX_SCORES);
        }
    }

    public class Player
    {
        public string Name;
        public int Score;
    }
}
