// Starts the host example: dotnet run --project example -- SCENE, then typed commands on standard
// input until quit or the end of input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        using (var host = new Host(Console.WriteLine))
        {
            string scene = args.Length > 0 ? args[0] : "Menu";
            try { host.Load(scene); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); return 1; }
            Console.WriteLine("Scene " + scene + " loaded. Commands: look, click NAME, hover NAME, wait SECONDS, load SCENE, quit");
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
        }
        return 0;
    }
}
