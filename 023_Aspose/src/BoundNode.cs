/*
 * Holds a BoundsRecord next to the base record's state and compares both parts by value. Two nodes
 * are equal only when their runtime types match exactly, the base comparison passes, and their
 * bound states match by object.Equals.
 */
using System;
using System.Text;

internal sealed class BoundNode : RecordBase2
{
	private BoundsRecord boundState;

	internal BoundNode(ReadContext context)
		: base(context)
	{
	}

	internal BoundsRecord GetBoundState()
	{
		return boundState;
	}

	internal void SetBoundState(BoundsRecord value)
	{
		boundState = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings.GetString(-1405821893), base.ToString(), GetBoundState());
	}

	protected bool IsEqualTo(BoundNode other)
	{
		if (base.d(other))
		{
			return object.Equals(boundState, other.boundState);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((BoundNode)obj);
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 before the XOR spreads the base hash so it mixes with the bound
		// state's hash; a null bound state adds 0.
		return base.GetHashCode() * 397 ^ ((boundState != null) ? boundState.GetHashCode() : 0);
	}
}
