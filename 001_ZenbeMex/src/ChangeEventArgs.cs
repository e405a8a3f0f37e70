/*
 * Carries a DiffState and a changed flag for an event; anyone can read both, but only code in the
 * same assembly can construct it or replace either value.
 */
using System;


internal sealed class ChangeEventArgs : EventArgs
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DiffState state;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool changed;

	internal ChangeEventArgs(DiffState state, bool changed)
	{
		this.state = state;
		this.changed = changed;
	}

	public DiffState GetState()
	{
		return state;
	}

	internal void SetState(DiffState value)
	{
		state = value;
	}

	public bool IsChanged()
	{
		return changed;
	}

	internal void SetChanged(bool value)
	{
		changed = value;
	}
}
