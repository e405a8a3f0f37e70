/*
 * Record that carries an extra DataRecord kind, which takes part in its text form, its equality
 * and its hash code.
 */
using System;

internal sealed class KindedItem : RecordBase2
{
	private DataRecord kind;

	internal KindedItem(ReadContext context)
		: base(context)
	{
	}

	internal DataRecord GetKind()
	{
		return kind;
	}

	internal void SetKind(DataRecord value)
	{
		kind = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings.GetString(-1405821836), base.ToString(), GetKind());
	}

	protected bool IsEqualTo(KindedItem other)
	{
		if (base.d((ReadContext)other))
		{
			return object.Equals(kind, other.kind);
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
		// Equality needs the same runtime type, the base check d(other) to pass, and equal kinds,
		// where two null kinds count as equal.
		return IsEqualTo((KindedItem)obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ (kind != null ? kind.GetHashCode() : 0);
	}
}
