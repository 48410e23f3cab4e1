/*
 * Keeps one performance record per deck, keyed by guid bytes, and holds the same record objects in
 * a priority queue keyed by mean score sum_X/N, so the front record can be read quickly. The
 * dictionary and the queue must hold the same number of entries; size and addOrUpdate throw when
 * they don't. Records go in and come out as copies, so a caller's changes never move queue entries
 * without a new addOrUpdate.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace GameEngineMTG
{
	public class DeckPerfCache
	{
		/// <summary>
		/// ByteArrayComparer compares keys by content, so two different arrays with the same bytes
		/// map to one entry.
		/// </summary>
		private Dictionary<byte[], DeckPerfRecord> d;
		private PriorityQueue<DeckPerfRecord, double> q;

		public double hr1k = .5;
		public DeckPerfCache()
		{
			d = new Dictionary<byte[], DeckPerfRecord>(new ByteArrayComparer());
			q = new PriorityQueue<DeckPerfRecord, double>();
		}

		public int size()
		{
			if (d.Count != q.Count)
				throw new ArgumentOutOfRangeException("debug me");
			return this.d.Count;
		}
		public double bestScore()
		{
			var best = q.safePeek();
			return best.sum_X / best.N;
		}
		public byte[] bestGuid()
		{
			return q.safePeek().guid;
		}
		public DeckPerfRecord copyOfBestDpr()
		{
			// A copy, so that games played on the returned record leave the cache's record as it is.
			DeckPerfRecord dpr = q.safePeek();
			return dpr == null ? null : dpr.getSafeCopy();
		}
		public bool containsKey(byte[] key)
		{
			return d.ContainsKey(key);
		}

		public DeckPerfRecord copyOfDprFromGuid(byte[] guid)
		{
			DeckPerfRecord dpr;
			if (d.TryGetValue(guid, out dpr))
				return dpr.getSafeCopy();
			else
				return null;
		}
		public void addOrUpdate(DeckPerfRecord dpr)
		{

			if (dpr == null || dpr.guid == null)
				throw new ArgumentOutOfRangeException("implement me");

			DeckPerfRecord cached;
			if (d.TryGetValue(dpr.guid, out cached))
			{
				// An equal N is taken as already recorded, and the update is skipped.
				if (cached.N != dpr.N)//== if we haven't already registered these data
				{
					cached.N = dpr.N;
					cached.sum_X = dpr.sum_X;
					cached.sum_X2 = dpr.sum_X2;
					cached.damage = dpr.damage;
					cached.drops = dpr.drops;
					cached.curve = dpr.curve;
					cached.colorscrew = dpr.colorscrew;

					double score = cached.sum_X / cached.N;
					// The entry is removed at its stored queue index and enqueued again, so its
					// position follows the new score. Example: sum_X 30 over N 10 gives priority
					// 3.0.
					q.RemoveAt(cached.index);
					cached.index = -1;
					q.Enqueue(cached, score);
				}//== endif
			}
			else//== this deck was not found in the cache
			{
				// Stores a copy, so later changes to dpr stay out of the cache until the next
				// addOrUpdate.
				DeckPerfRecord copy = dpr.getSafeCopy();
				double score_after = copy.sum_X / copy.N;
				var pqi = new PriorityQueueItem<DeckPerfRecord, double>(copy, score_after);
				q.Enqueue(pqi);
				d[copy.guid] = copy;

				if (q.Count != d.Count)
					throw new ArgumentOutOfRangeException("debug me");
			}



		}

	}//== end class
}//== end namespace
