/// <summary>
/// Holds two uint values with value equality, where instances match only when their runtime types
/// are identical and both values are equal.
/// </summary>
internal sealed class UintPair3 : RecordBase7
{
	private uint first;

	private uint second;

	internal uint GetFirst()
	{
		return first;
	}

	internal void SetFirst(uint value)
	{
		first = value;
	}

	internal uint GetSecond()
	{
		return second;
	}

	internal void SetSecond(uint value)
	{
		second = value;
	}

	protected bool SameValues(UintPair3 other)
	{
		if (first == other.first)
		{
			return second == other.second;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Because the runtime types must match exactly, a subclass instance never equals a base
		// instance, even with equal values.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return SameValues((UintPair3)obj);
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 before the XOR makes the order of the values matter, so (1,2) hashes
		// to 397^2 = 399 and (2,1) hashes to 794^1 = 795.
		return (int)((first * 397) ^ second);
	}
}
