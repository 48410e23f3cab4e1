namespace GameEngineMTG
{
	/// <summary>
	/// Value and priority pair, set only by the internal constructor and exposed through getters.
	/// </summary>
	public struct PriorityQueueItem<TValue, TPriority>
	{
		private TValue _value;
		private TPriority _priority;
		public TValue Value { get { return _value; } }
		public TPriority Priority { get { return _priority; } }

		internal PriorityQueueItem(TValue val, TPriority pri)
		{
			_value = val;
			_priority = pri;
		}
	}


}
