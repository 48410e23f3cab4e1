using System;

namespace mtg3
{
	/**
	 * @class NameCrap
	 * @brief Just holds static methods that normalize CARDNAMES_T
	 */
	public class NameCrap
	{
		/// <summary>
		/// Strips apostrophes and spaces; a null name throws.
		/// </summary>
		public static string NormalizeCardName(string card_name)
		{
			return string.Copy(card_name).Replace("'","").Replace(" ","");
		}
	}
}
