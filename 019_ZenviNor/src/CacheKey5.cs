/*
 * Serves as a value key whose equality and hash cover the base class target, two 32-bit hash
 * halves, a name and a byte payload. Two keys are equal only when their runtime types match
 * exactly and every one of these parts matches, so equal keys also give equal hash codes.
 */
using System;

internal sealed class CacheKey5 : LinkedKeyBase
{
	private uint hashHigh;

	private uint hashLow;

	private string keyName;

	private byte[] keyData;

	internal uint GetHashHigh()
	{
		return this.hashHigh;
	}

	internal void SetHashHigh(uint value)
	{
		this.hashHigh = value;
	}

	internal uint GetHashLow()
	{
		return this.hashLow;
	}

	internal void SetHashLow(uint value)
	{
		this.hashLow = value;
	}

	internal string GetKeyName()
	{
		return this.keyName;
	}

	internal void SetKeyName(string value)
	{
		this.keyName = value;
	}

	internal byte[] GetKeyData()
	{
		return this.keyData;
	}

	internal void SetKeyData(byte[] value)
	{
		this.keyData = value;
	}

	protected bool MatchesKey(CacheKey5 other)
	{
		// The cheap comparisons run first, so the byte arrays are compared only when the target,
		// both hash halves and the name already agree. string.Equals here is ordinal and treats
		// two null names as equal.
		if (this.TargetEquals(other) && this.hashHigh == other.hashHigh && this.hashLow == other.hashLow && string.Equals(this.keyName, other.keyName))
		{
			return TextLayout2.ArraysEqual<byte>(this.keyData, other.keyData);
		}
		return false;
	}

	public override bool Equals(object value)
	{
		if (value == null)
		{
			return false;
		}
		if (this == value)
		{
			return true;
		}
		if (value.GetType() != this.GetType())
		{
			return false;
		}
		return this.MatchesKey((CacheKey5)value);
	}

	public override int GetHashCode()
	{
		// The byte array's hash is taken from its contents, so two equal keys with different array
		// instances hash the same.
		return (((((((base.GetHashCode() * 397) ^ (int)this.hashHigh) * 397) ^ (int)this.hashLow) * 397) ^ ((this.keyName != null) ? this.keyName.GetHashCode() : 0)) * 397) ^ ArrayHelper.GetArrayHashCode(this.keyData);
	}
}
