/*
 * Holds a flag and a payload as a hashable key, with the flag supplied directly or read from a
 * non-null FontSource. ToKey converts the payload to an AsnObject and wraps any failure in an
 * ArgumentException.
 */
using System;

/// <summary>
/// Pairs a flag with an encoded payload.
/// </summary>
internal sealed class CacheKey
{
	internal bool Flag;
	internal ByteSource2 Payload;

	public CacheKey(FontSource source, ByteSource2 payload)
	{
		if (source == null) {
			throw new ArgumentNullException(StringTable2.Lookup(-2077955175));
		}
		Flag = source.IsTrue();
		Payload = payload;
	}

	public CacheKey(bool flag, ByteSource2 payload)
	{
		Flag = flag;
		Payload = payload;
	}

	public bool GetFlag()
	{
		return Flag;
	}

	public ByteSource2 GetPayload()
	{
		return Payload;
	}

	public AsnObject ToKey()
	{
		return ConvertKey(this);
	}

	/// <summary>
	/// A false flag bitwise-inverts the payload hash, so keys that differ only in the flag get
	/// different hashes, e.g. payload hash 5 gives 5 or -6.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = GetPayload().GetHashCode();
		if (!GetFlag()) {
			return ~hash;
		}
		return hash;
	}

	public override bool Equals(object obj)
	{
		CacheKey other = obj as CacheKey;
		if (other == null) {
			return false;
		}
		return GetPayload().aszc((AsnObject)other.GetPayload()) && GetFlag() == other.GetFlag();
	}

	public static AsnObject ConvertKey(CacheKey key)
	{
		try {
			return AsnObject.aszc(key.GetPayload().cqyw());
		} catch (Exception ex) {
			throw new ArgumentException(StringTable2.Lookup(-2077955178), ex);
		}
	}
}
