/// <summary>
/// Gathers the game's fixed data: CSV paths for loading cards, the column order of the card table,
/// the card, effect and game enums, rule numbers, and layout values for the card and deck lists.
/// Several enums are bit flags whose named combinations are unions of single bits, so a value can
/// be tested with bitwise AND.
/// </summary>
public static class Constants
{
    #region GameEngine

    /// <summary>
    /// Relative resource path with no file extension; the test paths below instead climb three
    /// directories and name the .csv file directly.
    /// </summary>
    public const string kCardCSVPath = "Cards/CardsCSV";

    public const string kCardCSVPathTest = "../../../Resources/Cards/CardsCSV.csv";
    public const string kResourcesPathTest = "../../../Resources/Cards/";

    /// <summary>
    /// Members take the ordinals 0 to 21 in declaration order, so id is 0 and effects is 21;
    /// inserting or moving a member shifts every later value.
    /// </summary>
    public enum ExcelColumn
    {
        id,
        multiverseId,
        name,
        manaGeneric,
        manaColored,
        costToPlay,
        power,
        toughness,
        functionType,
        type,
        subtypes,
        speed,
        rarity,
        rank,
        keywords,
        description,
        variantId,
        fromZone,
        toZone,
        initialState,
        triggerPattern,
        effects
    }

    public static class Card
    {
        public enum Color { G, R, W, B, U, C }

        public enum BasicLands { plains, island, swamp, mountain, forest, waste }

        public enum Keywords { flash, flying, vigilance }

        /// <summary>
        /// Bit flags, so several function types can be combined in one value; none is 0 and matches
        /// no mask.
        /// </summary>
        [System.Flags]
        public enum FunctionType { none = 0, spell = 1 << 0, ability = 1 << 1, trigger = 1 << 2, land = 1 << 3 }

        public enum State { untapped, tapped }

        /// <summary>
        /// Bit flags over bits 0 to 10: an artifact creature is creature | artifact = 2 | 4 = 6,
        /// and (t &amp; creature) != 0 still finds it.
        /// </summary>
        [System.Flags]
        public enum Type
        {
            none = 0,
            land = 1 << 0,
            creature = 1 << 1,
            artifact = 1 << 2,
            enchantment = 1 << 3,
            instant = 1 << 4,
            sorcery = 1 << 5,
            planeswalker = 1 << 6,
            vehicle = 1 << 7,
            sideboard = 1 << 8,
            token = 1 << 9,
            emblem = 1 << 10
        }

        public enum Subtype { bear, angel }

        public enum Rarity { common, uncommon, rare, mythic, basic, special }
    }

    public static class Effect
    {
        public enum Type
        {
            none,
            dealDamage,
            creature_buff,
            destroy,
            gainLife,
            loose_life,
            drain_life,
            draw_card,
            discard_card,
            loot,
            rummage,
            scry,
            change_zone,
            transform,
            cast,
            resolve,
            counter_spell,
            addCounter,
            create_token,
            sacrifice,
            exile,
            shuffle,
            place_back,
            replace,
            payMana,
            tap,
            addMana,
            replaceWithVariant
        }

        public enum Limit { all, num, up_to_num }

        /// <summary>
        /// Composites are unions of the single bits: player is 4 | 8 = 12, card is 16 | 32 = 48,
        /// target_any_player is 1 | 12 = 13, all_cards is 48 | 12 | 2 = 62, and all_your_cards is
        /// 48 | 4 | 2 = 54.
        /// </summary>
        [System.Flags]
        public enum Owner
        {
            none = 0,
            target = 1 << 0,
            all = 1 << 1,
            you_or_your = 1 << 2,
            opponent = 1 << 3,
            player = you_or_your | opponent,
            thisCard = 1 << 4,
            otherCard = 1 << 5,
            card = thisCard | otherCard,
            target_any_player = target | player,
            target_any_opponent = target | opponent,
            all_opponents = all | opponent,
            all_players = all | player,
            all_cards = card | player | all,
            all_your_cards = card | you_or_your | all,
            all_opponents_cards = card | opponent | all
        }

        /// <summary>
        /// Each composite pairs an event bit with a zone bit, for example entersthebattlefield is 1
        /// | 16 = 17, castfromhand is 128 | 8 = 136 and isexiled is 64 | 1 = 65.
        /// </summary>
        [System.Flags]
        public enum TriggerZone
        {
            none = 0,
            enters = 1 << 0,
            leaves = 1 << 1,
            library = 1 << 2,
            hand = 1 << 3,
            battlefield = 1 << 4,
            graveyard = 1 << 5,
            exile = 1 << 6,
            cast = 1 << 7,
            resolves = 1 << 8,
            entersthebattlefield = enters | battlefield,
            leavesthebattlefield = leaves | battlefield,
            entersthegraveyard = enters | graveyard,
            leavesthegraveyard = leaves | graveyard,
            castfromhand = cast | hand,
            castfromgaveyard = cast | graveyard,
            isexiled = exile | enters
        }
    }

    public static class Game
    {
        public static class Rules
        {
            public const int PlayersPerGame = 2;
            public const int MinDeckCardCount = 60;
            public const int MaxSameKindCardCount = 4;
            public const int PlayerStartingLife = 20;
            public const int PlayerFirstDrawCardCount = 7;
            public const int DefaultDrawEachTurnCardCount = 1;
        }

        public enum Phase
        {
            wait_for_turn,
            untap,
            upkeep,
            draw,
            main_first,
            combat_begin,
            combat_attacks,
            combat_blockers,
            combat_damage,
            combat_end,
            main_second,
            end_step
        }

        /// <summary>
        /// Several names share the values 0 and 1, so converting a value back to a name cannot tell
        /// them apart. The main phases carry 1 and the rest 0, which lines up numerically with
        /// Speed.sorcery and Speed.instant. There is no wait_for_turn member, so a lookup by Phase
        /// name finds nothing for it.
        /// </summary>
        public enum PhaseSpeed
        {
            untap = 0,
            upkeep = 0,
            draw = 0,
            main_first = 1,
            combat_begin = 0,
            combat_attacks = 0,
            combat_blockers = 0,
            combat_damage = 0,
            combat_end = 0,
            main_second = 1,
            end_step = 0
        }

        public enum SpecialCondition { none, hellbent, heckbent, fullhandormore, delirium }

        public enum Speed { instant, sorcery }

        public enum Zone { none, library, hand, battlefield, graveyard, exile, cast, stack, emblem, look }
    }

    #endregion GameEngine

    #region GUI

    public enum FilterType { color, number, type, text, clear, loadMore }

    public static class UI
    {
        public const int loadCardsCount = 20;

        /// <summary>
        /// Stored as fractions, not percents: 0.055 means 5.5 percent, 0.50 means half and 0.18
        /// means 18 percent of a screen dimension.
        /// </summary>
        public const float rowHeightScreenPercentage = 0.055f;
        public const float deckRowWidthScreenPercentage = 0.50f;
        public const float cardRowWidthScreenPercentage = 0.18f;

        public const int deckCardTypeHeaders = 8;

        public const string sideboardSuffix = "SB";
		
		public const int maxManaCountFilter = 5;
    }

    #endregion GUI
}
