/*
 * Wraps a non-null BigNumber with a KeyPair context and gives it value equality: two wrappers are
 * equal when they are the same object, or when their BigNumbers are equal and the base EqualsCore
 * check also passes.
 */
using System;
using GalnoRas.Metadata.Common;

internal sealed class EqualityWrapper : DataContextBase
{
	private readonly BigNumber metadataType;

	public EqualityWrapper(BigNumber value, KeyPair context)
		: base(false, context)
	{
		// A null value is rejected at construction, so Equals and GetHashCode can dereference
		// metadataType without checks.
		if (value == null)
		{
			throw new ArgumentNullException("y");
		}

		this.metadataType = value;
	}

	public BigNumber GetWrappedValue()
	{
		return this.metadataType;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}

		var other = obj as EqualityWrapper;
		if (other != null)
		{
            return this.IsEqualTo(other);
		}

		return false;
	}

	protected bool IsEqualTo(EqualityWrapper other)
	{
        if (this.metadataType.Equals(other.metadataType))
        {
            return this.EqualsCore(other);
        }

		return false;
	}

    public override int GetHashCode()
	{
		unchecked
		{
			return this.metadataType.GetHashCode() ^ base.GetHashCode();
		}
	}
}
