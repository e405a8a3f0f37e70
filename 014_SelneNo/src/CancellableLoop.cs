using System;
using System.Collections.Generic;

internal sealed class CancellableLoop
{
	private readonly NameFilter filter;

	public CancellableLoop(NameFilter filter)
	{
		if (filter == null)
			throw new ArgumentNullException(StringTable.GetString(1522692524));
		this.filter = filter;
	}

	/// <summary>
	/// Runs the action for each value of the range until cancelled.
	/// </summary>
	/// <param name="start">The start.</param>
	/// <param name="end">The end.</param>
	/// <param name="step">The step.</param>
	/// <param name="action">The action.</param>
	public void ForRange(double start, double end, double step, Action<double> action)
	{
		var l = filter;
		// With a negative step the range counts down and includes end; otherwise it counts up and
		// includes end, so a step of 0 repeats until cancelled.
		if (step < 0)
			for (var i = start; i >= end; i += step)
			{
				action(i);
				// The flag is checked after each action, so the action always runs at least once
				// when the range is not empty.
				if (l.IsLoaded)
					break;
			}
		else
			for (var i = start; i <= end; i += step)
			{
				action(i);
				if (l.IsLoaded)
					break;
			}
	}

	/// <summary>
	/// Performs the action for each item in collection until cancelled.
	/// </summary>
	/// <typeparam name="T">The type of item.</typeparam>
	/// <param name="items">The items.</param>
	/// <param name="action">The action.</param>
	public void ForEachItem<T>(IEnumerable<T> items, Action<T> action)
	{
		// A copy of the items is iterated, so the action may change the source collection.
		foreach (var item in new List<T>(items))
		{
			action(item);
			if (filter.IsLoaded)
				return;
		}
	}

	/// <summary>
	/// Repeats the action until cancelled.
	/// </summary>
	/// <param name="action">The action.</param>
	public void RepeatUntilCancelled(IStartHandler action)
	{
		// The flag is checked before each call, so nothing runs if already cancelled.
		while (!filter.IsLoaded)
		{
			action.Invoke();
		}
	}
}
