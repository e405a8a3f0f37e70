/*
 * Gives value equality to a keyed item: Equals and GetHashCode both combine the base item, start
 * point, Bezier curves and closed flag, with 397 as the hash multiplier.
 */
using System;
using System.Collections.Generic;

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
		// Requires the exact same runtime type, so an instance of a subclass never equals a base
		// instance holding the same data.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsTyped((ValueObjectBase)obj);
	}

	public override int GetHashCode()
	{
		return ((base.GetHashCode() * 397 ^ StartPoint.GetHashCode()) * 397 ^ CurvesHash(Curves)) * 397 ^ IsClosed.GetHashCode();
	}

	/// <summary>
	/// An order-sensitive fold over the curves, in which null curves count as 0 and a null sequence
	/// gives 0.
	/// </summary>
	private static int CurvesHash(IEnumerable<BezierCurve> curves)
	{
		int hash = 0;
		if (curves != null)
		{
			foreach (BezierCurve curve in curves)
			{
				hash = hash * 397 ^ (curve != null ? curve.GetHashCode() : 0);
			}
		}
		return hash;
	}

	protected bool EqualsTyped(ValueObjectBase other)
	{
		return base.IsKeyEqual(other)
			   && StartPoint.Equals((object)other.StartPoint)
			   && ArrayCloner.ArraysEqual<BezierCurve>(Curves, other.Curves)
			   && IsClosed == other.IsClosed;
	}
}
