/*
 * Runs each action immediately on the calling thread, passing the given state straight through,
 * for both the public and the internal dispatch call.
 */
using System;

internal sealed class ActionDispatcher : ActionDispatcher2
{
	public ActionDispatcher()
	{
	}

	public override void DispatchPublic(Action<object> action, object state)
	{
		action(state);
	}

	internal override void Dispatch(Action<object> action, object state)
	{
		action(state);
	}
}
