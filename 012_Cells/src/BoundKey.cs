/*
 * Pairs a BigNumber2 with a Key held by the KeyedItem base. Two instances are equal only when
 * their numbers are equal and the base KeyEquals check also agrees.
 */
using System;

internal sealed class BoundKey : KeyedItem
{
	private readonly BigNumber2 number;

	public BoundKey(BigNumber2 number, Key key)
		: base(true, key)
	{
		if (number == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188373295));
		}
		this.number = number;
	}

	public BigNumber2 GetKey2()
	{
		return number;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		BoundKey other = obj as BoundKey;
		if (other == null)
		{
			return false;
		}
		return EqualsKey(other);
	}

	protected bool EqualsKey(BoundKey other)
	{
		if (number.Equals(other.number))
		{
			return KeyEquals(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// XOR of both hashes, so keys that compare equal hash alike when the base hash follows
		// KeyEquals.
		return number.GetHashCode() ^ base.GetHashCode();
	}
}
