/*
 * Holds a large set of rendering values behind plain getter and setter pairs, and gives the record
 * value equality. The setters store whatever they are given without any check. Equals accepts only
 * an object of exactly the same runtime type and then compares every field plus the base
 * comparison. GetHashCode mixes the same fields in the same order, so equal objects always hash
 * alike. Because every field stays settable, changing one after the object has been used as a
 * dictionary key or set member also changes its hash.
 */
using System;

internal sealed class RenderState4 : RenderStateBase
{
	private DisplayMode source;

	private int width;

	private int height;

	private int offsetX;

	private int offsetY;

	private RecordBody mask;

	private int stride;

	private int depth;

	private ResourceData palette;

	private RecordBody alpha;

	private TargetHandle transform;

	private uint flags;

	private uint sequence;

	private uint checksum;

	private uint timestamp;

	private int retries;

	private int limit;

	private FormatInfo meta;

	/// <summary>
	/// Only the record goes to the base constructor; every field here starts at null or zero until
	/// a setter fills it.
	/// </summary>
	internal RenderState4(Record2 record)
		: base(record)
	{
	}

	internal DisplayMode GetSource()
	{
		return source;
	}

	internal void SetSource(DisplayMode value)
	{
		source = value;
	}

	internal int GetWidth()
	{
		return width;
	}

	internal void SetWidth(int value)
	{
		width = value;
	}

	internal int GetHeight()
	{
		return height;
	}

	internal void SetHeight(int value)
	{
		height = value;
	}

	internal int GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(int value)
	{
		offsetX = value;
	}

	internal int GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(int value)
	{
		offsetY = value;
	}

	internal RecordBody GetMask()
	{
		return mask;
	}

	internal void SetMask(RecordBody value)
	{
		mask = value;
	}

	internal int GetStride()
	{
		return stride;
	}

	internal void SetStride(int value)
	{
		stride = value;
	}

	internal int GetDepth()
	{
		return depth;
	}

	internal void SetDepth(int value)
	{
		depth = value;
	}

	internal ResourceData GetPalette()
	{
		return palette;
	}

	internal void SetPalette(ResourceData value)
	{
		palette = value;
	}

	internal RecordBody GetAlpha()
	{
		return alpha;
	}

	internal void SetAlpha(RecordBody value)
	{
		alpha = value;
	}

	internal TargetHandle GetTransform()
	{
		return transform;
	}

	internal void SetTransform(TargetHandle value)
	{
		transform = value;
	}

	internal uint GetFlags()
	{
		return flags;
	}

	internal void SetFlags(uint value)
	{
		flags = value;
	}

	internal uint GetSequence()
	{
		return sequence;
	}

	internal void SetSequence(uint value)
	{
		sequence = value;
	}

	internal uint GetChecksum()
	{
		return checksum;
	}

	internal void SetChecksum(uint value)
	{
		checksum = value;
	}

	internal uint GetTimestamp()
	{
		return timestamp;
	}

	internal void SetTimestamp(uint value)
	{
		timestamp = value;
	}

	internal int GetRetries()
	{
		return retries;
	}

	internal void SetRetries(int value)
	{
		retries = value;
	}

	internal int GetLimit()
	{
		return limit;
	}

	internal void SetLimit(int value)
	{
		limit = value;
	}

	internal FormatInfo GetMeta()
	{
		return meta;
	}

	internal void SetMeta(FormatInfo value)
	{
		meta = value;
	}

	/// <summary>
	/// Fields are compared in the same order that GetHashCode mixes them. Reference-typed fields go
	/// through object.Equals, so two nulls match, while the others use ==. A new field must be
	/// added both here and in GetHashCode, or equal objects could hash apart.
	/// </summary>
	protected bool MatchesState(RenderState4 other)
	{
		if (base.d(other) && object.Equals(source, other.source) && width == other.width && height == other.height && offsetX == other.offsetX && offsetY == other.offsetY && object.Equals(mask, other.mask) && stride == other.stride && depth == other.depth && object.Equals(palette, other.palette) && object.Equals(alpha, other.alpha) && transform == other.transform && flags == other.flags && sequence == other.sequence && checksum == other.checksum && timestamp == other.timestamp && retries == other.retries && limit == other.limit)
		{
			return object.Equals(meta, other.meta);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// An exact runtime type match rejects every other type before the cast below, so that cast
		// cannot fail.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return MatchesState((RenderState4)obj);
	}

	public override int GetHashCode()
	{
		// The hash starts from the base hash. For each field in turn it multiplies by 397 and XORs
		// in the field's value, and overflow wraps in C#'s default unchecked context. With a base
		// hash of 1, a null source and a width of 5, the steps give 1*397 = 397, then XOR 0 = 397,
		// then 397*397 = 157609, then XOR 5 = 157612.
		int hashCode = base.GetHashCode();
		int scaled = hashCode * 397;
		DisplayMode displayMode = source;
		int mixed = scaled ^ ((displayMode != null) ? displayMode.GetHashCode() : 0);
		hashCode = mixed * 397;
		int value = width;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = height;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = offsetX;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = offsetY;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		RecordBody recordBody = mask;
		mixed = hashCode ^ ((recordBody != null) ? recordBody.GetHashCode() : 0);
		hashCode = mixed * 397;
		value = stride;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = depth;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		ResourceData resourceData = palette;
		mixed = hashCode ^ ((resourceData != null) ? resourceData.GetHashCode() : 0);
		hashCode = mixed * 397;
		RecordBody recordBody2 = alpha;
		mixed = hashCode ^ ((recordBody2 != null) ? recordBody2.GetHashCode() : 0);
		hashCode = mixed * 397;
		// The transform and the uint fields are cast to int so they can be XORed. A uint above
		// int.MaxValue simply becomes a negative int.
		value = (int)transform;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = (int)flags;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = (int)sequence;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = (int)checksum;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = (int)timestamp;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = retries;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		value = limit;
		mixed = hashCode ^ value;
		hashCode = mixed * 397;
		FormatInfo formatInfo = meta;
		// The last field is XORed with no multiply after it. Null references add 0 to the hash,
		// which matches object.Equals treating two nulls as equal.
		return hashCode ^ ((formatInfo != null) ? formatInfo.GetHashCode() : 0);
	}
}
