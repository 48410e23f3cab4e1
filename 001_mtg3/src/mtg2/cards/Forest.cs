namespace mtg2.cards
{
	/// <summary>
	/// Basic land that taps for one G mana.
	/// </summary>
	public class Forest:Card
	{
		public Forest()
		{
			this.id = 1071;
			this.name = "Forest";
			this.isLand = true;
			ManaMode mm = new ManaMode();
			mm.activationCosts = new ManaMode.Cost[1];
			mm.manaProduced = new ManaShard(0, 1, 0, 0, 0, 0, 0, 0, 0);
			setManaMode(mm);
			setCanManaTap(true);
			this.Nick = "G";
		}
	}
}
