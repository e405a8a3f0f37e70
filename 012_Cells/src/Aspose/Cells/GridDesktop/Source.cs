/*
 * Wraps one object together with a tag number and a flag, as an Asn1Object that can be compared,
 * unwrapped and read again as other kinds. The flag comes from the constructors' explicitly
 * argument and is read through IsNullable. Extend dispatches on a tag to the BlobValue, ElementSet
 * or AttributeSet2 readers, passing this wrapper along.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal abstract class Source : Asn1Object, ICountedSequence, CurrentItem
{
	internal int tagNo;

	internal SerializableBase obj;

	internal bool flag = true;

	protected Source(int tagNo, SerializableBase obj)
	{
		flag = true;
		this.tagNo = tagNo;
		this.obj = obj;
	}

	protected Source(bool explicitly, int tagNo, SerializableBase obj)
	{
		// The flag is forced to true whenever the wrapped object is IEncodable.
		flag = explicitly || obj is IEncodable;
		this.tagNo = tagNo;
		this.obj = obj;
	}

	internal static bool IsTerminal(bool nullable, Asn1Object value)
	{
		// Follows nested Source wrappers until it finds a set flag or an ElementSet or
		// AttributeSet2 value; any other non-Source value ends the chain with false.
		if (nullable || value is ElementSet || value is AttributeSet2)
		{
			return true;
		}
		if (!(value is Source inner))
		{
			return false;
		}
		return IsTerminal(inner.IsNullable(), inner.GetInner());
	}

	public static Source Unwrap(Source source, bool explicitly)
	{
		// Only explicitly tagged wrappers can be unwrapped, and the inner object must itself be a
		// Source, or Cast throws.
		if (!explicitly)
		{
			throw new ArgumentException(StringPool.Lookup(-188222117));
		}
		return Cast(source.GetInner());
	}

	public static Source Cast(object value)
	{
		if (value != null && value is Source)
		{
			return (Source)value;
		}
		throw new ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188222207));
	}

	protected override bool Asn1Equals(Asn1Object other)
	{
		if (!(other is Source source))
		{
			return false;
		}
		// Equality needs a matching tag, flag and inner object; object.Equals treats two null
		// inner objects as equal.
		if (tagNo == source.tagNo && flag == source.flag)
		{
			return object.Equals(GetInner(), source.GetInner());
		}
		return false;
	}

	protected override int Asn1GetHashCode()
	{
		// The flag is left out of the hash, so wrappers that differ only by flag share a hash
		// value.
		int hash = tagNo.GetHashCode();
		if (obj != null)
		{
			hash ^= obj.GetHashCode();
		}
		return hash;
	}

	public int GetCount()
	{
		return tagNo;
	}

	public bool IsNullable()
	{
		return flag;
	}

	public bool IsEmpty()
	{
		return false;
	}

	public Asn1Object GetInner()
	{
		if (obj != null)
		{
			return obj.GetIdentity();
		}
		return null;
	}

	public CurrentItem Extend(int tag, bool explicitly)
	{
		switch (tag)
		{
		case 4:
			return BlobValue.FromObject(this, explicitly).FromObject();
		case 16:
			return ElementSet.FromAsn1Object(this, explicitly).GetCollectionView();
		case 17:
			return AttributeSet2.FromAsn1Object(this, explicitly).GetCollectionView();
		default:
			// An unknown tag yields the inner object only when explicitly is true; otherwise an
			// exception naming the tag is thrown.
			if (explicitly)
			{
				return GetInner();
			}
			throw StreamUtil.CreateException(StringPool.Lookup(-188222198) + tag);
		}
	}

	public override string ToString()
	{
		return StringPool.Lookup(-187803666) + tagNo + StringPool.Lookup(-187794014) + ((obj != null) ? obj.ToString() : null);
	}
}
