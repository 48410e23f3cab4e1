namespace mtg2.cards
{
	/// <summary>
	/// Basic land that taps for one R mana.
	/// </summary>
	public class Mountain:Card
	{
		public Mountain()
		{
			this.id = 1134;
			this.name = "Mountain";
			this.isLand = true;
			ManaMode mm = new ManaMode();
			mm.activationCosts = new ManaMode.Cost[1];
			mm.manaProduced = new ManaShard(1, 0, 0, 0, 0, 0, 0, 0, 0);
			setManaMode(mm);
			setCanManaTap(true);
			this.Nick = "R";
		}
	}
}
