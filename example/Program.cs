/*
 * A console loop runs the game: it boots at the first scene, then passes each typed line to
 * Host.Run until Host.Quit is set or input ends.
 */
using System;

namespace Example
{
    public static class Program
    {
        /// <summary>Starts the game at 0Escena and runs one typed command a line until quit.</summary>
        public static int Main(string[] args)
        {
            // UTF-8 output lets Spanish text such as "ñ" print.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Host.Boot(args.Length > 0 ? args[0] : null);
            Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " (type show, click, type, tap, drag, axis, slide, wait, inspect, quit)");
            string line;
            while (!Host.Quit && (line = Console.ReadLine()) != null)
            {
                string output = Host.Run(line);
                if (output.Length > 0) Console.Write(output);
            }
            return 0;
        }
    }
}
