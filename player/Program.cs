// The start: does what the Unity player does with the game's main scene, then reads commands from
// standard input, one a line (see README).
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sword-game", "prefs.json");
			int? seed = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
				case "--prefs":
					prefs = args[i + 1];
					break;
				case "--seed":
					seed = int.Parse(args[i + 1]);
					break;
				default:
					Console.Error.WriteLine("usage: player [--seed N] [--prefs FILE]");
					return 2;
				}
			}

			Session session = new Session(prefs, seed);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				session.Run(line);
			}
			return 0;
		}
	}
}
