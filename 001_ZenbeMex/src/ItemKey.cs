/*
 * Wraps a BigNumber2 key as a Handle whose equality and hash code come wholly from that key, so
 * instances with equal keys compare equal.
 */
using System;

internal sealed class ItemKey : Handle
{
	internal ItemKey(BigNumber2 key)
	{
		this.key = key;
	}

	public BigNumber2 GetWrappedKey()
	{
		return this.key;
	}

	public int GetSlotCount()
	{
		return 1;
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		ItemKey other = obj as ItemKey;
		return other != null && this.key.Equals(other.key);
	}

	public override int GetHashCode()
	{
		return this.key.GetHashCode();
	}

	protected readonly BigNumber2 key;
}
