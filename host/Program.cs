using System;

/// <summary>
/// The start: loads the scene named on the command line (default Main) and reads commands, one a
/// line, from standard input; each is answered on standard output.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Player player = new Player();
		Console.WriteLine(player.Start(args.Length > 0 ? string.Join(" ", args) : "Main"));
		string line;
		while(!player.Quit && (line = Console.ReadLine()) != null) {
			if(line.Trim().Length == 0) continue;
			Console.WriteLine(player.Run(line));
		}
		return 0;
	}
}
