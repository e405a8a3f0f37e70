/*
 * Holds a number that both constructors require to be positive, at most 256 bits long and below
 * the target taken from the key held by the base class; anything else throws ArgumentException
 * before the value is stored.
 */
using System;

internal sealed class DataField : KeyedItem2
{
	private readonly BigNumber2 value;

	public DataField(BigNumber2 number, LookupKey key)
		: base(true, key)
	{
		if (number.SignValue() < 1 || number.BitLength() > 256 || number.CompareWith(GetKey().GetTarget()) >= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188368263), StringPool.Lookup(-188368352));
		}
		value = number;
	}

	public DataField(BigNumber2 number, ObjectIdentifier identifier)
		: base(true, identifier)
	{
		if (number.SignValue() < 1 || number.BitLength() > 256 || number.CompareWith(GetKey().GetTarget()) >= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188368263), StringPool.Lookup(-188368331));
		}
		value = number;
	}

	public BigNumber2 GetSpec()
	{
		return value;
	}
}
