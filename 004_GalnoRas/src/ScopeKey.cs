/*
 * Pairs a critical flag with a DER octet-string payload. Equality and hashing use both fields, and
 * the payload can be parsed into an object on demand.
 */
using System;

internal sealed class ScopeKey
{
	internal bool critical;

	internal DerOctets2 scope;

	public ScopeKey(DerBoolean allCache, DerOctets2 sign)
	{
		// A null DerBoolean is rejected; the other constructor takes the flag directly.
		if (allCache == null)
		{
			throw new ArgumentNullException("critical");
		}
		critical = allCache.IsTrue();
		scope = sign;
	}

	public ScopeKey(bool critical, DerOctets2 sign)
	{
		this.critical = critical;
		scope = sign;
	}

	public bool ReadCritical()
	{
		return critical;
	}

	public DerOctets2 GetScope()
	{
		return scope;
	}

	public AsnEncodable GetSpecifier()
	{
		return ParseExtension(this);
	}

	public override int GetHashCode()
	{
		// A non-critical key returns the bitwise complement of the scope's hash, so the same scope
		// hashes differently depending on the flag.
		int hash = GetScope().GetHashCode();
		if (!ReadCritical())
		{
			return ~hash;
		}
		return hash;
	}

	public override bool Equals(object obj)
	{
		ScopeKey other = obj as ScopeKey;
		if (other == null)
		{
			return false;
		}
		return GetScope().Equals(other.GetScope()) && ReadCritical() == other.ReadCritical();
	}

	/// <summary>
	/// The scope's encoded bytes are parsed, and any parse failure is rethrown as an
	/// ArgumentException with the cause attached.
	/// </summary>
	public static PdfObject ParseExtension(ScopeKey extension)
	{
		try
		{
			return PdfObject.ReadFromBytes(extension.GetScope().GetEncoded());
		}
		catch (Exception innerException)
		{
			throw new ArgumentException("can't convert extension", innerException);
		}
	}
}
