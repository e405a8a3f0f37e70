/*
 * Pairs a FlaggedEquatable key with a KeyedRegistry of entries. Equality and hashing use only the
 * key, so two instances with equal keys but different entries count as equal.
 */
using System;
using System.Collections;

internal sealed class ReferenceKey : KeyedRegistry
{
	/// <summary>
	/// Without an entries argument, a new dictionary from StreamUtil is used.
	/// </summary>
	public ReferenceKey(FlaggedEquatable key) : base(StreamUtil.CreateDictionary())
	{
		this.key = key;
	}

	[Obsolete]
	public ReferenceKey(FlaggedEquatable key, Hashtable entries) : base(entries)
	{
		this.key = key;
	}

	public ReferenceKey(FlaggedEquatable key, IDictionary entries) : base(entries)
	{
		this.key = key;
	}

	public FlaggedEquatable GetKey()
	{
		return this.key;
	}

	public override bool Equals(object obj)
	{
		ReferenceKey other = obj as ReferenceKey;
		if (other == null)
		{
			return false;
		}
		return this.key.Equals(other.key);
	}

	public override int GetHashCode()
	{
		// The hash is the bitwise complement of the key's hash. It differs from the key's own hash
		// but still agrees with Equals.
		return ~this.key.GetHashCode();
	}

	private readonly FlaggedEquatable key;
}
