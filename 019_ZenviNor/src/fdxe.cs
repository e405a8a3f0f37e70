/*
 * Small record types with their binary readers and writers, plus a few rendering helpers. Readers
 * build a new record from the one passed in, fill it field by field in stream order, and replace
 * the caller's reference through ref. Writers cast the incoming record to a concrete type and
 * write its fields in a fixed order, so that order defines the byte layout. ByteMixer recolors by
 * luminance, DispatchWriter either fills or clips a point pair, and CounterHolder2 reports either
 * a stored count or one taken from a source.
 */
using System;
using System.IO;

internal sealed class HeaderReader32 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        // Six Int16 values, 12 bytes in all, are read in order. The original record is wrapped,
        // and the caller's reference is replaced through ref.
        SixValueRecord values = new SixValueRecord(record);
        BinaryReader binaryReader = new BinaryReader(stream);
        values.SetFirstValue(binaryReader.ReadInt16());
        values.SetSecondValue(binaryReader.ReadInt16());
        values.SetThirdValue(binaryReader.ReadInt16());
        values.SetFourthValue(binaryReader.ReadInt16());
        values.SetFifthValue(binaryReader.ReadInt16());
        values.SetSixthValue(binaryReader.ReadInt16());
        record = values;
        return true;
    }
}
internal sealed class ByteQuad : ShallowCloneable
{
	private byte channelA;
	private byte channelB;
	private byte channelC;
	private byte channelD;

	public byte GetChannelA()
	{
		return this.channelA;
	}

	public void SetChannelA(byte value)
	{
		this.channelA = value;
	}

	public byte GetChannelB()
	{
		return this.channelB;
	}

	public void SetChannelB(byte value)
	{
		this.channelB = value;
	}

	public byte GetChannelC()
	{
		return this.channelC;
	}

	public void SetChannelC(byte value)
	{
		this.channelC = value;
	}

	public byte GetChannelD()
	{
		return this.channelD;
	}

	public void SetChannelD(byte value)
	{
		this.channelD = value;
	}
}
internal sealed class ReferentHolder : ShapeRecord5
{
	private PositionedItems referent;

	internal PositionedItems GetReferent()
	{
		return this.referent;
	}

	internal void SetReferent(PositionedItems value)
	{
		this.referent = value;
	}
}
internal sealed class ByteMixer : ColorBlenderBase2
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        // The arguments are passed reordered: the third goes last, after the fourth and fifth.
        return (byte)this.MixChannels((int)first, (int)second, (int)fourth, (int)fifth, (int)third);
    }

    public override int Blend(int baseColor, int blendColor, byte alpha)
    {
        // A zero blend color leaves the base unchanged. Otherwise the blend color is scaled by the
        // base's chroma and shifted to the base's luminance, and only then blended with alpha by
        // the base class.
        if (blendColor != 0)
        {
            float luminance = ColorConversion2.Luminance(baseColor);
            byte chroma = ColorConversion2.Chroma(baseColor);
            int mixed = ColorConversion2.ShiftLuminance(ColorConversion2.ScaleChannels(blendColor, chroma), luminance);
            return base.Blend(baseColor, mixed, alpha);
        }
        return baseColor;
    }
}
internal sealed class LabelHolder : RecordBase3
{
	private string label;

	internal string GetLabel()
	{
		return this.label;
	}

	internal void SetLabel(string value)
	{
		this.label = value;
	}
}
internal sealed class HelperOwner : TypedNodeHandler
{
	private readonly RecordHandlerBase3 handler;

	public HelperOwner()
	{
		// The handler is created with this owner and is returned unchanged by every GetTarget
		// call.
		this.handler = new RecordHandlerBase3(this);
	}

