// Stands in for Unity: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners of an event. Persistent calls (a target object and a method name, as a scene file binds
	/// them: see StandIn.Bind) are kept apart from runtime listeners and follow Instantiate into the clone.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		internal sealed class PersistentCall
		{
			internal readonly Object target;
			internal readonly string method;
			internal readonly object argument;

			internal PersistentCall(Object target, string method, object argument)
			{
				this.target = target;
				this.method = method;
				this.argument = argument;
			}
		}

		internal readonly List<PersistentCall> persistent = new List<PersistentCall>();

		/// <summary>Calls the persistent calls: the bound argument if any, else the event's own argument.</summary>
		internal void InvokePersistent(object[] dynamicArgs)
		{
			foreach (PersistentCall call in persistent.ToArray())
			{
				if (Object.IsNull(call.target))
					continue;
				MethodInfo m = Engine.FindMethod(call.target.GetType(), call.method, 1);
				if (m != null && (call.argument != null || dynamicArgs.Length == 1))
				{
					Invoke(m, call.target, new object[] { call.argument ?? dynamicArgs[0] });
					continue;
				}
				m = Engine.FindMethod(call.target.GetType(), call.method, 0);
				if (m == null)
					throw new MissingMethodException(call.target.GetType().Name, call.method);
				Invoke(m, call.target, null);
			}
		}

		/// <summary>A listener of a destroyed object is skipped.</summary>
		internal static bool Gone(Delegate listener)
		{
			return listener.Target is Object && Object.IsNull((Object)listener.Target);
		}

		private static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.Remove(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction a in listeners.ToArray())
				if (!Gone(a))
					a();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in listeners.ToArray())
				if (!Gone(a))
					a(arg0);
		}
	}
}
