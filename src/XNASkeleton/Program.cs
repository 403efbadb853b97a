namespace XNASkeleton
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            using (var game = new Main())
                game.Run();
        }
    }
}
