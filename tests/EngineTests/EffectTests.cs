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
}
