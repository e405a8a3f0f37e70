/*
 * Key equal to another only when the cjwk, cjws and cjwj checks all pass; its hash XORs cjxa with
 * the null-safe hashes of cjwv and cjwp.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class EquatableKey : RecordBase3, IEquatable<EquatableKey>
{
	public EquatableKey()
	{
	}

	public bool Equals(EquatableKey other)
	{
		if (other != null)
		{
			if (other != this)
			{
				if (cjwk(other) && cjws(other))
				{
					return cjwj(other);
				}
				return false;
			}
			return true;
		}
		return false;
	}

	public override bool Equals(object other)
	{
		// Null and non-EquatableKey objects become null here and compare unequal.
		return Equals(other as EquatableKey);
	}

	public override int GetHashCode()
	{
		return cjxa() ^ ThreadSafeInit.GetHashOrZero(cjwv()) ^ ThreadSafeInit.GetHashOrZero(cjwp());
	}
}
