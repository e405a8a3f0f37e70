/*
 * Holds a single double amount on top of the shared child-shape data, reports the Amount kind, and
 * compares amounts through MathUtil.efpg rather than exact equality.
 */
using System;
internal sealed class AmountRecord : ChildShapeData
{
	private double amount;

	public AmountRecord()
	{
	}

	public override bool Equals(object other)
	{
		if (!base.Equals(other))
		{
			return false;
		}
		// This is reached only after base.Equals succeeds, and the cast depends on that check
		// having accepted other.
		return MathUtil.efpg(((AmountRecord)other).Amount(), Amount());
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() ^ Amount().GetHashCode();
	}

	internal override ChildShapeData ShallowCopy()
	{
		// MemberwiseClone copies the amount field along with the base fields.
		return (AmountRecord)MemberwiseClone();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind7 Kind()
	{
		return NodeKind7.Amount;
	}

	internal double Amount()
	{
		return amount;
	}

	internal void Amount(double value)
	{
		amount = value;
	}
}
