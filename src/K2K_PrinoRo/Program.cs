using System;

namespace K2K_PrinoRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            using (var game = new Kill2KillGame())
            {
                game.Run();
            }
        }
    }
}
