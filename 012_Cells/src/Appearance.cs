/*
 * Keeps a ChartType3 state and a flag word for one SheetGraphic. SetState and UpdateState both
 * clear the owner's HasCustomStyle. UpdateState also calls the owner's Fields.cbsg with arguments
 * that depend on whether the state is Default, and sets flag 4 for pending states.
 */
using System;

internal sealed class Appearance
{
	[TrackedAttribute]
	private SheetGraphic graphic;

	private ChartType3 state;

	internal int Flags;

	internal string Label;

	internal Appearance(SheetGraphic owner)
	{
		graphic = owner;
		state = ChartType3.Default;
		Flags = 36;
	}

	internal void CopyFrom(Appearance other)
	{
		state = other.state;
		Flags = other.Flags;
	}

	internal bool HasFlag(int flag)
	{
		return (Flags & flag) != 0;
	}

	internal void SetFlag(bool value, int flag)
	{
		// Casting ~flag to ushort also clears every bit above 15, so after any call Flags holds
		// only its low 16 bits.
		Flags &= (ushort)(~flag);
		Flags |= (ushort)(value ? flag : 0);
	}

	internal void SetState(ChartType3 value)
	{
		graphic.HasCustomStyle = false;
		state = value;
	}

	internal ChartType3 GetState()
	{
		return state;
	}

	internal void UpdateState(ChartType3 value)
	{
		graphic.HasCustomStyle = false;
		state = value;
		if (IsInitialState())
		{
			graphic.Fields.cbsg(false, 496);
		}
		else
		{
			graphic.Fields.cbsg(true, 1008);
		}
		if (IsPendingState())
		{
			Flags |= 4;
		}
	}

	internal bool IsActiveState()
	{
		ChartType3 current = state;
		// The unsigned wrap makes this one test for values 12 to 21 inclusive; values below 12
		// wrap to huge numbers.
		if ((uint)((int)current - 12) <= 9u)
		{
			return true;
		}
		return false;
	}

	internal bool IsPendingState()
	{
		ChartType3 current = state;
		if ((uint)((int)current - 2) <= 9u)
		{
			return true;
		}
		return false;
	}

	internal bool IsInitialState()
	{
		return state == ChartType3.Default;
	}
}
