using mtg2;
using mtg3;
namespace mtg3
{
	public class Manalith : Generated_Card_Permanent_Artifact_ArtifactCard
	{
		public Manalith () : base()
		{
		}

		/// <summary>
		/// Scores zero, so the optimizer gets no credit for this card.
		/// </summary>
		public override double getMUOScore()
		{
			//mana doubling is real, but I'm not convinced enough to make this +
			
			return 0.0;
		}
	}
}
