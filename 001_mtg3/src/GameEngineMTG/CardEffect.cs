/*
 * Holds one card effect's settings (timing, costs, targets, effect type and amount) and applies it
 * to the players and cards reached through gameState. processEffect picks a handler from
 * whatItDoes. Only damage and card draw have handlers there; every other type falls through to a
 * no-op. The handlers read the toWhom flag mask, where each set flag adds its own group of players
 * or cards, so one call can affect several groups. The chosen targets and gameState must be set
 * before a handler runs.
 */
using System;
using mtg2;

namespace GameEngineMTG
{
	public class CardEffect
	{
		//== GAME STATE
		public Game4Shard gameState;

		//== FOR TARGETING
		public mtg2.Card chosenTargetPerm;
		/// <summary>
		/// A null field means no target of that kind. dealDamage and destroy test each field
		/// separately, so a player and a permanent can both be hit by one call.
		/// </summary>
		public mtg2.Player chosenPlayer;

		//== SPEED AND PHASE
		public Constants.Game.Speed speed = Constants.Game.Speed.sorcery;
		public Constants.Game.Phase allowedPhase = Constants.Game.Phase.main_first;

		//== CASTING / ACTIVATION COSTS
		public ManaShard costToPlay;
		/// <summary>
		/// None of the methods in this class read the cost fields. Each _Filter/_Number pair gives
		/// the type and count of the other permanents involved.
		/// </summary>
		public bool costSacrificeThis;
		public bool costSacrificeOther;
		public Constants.Card.Type costSacrificeOther_Filter;
		public int costSacrificeOther_Number;
		public bool costTapThis;
		public bool costTapOther;
		public Constants.Card.Type costTapOther_Filter;
		public int costTapOther_Number;
		public bool costHasSpecialCondition;
		public Constants.Game.SpecialCondition condition;

		//== EFFECT DETAILS
		public Constants.Effect.TriggerZone triggerZone;
		public Constants.Effect.Owner toWhom;
		public Constants.Card.Type cardFilter;
		public int param1TargetCount;
		public Constants.Effect.Type whatItDoes;
		/// <summary>
		/// Serves as the damage per target, the number of cards drawn, or the life lost. looseGame
		/// overwrites it, and the new value stays for later calls.
		/// </summary>
		public int param2EffectAmount;
		public Constants.Game.Zone zoneAffected;

		//== CARD TYPE TO WHICH EFFECT BELONGS
		public Constants.Card.FunctionType isItAblityTriggerSpellType;
		public bool isSpell
		{
			get
			{
				return ((isItAblityTriggerSpellType & Constants.Card.FunctionType.spell) != 0);
			}
			set
			{
				// Setting ORs the bit in. Clearing ANDs with the complement, which leaves the
				// other bits unchanged.
				if (value)
					isItAblityTriggerSpellType = isItAblityTriggerSpellType | Constants.Card.FunctionType.spell;
				else
					isItAblityTriggerSpellType = isItAblityTriggerSpellType & (~Constants.Card.FunctionType.spell);
			}
		}
		public bool isAbility
		{
			get
			{
				return ((isItAblityTriggerSpellType & Constants.Card.FunctionType.ability) != 0);
			}
			set
			{
				if (value)
					isItAblityTriggerSpellType = isItAblityTriggerSpellType | Constants.Card.FunctionType.ability;
				else
					isItAblityTriggerSpellType = isItAblityTriggerSpellType & (~Constants.Card.FunctionType.ability);
			}
		}
		public bool isTrigger
		{
			get
			{
				return ((isItAblityTriggerSpellType & Constants.Card.FunctionType.trigger) != 0);
			}
			set
			{
				if (value)
					isItAblityTriggerSpellType = isItAblityTriggerSpellType | Constants.Card.FunctionType.trigger;
				else
					isItAblityTriggerSpellType = isItAblityTriggerSpellType & (~Constants.Card.FunctionType.trigger);
			}
		}
		public bool isLandDrop
		{
			get
			{
				return ((isItAblityTriggerSpellType & Constants.Card.FunctionType.land) != 0);
			}
			set
			{
				if (value)
					isItAblityTriggerSpellType = isItAblityTriggerSpellType | Constants.Card.FunctionType.land;
				else
					isItAblityTriggerSpellType = isItAblityTriggerSpellType & ~(Constants.Card.FunctionType.land);
			}
		}

		//==============================================================================================
		//== BASIC CONTRUCTOR
		//==============================================================================================
		public CardEffect()
		{ }

		//==============================================================================================
		//== METHOD: PROCESS EFFECT
		//==============================================================================================
		public int processEffect()
		{
			// destroy and every type other than these two reach the default branch.
			switch (whatItDoes)
			{
				case Constants.Effect.Type.dealDamage:
					dealDamage();
					break;

				case Constants.Effect.Type.draw_card:
					drawcard();
					break;

				default:
					doNothingPlaceHolder();
					break;
			}

			// Always returns 1, whatever the handler returned.
			return 1;
		}//== end method


		//==============================================================================================
		//== METHODS: DO NOTHING PLACE HOLDER
		//==============================================================================================
		public int doNothingPlaceHolder()
		{
			return 1;
		}//== end method


