namespace mtg2.cards
{
	/// <summary>
	/// Same as Creature except hasHaste is always set.
	/// </summary>
	public class Creature_Haste:Creature{
		public Creature_Haste(string @string, ManaShard mana, int i, int i1, bool b, bool b1):
			base(@string, mana, i, i1, b, b1){
			hasHaste = true;
		}
		
		public Creature_Haste(string @string, ManaShard mana, int i, int i1):
			base(@string, mana, i, i1){
			hasHaste = true;
		}
		/// <summary>
		/// hasHaste is set here after the base constructor has run.
		/// </summary>
		public Creature_Haste(){
			hasHaste = true;
		}
	}
}
