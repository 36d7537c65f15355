// Start: `dotnet run --project example -- game` (Loading, then Home) or `-- editor` (MapEditor); then
// one command a line on standard input until its end (see Host).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "game";
        if (mode != "game" && mode != "editor")
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- game|editor   (then commands on standard input)");
            return 2;
        }
        Console.Write(Host.Start(mode));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Piped input is echoed so the output reads as a session.
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            Console.Write(Host.Execute(line));
        }
        return 0;
    }
}
