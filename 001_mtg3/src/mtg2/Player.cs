namespace mtg2
{
	using System;
	using System.Linq;
	using System.Reflection;
	using System.Collections.Generic;
	using mtg3;
	using mtg2.stats;
	using GameEngineMTG;

	/// <summary>
	/// One simulated player: its zones, life, energy and stats, the mana planner the land decider
	/// asks, and the casting, combat and print steps Game4Shard runs each turn.
	/// </summary>
	public class Player
	{
		public enum AttackType { OPPORTUNIST, AGGRO_ALL_CREATURES }
		public enum BlockType { LETHAL_PILE }

		/// <summary>
		/// Scratch copy of the resources a plan may spend, so planning never touches the real ones.
		/// </summary>
		public class FakeResources
		{
			public int fakeNRG;
		}

		public static Random rnd = new Random();

		public Deck library = new Deck();
		public Deck hand = new Deck();
		public Deck board = new Deck();
		public Deck grave = new Deck();
		public Deck actualDeck;
		/// <summary>
		/// The played deck itself, so its cards carry the per-card records.
		/// </summary>
		public Deck deckStats = new Deck();
		public ColorCoverage deckColorCoverage;

		public int NRG;
		public int Life;
		public ManaStat stats = new ManaStat();
		public ManaStat cumulativeStats = new ManaStat();
		public int mulligans;
		public int myTurns;
		public int landsPlayedThisTurn;

		public string name;
		public bool isPlayer1;
		public Game4Shard curGame;
		public AttackType defaultAttack;
		public BlockType defaultBlock;
		public LandPlayDecider landPlayDecider = new LandPlayDecider();
		public Strategy strategy = new ManaUserOptimizerStrategy();

		public int LifeTotal
		{
			get { return Life; }
		}

		public void reduceLife(int amount)
		{
			Life -= amount;
		}

		/// <summary>
		/// Starts a game with deck: fresh zones and per-game stats, every card owned by this player,
		/// the library shuffled shuffles times and an opening hand of seven. Unless noMulligan, the
		/// deck's MulliganDecider may send the hand back for six, after which the top card may be
		/// put on the bottom. The returned token is the one learn() expects after the game.
		/// </summary>
		public MulliganDeciderToken beginGame(Deck deck, int shuffles, bool noMulligan)
		{
			actualDeck = deck;
			deckStats = deck;
			deck.countLands();
			if (deck.ccc == null)
				deck.ccc = new ColorCoverage(deck.cards);
			deckColorCoverage = deck.ccc;
			if (deck.mulliganDecider == null)
				new MulliganDecider(deck);

			library = new Deck();
			hand = new Deck();
			board = new Deck();
			grave = new Deck();
			stats = new ManaStat();
			NRG = 0;
			myTurns = 0;
			landsPlayedThisTurn = 0;
			foreach (Card c in deck.cards)
			{
				c.clear();
				c.hasSummoningSickness = false;
				c.p1p1Counters = 0;
				c.owner = this;
				c.controller = this;
				library.cards.Add(c);
			}
			library.shuffle(shuffles);
			hand.drawFrom(library, Constants.Game.Rules.PlayerFirstDrawCardCount);

			MulliganDeciderToken token = deck.mulliganDecider.shouldIMulligan(hand.cards);
			if (token.shouldIMulligan && !noMulligan)
			{
				library.putBottom(hand.cards);
				library.shuffle(shuffles);
				hand.drawFrom(library, 6);
				if (deck.mulliganDecider.decide6KeepScry(hand.cards, library.cards))
					library.putBottom(library.draw(1));
				token.numMulligans = 1;
			}
			return token;
		}

		//*******************************************************************
		// MANA
		//*******************************************************************

		public void regenFakeResources(FakeResources fake)
		{
			fake.fakeNRG = NRG;
		}

		/// <summary>
		/// Permanents on the board that can tap for mana right now.
		/// </summary>
		public List<Card> getManaProducers()
		{
			List<Card> producers = new List<Card>();
			foreach (Card c in board.cards)
			{
				if (c.hasManaModes() && c.canTapForMana() && !c.isTapped && !(c.isCreature && c.hasSummoningSickness))
					producers.Add(c);
			}
			return producers;
		}

		/// <summary>
		/// Least flexible first: one colour before several, a plain tap before one that also costs
		/// energy or a sacrifice, so the payment planner keeps flexible mana for the colours that
		/// need it. A card without mana modes (the land decider may add one) is left out.
		/// </summary>
		public List<Card> sortManaProducers(List<Card> producers)
		{
			return producers.Where(p => p.hasManaModes()).OrderBy(p => p.getManaModes().Sum(m => m.manaProduced.numberOfColors() + (m.activationCosts.Length > 1 ? 10 : 0))).ToList();
		}

		/// <summary>
		/// The mana all producers can make this turn, each by its first payable mode.
		/// </summary>
		public int maxCastableCMC(List<Card> sorted, FakeResources fake)
		{
			int max = 0;
			foreach (Card p in sorted)
			{
				foreach (ManaMode m in p.getManaModes())
				{
					if (m.canPayCosts(this, fake))
					{
						max += m.manaProduced.CMC();
						break;
					}
				}
			}
			return max;
		}

		/// <summary>
		/// The mana modes that would pay c's cost (after wantToCast for X spells), or null.
		/// </summary>
		public List<ManaMode> playIfPossible(Card c, List<Card> sorted, FakeResources fake)
		{
			return planPayment(c.getCost(), sorted, fake);
		}

		public List<ManaMode> cycleIfPossible(Card c, ManaShard cycleCost, List<Card> sorted, FakeResources fake)
		{
			return planPayment(cycleCost, sorted, fake);
		}

		/// <summary>
		/// Plans without tapping anything: a first pass pays the coloured and hybrid symbols, a
		/// second the generic rest, each producer used once through one mode. Energy is taken from
		/// fake only when the whole cost is covered.
		/// </summary>
		private List<ManaMode> planPayment(ManaShard cost, List<Card> sorted, FakeResources fake)
		{
			if (cost == null)
				return null;
			ManaShard left = cost.copyMe();
			FakeResources trial = new FakeResources();
			trial.fakeNRG = fake.fakeNRG;
			List<ManaMode> plan = new List<ManaMode>();
			List<Card> used = new List<Card>();
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Card p in sorted)
				{
					if (left.maxGeneric() == 0)
						break;
					if (p.isTapped || used.Contains(p))
						continue;
					foreach (ManaMode m in p.getManaModes())
					{
						ManaShard after = left.copyMe();
						m.manaProduced.copyMe().calcManaMath(after);
						bool helps = pass == 0 ? after.maxNonGeneric() < left.maxNonGeneric() : after.maxGeneric() < left.maxGeneric();
						if (helps && m.canPayCosts(this, trial))
						{
							left = after;
							plan.Add(m);
							used.Add(p);
							break;
						}
					}
				}
			}
			if (left.maxGeneric() > 0)
				return null;
			fake.fakeNRG = trial.fakeNRG;
			return plan;
		}

		/// <summary>
		/// Plans and pays cost within the budget; false when it cannot be paid.
		/// </summary>
		private bool spend(ManaShard cost, List<Card> sorted, ref int maxCMC)
		{
			if (cost == null || cost.CMC() > maxCMC)
				return false;
			FakeResources fake = new FakeResources();
			regenFakeResources(fake);
			return activate(planPayment(cost, sorted, fake), ref maxCMC);
		}

		private bool activate(List<ManaMode> plan, ref int maxCMC)
		{
			if (plan == null)
				return false;
			foreach (ManaMode m in plan)
			{
				if (m.activate() == null)
					return false;
			}
			maxCMC -= ManaMode.getCMCFromList(plan);
			return true;
		}

		public string getMostImportantCurrentColor()
		{
			return ColorCoverage.getMostImportantCurrentColor(this, new ColorCoverage(hand.cards), deckColorCoverage);
		}

		/// <summary>
		/// Takes a basic land out of the library (the colour the hand needs most), or null. A land
		/// that is not a card script goes back, as the callers hold an mtg3.Card.
		/// </summary>
		public mtg3.Card getBasicLand()
		{
			Card land = ColorCoverage.getBasicLandFromLibrary(this, new ColorCoverage(hand.cards), deckColorCoverage);
			if (land != null && !(land is mtg3.Card))
				library.cards.Add(land);
			return land as mtg3.Card;
		}

		//*******************************************************************
		// TURN
		//*******************************************************************

		/// <summary>
		/// Casts the land decider's planned spell, then, from the costly end of the hand (Game4Shard
		/// sorts it by CMC), each spell the budget can still pay, until none fits. A turn counts as
		/// colour screwed when a spell within the budget is left in hand for want of the right mana.
		/// </summary>
		public List<Card> playAMAP(int turn, List<Card> sorted, ref int maxCMC, LandPlayInfo lpi)
		{
			List<Card> plays = new List<Card>();
			if (lpi.cardToPlay != null && hand.cards.Contains(lpi.cardToPlay) && activate(lpi.manaToTap, ref maxCMC))
			{
				cast(lpi.cardToPlay);
				plays.Add(lpi.cardToPlay);
			}
			bool screwed;
			while (true)
			{
				screwed = false;
				Card played = null;
				for (int i = hand.cards.Count - 1; i >= 0 && played == null; i--)
				{
					Card c = hand.cards[i];
					if (c.isLand || c.cost == null || (c.cost.x > 0 && !c.wantToCast(maxCMC)) || c.getCost().CMC() > maxCMC)
						continue;
					if (spend(c.getCost(), sorted, ref maxCMC))
						played = c;
					else
						screwed = true;
				}
				if (played == null)
					break;
				cast(played);
				plays.Add(played);
			}
			if (screwed)
				stats.turnsColorScrewed++;
			return plays;
		}

		/// <summary>
		/// Puts a paid spell on its way: a card script resolves through its Resolve (or enters
		/// through ETB), a plain card goes to the board, or to the graveyard after dealing its
		/// spellDamage. The card's score is added to Drops once it has resolved.
		/// </summary>
		private void cast(Card c)
		{
			hand.cards.Remove(c);
			if (c.isCreature)
				c.hasSummoningSickness = true;
			MethodInfo resolve = c.hasMethod("Resolve");
			if (resolve != null)
				resolve.Invoke(c, new object[] { curGame });
			else if (c is Generated_Card_Permanent)
				((Generated_Card_Permanent)c).ETB(this);
			else if (c.isInstant || c.isSorcery)
			{
				grave.cards.Add(c);
				if (c.spellDamage > 0)
				{
					(curGame.p1 == this ? curGame.p2 : curGame.p1).reduceLife(c.spellDamage);
					stats.sumDamageToOpponent += c.spellDamage;
				}
			}
			else
				board.cards.Add(c);
			stats.Drops += c.getMUOScore();
			stats.SpellsPlayed++;
			deckStats.recordCardWasPlayed(c, myTurns);
		}

		/// <summary>
		/// Casts each graveyard card with flashback whose cost fits; it leaves the game after.
		/// </summary>
		public void flashbackAMAP(List<Card> sorted, ref int maxCMC)
		{
			foreach (Card c in grave.cards.ToList())
			{
				if (c.IsA("Flashbacker") && spend((ManaShard)c.hasMethod("getFlashbackCost").Invoke(c, null), sorted, ref maxCMC))
				{
					grave.cards.Remove(c);
					c.hasMethod("resolveFlashback").Invoke(c, new object[] { curGame });
				}
			}
		}

		/// <summary>
		/// Pours the leftover mana into each mana sink on the board, as often as it can pay.
		/// </summary>
		public void sinkAMAP(List<Card> sorted, ref int maxCMC)
		{
			foreach (Card c in board.cards.ToList())
			{
				if (!c.IsA("Sink"))
					continue;
				while (spend((ManaShard)c.hasMethod("getSinkCost").Invoke(c, null), sorted, ref maxCMC))
					c.hasMethod("resolveSink").Invoke(c, new object[] { curGame });
			}
		}

		/// <summary>
		/// Cycles each cycler in hand that wants to, while the mana lasts.
		/// </summary>
		public void cycleAMAP(List<Card> sorted, ref int maxCMC)
		{
			foreach (Card c in hand.cards.ToList())
			{
				if (c.IsA("Cycler") && hand.cards.Contains(c) && c.wantToCycle() && spend((ManaShard)c.hasMethod("getCycleCost").Invoke(c, null), sorted, ref maxCMC))
					c.cycle(this);
			}
		}

		public void triggerCleanup()
		{
			foreach (Card c in board.cards)
				c.triggerCleanup();
		}

		//*******************************************************************
		// COMBAT
		//*******************************************************************

		/// <summary>
		/// OPPORTUNIST attacks with the combination the simulation found best for cards and mana
		/// traded (ties go to the later, larger attacks); AGGRO_ALL_CREATURES with every creature
		/// that can.
		/// </summary>
		public void declarAttackers(simBigResult sim)
		{
			List<Card> attackers = sim.bestBigAdvantage_Attack;
			int mask = defaultAttack == AttackType.AGGRO_ALL_CREATURES ? -1 : sim.maskBigAdvantage_Attack;
			if (attackers == null)
				return;
			int bit = 1;
			foreach (Card c in attackers)
			{
				if ((mask & bit) != 0)
				{
					c.permAttack = true;
					c.triggerAttack();
				}
				bit <<= 1;
			}
		}

		/// <summary>
		/// LETHAL_PILE: untapped creatures pile onto each attacker until the pile kills it; an
		/// attacker no pile can kill is left unblocked.
		/// </summary>
		public static void declareBlockers2(Player attacker, Player defender)
		{
			List<Card> free = defender.board.cards.Where(b => b.checkCanBlock() && !b._Blocking).ToList();
			foreach (Card a in getAttackers(attacker))
			{
				List<Card> pile = new List<Card>();
				foreach (Card b in free)
				{
					if (!b.checkCanBlockThis(a))
						continue;
					a.listOfBlockers.Add(b);
					pile.Add(b);
					if (a.checkTakingLethal())
						break;
				}
				if (pile.Count > 0 && a.checkTakingLethal())
				{
					a._isBlocked = true;
					foreach (Card b in pile)
					{
						b._Blocking = true;
						b._BlockedThisRound = true;
						free.Remove(b);
					}
				}
				else
				{
					foreach (Card b in pile)
						a.listOfBlockers.Remove(b);
				}
			}
		}

		public static List<Card> getAttackers(Player p)
		{
			return p.board.cards.Where(c => c._Attacking).ToList();
		}

		//*******************************************************************
		// PRINTING (only when Game4Shard logs details)
		//*******************************************************************

		private string indent
		{
			get { return isPlayer1 ? "" : "\t\t"; }
		}

		private static string nicks(Deck zone)
		{
			return string.Join(" ", zone.cards.Select(c => Card.state(c) + c.Nick));
		}

		public void printSummary()
		{
			Console.WriteLine(indent + name + " life: " + Life + " energy: " + NRG + " library: " + library.cards.Count + " grave: " + grave.cards.Count);
		}

		public void printPhase(string phase, bool withHand)
		{
			Console.WriteLine(indent + phase);
			if (withHand)
				Console.WriteLine(indent + "HAND: " + nicks(hand));
		}

		public void printBoard(string phase, bool withHand)
		{
			printPhase(phase, withHand);
			Console.WriteLine(indent + "BOARD: " + nicks(board));
		}

		public void printDamageTaken(int damage)
		{
			Console.WriteLine(indent + name + " takes " + damage + " damage, life " + (Life - damage));
		}
	}
}
