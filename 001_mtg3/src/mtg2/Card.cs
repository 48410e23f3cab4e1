/*
 * Models one card for a game simulation: its printed traits and keyword flags, its per-turn combat
 * state, the modes it can make mana with, and hooks that subclasses override. Combat runs through
 * triggerAttack, the blocker list, checkTakingLethal or checkDidThisDie, then triggerEndCombat and
 * triggerCleanup, which reset the flags. saveState and restoreState snapshot that combat state so
 * it can be rolled back later. Subclasses add string tags to IsAs in their constructors and
 * override the virtual hooks, and hasMethod lets callers look up other public methods on the
 * runtime type by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using mtg2;
using mtg2.stats;
using System.Reflection;

namespace mtg2
{
    /// <summary>
    /// CompareTo orders cards from strongest to weakest by power, then by toughness, so sorting a
    /// list of cards puts the biggest creatures first.
    /// </summary>
    public class Card : IComparable
    {
        /// <summary>
        /// Stays -1 until a card is given an id; quickCopy carries it over to copies.
        /// </summary>
        public int id = -1;
        public string name = "Generic Card";
        public Card originalText;
        public Counter counters;
        public string mtgSet;
        public double rank;
        private string nick;
        public string text, type;
        public string flavor;
        public bool isTapped;
        public bool hasSummoningSickness;
        public int coutnersDoNotUntap;
        public bool hasHaste;
        public bool hasVigilance;
        public bool hasDeathTouch;
        public bool hasFirstStrike;
        public bool hasSkulk;
        /// <summary>
        /// Written only through setCanManaTap and read through canTapForMana, so a subclass can
        /// override either accessor.
        /// </summary>
        bool canManaTap;
        public bool rampComesTapped = true;
        public ManaShard cost;
        /// <summary>
        /// A null array and an empty array both mean the card makes no mana; each mode's gameObject
        /// points back to the card that set it.
        /// </summary>
        ManaMode[] manaModes;
        /// <summary>
        /// Backing fields for the virtual Power and Toughness properties. CompareTo and
        /// checkTakingLethal read these raw fields, so a subclass that overrides the properties
        /// does not change their results.
        /// </summary>
        int power, toughness;
        //spells
        public int spellDamage;
        public bool isLand;
        public bool isRamp;
        public int numberRampLands;
        public bool rampGoesToHand;
        public bool isArtifact;
        public bool isToken;
        public bool isFlyer, isDefender;
        public bool isCreature;
        public bool isEnchantment;
        public bool isSorcery;
        public bool isInstant;
        public bool isAura;
        public bool hasReach;
        public bool hasIntimidate;
        public bool isIndestructable;
        public bool isUnblockable;
        public bool auraIsUnbloackable;
        public bool globalIsUnblockable;

        /// <summary>
        /// Combat state for the current turn. triggerAttack sets _Attacking and _AttackedThisRound,
        /// triggerEndCombat clears the in-combat flags, and triggerCleanup clears all of these plus
        /// listOfBlockers; neither of them resets _isDestroyed.
        /// </summary>
        public bool _Attacking;
        public bool _AttackedThisRound;
        public bool _isBlocked;
        public bool _Blocking;
        public bool _BlockedThisRound;
        public int _damageTaken;
        public int _damageAssigned;
        public bool _isDestroyed;

        public bool permAttack, permBlock;
        /// <summary>
        /// The blockers assigned to this attacker. checkTakingLethal walks this list in order, so
        /// the order decides which blockers first strike kills.
        /// </summary>
        public List<Card> listOfBlockers = new List<Card>();

        public bool canConvoke;

        public bool wasDrawnInGame;
        public int turnDrawnInGame;

        public int wasPlayedInGameCount;
        public int turnPlayedInGame;

        public mtg2.stats.ManaStat stats = new mtg2.stats.ManaStat();

        public Player owner, controller;

        //battlefield state variables
        public int p1p1Counters;

        /// <summary>
        /// Snapshot fields, written by saveState and read back by restoreState.
        /// </summary>
        public bool _saveIsTapped;
        public bool _saveHasSummoningSickness;
        public int _saveCoutnersDoNotUntap;
        internal bool _saveAttackedThisRound;
        internal bool _saveBlockedThisRound;
        internal int _saveDamageTaken;
        internal int _saveDamageAssigned;
        internal bool _saveIsBlocked;
        internal bool _saveAttacking;
        internal bool _saveBlocking;
        internal List<Card> _saveListOfBlockers;

        /// <summary>
        /// Backing field of WasPlayedInGame; any write through the property also increments
        /// wasPlayedInGameCount.
        /// </summary>
        private bool wasPlayedInGame;

        /// <summary>
        /// Tags checked by IsA. The land subclasses add theirs in their constructors, and matching
        /// is exact and case-sensitive.
        /// </summary>
        protected HashSet<string> IsAs = new HashSet<string>();

        public bool IsA(string x)
        {
            return IsAs.Contains(x);
        }

        /// <summary>
        /// Reflection cache for hasMethod: one map holds the methods found and the other the names
        /// known to be missing. The cache is per card instance.
        /// </summary>
        private Dictionary<string, MethodInfo> _hasMethod = new Dictionary<string, MethodInfo>();
        private Dictionary<string, bool> _doesNotHaveMethod = new Dictionary<string, bool>();


        //Prints a basic card
        public virtual void Print()
        {
            System.Console.WriteLine(this.name + ": " + power + "/" + toughness + " CMC:" + cost + " isCreature=" + isCreature);
        }

        //Returns a String that describes the state of the card
        public static string state(Card c)
        {
            // Builds a compact marker: "_" for tapped or "|" for untapped, then "$" for summoning
            // sickness and "^" for flying. A tapped flyer with summoning sickness gives "_$^".
            String state = "";
            if (c.isTapped)
            {
                state += "_";
            }
            else
            {
                state += "|";
            }
            if (c.hasSummoningSickness)
            {
                state += "$";
            }
            if (c.isFlyer)
            {
                state += "^";
            }
            return state;
        }

        //Returns a deep copy of the card
        public virtual Card deepCopy()
        {
            // Delegates to quickCopy, so unless a subclass overrides this, the copy is a plain
            // Card and loses the subclass's behavior.
            return Card.quickCopy(this);
        }

        public static Card quickCopy(Card input)
        {
            // Copies printed traits, keywords, tapped and sickness state, and +1/+1 counters.
            // Owner, controller, combat flags and stats are not copied and start at their defaults
            // on the copy.
            Card back = new Card();
            back.id = input.id;
            back.name = input.name;
            back.rank = input.rank;
            back.hasDeathTouch = input.hasDeathTouch;
            back.hasFirstStrike = input.hasFirstStrike;
            back.hasHaste = input.hasHaste;
            back.hasIntimidate = input.hasIntimidate;
            back.hasReach = input.hasReach;
            back.hasSkulk = input.hasSkulk;
            back.hasVigilance = input.hasVigilance;
            back.isArtifact = input.isArtifact;
            back.isAura = input.isAura;
            back.isCreature = input.isCreature;
            back.isDefender = input.isDefender;
            back.isEnchantment = input.isEnchantment;
            back.isFlyer = input.isFlyer;
            back.isIndestructable = input.isIndestructable;
            back.isInstant = input.isInstant;
            back.isLand = input.isLand;
            back.isRamp = input.isRamp;
            back.isSorcery = input.isSorcery;
            back.isToken = input.isToken;
            back.isUnblockable = input.isUnblockable;

            back.isTapped = input.isTapped;
            back.hasSummoningSickness = input.hasSummoningSickness;
            back.cost = input.cost;
            back.canConvoke = input.canConvoke;
            back.canManaTap = input.canManaTap;
            // The mana mode array is shared rather than cloned, so the modes' gameObject still
            // points at the input card.
            back.manaModes = input.manaModes;
            // Reads the raw nick field, so a card without a nickname gives a copy that also has
            // null and falls back to its own name.
            back.Nick = input.nick;
            // Goes through the virtual properties, so the runtime type's Power and Toughness
            // getters decide the copied values.
            back.Power = input.Power;
            back.Toughness = input.Toughness;
            back.text = input.text;
            back.type = input.type;
            back.auraIsUnbloackable = input.auraIsUnbloackable;
            back.mtgSet = input.mtgSet;

            back.p1p1Counters = input.p1p1Counters;
            return back;
        }

        //clears the state of the card at the end of turn
        public virtual void clear()
        {
            // Resets combat state first, then untaps. Summoning sickness and _isDestroyed are left
            // unchanged.
            this.triggerCleanup();
            this.isTapped = false;
        }

        public virtual int CompareTo(object card)
        {
            // Sorts in descending order: higher power first, with ties broken by higher toughness
            // first. For example, 3/2 against 2/5 gives -1, and 2/2 against 2/3 gives 1. A null or
            // non-Card argument throws inside the try and yields 0.
            try
            {
                Card c = (Card)card;
                if (this.power > c.power)
                {
                    return -1;
                }
                else if (this.power == c.power)
                {
                    if (this.toughness < c.toughness)
                    {
                        return 1;
                    }
                    else if (this.toughness > c.toughness)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        //Trigger that fires when attacking
        public virtual void triggerAttack()
        {
            // Each guard returns silently and leaves the card out of combat, so callers must check
            // _Attacking afterwards to learn whether the attack happened. Unlike checkCanAttack,
            // this method does not test isCreature.
            if (this.hasSummoningSickness && !hasHaste)
            {
                return;
            }
            if (this.isTapped)
            {
                return;
            }
            if (isDefender)
            {
                return;
            }
            // Vigilance lets the card attack without tapping, so checkCanBlock still accepts it.
            if (!this.hasVigilance)
            {
                this.isTapped = true;
            }
            this._AttackedThisRound = true;
            this._Attacking = true;
        }

        public virtual void triggerEndCombat()
        {
            // Clears only the in-combat flags; the per-round flags, damage and listOfBlockers
            // remain until triggerCleanup.
            this._Attacking = false;
            this._Blocking = false;
            this._isBlocked = false;
        }

        //trigger that fires at cleanup
        public virtual void triggerCleanup()
        {
            this._AttackedThisRound = false;
            this._BlockedThisRound = false;
            this._damageTaken = 0;
            this._damageAssigned = 0;
            this._isBlocked = false;
            this._Attacking = false;
            this._Blocking = false;
            // Clears the list in place, so any other holder of this same list object sees it
            // emptied; the separate copy taken by saveState is unaffected.
            this.listOfBlockers.Clear();
        }

        //Prints a more advanced description of the card, shouldn't generally be used
        public override String ToString()
        {
            if (isLand)
            {
                return " " + name + " " + this.Nick;
            }
            // Non-land cards need a non-null cost here, otherwise cost.ToString() throws.
            return " " + name + " " + cost.ToString() + " " + this.Nick;
        }

        public virtual void saveState()
        {
            _saveIsTapped = isTapped;
            _saveHasSummoningSickness = hasSummoningSickness;
            _saveAttackedThisRound = _AttackedThisRound;
            _saveBlockedThisRound = _BlockedThisRound;
            _saveDamageTaken = _damageTaken;
            _saveDamageAssigned = _damageAssigned;
            _saveIsBlocked = _isBlocked;
            _saveAttacking = _Attacking;
            _saveBlocking = _Blocking;
            // ToList takes a separate copy, so a later Add or Clear on the live list leaves the
            // snapshot intact.
            _saveListOfBlockers = listOfBlockers.ToList();
        }

        public virtual void restoreState()
        {
            // saveState must run first, because until then _saveListOfBlockers is null and ToList
            // throws. Copying again on restore lets the same snapshot be restored more than once.
            // p1p1Counters and _isDestroyed are not part of the snapshot.
            isTapped = _saveIsTapped;
            hasSummoningSickness = _saveHasSummoningSickness;
            _AttackedThisRound = _saveAttackedThisRound;
            _BlockedThisRound = _saveBlockedThisRound;
            _damageTaken = _saveDamageTaken;
            _damageAssigned = _saveDamageAssigned;
            _isBlocked = _saveIsBlocked;
            _Attacking = _saveAttacking;
            _Blocking = _saveBlocking;
            listOfBlockers = _saveListOfBlockers.ToList();
        }

        public virtual bool isPlayable(ManaShard potential, bool ignoreColors)
        {
            // With ignoreColors, only total amounts are compared via maxGeneric, so a pool with
            // enough mana of the wrong colors still counts as playable.
            if (ignoreColors)
            {
                return potential.maxGeneric() >= cost.maxGeneric();
            }
            else
            {
                return potential.canWePayThisCost(cost);
            }
        }

        public virtual bool checkTakingLethal()
        {
            // Predicts whether the blockers kill this attacker. totalBlocked tracks how much of
            // this card's power has been spent killing blockers in the first-strike step.
            // totalDamage sums the power of blockers that survive to strike back and is compared
            // with toughness, unless a deathtouch case returns true early. Example: a 3/3 first
            // striker blocked by two 2/2s kills the first (totalBlocked 2), has only 1 power left
            // for the second, takes 2 damage and survives.
            int totalDamage = 0;
            int totalBlocked = 0;
            if (isIndestructable)
            {
                return false;
            }
            foreach (Card c in this.listOfBlockers)
            {
                if (c.isIndestructable)
                {
                    // An indestructible blocker survives the first strike, so its power always
                    // counts, and its deathtouch kills this card.
                    if (c.hasDeathTouch)
                    {
                        return true;
                    }
                    totalDamage += c.power;
                    continue;
                }
                if (c.hasDeathTouch && c.hasFirstStrike)
                {
                    return true;
                }
                if (c.hasDeathTouch && !this.hasFirstStrike)
                {
                    return true;
                }
                else if (this.hasFirstStrike && this.hasDeathTouch && !c.isIndestructable && this.power - totalBlocked >= 1)
                {
                    totalBlocked++;
                }
                else if (this.hasFirstStrike && !this.hasDeathTouch && !c.isIndestructable)
                {
                    // If enough power is left, this blocker dies before it strikes; otherwise it
                    // survives and deals its full power.
                    if (this.power - totalBlocked >= c.toughness)
                    {
                        totalBlocked += c.toughness;
                    }
                    else
                    {
                        // A surviving deathtouch blocker kills this card.
                        if (c.hasDeathTouch)
                        {
                            return true;
                        }
                        totalDamage = totalDamage + c.power;
                        continue;
                    }
                }
                else
                {
                    // Without first strike all remaining power goes to this blocker, and the
                    // blocker still deals full damage. A deathtouch blocker gets here only when
                    // this card's first strike has no power left for it, so it survives and kills.
                    if (c.hasDeathTouch)
                    {
                        return true;
                    }
                    totalBlocked += this.power - totalBlocked;
                    totalDamage = totalDamage + c.power;
                }
            }
            if (totalDamage >= this.toughness)
            {
                return true;
            }
            return false;
        }

        public virtual bool checkDidThisDie()
        {
            // Indestructible takes priority over the _isDestroyed flag.
            if (isIndestructable)
            {
                return false;
            }
            if (this._isDestroyed)
            {
                return true;
            }
            // Because of the _damageTaken > 0 guard, a card with toughness 0 or less is not
            // reported dead by damage alone.
            if (_damageTaken > 0 && _damageTaken >= this.Toughness)
            {
                return true;
            }
            return false;
        }

        public virtual bool checkCanAttack()
        {
            // Haste overrides summoning sickness, while tapped cards and defenders can never
            // attack.
            if (isCreature && !isTapped && !isDefender)
            {
                if (this.hasHaste)
                {
                    return true;
                }
                if (this.hasSummoningSickness)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public virtual bool checkCanBlock()
        {
            // Summoning sickness does not prevent blocking, so only the creature type and tapped
            // state matter here.
            if (isCreature && !isTapped)
            {
                return true;
            }
            return false;
        }

        //checks whether or not this can block a given attacker
        public virtual bool checkCanBlockThis(Card attacker)
        {
            if (!checkCanBlock())
            {
                return false;
            }
            bool canBlock = true;
            // Any one of the three unblockable flags, whether from the card, an aura or a global
            // effect, stops every blocker.
            if (attacker.isUnblockable || attacker.auraIsUnbloackable || attacker.globalIsUnblockable)
            {
                return false;
            }
            if (this.isCreature && !this.isTapped)
            {
                // A flying attacker can be blocked only by a flyer or by a card with reach.
                if (attacker.isFlyer && !this.isFlyer)
                {
                    if (!this.hasReach)
                    {
                        canBlock = false;
                    }
                }
            }
            return canBlock;
        }

        public static void Main(String[] args)
        {
            Card c = new Card();
        }

        public virtual int Power
        {
            get { return power; }
            set { power = value; }
        }

        public virtual int Toughness
        {
            get { return toughness; }
            set { toughness = value; }
        }

        public virtual string Nick
        {
            get
            {
                // Falls back to the card name while no nickname is set; assigning null restores
                // that fallback.
                if (nick == null)
                {
                    return name;
                }
                return nick;
            }
            set
            {
                nick = value;
            }
        }

        public virtual ManaShard getCost()
        {
            return this.cost;
        }

        public virtual bool WasPlayedInGame
        {
            get { return wasPlayedInGame; }
            set
            {
                // Every assignment is counted, including setting false or setting true twice, so
                // wasPlayedInGameCount counts writes rather than distinct plays.
                wasPlayedInGame = value;
                wasPlayedInGameCount++;
            }
        }

        //returns the rank related to its CMC
        public double getRankMultiplier()
        {
            // For example, rank 75 gives 1.5 and rank 50 gives 1.0.
            return this.rank / 50;
        }

        public virtual double getMUOScore()
        {
            // Scales the cost's maxGeneric by rank/50: a cost with maxGeneric 4 and rank 25 scores
            // 2.0. This needs a non-null cost.
            return cost.maxGeneric() * getRankMultiplier();
        }

        public bool hasManaModes()
        {
            if (this.manaModes != null && this.manaModes.Length > 0)
            {
                return true;
            }
            return false;
        }

        public void setManaMode(ManaMode m)
        {
            // Links the mode back to this card, then replaces any modes set earlier with a
            // one-element array.
            m.gameObject = this;
            this.manaModes = new ManaMode[] { m };
        }

        public void setManaModes(ManaMode[] ms)
        {
            // The caller's array is kept as it is, so later changes to that array show up in this
            // card's modes.
            foreach (ManaMode m in ms)
            {
                m.gameObject = this;
            }
            this.manaModes = ms;
        }

        public ManaMode[] getManaModes()
        {
            return this.manaModes;
        }

        public virtual void setCanManaTap(bool val)
        {
            this.canManaTap = val;
        }

        public virtual bool canTapForMana()
        {

            return this.canManaTap;
        }

        public virtual int toCastCMC()
        {
            // A null cost counts as 0, and any X above 0 counts as 1 whatever the fixed part;
            // otherwise this returns the cost's CMC. getManaMathCMC counts X as 3 instead, and
            // realOffTheStackCMC returns CMC with no X rule.
            if(cost == null)
            {
                return 0;
            }
            if(cost.x > 0)
            {
                return 1;
            }
            return cost.CMC();
        }

        public virtual int realOffTheStackCMC()
        {
            if (cost == null)
            {
                return 0;
            }
            return cost.CMC();
        }

        public virtual void cycle(Player player)
        {
            // Nothing happens unless the card is in the player's hand. No cost is paid here, and
            // the replacement draw comes from the player's library.
            if (player.hand.cards.Contains(this))
            {
                player.hand.cards.Remove(this);
                player.grave.cards.Add(this);
                player.hand.drawFrom(player.library, 1);
            }
        }

        public virtual bool canEventuallyMakeColor(string color)
        {
            ManaMode[] mods = this.getManaModes();
            if (mods != null)
            {
                foreach (ManaMode a in mods)
                {
                    // A mode can make a color if it yields at least one of that color, or if its
                    // multiSymbol mask has that color's bit: R 1, G 2, W 4, U 8, B 16, C 32. Color
                    // strings are compared exactly, so any other string, or a card with null
                    // modes, gives false.
                    if ("R" == color)
                    {
                        if (a.manaProduced.r >= 1 || (a.manaProduced.multiSymbol & 1) != 0)
                        {
                            return true;
                        }
                    }
                    else if ("G" == color)
                    {
                        if (a.manaProduced.g >= 1 || (a.manaProduced.multiSymbol & 2) != 0)
                        {
                            return true;
                        }
                    }
                    else if ("W" == color)
                    {
                        if (a.manaProduced.w >= 1 || (a.manaProduced.multiSymbol & 4) != 0)
                        {
                            return true;
                        }
                    }
                    else if ("U" == color)
                    {
                        if (a.manaProduced.u >= 1 || (a.manaProduced.multiSymbol & 8) != 0)
                        {
                            return true;
                        }
                    }
                    else if ("B" == color)
                    {
                        if (a.manaProduced.b >= 1 || (a.manaProduced.multiSymbol & 16) != 0)
                        {
                            return true;
                        }
                    }
                    else if ("C" == color)
                    {
                        if (a.manaProduced.c >= 1 || (a.manaProduced.multiSymbol & 32) != 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //Should I cycle this card(if possible)?
        public virtual bool wantToCycle()
        {

            // Default hook that is always willing to cycle; Cycleland overrides it with a check on
            // the hand.
            return true;
        }

        //Which cards should the hand be ordered on?
        public virtual void customizeHandSortOrder()
        {
            return;
        }

        //Should I cast this(if possible)?
        public virtual bool wantToCast(int maxCMC)
        {
            // The default accepts any card, whatever maxCMC is.
            return true;
        }

        public int getManaMathCMC()
        {
            if (cost == null)
            {
                return 0;
            }
            // Any nonzero X, including a negative one, is costed as 3 here, whereas toCastCMC
            // reacts only to X above 0.
            if (cost.x != 0)
            {
                return 3;
            }
            else
            {
                return cost.CMC();
            }
        }

        //Will this always enter tapped(used in AI)
        public virtual bool wouldEnterTapped()
        {
            // By default a card never enters tapped; the land subclasses override both of these
            // hooks.
            return false;
        }

        public virtual bool wouldAlwaysEnterTapped()
        {
            return false;
        }

        public MethodInfo hasMethod(string methodName)
        {
            // Missing names are cached too, so each name costs at most one reflection call per
            // card. GetType() returns the runtime subclass, so its public methods are found.
            // GetMethod throws AmbiguousMatchException for an overloaded name, and that exception
            // is not caught here.
            if (this._doesNotHaveMethod.ContainsKey(methodName))
            {
                return null;
            }
            else if (this._hasMethod.ContainsKey(methodName))
            {
                return this._hasMethod[methodName];
            }
            else
            {
                MethodInfo m = this.GetType().GetMethod(methodName);
                if (m == null)
                {
                    this._doesNotHaveMethod[methodName] = true;
                    return null;
                }
                this._hasMethod[methodName] = m;
                return m;
            }
        }
    }

    /// <summary>
    /// A plain tally of counter values, with no behavior of its own.
    /// </summary>
    public class Counter
    {
        public int power;
        public int toughness;
        public int poison;
        public int other;
        public string type = "";
    }
}
