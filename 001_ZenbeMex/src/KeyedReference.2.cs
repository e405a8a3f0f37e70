/*
 * Identifies an entity by a BigNumber key together with the identity held in the base class. A
 * null key is rejected in the constructor. Two instances are equal only when their keys are equal
 * and IsSameIdentity also holds. The hash XORs the key's hash with the base hash, so two equal
 * instances get the same hash only if the base hash agrees for equal identities.
 */
using System;

internal sealed class KeyedReference : IdentifiedEntity
{
	private readonly BigNumber key;

	public KeyedReference(BigNumber key, CompositeKey3 identity)
		: base(true, identity)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077761056));
		}
		this.key = key;
	}

	public BigNumber GetKey()
	{
		return key;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		KeyedReference other = obj as KeyedReference;
		if (other == null)
		{
			return false;
		}
		return IsSameKey(other);
	}

	protected bool IsSameKey(KeyedReference other)
	{
		if (key.Equals(other.key))
		{
			return IsSameIdentity(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return key.GetHashCode() ^ base.GetHashCode();
	}
}
