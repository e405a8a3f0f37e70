/*
 * Produces IDisposable scopes that run a stored action with arguments captured at creation when
 * they are disposed. A shared Empty scope does nothing on Dispose. Because the arguments are
 * captured up front, reassigning the caller's variables afterwards does not change what the action
 * receives.
 */
using System;
using System.Threading;

internal sealed class ScopeFactory
{
	internal static readonly IDisposable Empty = new EmptyScope();

	internal static IDisposable CreateScope<T1, T2>(Action<T1, T2> action, T1 first, T2 second)
	{
		return new ActionScope<T1, T2>(action, first, second);
	}

	internal static IDisposable CreateScope3<T1, T2, T3>(Action<T1, T2, T3> action, T1 first, T2 second, T3 third)
	{
		return new ActionScope3<T1, T2, T3>(action, first, second, third);
	}

	private sealed class ActionScope<T0, T1> : IDisposable
	{
		private readonly T0 first;
		private readonly T1 second;
		private Action<T0, T1> action;

		internal ActionScope(Action<T0, T1> action, T0 first, T1 second)
		{
			this.action = action;
			this.first = first;
			this.second = second;
		}

		void IDisposable.Dispose()
		{
			// The action is cleared with an atomic compare-exchange before it runs, so it runs at
			// most once even if Dispose is called repeatedly or from several threads. A null
			// action does nothing.
			Action<T0, T1> current = action;
			if (current != null && Interlocked.CompareExchange(ref action, null, current) == current)
			{
				current(first, second);
			}
		}
	}

	private sealed class EmptyScope : IDisposable
	{
		void IDisposable.Dispose()
		{
		}
	}

	private sealed class ActionScope3<T0, T1, T2> : IDisposable
	{
		private readonly T0 first;
		private readonly T1 second;
		private readonly T2 third;
		private Action<T0, T1, T2> action;

		internal ActionScope3(Action<T0, T1, T2> action, T0 first, T1 second, T2 third)
		{
			this.action = action;
			this.first = first;
			this.second = second;
			this.third = third;
		}

		void IDisposable.Dispose()
		{
			// The same run-once rule as ActionScope applies here.
			Action<T0, T1, T2> current = action;
			if (current != null && Interlocked.CompareExchange(ref action, null, current) == current)
			{
				current(first, second, third);
			}
		}
	}
}
