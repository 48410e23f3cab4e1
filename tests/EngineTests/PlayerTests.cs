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

	[Fact]
	public void AFirstStrikerIsBlockedByADeathtouchBlockerItCannotKillFirst()
	{
		var g = new Game4Shard(false);
		g.p1 = g.active = new Player();
		g.p2 = g.opponent = new Player();
		var striker = new Creature("Striker", null, 2, 5) { hasFirstStrike = true };
		g.p1.board.cards.Add(striker);
		g.p2.board.cards.Add(new Creature("Viper", null, 1, 3) { hasDeathTouch = true });
		striker.triggerAttack();

		Player.declareBlockers2(g.p1, g.p2);

		Assert.True(striker._isBlocked);
		Assert.Single(striker.listOfBlockers);
	}

	[Fact]
	public void AutoAddWithRemoveWeakestSwapsTheWeakestCardsOut()
	{
		mtg2.Deck mine = new mtg2.Deck(), fresh = new mtg2.Deck();
		var cost = new ManaShard(0, 1, 0, 0, 0, 0, 1, 0, 0);
		mine.cards.Add(new Creature("Mid", cost, 2, 2));
		mine.cards.Add(new Creature("Weak", cost, 1, 1));
		mine.cards[0].stats.sumDamageToOpponent = 3;
		mine.cards[1].stats.sumDamageToOpponent = 1;
		fresh.cards.Add(new Creature("Best", cost, 3, 3));
		fresh.cards.Add(new Creature("Good", cost, 3, 3));
		fresh.cards[0].stats.sumDamageToOpponent = 5;
		fresh.cards[1].stats.sumDamageToOpponent = 4;

		Assert.Equal(2, mine.autoAddCreatures(fresh, 2, true));

		Assert.Equal(new[] { "Best", "Good" }, mine.cards.Select(c => c.name).OrderBy(n => n));
	}

	[Fact]
	public void AGoldfishRunAfterATwoDeckRunOnTheSameGamePlaysAlone()
	{
		Game4Shard g = play(true, 2, deck(17, false), deck(40, false));
		g.playGame(false, g, 5, 10, deck(17, false), null, Player.AttackType.AGGRO_ALL_CREATURES, Player.AttackType.AGGRO_ALL_CREATURES);
		Assert.Equal(5, g.p1.cumulativeStats.GamesPlayed);
		Assert.Equal(0, g.p2.cumulativeStats.GamesPlayed);
	}

	[Fact]
	public void ADuelEndsOnTheTurnAPlayerDies()
	{
		// Long games (3 to 77 turns) between two creature decks: the first death decides most.
		var g = new Game4Shard(false);
		g.playGame(true, g, 100, 40, deck(17, false), deck(17, false), Player.AttackType.AGGRO_ALL_CREATURES, Player.AttackType.AGGRO_ALL_CREATURES);
		Assert.True(g.p1Wins + g.p2Wins > g.drawGame, g.p1Wins + " + " + g.p2Wins + " wins, " + g.drawGame + " draws");
		Assert.False(g.p1.LifeTotal <= 0 && g.p2.LifeTotal <= 0);
	}

	[Fact]
	public void TurnsToKillIsPrintedAsTheAverageOverGamesWon()
	{
		var stat = new mtg2.stats.ManaStat { TurnsToKill = 12 };
		var output = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try { stat.dumpStats(2, 2); }
		finally { System.Console.SetOut(console); }
		Assert.StartsWith("TTKILL: 6\t", output.ToString());
	}

	[Fact]
	public void AScryOfTwoKeepsATopLandAndLooksAtTheCardBelowIt()
	{
		var p = new Player();
		var spell = new Creature("Spell", new ManaShard(0, 1, 0, 0, 0, 0, 1, 0, 0), 2, 2);
		var land = new Forest();
		var last = new Forest();
		p.library.cards.AddRange(new mtg2.Card[] { land, spell, last });

		p.strategy.scry(p, 2);

		// No lands anywhere yet, so the land stays on top and the spell goes to the bottom.
		Assert.Equal(new mtg2.Card[] { land, last, spell }, p.library.cards);
	}
}
