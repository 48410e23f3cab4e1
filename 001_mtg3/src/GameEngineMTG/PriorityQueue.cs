using System;
using System.Collections.Generic;

namespace GameEngineMTG
{
	/// <summary>
	/// Indexed max-heap: the item with the highest priority is on top. Each value is told its
	/// current heap index (IsADeckPerfRecord.setIndex), so that it can later be removed by it.
	/// </summary>
	public class PriorityQueue<TValue, TPriority>
		where TValue : IsADeckPerfRecord
		where TPriority : IComparable<TPriority>
	{
		private List<PriorityQueueItem<TValue, TPriority>> heap = new List<PriorityQueueItem<TValue, TPriority>>();

		public int Count { get { return heap.Count; } }

		/// <summary>
		/// The value with the highest priority, or default when the queue is empty.
		/// </summary>
		public TValue safePeek()
		{
			return heap.Count == 0 ? default(TValue) : heap[0].Value;
		}

		public void Enqueue(TValue value, TPriority priority)
		{
			Enqueue(new PriorityQueueItem<TValue, TPriority>(value, priority));
		}

		public void Enqueue(PriorityQueueItem<TValue, TPriority> item)
		{
			heap.Add(item);
			item.Value.setIndex(heap.Count - 1);
			siftUp(heap.Count - 1);
		}

		public void RemoveAt(int heapIndex)
		{
			if (heapIndex < 0 || heapIndex >= heap.Count)
				throw new ArgumentOutOfRangeException("heapIndex");
			int last = heap.Count - 1;
			swap(heapIndex, last);
			heap.RemoveAt(last);
			if (heapIndex < heap.Count)
			{
				siftUp(heapIndex);
				siftDown(heapIndex);
			}
		}

		private bool higher(int i, int j)
		{
			return heap[i].Priority.CompareTo(heap[j].Priority) > 0;
		}

		private void swap(int i, int j)
		{
			var tmp = heap[i];
			heap[i] = heap[j];
			heap[j] = tmp;
			heap[i].Value.setIndex(i);
			heap[j].Value.setIndex(j);
		}

		private void siftUp(int i)
		{
			while (i > 0 && higher(i, (i - 1) / 2))
			{
				swap(i, (i - 1) / 2);
				i = (i - 1) / 2;
			}
		}

		private void siftDown(int i)
		{
			while (true)
			{
				int best = i, l = 2 * i + 1, r = 2 * i + 2;
				if (l < heap.Count && higher(l, best))
					best = l;
				if (r < heap.Count && higher(r, best))
					best = r;
				if (best == i)
					return;
				swap(i, best);
				i = best;
			}
		}
	}
}
