namespace mtg2
{
	/// <summary>
	/// Mana is an object that holds an amount of colored/generic mana. Mana can
	/// be used to cast spells or abilities. Mana can also be produced (via mana
	/// producers).
	/// </summary>
	public class Mana
	{
		public int g;
		public int r;
		public int u;
		public int w;
		public int b;
		public int c;

		public int generic;

		public Mana()
		{
		}

		public override string ToString()
		{
			string str = "";
			if (generic > 0)
				str += generic;
			for (int i = 0; i < r; i++)
				str += "R";
			for (int i = 0; i < g; i++)
				str += "G";
			for (int i = 0; i < u; i++)
				str += "U";
			for (int i = 0; i < b; i++)
				str += "B";
			for (int i = 0; i < w; i++)
				str += "W";
			for (int i = 0; i < c; i++)
				str += "C";
			return str;
		}

		/// <summary>
		/// used to place deck in one of 5 pigeonholes :
		/// G : R : U : B : W : GR : GW : GU : WU : RW : UR : WB : UB : BR: BG :
		///  GR : GW : GU : WU : RW : UR : WB : UB : BR: BG :  GRW ...
		/// </summary>
		/// <returns></returns>
		public virtual string deckColorArchType()
		{
			// Works on a copy so the deck's totals are untouched. Each color is capped at 1, so
			// the string lists only the colors present, e.g. 2 R and 3 G gives "RG".
			Mana temp = copyMe();
			temp.generic = 0;
			if (temp.r > 1)
				temp.r = 1;
			if (temp.g > 1)
				temp.g = 1;
			if (temp.u > 1)
				temp.u = 1;
			if (temp.b > 1)
				temp.b = 1;
			if (temp.w > 1)
				temp.w = 1;
			if (temp.c > 1)
				temp.c = 1;
			return temp.ToString();
		}

		public Mana(int red, int green, int blue, int black, int white, int colorless, int gen)
		{
			this.g = green;
			this.r = red;
			this.u = blue;
			this.w = white;
			this.b = black;
			this.c = colorless;
			this.generic = gen;
		}

		public virtual Mana copyMe()
		{
			return new Mana(r, g, u, b, w, c, generic);
		}

		public virtual void addMana(Mana m)
		{
			r += m.r;
			g += m.g;
			u += m.u;
			b += m.b;
			w += m.w;
			c += m.c;
			generic += m.generic;
		}
		/// <summary>
		/// Cost - Source : Colors that we don't have
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public virtual Mana whatColorsAreWeMissing(Mana source)
		{
			// Each color is only a 0/1 flag showing that the cost needs more of it than the source
			// has; the shortfall amount is not kept.
			Mana missing_colors = new Mana();

			if (r - source.r >= 1)
				missing_colors.r = 1;
			if (g - source.g >= 1)
				missing_colors.g = 1;
			if (u - source.u >= 1)
				missing_colors.u = 1;
			if (b - source.b >= 1)
				missing_colors.b = 1;
			if (w - source.w >= 1)
				missing_colors.w = 1;
			if (c - source.c >= 1)
				missing_colors.c = 1;
			missing_colors.generic = 0;


			return missing_colors;
		}

		/// <summary>
		/// subtract source appropriate mana from cost
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public virtual bool costMinusCorrectMana(Mana source)
		{
			// Subtracts the whole source amount of each color the cost still needs. Any color
			// driven negative shows the overflow, which is then taken from generic: cost r=1 with
			// source r=3 leaves r=0 and generic reduced by 2.
			bool isEnough = false;

			if (r >= 1 && source.r >= 1)
			{
				r -= source.r;
				isEnough = true;
			}

			if (g >= 1 && source.g >= 1)
			{
				g -= source.g;
				isEnough = true;
			}
			if (u >= 1 && source.u >= 1)
			{
				u -= source.u;
				isEnough = true;
			}
			if (b >= 1 && source.b >= 1)
			{
				b -= source.b;
				isEnough = true;
			}
			if (w >= 1 && source.w >= 1)
			{
				w -= source.w;
				isEnough = true;
			}
			if (c >= 1 && source.c >= 1)
			{
				c -= source.c;
				isEnough = true;
			}
			if (generic >= 1 && source.generic >= 1)
			{
				generic -= source.generic;
				isEnough = true;
			}
			// Each negative color field is reset to 0 once its overflow is moved into generic.
			if (r < 0)
			{
				generic += r;
				r = 0;
			}
			if (g < 0)
			{
				generic += g;
				g = 0;
			}
			if (u < 0)
			{
				generic += u;
				u = 0;
			}
			if (b < 0)
			{
				generic += b;
				b = 0;
			}
			if (w < 0)
			{
				generic += w;
				w = 0;
			}
			if (c < 0)
			{
				generic += c;
				c = 0;
			}

			return isEnough;
		}

		/// <summary>
		/// greedy native logic, 
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public virtual bool costMinusColorlessMana(Mana source)
		{
			// Each color of the source can pay generic only while generic is still at least 1, so
			// generic can go negative: generic=1 with source r=2 leaves -1.
			bool isEnough = false;
			if (generic >= 1 && source.generic >= 1)
			{
				generic -= source.generic;
				isEnough = true;
			}
			if (generic >= 1 && source.r >= 1)
			{
				generic -= source.r;
				isEnough = true;
			}
			if (generic >= 1 && source.g >= 1)
			{
				generic -= source.g;
				isEnough = true;
			}
			if (generic >= 1 && source.u >= 1)
			{
				generic -= source.u;
				isEnough = true;
			}
			if (generic >= 1 && source.b >= 1)
			{
				generic -= source.b;
				isEnough = true;
			}
			if (generic >= 1 && source.w >= 1)
			{
				generic -= source.w;
				isEnough = true;
			}
			if (generic >= 1 && source.c >= 1)
			{
				generic -= source.c;
				isEnough = true;
			}
			
			return isEnough;
		}

		public virtual void convertCost2Generic()
		{
			generic += r;
			generic += g;
			generic += u;
			generic += b;
			generic += w;
			generic += c;
			r = g = u = b = w = c = 0;
		}

		public virtual void subtractMana(Mana m, bool excludeGeneric)
		{
			r -= m.r;
			g -= m.g;
			u -= m.u;
			b -= m.b;
			w -= m.w;
			c -= m.c;
			if (excludeGeneric == false)
				generic -= m.generic;
		}

		/// <summary>
		/// Total mana value: all colored pips plus generic.
		/// </summary>
		public virtual int maxGeneric()
		{
			return r + g + u + b + w + c + generic;
		}

		public virtual bool anyNegative()
		{
			if (r < 0 || g < 0 || u < 0 || b < 0 || w < 0 || c < 0 || generic < 0)
				return true;
			return false;
		}

		public virtual void setMana(int red, int green, int blue, int black, int white, int colorless, int gen)
		{
			this.g = green;
			this.r = red;
			this.u = blue;
			this.w = white;
			this.b = black;
			this.c = colorless;
			this.generic = gen;
		}

		public virtual void wipe()
		{
			g = r = u = b = w = c = generic = 0;
		}

		public static void Main(string[] args)
		{
			Mana test_o_matic = new Mana();
		}
	}
}
