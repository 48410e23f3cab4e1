using System.IO;
using Xunit;

/// <summary>What the app keeps in its data folder: the card ranks, read back after a restart.</summary>
public class SavedDataTests : App
{
	[Fact]
	public void RankOfANonAsciiNameIsKeptAcrossARestart()
	{
		Singleton<RankManager>.Instance.ApplyRank(70, "Jötun Grunt");
		Start();
		// The next save writes back what the restart read.
		Singleton<RankManager>.Instance.ApplyRank(80, "Lightning Strike");
		Assert.Contains("70 Jötun Grunt\n", File.ReadAllText(Path.Combine(data, "CardRanks.txt")).Replace("\r", ""));
	}
}
