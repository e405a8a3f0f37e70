/// <summary>
/// Holds a number, an array of UintPair items and a byte payload, with value equality over these
/// and over the base state checked by IsSameAs. Equals requires the exact same runtime type before
/// comparing fields, and GetHashCode folds the base hash and the three fields with the multiplier
/// 397.
/// </summary>
internal sealed class IndexedBlock : ValueBase3
{
	private uint number;

	private UintPair[] items;

	private byte[] payload;

	internal uint GetNumber()
	{
		return number;
	}

	internal void SetNumber(uint value)
	{
		number = value;
	}

	internal UintPair[] GetItems()
	{
		return items;
	}

	internal void SetItems(UintPair[] value)
	{
		items = value;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	internal void SetPayload(byte[] value)
	{
		payload = value;
	}

	protected bool EqualsCore(IndexedBlock other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (number != other.number)
		{
			return false;
		}
		// Items and payload are compared with ArraysEqual, and only after the cheaper base and
		// number checks pass.
		if (TextLayout2.ArraysEqual<UintPair>(items, other.items))
		{
			return TextLayout2.ArraysEqual<byte>(payload, other.payload);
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
		return EqualsCore((IndexedBlock)obj);
	}

	public override int GetHashCode()
	{
		// Combines the base hash, the number and both array hashes in the order EqualsCore
		// compares them.
		return ((base.GetHashCode() * 397 ^ (int)number) * 397 ^ ArrayHelper.GetArrayHashCode(items)) * 397 ^ ArrayHelper.GetArrayHashCode(payload);
	}
}
