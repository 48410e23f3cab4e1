/*
 * A Creature whose constructors all set hasHaste after the Creature constructor has run.
 */
namespace mtg2.cards
{
	public class Creature_Haste:Creature{
		public Creature_Haste(string name, ManaShard ccost, int power, int toughness, bool fly, bool wall):
			base(name, ccost, power, toughness, fly, wall){
			hasHaste = true;
		}
		
		public Creature_Haste(string name, ManaShard ccost, int power, int toughness):
			base(name, ccost, power, toughness){
			hasHaste = true;
		}
		/// <summary>
		/// Chains implicitly to Creature(), so this is a 0/0 card named "Creature".
		/// </summary>
		public Creature_Haste(){
			hasHaste = true;
		}
	}
}
