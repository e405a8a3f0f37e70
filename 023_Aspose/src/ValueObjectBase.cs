using System;

[Serializable]
internal abstract partial class ValueObjectBase : KeyedItem
{
	protected ValueObjectBase()
	{
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		// Runtime types must match exactly, so a subclass instance never equals a base instance.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsTyped((ValueObjectBase)obj);
	}

	/// <summary>
	/// Combines the same fields EqualsTyped compares. Keep both methods in step when fields change.
	/// </summary>
	public override int GetHashCode()
	{
		return ((base.GetHashCode() * 397 ^ StartPoint.GetHashCode()) * 397 ^ (Curves != null ? Curves.GetHashCode() : 0)) * 397 ^ IsClosed.GetHashCode();
	}

	protected bool EqualsTyped(ValueObjectBase other)
	{
		return base.IsKeyEqual(other)
			   && StartPoint.Equals((object)other.StartPoint)
			   && ArrayCloner.ArraysEqual<BezierCurve>(Curves, other.Curves)
			   && IsClosed == other.IsClosed;
	}
}
