/// <summary>
/// Declares enums for shoe and trainer properties, purchasable items and their categories, each
/// numbered from 0.
/// </summary>
public enum ShoeProperty { power, swing, speed }

public enum TrainerProperty { duration, match, training }

public enum Item
{
    none,
    remove_ads,
    basic_shoes,
    premium_shoes,
    shoes,
    basic_agent,
    premium_agent,
    agent,
    basic_trainer,
    premium_trainer,
    trainer,
    coinsmall,
    coinmedium,
    coinlarge,
    coinhuge,
    premiumcoinsmall,
    premiumcoinmedium,
    premiumcoinlarge,
    premiumcoinhuge,
    bundle1,
    bundle_coins_shoes,
    bundle_coins_bux,
    bundle_coins_double,
    bundle_bux_double
}

/// <summary>
/// Has a single member, monthly_subscription, and is separate from the grouping enum ItemCategories
/// below.
/// </summary>
public enum ItemCategory
{
    monthly_subscription
}

public enum ItemCategories { remove_ads, shoes, agent, trainer, coins, premiumcoins, bundle }
