/*
 * Pairs an integer kind with an inner serializable value. GetIdentity encodes the pair as a
 * context tag numbered by that kind. From passes null and existing instances through, converts a
 * Source, and rejects anything else with an ArgumentException.
 */
using System;

internal sealed class CellInfo : SerializableBase, IEncodable
{
	private readonly int kind;

	private readonly SerializableBase inner;

	public CellInfo()
	{
		kind = 0;
		inner = Defaults.NullValue;
	}

	public CellInfo(EffectGroup group)
	{
		kind = 1;
		inner = group;
	}

	public CellInfo(int kind, SerializableBase inner)
	{
		this.kind = kind;
		this.inner = inner;
	}

	/// <summary>
	/// The kind is the source's count. A count of 0 or 2 carries Defaults.NullValue, 1 wraps the
	/// source as an EffectGroup, and any other count throws.
	/// </summary>
	public CellInfo(Source source)
	{
		kind = source.GetCount();
		switch (source.GetCount())
		{
		case 0:
		case 2:
			inner = Defaults.NullValue;
			break;
		case 1:
			inner = EffectGroup.Wrap(source, false);
			break;
		default:
			throw new ArgumentException(StringPool.Lookup(-188350231) + source.GetCount());
		}
	}

	public static CellInfo From(object value)
	{
		if (value == null || value is CellInfo)
		{
			return (CellInfo)value;
		}
		if (value is Source)
		{
			return new CellInfo((Source)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188350263));
	}

	public int GetKind()
	{
		return kind;
	}

	public SerializableBase GetInner()
	{
		return inner;
	}

	public override Asn1Object GetIdentity()
	{
		return new AsnContextTag(false, kind, inner);
	}
}
