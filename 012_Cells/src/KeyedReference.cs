/*
 * Wraps a non-null BigNumber2 key. Two instances are equal when their keys are equal and bxoc also
 * agrees. The hash XORs the key's hash with the base hash.
 */
using System;

internal sealed class KeyedReference : KeyBase2
{
	private readonly BigNumber2 key;

	public KeyedReference(BigNumber2 data, ContextInfo globals)
		: base(true, globals)
	{
		// Rejecting null here lets Equals and GetHashCode dereference key without checks.
		if (data == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188368104));
		}
		key = data;
	}

	public BigNumber2 Key()
	{
            KeyedReference reference = this;
		return reference.key;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		KeyedReference exceptionPicture2 = obj as KeyedReference;
		if (exceptionPicture2 == null)
		{
			return false;
		}
		return IsSameKey(exceptionPicture2);
	}

	protected bool IsSameKey(KeyedReference other)
	{
            KeyedReference reference = this;
		if (other.key.Equals(reference.key))
		{
			return reference.bxoc(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
            KeyedReference reference = this;
            int num = reference.key.GetHashCode();
            return num ^= base.GetHashCode();
	}
}
