/*
 * Performance tally for one deck: sample count N, score sum and sum of squares, guid key, queue
 * position, and four extra statistics copied as a group.
 */
namespace GameEngineMTG
{
	public class DeckPerfRecord : IsADeckPerfRecord
	{
		public int N;
		public double sum_X, sum_X2;
		public byte[] guid;
		/// <summary>
		/// Read and written through getIndex and setIndex to track the record's place in the
		/// priority queue.
		/// </summary>
		public int index;

		public double damage;
		public double curve;
		public double drops;
		public double colorscrew;

		/// <summary>
		/// Equal only when both guids are non-null, have the same length and match byte by byte.
		/// </summary>
		public bool guidByteComparison(DeckPerfRecord d)
		{
			if (this == null || d == null)
				return false;

			if (this.guid == null || d.guid == null)
				return false;

			if (this.guid.Length != d.guid.Length)
				return false;

			for (int i = 0; i < d.guid.Length; i++)
			{
				if (this.guid[i] != d.guid[i])
					return false;
			}

			return true;
		}


		public int getIndex()
		{
			return this.index;
		}

		public void setIndex(int idx)
		{
			this.index = idx;
		}
		public double getScore()
		{
			return this.sum_X / this.N;
		}

		public DeckPerfRecord getSafeCopy()
		{
			// Copies every field, but guid is an array reference, so the copy shares the same byte
			// array.
			var d = new DeckPerfRecord
			{
				N = this.N,
				guid = this.guid,
				index = this.index,
				sum_X = this.sum_X,
				sum_X2 = this.sum_X2,
				damage = this.damage,
				drops = this.drops,
				curve = this.curve,
				colorscrew = this.colorscrew
			};
			return d;
		}

	}

}
