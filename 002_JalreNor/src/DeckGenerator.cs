/*
 * Builds random decks from the cards of the CardLibrary singleton, filtered to the chosen colors.
 * ProcedurallyGeneratedDeckFlatCurve turns a deck size and two ratios into card counts per mana
 * cost. It then passes those counts to ProcedurallyGeneratedDeck, which draws each count from the
 * matching cards through getRandomFromList. getRandomColors chooses the colors that feed those
 * filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DeckGenerator : Singleton<DeckGenerator> {

	private static Constants.Card.Type[] defaultOtherTypes = new Constants.Card.Type[] {
		Constants.Card.Type.instant,
		Constants.Card.Type.sorcery,
		Constants.Card.Type.enchantment,
		Constants.Card.Type.artifact
	};

	void Start () {
	
	}
	
	void Update () {
	
	}

	// Splits creatures and other cards evenly over mana costs 1 to 6 (the last slot holds 6 and above).
	public List<mtg2.Card> ProcedurallyGeneratedDeckFlatCurve(int deckSize, float landsRatio, float CreatureRatio, Constants.Card.Color[] colors = null, Constants.Card.Type[] otherTypes = null) {
		// Both defaults are filled in here, so a caller can leave out colors to allow every color,
		// colorless included.
		if (otherTypes == null) {
			otherTypes = defaultOtherTypes;
		}
		if (colors == null) {
			colors = System.Enum.GetValues(typeof(Constants.Card.Color)).Cast<Constants.Card.Color>().ToArray();
		}

		int creatureCount = Mathf.RoundToInt(deckSize * CreatureRatio);
		int landsCount = Mathf.RoundToInt(deckSize * landsRatio);
		// Whatever the two rounded counts leave over becomes other cards. For example, deckSize
		// 40, landsRatio 0.4 and CreatureRatio 0.35 give 16 lands, 14 creatures and 10 others. If
		// the ratios add up to more than 1 this can go negative, and then no other cards are
		// added.
		int otherCount = deckSize - landsCount - creatureCount;

		int[] creatureCurve = new int[7];
		int[] otherCurve = null;

		creatureCurve[0] = 0;
		// Spreads creatureCount over slots 1 to 6 and gives the remainder to the lowest costs. For
		// 14 creatures each slot gets 14 / 6 = 2, and costs 1 and 2 (below 14 % 6 + 1 = 3) get one
		// more, giving 3,3,2,2,2,2. Slot 0 stays empty.
		for (int cost = 1; cost < 7; cost++) {
			creatureCurve[cost] = creatureCount / 6;
			if (cost < creatureCount % 6 + 1) {
				creatureCurve[cost]++;
			}
		}

		if (otherCount > 0) {
			otherCurve = new int[7];
			otherCurve[0] = 0;
			for (int cost = 1; cost < 7; cost++) {
				otherCurve[cost] = otherCount / 6;
				if (cost < otherCount % 6 + 1) {
					otherCurve[cost]++;
				}
			}
		}

		// otherCurve stays null when otherCount is zero or less, and that makes
		// ProcedurallyGeneratedDeck skip the other-cards section entirely.
		return ProcedurallyGeneratedDeck(landsCount, creatureCurve, colors, otherCurve, otherTypes);
	}

	// Each curve entry is the card count for that mana cost; the last entry takes every cost from there up.
	public List<mtg2.Card> ProcedurallyGeneratedDeck(int landsCount, int[] CreatureCurve, Constants.Card.Color[] colors, int[] otherCardsCurve = null, Constants.Card.Type[] otherTypes = null) {
		List<mtg2.Card> deck = new List<mtg2.Card>();

		List<mtg2.Card> lands = Singleton<CardLibrary>.Instance.GetCardsFilterType(new Constants.Card.Type[] { Constants.Card.Type.land }, null);
		lands = Singleton<CardLibrary>.Instance.GetCardsFilterColor(colors, FilterMode.Only, lands);
		// Lands are not split by cost; landsCount cards are drawn from every land that passes the
		// color filter.
		deck.AddRange(getRandomFromList<mtg2.Card>(landsCount, lands));

		List<mtg2.Card> creatures = Singleton<CardLibrary>.Instance.GetCardsFilterType(new Constants.Card.Type[] { Constants.Card.Type.creature }, null);
		creatures = Singleton<CardLibrary>.Instance.GetCardsFilterColor(colors, FilterMode.Only, creatures);
		// Every slot below the last is an exact CMC. A cost with no matching cards is skipped, so
		// the deck can come out smaller than the curve totals.
		for (int cost = 0; cost < CreatureCurve.Length - 1; cost++) {
			List<mtg2.Card> creaturesOfCost = Singleton<CardLibrary>.Instance.GetCardsFilterCMC(new int[] { cost }, creatures);
			if (creaturesOfCost.Count != 0) {
				deck.AddRange(getRandomFromList<mtg2.Card>(CreatureCurve[cost], creaturesOfCost));
			}
		}
		// The last slot is open-ended: with a 7-entry curve it draws from every creature of CMC 6
		// or more.
		if (CreatureCurve[CreatureCurve.Length - 1] > 0) {
			IEnumerable<mtg2.Card> expensiveCreatures = creatures.Where(c => c.cost.CMC() >= CreatureCurve.Length - 1);
			deck.AddRange(getRandomFromList<mtg2.Card>(CreatureCurve[CreatureCurve.Length - 1], expensiveCreatures.ToList()));
		}

		// The other cards follow the same steps as the creatures: exact costs below the last slot,
		// then an open-ended last slot.
		if (otherCardsCurve != null) {
			if (otherTypes == null) {
				otherTypes = defaultOtherTypes;
			}
			List<mtg2.Card> others = Singleton<CardLibrary>.Instance.GetCardsFilterType(otherTypes, null);
			others = Singleton<CardLibrary>.Instance.GetCardsFilterColor(colors, FilterMode.Only, others);
			for (int cost = 0; cost < otherCardsCurve.Length - 1; cost++) {
				List<mtg2.Card> othersOfCost = Singleton<CardLibrary>.Instance.GetCardsFilterCMC(new int[] { cost }, others);
				if (othersOfCost.Count != 0) {
					deck.AddRange(getRandomFromList<mtg2.Card>(otherCardsCurve[cost], othersOfCost));
				}
			}
			if (otherCardsCurve[otherCardsCurve.Length - 1] > 0) {
				IEnumerable<mtg2.Card> expensiveOthers = others.Where(c => c.cost.CMC() >= otherCardsCurve.Length - 1);
				deck.AddRange(getRandomFromList<mtg2.Card>(otherCardsCurve[otherCardsCurve.Length - 1], expensiveOthers.ToList()));
			}
		}

		return deck;
	}

	// Picks with repetition.
	public List<T> getRandomFromList<T>(int howMany, List<T> source) {
		List<T> picked = new List<T>();
		// A howMany of zero or less gives an empty list, and asking for more than source holds
		// still returns howMany entries, with repeats.
		for (int i = 0; i < howMany && source.Count > 0; i++) {
			// The int Range excludes its upper bound, so the index stays below Count. An empty
			// source gives nothing.
			picked.Add(source[Random.Range(0, source.Count)]);
		}
		return picked;
	}

	// Picks distinct colors, never colorless.
	public Constants.Card.Color[] getRandomColors(int howMany) {
		List<Constants.Card.Color> picked = new List<Constants.Card.Color>();
		List<Constants.Card.Color> available = System.Enum.GetValues(typeof(Constants.Card.Color)).Cast<Constants.Card.Color>().ToList();
		// Colorless is removed before any count check, so it can never be picked, even when every
		// color is requested.
		available.Remove(Constants.Card.Color.C);

		// When howMany is larger than the number of colors, all colors come back in enum order,
		// unshuffled. When it is exactly equal, the loop runs and returns them shuffled.
		if (howMany > available.Count()) {
			return available.ToArray();
		}

		for (int i = 0; i < howMany; i++) {
			// The float range stops just short of Count, so the floored index always lies between
			// 0 and Count - 1. Removing the picked color keeps the picks distinct.
			int index = Mathf.FloorToInt(Random.Range(0f, available.Count - 1e-06f));
			picked.Add(available[index]);
			available.RemoveAt(index);
		}
		return picked.ToArray();
	}

	public Constants.Card.Color[] getRandomColors(int min, int max) {
		// The int Range excludes max, so getRandomColors(1, 3) yields one or two colors, never
		// three. When min equals max, Range returns min.
		if (min < 0 || max > 5) {
			throw new System.ArgumentOutOfRangeException("Range must be within 0-5");
		}
		return getRandomColors(Random.Range(min, max));
	}
}
