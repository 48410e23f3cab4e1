namespace mtg2.cards
{
	/// <summary>
	/// Burn spell dealing damage to the opponent; it costs one red plus damage-1 generic.
	/// </summary>
	public class RedDamage:Card
	{
		public RedDamage(int damage)
		{
			this.name = "Red Damage";
			this.isInstant = true;
			this.spellDamage = damage;
			cost = new ManaShard(1,0,0,0,0,0,(short)(damage-1),0,0);
			Nick = "Burn" + damage;
		}
	}
}
