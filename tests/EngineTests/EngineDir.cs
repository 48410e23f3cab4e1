using System;
using System.IO;

// The engine's random generators are static and shared (System.Random is not thread-safe): run the
// tests one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs engine code from a folder three levels below 001_mtg3, as the console programs run, so that
/// the engine's relative paths ("../../../Resources/Cards/...") reach the shipped data.
/// </summary>
public static class EngineDir
{
	static readonly object gate = new object();

	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "001_mtg3")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "001_mtg3");
		}
	}

	public static void Enter()
	{
		lock (gate) {
			string run = Path.Combine(Root, "bin", "tests", "run");
			Directory.CreateDirectory(run);
			Environment.CurrentDirectory = run;
		}
	}
}
