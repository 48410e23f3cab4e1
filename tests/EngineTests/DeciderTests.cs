using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GameEngineMTG;
using mtg2;
using mtg2.cards;
using Xunit;

/// <summary>
/// The computer player's land-play and mulligan deciders, as a game's player calls them, and the
/// optimizer state's perturb/restore rules, as ManaUseOptimizer3 and the console programs call them.
/// </summary>
public class DeciderTests
{
	static Creature green(int cmc)
	{
		return new Creature("G" + cmc, new ManaShard(0, 1, 0, 0, 0, 0, (short)(cmc - 1), 0, 0), cmc, cmc) { id = 2, rank = 50 };
	}

	static mtg2.Deck deck(int forests, int size)
	{
		var d = new mtg2.Deck();
		for (int i = 0; i < size; i++)
			d.cards.Add(i < forests ? (mtg2.Card)new Forest() : green(1));
		return d;
	}

	/// <summary>A player past beginGame, then given this hand and board.</summary>
	static Player player(mtg2.Card[] hand, mtg2.Card[] board)
	{
		var p = new Player();
		p.beginGame(deck(17, 40), 1, true);
		p.hand.cards.Clear();
		p.hand.cards.AddRange(hand);
		p.board.cards.Clear();
		p.board.cards.AddRange(board);
		foreach (mtg2.Card c in hand.Concat(board))
			c.owner = c.controller = p;
		return p;
	}

	/// <summary>A cycling land whose cycling cost is one blue mana.</summary>
	class BlueCycleland : mtg3.Infrastructure.Cycleland
	{
		public BlueCycleland()
		{
			isLand = true;
			cycleCost = new ManaShard(0, 0, 0, 1, 0, 0, 0, 0, 0);
		}
	}

	[Fact]
	public void PlayLand_ACyclerWithNoCyclingCostIsNotCycled()
	{
		var cycler = new mtg3.Infrastructure.Cycleland { isLand = true };
		Player p = player(new mtg2.Card[] { cycler }, new mtg2.Card[] { new Forest() });
		LandPlayInfo lpi = p.landPlayDecider.playLand(p);
		Assert.Null(lpi.needsCycling);
		Assert.Contains(cycler, p.hand.cards);
	}

	[Fact]
	public void PlayLand_ACyclingCostOfAColourNotOnTheBoardEndsTheCycleRequest()
	{
		var cycler = new BlueCycleland();
		Player p = player(new mtg2.Card[] { cycler }, new mtg2.Card[] { new Forest(), new Forest() });
		Task<LandPlayInfo> run = Task.Run(() => p.landPlayDecider.playLand(p));
		Assert.True(run.Wait(10000), "playLand did not return");
		Assert.Null(run.Result.needsCycling);
		Assert.Contains(cycler, p.hand.cards);
	}

	[Fact]
	public void PlayLand_KeepsTheSpellCastableWithoutTheLandDrop()
	{
		// The untapped Forests in hand enable nothing bigger than the one-drop the board pays for.
		Creature bear = green(1);
		Player p = player(new mtg2.Card[] { new Forest(), new Forest(), bear }, new mtg2.Card[] { new Forest() });
		LandPlayInfo lpi = p.landPlayDecider.playLand(p);
		Assert.NotNull(lpi.landJustPlayed);
		Assert.Same(bear, lpi.cardToPlay);
		Assert.NotNull(lpi.manaToTap);
	}

	[Fact]
	public void MulliganScry_BottomsATopCardWorseThanTheRestOfTheLibrary()
	{
		mtg2.Deck d = deck(20, 40);
		var decider = new MulliganDecider(d);
		var six = new List<mtg2.Card>();
		for (int i = 0; i < 6; i++)
			six.Add(i < 3 ? (mtg2.Card)new Forest() : green(1));
		// Hands drawing a Forest score 100, hands drawing a creature 0.
		for (int i = 0; i < 3000; i++)
		{
			decider.learn(decider.shouldIMulligan(new List<mtg2.Card>(six) { new Forest() }), 100);
			decider.learn(decider.shouldIMulligan(new List<mtg2.Card>(six) { green(1) }), 0);
		}
		var creatureOnTop = new List<mtg2.Card> { green(1) };
		var forestOnTop = new List<mtg2.Card> { new Forest() };
		for (int i = 0; i < 10; i++)
		{
			creatureOnTop.Add(new Forest());
			forestOnTop.Add(green(1));
		}
		Assert.True(decider.decide6KeepScry(six, creatureOnTop));
		Assert.False(decider.decide6KeepScry(six, forestOnTop));
	}

	/// <summary>
	/// 39 must-have cards (16 Forests) and a sideboard of a Forest and a red creature; the Forest
	/// fills the deck to 40 as the optimizer fills it, and one perturb swaps it for the creature.
	/// </summary>
	static ManaUseOptimizerState perturbedState(mtg2.Deck d, out DeckPerfRecord first)
	{
		var s = new ManaUseOptimizerState();
		d.sideboard.Add(new Forest());
		d.sideboard.Add(new Creature("R1", new ManaShard(1, 0, 0, 0, 0, 0, 0, 0, 0), 1, 1) { id = 3, rank = 50 });
		s.initGuidStuff(d);
		d.cards.Add(d.sideboard[0]);
		d.sideboard.RemoveAt(0);
		s.initFirstDpr(d);
		d.countLands();
		first = d.dpr;
		s.perturbDeck(d);
		return s;
	}

	[Fact]
	public void RestoreDeck_RecountsTheLandsOfTheRestoredRecord()
	{
		mtg2.Deck d = deck(16, 39);
		DeckPerfRecord first;
		ManaUseOptimizerState s = perturbedState(d, out first);
		Assert.Equal(16, d.numberLands);
		s.restoreDeckFromDpr(d, first);
		Assert.Equal(17, d.cards.Count(c => c.isLand));
		Assert.Equal(17, d.numberLands);
	}

	[Fact]
	public void RestoreDeck_AGameAfterItSeesTheRestoredDecksColours()
	{
		mtg2.Deck d = deck(16, 39);
		DeckPerfRecord first;
		ManaUseOptimizerState s = perturbedState(d, out first);
		var p = new Player();
		p.beginGame(d, 1, true);
		Assert.True(p.deckColorCoverage.colorCount.ContainsKey("R"));
		s.restoreDeckFromDpr(d, first);
		p.beginGame(d, 1, true);
		Assert.False(p.deckColorCoverage.colorCount.ContainsKey("R"));
	}

	[Fact]
	public void Optimize_AFullDeckOfMustHavesGoesOnPlayingOnItsNextSlice()
	{
		mtg2.Deck d = deck(17, 40);
		d.sideboard.Add(new Forest());
		d.sideboard.Add(green(1));
		var s = new ManaUseOptimizerState();
		s.playsize = 40;
		s.gameLen = 5;
		s.t = 1;
		s.num_returns = 1;
		var muo = new ManaUseOptimizer3();
		d = muo.optimize(d, s);
		Assert.Equal(0, s.num_games);
		d = muo.optimize(d, s);
		Assert.True(s.num_games > 0);
		Assert.Equal(40, d.cards.Count);
	}
}
