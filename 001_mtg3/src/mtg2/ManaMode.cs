/*
 * Describes one way a card makes mana: a list of activation costs and the mana it yields. activate
 * rebuilds fake resources for the controller, checks them with canPayCosts, then pays each cost in
 * array order and returns manaProduced only if every payment succeeded, otherwise null.
 * getCMCFromList adds up the net generic value of several modes.
 */
namespace mtg2
{
	using System.Collections.Generic;
	using System;
	using System.Linq;
	using mtg3;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	public class ManaMode
	{
		public enum Cost { TAP, ONE_MANA, ONE_ENERGY, SACRIFICE, ONE_LIFE }
		public Cost[] activationCosts;
		public ManaShard manaProduced;
		public int netGeneric = 1;
		public bool isAFilter;
		public ManaShard filterCost;

		public Card gameObject;
		public ManaMode()
		{
		}

		/// <summary>
		/// By default any permanent can tap once per turn for mana.
		/// </summary>
		public ManaShard activate()
		{
			// Nothing is paid unless every cost checked by canPayCosts can be.
			Player.FakeResources fake = new Player.FakeResources();
			gameObject.controller.regenFakeResources(fake);
			if (!canPayCosts(gameObject.controller, fake))
				return null;
			bool success = true;
			// A failed cost does not undo costs already paid earlier in the array. ONE_MANA has no
			// case here, so it is neither paid nor counted as a failure.
			int counter = activationCosts.Length;
			for (int i = 0; i < counter; i++)
			{
				switch (activationCosts[i])
				{
					case ManaMode.Cost.TAP:
						if (!gameObject.isTapped)
						{
							if (gameObject.isCreature)
							{
								if (!gameObject.hasSummoningSickness)
									gameObject.isTapped = true;
								else
									success = false;
							}
							else
							{
								gameObject.isTapped = true;
							}
						}
						else
							success = false;
						break;
					case ManaMode.Cost.ONE_LIFE:
						// Requires life above 1, as canPayCosts does, so paying never brings a
						// player below 1.
						if (gameObject.controller.LifeTotal > 1)
							gameObject.controller.reduceLife(1);
						else
							success = false;
						break;
					case ManaMode.Cost.ONE_ENERGY:
						if (gameObject.controller.NRG > 0)
							gameObject.controller.NRG--;
						else
							success = false;
						break;
					// A sacrificed token leaves the board without going to the graveyard.
					case ManaMode.Cost.SACRIFICE:
						if (gameObject.controller.board.cards.Contains(gameObject))
						{
							gameObject.controller.board.cards.Remove(gameObject);
							if (!gameObject.IsA("Token"))
								gameObject.controller.grave.cards.Add(gameObject);
						}
						else
							success = false;
						break;
				}
			}

			if (success)
				return manaProduced;
			return null;
		}
		/// <summary>
		/// Only checks costs that do not involve other resources
		/// </summary>
		public bool canPayCosts(Player player, Player.FakeResources fakeResources)
		{
			// SACRIFICE and ONE_MANA are not checked. Each ONE_ENERGY cost uses up one fake
			// energy, so two such costs need at least 2.
			bool success = true;
			foreach (Cost c in activationCosts)
			{
				switch (c)
				{
					case ManaMode.Cost.TAP:
						if (!gameObject.isTapped && !(gameObject.isCreature && gameObject.hasSummoningSickness))
						{
						}
						else
							success = false;
						break;
					case ManaMode.Cost.ONE_LIFE:
						if (gameObject.controller.LifeTotal > 1)
						{
						}
						else
							success = false;
						break;
					case ManaMode.Cost.ONE_ENERGY:
						if (fakeResources.fakeNRG <= 0)
							success = false;
						else
							fakeResources.fakeNRG -= 1;
						break;
				}
			}
			return success;
		}

		/// <summary>
		/// Returns 0 for a null list; each mode adds its netGeneric, which starts at 1.
		/// </summary>
		public static int getCMCFromList(List<ManaMode> mms)
		{
			int sum = 0;
			if (mms != null)
			{
				foreach (ManaMode mm in mms)
				{
					sum += mm.netGeneric;
				}
			}
			return sum;
		}
	}
}
