// Stand-in for the game's server: the command line, `dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:5077`.
namespace GameServer;

public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--urls");
        ServerHost.Start(at >= 0 ? args[at + 1] : args.Length > 0 ? args[0] : "http://127.0.0.1:5077").WaitForShutdown();
    }
}
