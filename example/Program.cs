using System;

namespace Player
{
    /// <summary>
    /// The start: plays the host's part. Usage: dotnet run --project example -- [SCENE], then one command
    /// a line on standard input (see Host.Help).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host();
            Console.Write(host.Execute("load " + (args.Length > 0 ? args[0] : "EEGMenu")));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.Write(host.Execute(line));
            }
        }
    }
}
