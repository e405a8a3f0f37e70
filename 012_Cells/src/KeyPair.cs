/*
 * Pairs two FlaggedEquatable keys. The first must report a false flag and the second a true flag,
 * otherwise construction throws ArgumentException. Both keys are then only read back.
 */
using System;

internal sealed class KeyPair
{
	private readonly FlaggedEquatable firstKey;
	private readonly FlaggedEquatable secondKey;

	public KeyPair(FlaggedEquatable first, FlaggedEquatable second)
	{
		if (first.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188290398), StringPool.Lookup(-188390239));
		}
		if (!second.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188290310), StringPool.Lookup(-188390230));
		}

		this.firstKey = first;
		this.secondKey = second;
	}

	public FlaggedEquatable GetFirstKey()
	{
		FlaggedEquatable a = this.firstKey;
		
		return a;
	}

	public FlaggedEquatable GetSecondKey()
	{
		FlaggedEquatable a = this.secondKey;
		
		return a;
	}
}
