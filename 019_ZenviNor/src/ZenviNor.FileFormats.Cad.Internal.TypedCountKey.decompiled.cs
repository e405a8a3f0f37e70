/// <summary>
/// Pairs an EntityRecord3 with a count. Equals requires the same runtime type, keys equal under
/// object.Equals and equal counts. GetHashCode multiplies the key hash by 397 and XORs in the
/// count, with a null key counting as 0, so key hash 1 and count 5 give 392. GetKind adds 4 to the
/// key's kind and needs a non-null key.
/// </summary>
internal sealed class TypedCountKey : ChangeNotifier3
{
	private EntityRecord3 key;

	private int count;

	internal EntityRecord3 GetKey()
	{
		return key;
	}

	internal void SetKey(EntityRecord3 value)
	{
		key = value;
	}

	internal int GetCount()
	{
		return count;
	}

	internal void SetCount(int value)
	{
		count = value;
	}

	protected bool IsEqualTo(TypedCountKey other)
	{
		if (object.Equals(key, other.key))
		{
			return count == other.count;
		}
		return false;
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (other.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((TypedCountKey)other);
	}

	public override int GetHashCode()
	{
		return (((key != null) ? key.GetHashCode() : 0) * 397) ^ count;
	}

	internal override int GetKind()
	{
		return 4 + key.GetKind();
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923733214), count, key);
	}
}
