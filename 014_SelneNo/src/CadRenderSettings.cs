/*
 * Holds one settings block as a float scale, a BcdFraction transform and fourteen 16-bit values,
 * and moves them between the block data and the object. ReadFields parses the fields from the
 * block start, ReadDecompressedData serializes them back in the same order when the block is
 * stream-backed, and AssignFrom copies them between instances. The scale is never stored on its
 * own: reading recomputes it from the transform, and writing emits only the transform bytes.
 */
using System.IO;

internal sealed class CadRenderSettings : DataBlock4
{
	private float scale;

	private ushort flags;

	private ushort weight;

	private ushort size;

	private ushort alpha;

	private ushort tint;

	private ushort count;

	private ushort offset;

	private ushort mode;

	private ushort limit;

	private ushort depth;

	private ushort spacing;

	private ushort padding;

	private ushort shade;

	private ushort quality;

	private BcdFraction transform = new BcdFraction();

/// <summary>
/// Defaults for a newly created block: the transform is BcdFraction(1, 0) and scale is set to 1
/// directly rather than derived from it; flags starts at 0.
/// </summary>
internal CadRenderSettings(FontFile fontFile, TrueTypeFont font)
		: base(fontFile, font)
	{
		scale = 1f;
		transform = new BcdFraction(1, 0);
		count = 2;
		size = 1024;
		weight = 4096;
		limit = byte.MaxValue;
		depth = byte.MaxValue;
		padding = 8192;
		offset = 16;
		spacing = 4096;
		mode = byte.MaxValue;
		alpha = byte.MaxValue;
		tint = byte.MaxValue;
		shade = byte.MaxValue;
		quality = 30;
	}

/// <summary>
/// Used when loading from a layout: every value stays zero and the transform is a fresh BcdFraction
/// until ReadFields fills them.
/// </summary>
internal CadRenderSettings(LayoutContext context, uint tag, uint dataOffset, uint dataLength)
		: base(context, tag, dataOffset, dataLength)
	{
	}

public static string GetKindName()
	{
		return StringTable.GetString(1523050763);
	}

public float GetScale()
	{
		return scale;
	}

public BcdFraction GetTransform()
	{
		return transform;
	}

public ushort GetFlags()
	{
		return flags;
	}

internal void SetFlags(ushort value)
	{
		flags = value;
	}

public ushort GetWeight()
	{
		return weight;
	}

public ushort GetSize()
	{
		return size;
	}

public ushort GetAlpha()
	{
		return alpha;
	}

public ushort GetTint()
	{
		return tint;
	}

public ushort GetCount()
	{
		return count;
	}

public ushort GetOffset()
	{
		return offset;
	}

internal void SetOffset(ushort value)
	{
		offset = value;
	}

public ushort GetMode()
	{
		return mode;
	}

internal void SetMode(ushort value)
	{
		mode = value;
	}

public ushort GetLimit()
	{
		return limit;
	}

internal void SetLimit(ushort value)
	{
		limit = value;
	}

public ushort GetDepth()
	{
		return depth;
	}

internal void SetDepth(ushort value)
	{
		depth = value;
	}

public ushort GetSpacing()
	{
		return spacing;
	}

internal void SetSpacing(ushort value)
	{
		spacing = value;
	}

public ushort GetPadding()
	{
		return padding;
	}

internal void SetPadding(ushort value)
	{
		padding = value;
	}

public ushort GetShade()
	{
		return shade;
	}

internal void SetShade(ushort value)
	{
		shade = value;
	}

public ushort GetQuality()
	{
		return quality;
	}

internal override void ReadFields(BigEndianReader5 reader)
	{
		reader.Seek(GetDataStart());
		// The first four bytes are the transform, from which scale is derived, and the 16-bit
		// flags follow.
		transform.FromBytes(reader.ReadBytes(4));
		scale = transform.ToFloat();
		flags = reader.ReadUInt16();
		// The remaining thirteen values are read only when the transform is not exactly numerator
		// 0 over denominator 20480 and the data is longer than the 6 bytes already consumed (4
		// transform plus 2 flags); otherwise they keep their current values.
		if (transform.GetNumerator() != 0 || transform.GetDenominator() != 20480)
		{
			if (GetDataLength() > 6)
			{
				weight = reader.ReadUInt16();
				size = reader.ReadUInt16();
				alpha = reader.ReadUInt16();
				tint = reader.ReadUInt16();
				count = reader.ReadUInt16();
				offset = reader.ReadUInt16();
				mode = reader.ReadUInt16();
				limit = reader.ReadUInt16();
				depth = reader.ReadUInt16();
				spacing = reader.ReadUInt16();
				padding = reader.ReadUInt16();
				shade = reader.ReadUInt16();
				quality = reader.ReadUInt16();
			}
		}
		base.ReadFields(reader);
	}

internal override void ReadDecompressedData(out byte[] data, out uint dataOffset, out uint dataLength)
	{
		// When stream-backed, the block is rebuilt from the fields: 4 transform bytes plus 14
		// values of 2 bytes gives 32 bytes before PadAndFinish. The order must mirror ReadFields,
		// or reloading would shift every value.
		if (IsStreamBacked())
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (ByteSink sink = new ByteSink(stream, true))
				{
					sink.WriteBytes(transform.ToBytes());
					sink.WriteUInt16(flags);
					sink.WriteUInt16(weight);
					sink.WriteUInt16(size);
					sink.WriteUInt16(alpha);
					sink.WriteUInt16(tint);
					sink.WriteUInt16(count);
					sink.WriteUInt16(offset);
					sink.WriteUInt16(mode);
					sink.WriteUInt16(limit);
					sink.WriteUInt16(depth);
					sink.WriteUInt16(spacing);
					sink.WriteUInt16(padding);
					sink.WriteUInt16(shade);
					sink.WriteUInt16(quality);
					PadAndFinish(sink, stream, out data, out dataOffset, out dataLength);
				}
				return;
			}
		}
		base.ReadDecompressedData(out data, out dataOffset, out dataLength);
	}

internal override void AssignFrom(DataBlock4 source)
	{
		// A null source leaves this block unchanged, and a block of another type throws.
		if (source == null)
		{
			return;
		}
		CadRenderSettings other = source as CadRenderSettings;
		if (other == null)
		{
			throw new ExceptionBase(StringTable.GetString(1522882510));
		}
		// The transform is cloned so that the two blocks do not share one BcdFraction, which
		// FromBytes would mutate; the scale is copied as stored, not recomputed.
		transform = other.GetTransform().Clone() as BcdFraction;
		scale = other.scale;
		flags = other.flags;
		weight = other.weight;
		size = other.size;
		alpha = other.GetAlpha();
		tint = other.tint;
		count = other.count;
		offset = other.offset;
		mode = other.mode;
		limit = other.limit;
		depth = other.depth;
		spacing = other.spacing;
		padding = other.padding;
		shade = other.shade;
		quality = other.quality;
	}
}
