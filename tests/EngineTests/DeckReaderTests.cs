using System.IO;
using System.Linq;
using mtg2.decks;
using Xunit;

/// <summary>mtg2.decks.DeckReaderFile on deck list files, looking cards up in CardConverterFile.ALLCARDS.</summary>
public class DeckReaderTests
{
	[Fact]
	public void ACardIsFoundByItsWholeName()
	{
		CardConverterFile.ALLCARDS.Add(new mtg2.Card { name = "Ember Drake" });
		CardConverterFile.ALLCARDS.Add(new mtg2.Card { name = "Ember Wall" });
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "2 Ember Wall\n");
		try {
			mtg2.Deck deck = new DeckReaderFile().fileScanner(file);
			Assert.Equal(new[] { "Ember Wall", "Ember Wall" }, deck.cards.Select(c => c.name));
		}
		finally {
			File.Delete(file);
		}
	}
}
