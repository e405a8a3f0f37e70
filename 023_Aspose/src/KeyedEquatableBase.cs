/*
 * Adds value equality on top of EquatableBase: two objects are equal only when their runtime types
 * match exactly and IsEqualTo accepts them. GetHashCode folds the base hash and further member
 * hashes together with the multiplier 397.
 */
using System;

[Serializable]
internal abstract partial class KeyedEquatableBase : EquatableBase
{
	protected KeyedEquatableBase()
	{
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		// The check compares exact runtime types, so an instance of one subclass never equals an
		// instance of a sibling subclass or of a parent type, even if their compared members
		// match.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		// The cast cannot fail here, because the type check above has already confirmed that obj
		// has the same runtime type as this.
		return IsEqualTo((KeyedEquatableBase)obj);
	}

	public override int GetHashCode()
	{
		// Each step multiplies the running hash by 397 and XORs in the next hash, so the order of
		// the terms changes the result. Unchecked integer overflow simply wraps.
		return ((base.GetHashCode() * 397 ^ kIiFd().GetHashCode()) * 397 ^ ((kIiFd() != null) ? kIiFd().GetHashCode() : 0)) * 397 ^ kIiFd().GetHashCode();
	}

	protected bool IsEqualTo(KeyedEquatableBase other)
	{
		return base.d(other) && kIiFd().Equals(other.kIiFd()) && ArrayHelpers.ArraysEqual<ValueKey>(kIiFd(), other.kIiFd()) && kIiFd() == other.kIiFd();
	}
}
