using System;

namespace Example
{
    /// <summary>
    /// Starts the game and plays it from commands read one a line from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine(host.Execute(line));
            }
        }
    }
}
