using System;
using System.IO;
using UnityEngine;
using Xunit;

// The app's scripts share the stand-in's global state: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app as the example does (splash, then Home) in a fresh data folder, and drives it with
/// the example's commands.
/// </summary>
public abstract class App : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "jalrenor-test-" + Guid.NewGuid().ToString("N"));

	protected App()
	{
		Start();
	}

	/// <summary>Starts (or restarts, keeping the data folder) the app.</summary>
	protected void Start(string deckFile = null)
	{
		StandIn.Reset();
		StandIn.Errors.Clear();
		Program.Start(data, deckFile);
	}

	/// <summary>Runs example commands, one a line, and returns what they printed.</summary>
	protected string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Program.Run(line, output);
		return output.ToString();
	}

	protected string Show()
	{
		return Do("show");
	}

	protected T Find<T>(string path) where T : Component
	{
		return Program.Find(path).GetComponent<T>();
	}

	/// <summary>The text a Text component shows.</summary>
	protected string Text(string path)
	{
		return Find<UnityEngine.UI.Text>(path).text;
	}

	public void Dispose()
	{
		StandIn.Reset();
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