		//==============================================================================================
		//== METHODS: DRAW CARD
		//==============================================================================================
		public int drawcard()
		{
			mtg2.Player player1 = gameState.active;
			mtg2.Player player2 = gameState.opponent;

			// The two tests are independent, so a mask with both flags draws for both players.
			if ((this.toWhom & Constants.Effect.Owner.you_or_your) != 0)
			{
				player1.hand.drawFrom(player1.library, this.param2EffectAmount);
			}
			if ((this.toWhom & Constants.Effect.Owner.opponent) != 0)
			{
				player2.hand.drawFrom(player2.library, this.param2EffectAmount);
			}

			// Returns the requested amount. drawFrom's outcome is not checked.
			return this.param2EffectAmount;
		}//== end method


		//==============================================================================================
		//== METHODS: DEAL DAMAGE
		//==============================================================================================
		public int dealDamage()
		{
			// Sums all damage dealt. Example: amount 3 to a target player, a target creature and 2
			// matching opponent creatures gives 3+3+6=12.
			int return_value = 0;

			if ((this.toWhom & Constants.Effect.Owner.target) != 0)
			{
				if (this.chosenPlayer != null)
				{
					return_value = return_value + looseLife();
				}
				if (this.chosenTargetPerm != null)
				{
					// Only adds to _damageTaken. Nothing here checks whether the card dies.
					this.chosenTargetPerm._damageTaken = this.chosenTargetPerm._damageTaken + this.param2EffectAmount;
					return_value = return_value + this.param2EffectAmount;
				}
			}

			if ((this.toWhom & Constants.Effect.Owner.all_your_cards) != 0)
			{
				// cardFilter is a bit mask matched against the cards on the active player's board.
				var cardArray = gameState.active.board.containsCardByBitMask(this.cardFilter);
				foreach (mtg2.Card card in cardArray)
				{
					card._damageTaken = card._damageTaken + this.param2EffectAmount;
					return_value = return_value + this.param2EffectAmount;
				}
				// Runs once per side after every matching card is damaged, and it runs even when
				// no card matched.
				gameState.triggerEndOfDamageStep(gameState.active);
			}

			if ((this.toWhom & Constants.Effect.Owner.all_opponents_cards) != 0)
			{
				var cardArray = gameState.opponent.board.containsCardByBitMask(this.cardFilter);
				foreach (mtg2.Card card in cardArray)
				{
					card._damageTaken = card._damageTaken + this.param2EffectAmount;
					return_value = return_value + this.param2EffectAmount;
				}
				gameState.triggerEndOfDamageStep(gameState.opponent);
			}


			return return_value;
		}//== end method

		//==============================================================================================
		//== METHODS: DESTROY
		//==============================================================================================
		public int destroy()
		{
			// Counts permanents marked for destruction. A target player instead adds the life lost
			// through looseGame, so the total can mix both units.
			int return_value = 0;

			if ((this.toWhom & Constants.Effect.Owner.target) != 0)
			{
				if (this.chosenPlayer != null)
				{
					return_value = return_value + looseGame();
				}
				if (this.chosenTargetPerm != null)
				{
					// Only flags the card. Removing it is left to code outside this method.
					this.chosenTargetPerm._isDestroyed = true;
					return_value++;
				}
			}

			if ((this.toWhom & Constants.Effect.Owner.all_your_cards) != 0)
			{
				var cardArray = gameState.active.board.containsCardByBitMask(this.cardFilter);
				foreach (mtg2.Card card in cardArray)
				{
					card._isDestroyed = true;
					return_value++;
				}
				// Uses the same end-of-damage trigger as dealDamage, once per side.
				gameState.triggerEndOfDamageStep(gameState.active);
			}

			if ((this.toWhom & Constants.Effect.Owner.all_opponents_cards) != 0)
			{
				var cardArray = gameState.opponent.board.containsCardByBitMask(this.cardFilter);
				foreach (mtg2.Card card in cardArray)
				{
					card._isDestroyed = true;
					return_value++;
				}
				gameState.triggerEndOfDamageStep(gameState.opponent);
			}


			return return_value;
		}//== end method


		//==============================================================================================
		//== METHODS: LOOSE LIFE
		//==============================================================================================
		public int looseLife()
		{
			mtg2.Player p = this.chosenPlayer;

			// Returns 0 and changes nothing when no player is chosen.
			if (p != null)
			{
				p.reduceLife(this.param2EffectAmount);
				return this.param2EffectAmount;
			}
			else
			{
				return 0;
			}
		}//== end method


		//==============================================================================================
		//== METHODS: LOOSE GAME
		//==============================================================================================
		public int looseGame()
		{
			mtg2.Player p = this.chosenPlayer;

			if (p != null)
			{
				// The loss is set to the player's current life, so life 14 leads to reduceLife(14)
				// and a return of 14.
				this.param2EffectAmount = p.LifeTotal;
				return this.looseLife();
			}
			else
			{
				return 0;
			}
		}//== end method


	}//== end class
}//== end namespace
