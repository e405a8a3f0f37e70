/*
 * Holds binary writers and readers for drawing records, a group-code writer for dimension
 * entities, and a helper that converts triangle records between integer and float points. Each
 * writer or reader casts the base record it is given to one concrete type, so a caller that passes
 * any other type gets an InvalidCastException. Writers emit fields in a fixed order, and a
 * matching reader has to consume them in the same order. The readers compare declared element
 * counts with the bytes left in a seekable stream before they allocate arrays.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Writes a text record's fixed fields, then seeks to two absolute positions and writes the raw
/// text and a table of per-character offsets there. The record's Height and Flags values serve as
/// offsets from _headerSectionOffset for those two positions.
/// </summary>
internal sealed class PackedDataWriter : CollectionWriterBase
{
    private readonly long _headerSectionOffset;
    /// <summary>
    /// Chooses 2-byte rather than 1-byte alignment after the width field, and turns off the
    /// lead-byte skipping in the offset loop.
    /// </summary>
    private bool _isReadingR13;

    internal PackedDataWriter(long headerSectionOffset, bool r13Plus)
    {
        _headerSectionOffset = headerSectionOffset;
        _isReadingR13 = r13Plus;
    }

    internal override void WriteBinary(BinaryWriter writer, RecordBase7 cadEntityBase)
    {
        TextRecord2 cadObject = (TextRecord2)cadEntityBase;
        new PairSerializer4().WriteTo(writer, cadObject.GetFont());
        writer.Write(cadObject.GetWidth());
        BinaryReadHelpers.AlignStream(writer.BaseStream, _isReadingR13 ? 2 : 1);
        writer.Write(cadObject.GetHeight());
        writer.Write((uint)cadObject.GetAnchor());
        new BrushWriter2().WriteTo(writer, cadObject.GetShadow());
        BinaryReadHelpers.AlignStream(writer.BaseStream, 4);
        writer.Write(cadObject.GetFlags());
        // Seek uses SeekOrigin.Begin, so the target is _headerSectionOffset plus Height, whatever
        // the stream position was after the fixed fields.
        writer.BaseStream.Seek(_headerSectionOffset + cadObject.GetHeight(), SeekOrigin.Begin);
        writer.Write(cadObject.GetRawText());
        writer.BaseStream.Seek(_headerSectionOffset + cadObject.GetFlags(), SeekOrigin.Begin);
        int len;
        int i = 0;
        int j = 0;
        // Each character gets one 4-byte slot, or two when ETO_PDY is set. For example, width 5
        // gives 20 bytes, or 40 with ETO_PDY.
        int totalLen = (int)cadObject.GetWidth() << 2;
        bool vers = ((cadObject.GetAnchor() & TextOutOptions.ETO_PDY) == TextOutOptions.ETO_PDY);
        if (vers)
            totalLen <<= 1;
        byte[] output = new byte[totalLen];
        len = 0;
        i = 0;
        j = 0;
        // i walks the raw text bytes and j walks the offsets array. A byte above 127, when
        // _isReadingR13 is false, consumes the next byte too and leaves its slot zero-filled. For
        // example, with text bytes 0x41, 0x81, 0x42, width 3 and no ETO_PDY, offsets[0] lands at
        // bytes 0-3, bytes 4-7 stay zero and offsets[1] lands at bytes 8-11.
        while (i < cadObject.GetWidth())
        {
            if (!_isReadingR13 && cadObject.GetRawText()[i] > 127)
            {
                i++;
                len += vers ? (2 << 2) : (1 << 2);
            }
            i++;
            Array.Copy(BitConverter.GetBytes(cadObject.GetOffsets()[j++]), 0, output, len, 4);
            len += 4;
            if (vers)
            {
                Array.Copy(BitConverter.GetBytes(cadObject.GetOffsets()[j++]), 0, output, len, 4);
                len += 4;
            }
        }
        // The whole buffer is written, zero-filled skipped slots included.
        writer.Write(output);
    }
}

/// <summary>
/// Copies the holder's value into the device context's draw level. The cast to short turns values
/// above 32767 negative, so 65535 becomes -1.
/// </summary>
internal sealed class ShortValueWriter3 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 cadEntityBase, RenderBridge bridge, DeviceContext2 context)
    {
        UShortValueHolder cadObject = (UShortValueHolder)cadEntityBase;
        context.SetDrawLevel((short)cadObject.GetValue());
    }
}

internal sealed class HeaderWriter7 : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the shared header first, then the header brush, then the left and right pairs in that
    /// order, and always reports success.
    /// </summary>
    internal override bool WriteBody(FileCacheKey cadEntityBase, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(cadEntityBase, writer);
        ColumnPair cadObject = (ColumnPair)cadEntityBase;
        new BrushWriter2().WriteTo(writer, cadObject.GetHeader());
        new PairSerializer4().WriteTo(writer, cadObject.GetLeft());
        new PairSerializer4().WriteTo(writer, cadObject.GetRight());
        return true;
    }
}

internal sealed class SectionReader2 : RecordReaderBase
{
    /// <summary>
    /// Reads a ushort flags field and then a ushort array whose length comes from GetFlags15. The
    /// sum of that array is the number of brush segments to read. The ref argument is replaced by a
    /// new ShapeData built from the original record.
    /// </summary>
    internal override bool ReadFrom(ref ShapeRecord5 cadEntityBase, Stream stream)
    {
        ShapeData cadObject = new ShapeData(cadEntityBase);
        BinaryReader reader = new BinaryReader(stream);
        cadObject.SetFlags(reader.ReadUInt16());
        cadObject.SetIndices(BinaryReadHelpers.ReadUInt16Array(cadObject.GetFlags15(), reader));
        uint count = 0;
        foreach (ushort i in cadObject.GetIndices())
        {
            count += i;
        }
        // Each segment takes at least one byte, so a total larger than the remaining bytes cannot
        // be satisfied. For example, indices 3 and 4 need 7 segments, and only 5 bytes left
        // throws. A stream that cannot seek skips this check.
        if (stream.CanSeek && count > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
        cadObject.SetSegments(RecordArrayReader.ReadBrushArray(count, reader));
        cadEntityBase = cadObject;
        return true;
    }
}

internal sealed class EmptyStreamWriter2 : ValueSerializer3
{
    /// <summary>
    /// This record kind has no payload, so nothing is written.
    /// </summary>
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
    }
}

/// <summary>
/// Caches an int taken from the image at construction and returns it from GetTypeCode. The image
/// must be a LengthValue.
/// </summary>
internal abstract class TypedObjectBase : FormatHandler
{
    private int _modelInstances;

    protected TypedObjectBase(string path, CodedValue image) : base(path, image)
    {
        _modelInstances = (int)((LengthValue)image).GetValue(1);
    }

    protected int GetTypeCode()
    {
        return _modelInstances;
    }
}

internal abstract class DimensionEntryWriter : EntityWriterBase2
{
    /// <summary>
    /// Writes the base entity fields, then the subclass marker under group 100, then the dimension
    /// groups in a fixed order. WriteOptionalAttribute covers the optional values.
    /// </summary>
    protected override void WriteCommonFields(CadEntityBase cadEntityBase, CadFileWriter helper)
    {
        CadDimensionBase cadObject = (CadDimensionBase)cadEntityBase;
        base.WriteCommonFields(cadEntityBase, helper);
        helper.WriteAttribute(100, ResourceStrings2.GetString(-923319091));
        // -32768 marks an absent version number, and in that case group 280 is not written.
        if (cadObject.VersionNumber != -32768)
        {
            helper.WriteAttribute(CadEntityAttribute.Cad280, cadObject.VersionNumber);
        }
        helper.WriteAttribute(CadEntityAttribute.Cad002, cadObject.BlockName);
        helper.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadObject.DefinitionPoint);
        helper.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadObject.MiddleTextLocation);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, cadObject.BlockTranslationVector);
        helper.WriteAttribute(CadEntityAttribute.Cad070, cadObject.DimensionType);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad001, cadObject.Text);
        helper.WriteAttribute(CadEntityAttribute.Cad071, cadObject.AttachmentType);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad072, cadObject.TextLineSpacing);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad041, cadObject.DimensionTextLineSpacingFactor);
        // NaN marks an absent measurement. IsNaN is needed because NaN never compares equal to
        // itself.
        if (!double.IsNaN(cadObject.ActualMeasurement))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad042, cadObject.ActualMeasurement, false);
        }
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad073, cadObject.MirrorLinearTransform);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad074, cadObject.AngularTransform);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad075, cadObject.LinearTransform);
        // Group 53 follows the same NaN rule as group 42.
        if (!double.IsNaN(cadObject.TextRotationAngle))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad053, cadObject.TextRotationAngle, false);
        }
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad051, cadObject.HorizontalDirection);
        helper.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadObject.ExtrusionDirection);
        helper.WriteAttribute(CadEntityAttribute.Cad003, cadObject.StyleName);
    }
}

internal sealed class DataBlockReader : RecordParserBase
{
    /// <summary>
    /// Reads a uint count followed by two float arrays of that length.
    /// </summary>
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        SingleArrayHolder cadObject = new SingleArrayHolder();
        cadObject.SetCode(reader.ReadUInt32());
        Stream stream = reader.BaseStream;
        // The long cast keeps count * 8 from overflowing uint. For example, count 10 needs 80
        // bytes to remain.
        if (stream.CanSeek && (long)cadObject.GetCode() * 2 * sizeof(float) > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
        cadObject.SetValues(BinaryReadHelpers.ReadSingleArray(cadObject.GetCode(), reader));
        cadObject.SetValues2(BinaryReadHelpers.ReadSingleArray(cadObject.GetCode(), reader));
        return cadObject;
    }
}

internal sealed class ValueWriter9 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 cadEntityBase, BinaryWriter writer)
    {
        BinaryPayloadHolder cadObject = (BinaryPayloadHolder)cadEntityBase;
        // The payload is written raw, with no length prefix.
        writer.Write(cadObject.GetPayload());
        return true;
    }
}

internal sealed class HeaderedDataWriter : EntityWriter4
{
    /// <summary>
    /// Writes kind, level and slot, then the header flags narrowed to ushort.
    /// </summary>
    internal override bool WriteContent(ShapeRecord5 cadEntityBase, Stream stream)
    {
        ElementInfo cadObject = (ElementInfo)cadEntityBase;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(cadObject.GetKind());
        writer.Write(cadObject.GetLevel());
        writer.Write(cadObject.GetSlot());
        writer.Write((ushort)cadObject.GetHeader());
        // The owner colour is written only when ExternalOwner or Owned is set in the header.
        if ((cadObject.GetHeader() & RecordFlags.ExternalOwner) == RecordFlags.ExternalOwner
            || (cadObject.GetHeader() & RecordFlags.Owned) == RecordFlags.Owned)
        {
            new RgbaSerializer().WriteTo(writer, cadObject.GetOwner());
        }
        writer.Write(cadObject.GetData());
        // Null indices write nothing at all, not even an empty-array marker.
        if (cadObject.GetIndices() != null)
        {
            BinaryArrayHelper.WriteInt16Array(cadObject.GetIndices(), writer);
        }
        return true;
    }
}

internal sealed class TypedStreamWriter : ValueSerializer3
{
    /// <summary>
    /// Writes the key, then the brush. The serializer is chosen by whether the ellipse is filled.
    /// </summary>
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        FillEllipseRecord cadObject = (FillEllipseRecord)header;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(cadObject.GetKey());
        if (cadObject.IsEllipseFilled())
        {
            new UqsSerializer().WriteTo(cadObject.GetBrush(), writer);
            return;
        }
        new Vector4Serializer().WriteTo(cadObject.GetBrush(), writer);
    }
}

/// <summary>
/// Holds three float points and a flag, and converts to and from a TriangleRecord's integer points
/// using PointScale divided by the size.
/// </summary>
internal sealed class PointTriple
{
    private const int PointScale = 16776960;

    private bool _sourceFollows;
    private ZenviNor.PointF _location;
    private ZenviNor.PointF _key;
    private ZenviNor.PointF _btype;

    /// <summary>
    /// The argument order does not match the point order: hatchType becomes the second point and
    /// fillData the first.
    /// </summary>
    public PointTriple(ZenviNor.PointF hatchType, ZenviNor.PointF fillData, ZenviNor.PointF boundarySource, bool selectionHandle)
    {
        SetSecondPoint(hatchType);
        SetFirstPoint(fillData);
        SetThirdPoint(boundarySource);
        SetIsClosed(selectionHandle);
    }

    /// <summary>
    /// The record must hold at least three points. Its filled flag becomes this object's closed
    /// flag.
    /// </summary>
    public PointTriple(TriangleRecord multiBrace, ZenviNor.Size size)
    {
        SetIsClosed(multiBrace.GetIsFilled());
        SetFirstPoint(Convert(multiBrace.GetPoints()[0], size));
        SetSecondPoint(Convert(multiBrace.GetPoints()[1], size));
        SetThirdPoint(Convert(multiBrace.GetPoints()[2], size));
    }

    public bool GetIsClosed()
    {
        return _sourceFollows;
    }

    public void SetIsClosed(bool sourceFollows)
    {
        _sourceFollows = sourceFollows;
    }

    public ZenviNor.PointF GetFirstPoint()
    {
        return _location;
    }

    public void SetFirstPoint(ZenviNor.PointF location)
    {
        _location = location;
    }

    public ZenviNor.PointF GetSecondPoint()
    {
        return _key;
    }

    public void SetSecondPoint(ZenviNor.PointF key)
    {
        _key = key;
    }

    public ZenviNor.PointF GetThirdPoint()
    {
        return _btype;
    }

    public void SetThirdPoint(ZenviNor.PointF btype)
    {
        _btype = btype;
    }

    /// <summary>
    /// Reverses Convert: it swaps X and Y back and multiplies by the same integer quotient. With
    /// width 256, X = 2 becomes Y = 131070. Math.Round rounds halves to even, and a zero dimension
    /// throws DivideByZeroException. The filled flag comes from this object, while the record's
    /// closed flag comes from the argument.
    /// </summary>
    public TriangleRecord ToPointSet(bool selectionHandle, ZenviNor.Size size)
    {
        TriangleRecord triangleData = new TriangleRecord();
        triangleData.SetPoints(new ZenviNor.Point[] { ConvertToPoint(GetFirstPoint(), size), ConvertToPoint(GetSecondPoint(), size), ConvertToPoint(GetThirdPoint(), size) });
        triangleData.SetIsFilled(GetIsClosed());
        triangleData.SetIsClosed(selectionHandle);
        return triangleData;
    }

    /// <summary>
    /// Moves all three points by the same delta, so the triangle's shape is unchanged.
    /// </summary>
    public void Offset(float deltaX, float deltaY)
    {
        ZenviNor.PointF location = GetFirstPoint();
        SetFirstPoint(new ZenviNor.PointF(location.X + deltaX, location.Y + deltaY));
        location = GetSecondPoint();
        SetSecondPoint(new ZenviNor.PointF(location.X + deltaX, location.Y + deltaY));
        location = GetThirdPoint();
        SetThirdPoint(new ZenviNor.PointF(location.X + deltaX, location.Y + deltaY));
    }

    /// <summary>
    /// X and Y are swapped. The scale is an integer quotient: width 256 gives 16776960 / 256 =
    /// 65535, so a source Y of 131070 becomes X = 2 and 98302 becomes about 1.5. A zero dimension
    /// throws DivideByZeroException.
    /// </summary>
    private static ZenviNor.PointF Convert(ZenviNor.Point sourcePoint, ZenviNor.Size size)
    {
        return new ZenviNor.PointF(sourcePoint.Y / (float)(PointScale / size.Width), sourcePoint.X / (float)(PointScale / size.Height));
    }

    private static ZenviNor.Point ConvertToPoint(ZenviNor.PointF sourcePoint, ZenviNor.Size size)
    {
        return new ZenviNor.Point((int)System.Math.Round((double)(sourcePoint.Y * (PointScale / size.Height))), (int)System.Math.Round((double)(sourcePoint.X * (PointScale / size.Width))));
    }
}
