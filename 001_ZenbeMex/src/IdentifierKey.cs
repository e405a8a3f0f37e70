/*
 * Wraps a KeyIdentifier as an equatable value of kind Para with optional flags. Two keys are equal
 * when the base comparison agrees and their key values are equal. The hash combines the kind and
 * the key value, so equal keys always hash alike.
 */
using System;
using System.Diagnostics;

internal sealed class IdentifierKey : EquatableBase, IEquatable<IdentifierKey>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly KeyIdentifier keyValue;

	public IdentifierKey(KeyIdentifier value) : this(value, ValueFlags.None)
	{
	}

	public IdentifierKey(KeyIdentifier value, ValueFlags flags) : base(ValueKind2.Para, flags)
	{
		// A null value throws here, so GetKeyValue never returns null and Equals and GetHashCode
		// can call into it without checks.
		keyValue = value ?? throw new ArgumentNullException(StringTable.GetString(1246196790));
	}

	public KeyIdentifier GetKeyValue()
	{
		return keyValue;
	}

	public override bool Equals(EquatableBase other)
	{
		IdentifierKey key = other as IdentifierKey;
		return key != null && Equals(key);
	}

	public bool Equals(IdentifierKey other)
	{
		if (other == null)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		return base.Equals((EquatableBase)other) && GetKeyValue().Equals(other.GetKeyValue());
	}

	public override bool Equals(object obj)
	{
		IdentifierKey key = obj as IdentifierKey;
		return key != null && Equals(key);
	}

	public override int GetHashCode()
	{
		return HashHelper.Combine(GetKind(), GetKeyValue());
	}
}
