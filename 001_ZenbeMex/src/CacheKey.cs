/*
 * Pairs an Asn1Factory target with an inverted flag so the pair can act as a hash key and be
 * turned into an Asn1Object. Equality needs both a target that bqoy reports as equal and the same
 * flag.
 */
using System;

internal sealed class CacheKey
{
	internal bool isInverted;

	internal Asn1Factory target;

	public CacheKey(OperandDoubleAdapter adapter, Asn1Factory target)
	{
		if (adapter == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246085398));
		}
		// The flag is taken from the adapter's ebdn result.
		isInverted = adapter.ebdn();
		this.target = target;
	}

	public CacheKey(bool inverted, Asn1Factory target)
	{
		isInverted = inverted;
		this.target = target;
	}

	public bool IsInverted()
	{
		return isInverted;
	}

	public Asn1Factory GetTarget()
	{
		return target;
	}

	public Asn1Object ToHexKey()
	{
		return ToSerializedKey(this);
	}

	public override int GetHashCode()
	{
		int hashCode = GetTarget().GetHashCode();
		if (!IsInverted())
		{
			// Non-inverted keys use the bitwise complement, so the two flag values on one target
			// hash differently.
			return ~hashCode;
		}
		return hashCode;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is CacheKey other))
		{
			return false;
		}
		return GetTarget().bqoy((Asn1Object)other.GetTarget()) && IsInverted() == other.IsInverted();
	}

	public static Asn1Object ToSerializedKey(CacheKey key)
	{
		try
		{
			return Asn1Object.bqoy(key.GetTarget().egcf());
		}
		catch (Exception ex)
		{
			// Any failure while serializing is rethrown as ArgumentException with the original as
			// inner exception.
			throw new ArgumentException(StringTable.cgza(1246085379), ex);
		}
	}
}