	public override ElementVisitor5 GetTarget()
	{
		return this.handler;
	}
}
internal sealed class StyleReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		// The layout is four single-byte enums, two Int16, one UInt16, two more single-byte
		// values, and then a float-vector payload. A metadata payload follows only when
		// ReadFlagClear returns true.
		TableRecord table = new TableRecord(header);
		BinaryReader binaryReader = new BinaryReader(stream);
		table.SetPrimaryKind((SmoothingMode2)binaryReader.ReadByte());
		table.SetSecondaryKind((TextRenderingMode)binaryReader.ReadByte());
		table.SetTertiaryKind((CompositingMode)binaryReader.ReadByte());
		table.SetModeKind((CompositingQuality)binaryReader.ReadByte());
		table.SetMajor(binaryReader.ReadInt16());
		table.SetMinor(binaryReader.ReadInt16());
		table.SetRevision((ushort)binaryReader.ReadUInt16());
		table.SetOwnerRef((OwnerRef3)binaryReader.ReadByte());
		table.SetSourceRef((PixelOffsetMode)binaryReader.ReadByte());
		table.SetTargetRef((AffineTransform3)new FloatVectorReader().ReadPayload(binaryReader));
		if (table.ReadFlagClear())
		{
			table.SetMetadataRef((ItemGroup2)new ObjectDataReader3().ReadPayload(binaryReader));
		}
		header = table;
		return true;
	}
}
internal sealed class IntWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        ResourceHolder10 holder = (ResourceHolder10)record;
        // The handle is written as a 4-byte int.
        writer.Write((int)holder.GetHandle());
        return true;
    }
}
internal sealed class ShapeRecordWriter3 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        // This position, taken before the header is written, is passed to BlockEntry along with
        // the mask, offset, length, checksum and transform.
        long position = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(key, writer);
        LayerStyle style = (LayerStyle)key;
        new BrushWriter2().WriteTo(writer, style.GetOwner());
        writer.Write(style.GetPriority());
        writer.Write(style.GetWeight());
        writer.Write(style.GetColor());
        writer.Write(style.GetLineType());
        writer.Write(style.GetBrush().GetValue());
        writer.Write(style.GetHandle());
        writer.Write(style.GetDepth());
        new StatisticsWriter().WriteBinary(writer, style.GetPen());
        new QuadWriter().WriteTo(writer, style.GetFont());
        writer.Write((uint)style.GetTransform());
        writer.Write(style.GetMask());
        writer.Write(style.GetOffset());
        writer.Write(style.GetLength());
        writer.Write(style.GetChecksum());
        writer.Write(style.GetVersion());
        writer.Write(style.GetRevision());
        // The entry repeats values already written above and ends with the shadow.
        new BlockEntry(position, key.GetRevision(), style.GetMask(), style.GetOffset(), style.GetLength(), style.GetChecksum(), (ParameterMode)(ushort)style.GetTransform()).WriteEntry(writer, style.GetShadow());
        return true;
    }
}
internal sealed class DispatchWriter : ProcessorBase2
{
    public override void Process(Element5 element, bool clipOnly, IRenderState state)
    {
        PointPair pair = element as PointPair;
        // Only PointPair elements are accepted; any other type raises ArgumentException naming
        // both types.
        if (pair == null)
        {
            throw new ArgumentException(base.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }
        // In clip-only mode the area becomes the clip bounds and nothing is filled.
        if (clipOnly)
        {
            state.SetClipBounds(pair.GetArea());
            return;
        }
        // The end point is passed before the start point.
        state.GetBrush().Fill(pair.GetArea(), pair.GetEndPoint(), pair.GetStartPoint());
    }
}
internal sealed class CounterHolder2 : Element5
{
	private readonly CountSource source;

	private int counter;

	public CounterHolder2(CountSource countSource)
	{
		this.source = countSource;
	}

	public int GetCounter()
	{
		// A non-null source overrides the stored counter, so SetCounter then has no visible
		// effect.
		if (this.source == null)
		{
			return this.counter;
		}
		return this.source.GetCount();
	}

	public void SetCounter(int value)
	{
		this.counter = value;
	}
}
