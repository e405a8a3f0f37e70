/*
 * Holds one of three values, a ReferenceOperand, a BlobValue or the result of NullFilter.agii, and
 * GetKind reports which one as 0, 1 or 2. GetIdentity wraps the value in an AsnContextTag whose
 * number is that same kind, with the first flag true only for kind 0. Wrap returns an existing
 * ValueHolder unchanged and builds a new one from a Source, choosing the variant by its GetCount.
 */
using System;


internal sealed class ValueHolder : SerializableBase, IEncodable
{
	private readonly
		SerializableBase
		inner
	;

	private
		ValueHolder(Source
			 source)
	{
		int num = source.GetCount();
		switch (num)
		{
		case 0:
			this.inner = ReferenceOperand.Wrap(source.GetInner());
			return;
		case 1:
			this.inner = BlobValue.FromObject(source, false);
			return;
		case 2:
			this.inner = NullFilter.agii(source, false);
			return;
		}

		// Any count other than 0, 1 or 2 is rejected, and the count is appended to the message.
		throw new ArgumentException(StringPool.Lookup(-188233532) + source.GetCount().ToString(), StringPool.Lookup(-188235573));
	}

	public
		ValueHolder(ReferenceOperand
			reference)
	{
		this.inner = reference;
	}

	public
		ValueHolder(BlobValue
			blob)
	{
		this.inner = blob;
	}

	public
		ValueHolder(bool
			flag)
	{
		this.inner = NullFilter.agii(flag);
	}

	public static
		ValueHolder Wrap(object
			value)
	{
		if (value is ValueHolder)
		{
			return (ValueHolder)value;
		}

		if (value is Source)
		{
			return new ValueHolder((Source)value);
		}

		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188235556));
	}

	public
		int
		GetKind()
	{
		if (this.inner is ReferenceOperand)
		{
			return 0;
		}

		if (this.inner is BlobValue)
		{
			return 1;
		}

		return 2;
	}

	public
		SerializableBase
		GetInner()
	{
		return this.inner;
	}

	public
		override
		Asn1Object GetIdentity()
	{
		if (this.inner is ReferenceOperand)
		{
			return new AsnContextTag(true, 0, this.inner);
		}

		if (this.inner is BlobValue)
		{
			return new AsnContextTag(false, 1, this.inner);
		}

		return new AsnContextTag(false, 2, this.inner);
	}
}
