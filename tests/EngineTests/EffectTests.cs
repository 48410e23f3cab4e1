using System.Collections.Generic;
using Xunit;

/// <summary>The text form of effects, "name(a,b)|name2(c)", that the test scene runs.</summary>
public class EffectTests
{
	[Fact]
	public void ParseEffectList_SplitsEffectsAndDropsEmptyArguments()
	{
		List<Effect> effects = Effect.parseEffectList("payMana(1,G)|changeZone(,hand)|replace");
		Assert.Equal(new[] { "payMana", "changeZone", "replace" }, effects.ConvertAll(e => e.func));
		Assert.Equal(new object[] { "1", "G" }, effects[0].param);
		Assert.Equal(new object[] { "hand" }, effects[1].param);
		Assert.Null(effects[2].param);
		Assert.Equal("\nEFFECT: Pay Mana: 1G", effects[0].invokeEffectFunction());
	}

	[Fact]
	public void InvokeEffectFunction_TextArgumentsReachANumericParameter()
	{
		Effect damage = Effect.parseEffectList("dealDamage(3,player)")[0];
		Assert.Equal("\nEFFECT: Deal Damage: 3, Target: player", damage.invokeEffectFunction());
	}

	[Fact]
	public void DrawEffectOnTheOpponent_GoesToTheOpponentsHand()
	{
		var game = new mtg2.Game4Shard(false) { active = new mtg2.Player(), opponent = new mtg2.Player() };
		game.opponent.library.cards.Add(new mtg2.cards.Forest());
		game.opponent.library.cards.Add(new mtg2.cards.Forest());
		var draw = new GameEngineMTG.CardEffect { gameState = game, whatItDoes = Constants.Effect.Type.draw_card, toWhom = Constants.Effect.Owner.opponent, param2EffectAmount = 2 };
		draw.processEffect();
		Assert.Empty(game.active.hand.cards);
		Assert.Equal(2, game.opponent.hand.cards.Count);
		Assert.Empty(game.opponent.library.cards);
	}
}
