using System.Linq;
using mtg2;
using mtg2.cards;
using Xunit;

/// <summary>
/// mtg2.Player through Game4Shard.playGame on decks built in code: lands and creatures of cost
/// 1..4 with one coloured symbol (rank 50, so a cast creature scores its mana value in Drops).
/// </summary>
public class PlayerTests
{
	static mtg2.Deck deck(int forests, bool redSpells)
	{
		var d = new mtg2.Deck();
		for (int i = 0; i < 40; i++)
		{
			int cmc = 1 + i % 4;
			var cost = redSpells ? new ManaShard(1, 0, 0, 0, 0, 0, (short)(cmc - 1), 0, 0) : new ManaShard(0, 1, 0, 0, 0, 0, (short)(cmc - 1), 0, 0);
			d.cards.Add(i < forests ? new Forest() : new Creature("C" + cmc, cost, cmc, cmc) { id = cmc, rank = 50 });
		}
		return d;
	}

	static Game4Shard play(bool combat, int games, mtg2.Deck d1, mtg2.Deck d2)
	{
		var g = new Game4Shard(false);
		g.playGame(combat, g, games, 10, d1, d2, Player.AttackType.AGGRO_ALL_CREATURES, Player.AttackType.AGGRO_ALL_CREATURES);
		return g;
	}

	[Fact]
	public void GoldfishGamesPlayLandsAndCastSpellsWithinTheManaBudget()
	{
		Game4Shard g = play(false, 50, deck(24, false), null);
		mtg2.stats.ManaStat all = g.p1.cumulativeStats;
		Assert.Equal(50, all.GamesPlayed);
		Assert.Contains(g.p1.board.cards, c => c.isLand);
		Assert.True(all.Drops > 0);
		Assert.True(all.Drops <= all.sumPossibleMana, all.Drops + " mana spent of " + all.sumPossibleMana);
		Assert.Equal(0, all.turnsColorScrewed);
	}

	[Fact]
	public void SpellsOfAColourNoLandMakesAreNeverCast()
	{
		Game4Shard g = play(false, 20, deck(20, true), null);
		Assert.Equal(0, g.p1.cumulativeStats.Drops);
		Assert.DoesNotContain(g.p1.board.cards, c => c.isCreature);
		Assert.True(g.p1.cumulativeStats.turnsColorScrewed > 0);
	}

	[Fact]
	public void AMulliganGoesToSixCardsAndKeepsTheRestInTheLibrary()
	{
		mtg2.Deck d = deck(17, false);
		var decider = new GameEngineMTG.MulliganDecider(d);
		// Past its warm-up, with six-card hands scoring far above kept ones, it advises a mulligan.
		for (int i = 0; i < 500; i++)
			decider.learn(new GameEngineMTG.MulliganDeciderToken { numMulligans = 1 }, 100);
		for (int i = 0; i < 1500; i++)
			decider.learn(new GameEngineMTG.MulliganDeciderToken { featureScores = new double[28] }, 0);

		var p = new Player();
		GameEngineMTG.MulliganDeciderToken token = p.beginGame(d, 2, false);
		Assert.Equal(1, token.numMulligans);
		Assert.Equal(6, p.hand.cards.Count);
		Assert.Equal(34, p.library.cards.Count);
		Assert.All(d.cards, c => Assert.Same(p, c.owner));
	}

	[Fact]
	public void TwoDeckGamesWithCombatTakeTheAttackersDamageOffTheDefendersLife()
	{
		Game4Shard g = play(true, 20, deck(17, false), deck(40, false));
		Assert.Equal(20, g.p1.cumulativeStats.GamesPlayed);
		Assert.Equal(20, g.p2.cumulativeStats.GamesPlayed);
		Assert.True(g.p1.cumulativeStats.sumDamageToOpponent > 0);
		Assert.Equal(20 - g.p2.LifeTotal, g.p1.stats.sumDamageToOpponent);
		Assert.Equal(20, g.p1.LifeTotal);
	}

	[Fact]
	public void BlockersPileOntoAnAttackerUntilItDies()
	{
		var g = new Game4Shard(false);
		g.p1 = g.active = new Player();
		g.p2 = g.opponent = new Player();
		var big = new Creature("Big", null, 3, 3);
		var small = new Creature("Small", null, 1, 1);
		g.p1.board.cards.AddRange(new[] { big, small });
		g.p2.board.cards.AddRange(new[] { new Creature("A", null, 2, 2), new Creature("B", null, 2, 2) });
		big.triggerAttack();
		small.triggerAttack();

		Player.declareBlockers2(g.p1, g.p2);
		g.calculateCombatDamage();

		Assert.Equal(2, big.listOfBlockers.Count);
		Assert.False(small._isBlocked);
		Assert.Equal(1, g.calculateDamageToPlayer());
		Assert.Equal(1, g.triggerEndOfDamageStep(g.p1).cardsLost);
		Assert.Equal(1, g.triggerEndOfDamageStep(g.p2).cardsLost);
	}
}
