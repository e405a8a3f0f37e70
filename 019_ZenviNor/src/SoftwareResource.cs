/*
 * Holds a set of small handlers for drawing formats: a CGM polygon converter, binary readers and
 * writers for fixed-layout records, and drawing helpers for fills, clipping, ellipses and
 * rotation. Each reader takes a general record by ref, wraps it in a more specific record, fills
 * that record's fields from the stream and hands it back through the same ref argument. Each
 * writer casts the incoming record to its concrete type and writes its fields one after another,
 * so the order of the calls is the byte layout. The remaining types keep small pieces of state,
 * such as named codes, pending ellipse operands and a link from a solid to its history object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.Primitives;

internal sealed class PolygonElementConverter : CgmCommandBase
{
    /// <summary>
    /// Registers the converter under the graphical primitive class with the value 7.
    /// </summary>
    public override Dictionary<ClassCode, int> ClassCodeCounts()
    {
        return new Dictionary<ClassCode, int>
        {
            { ClassCode.GraphicalPrimitiveElements, 7 }
        };
    }
    
    /// <summary>
    /// With no point list, returns null. Each CGM point is placed at z = 0 and moved by the matrix
    /// from CreateState. When flag is set, only the renderer's bounds grow and null is returned, so
    /// the same method serves both a measuring pass and a drawing pass.
    /// </summary>
    public override ShapeGroup BuildPolygon(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer handler, bool flag)
    {
        PolygonElement polygonCommand = (PolygonElement)command;
        if (polygonCommand.Points == null)
        {
            return null;
        }

        Point3D vertex = null;
        List<Vector3D2> points;
        Matrix4 transformMatrix = CreateState(handler);
        points = new List<Vector3D2>();
        foreach (CgmPoint point in polygonCommand.Points)
        {
            vertex = new Point3D(point.X, point.Y, 0);
            vertex.Transform(transformMatrix);
            points.Add(new Vector3D2(vertex.X, vertex.Y, vertex.Z));
        }

        if (flag)
        {
            handler.ExpandBounds(points);
            return null;
        }

        // The polygon is built as a closed shape from the transformed points and given the default
        // line style.
        ShapeGroup res = ShapeGroup.FromShapes(points.ToArray(), true);
        ApplyDefaultLineStyle(res, handler, command);
        return res;
    }
}

/// <summary>
/// Pairs an integer code with a display name; ToString returns the name and GetCode returns the
/// number.
/// </summary>
internal sealed class NamedCode
{
    private string _name;
    private int _code;

    public NamedCode(int id, string name)
    {
        _name = name;
        _code = id;
    }
    
    /// <summary>
    /// The four shared instances carry the codes 0 to 3; their names come from the resource table.
    /// </summary>
    public static readonly NamedCode Level2 = new NamedCode(2, ResourceStrings2.GetString(-923456141));
    public static readonly NamedCode Level1 = new NamedCode(1, ResourceStrings2.GetString(-923456717));
    public static readonly NamedCode Level0 = new NamedCode(0, ResourceStrings2.GetString(-923456987));
    public static readonly NamedCode Level3 = new NamedCode(3, ResourceStrings2.GetString(-923450931));

    public override string ToString()
    {
        return _name;
    }
    
    public int GetCode()
    {
        return _code;
    }
}

internal sealed class PatternFill2 : PipelineStep
{
    private ContentBase _fillStyle;
    private ShapeBuilder _outline;
    public ContentBase GetFillStyle()
    {
        return _fillStyle;
    }

    public void SetFillStyle(ContentBase value)
    {
        _fillStyle = value;
    }

    public ShapeBuilder GetOutline()
    {
        return _outline;
    }

    public void SetOutline(ShapeBuilder value)
    {
        _outline = value;
    }

    /// <summary>
    /// The branches take priority in order: a fill style is merged into the current pen; without
    /// one, an outline is saved through the bridge; with neither, the pen is disposed and the
    /// bridge refreshed.
    /// </summary>
    protected override void Paint(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge)
    {
        if (GetFillStyle() != null)
        {
            StoreHandle pen = bridge.GetPen();
            PrimitiveConverter.AppendItem(GetFillStyle(), pen);
            bridge.SetPen(pen);
        }
        else if (GetOutline() != null)
        {
            bridge.GetPen().Dispose();
            bridge.Save(PrimitiveConverter.ToPrimitiveList(GetOutline()), default(Brushes));
        }
        else
        {
            bridge.GetPen().Dispose();
            bridge.Refresh();
        }
    }
}

internal sealed class Vector3Value : OptionProvider
{
    private float _x;
    private float _y;
    private float _z;

    public Vector3Value(float alpha)
    {
        SetX(alpha);
    }

    /// <summary>
    /// The single-argument constructor leaves Y and Z at 0, so the rotation then turns about the
    /// origin.
    /// </summary>
    public Vector3Value(float alpha, float r, float b)
        : this(alpha)
    {
        SetY(r);
        SetZ(b);
    }
    
    public float GetX()
    {
        return _x;
    }

    public void SetX(float value)
    {
        _x = value;
    }

    public float GetY()
    {
        return _y;
    }

    public void SetY(float value)
    {
        _y = value;
    }

    public float GetZ()
    {
        return _z;
    }

    public void SetZ(float value)
    {
        _z = value;
    }

    /// <summary>
    /// Places the rotation by X between a translation by (Y, Z) and its inverse, the usual way to
    /// rotate about the point (Y, Z) rather than about the origin.
    /// </summary>
    internal override AffineMatrix8 GetOptions()
    {
        AffineMatrix8 mx = new AffineMatrix8();
        mx.Translate(GetY(), GetZ());
        mx.Rotate(GetX());
        mx.Translate(-GetY(), -GetZ());
        return mx;
    }
}

internal sealed class BoundsRecordWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase source, BinaryWriter stream)
    {
        // Writes the four blocks in order from first to fourth; a reader of this record must read
        // them in the same order.
        QuadBlobRecord sourceRecord = (QuadBlobRecord)source;
        stream.Write(sourceRecord.GetFirstBlock());
        stream.Write(sourceRecord.GetSecondBlock());
        stream.Write(sourceRecord.GetThirdBlock());
        stream.Write(sourceRecord.GetFourthBlock());
    }
}

internal sealed class StreamWrapperReader : StreamHeaderCodec
{
    /// <summary>
    /// Nothing is taken from the stream; the header is only wrapped in an interpolation-mode record
    /// and returned through the ref argument.
    /// </summary>
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        InterpolationModeRecord record = new InterpolationModeRecord(header);
        header = record;
        return true;
    }
}

internal sealed class HeaderRecordReader3 : EntryReaderBase
{
    /// <summary>
    /// Reads a fixed 92-byte entry: five Int32 fields (20 bytes), eight single-byte fields and a
    /// 64-byte label decoded as a Unicode string.
    /// </summary>
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        EntityRecord2 record = new EntityRecord2();
        record.SetLevel(reader.ReadInt32());
        record.SetIndex(reader.ReadInt32());
        record.SetCount(reader.ReadInt32());
        record.SetOffset(reader.ReadInt32());
        record.SetLength(reader.ReadInt32());
        record.SetFlag(reader.ReadByte());
        record.SetMode(reader.ReadByte());
        record.SetKind(reader.ReadByte());
        record.SetColor((FontCharset)reader.ReadByte());
        record.SetLineType((FontPrecision)reader.ReadByte());
        record.SetWeight((ClipPrecision)reader.ReadByte());
        record.SetStyle((RenderQuality)reader.ReadByte());
        record.SetExtra(new PackedKey(reader.ReadByte()));
        byte[] labelBytes = reader.ReadBytes(64);
        record.SetLabel(BinaryReadHelpers.DecodeUnicodeString(labelBytes));
        return record;
    }
}

internal sealed class ExtraDataReader : FrameReader
{
    /// <summary>
    /// Reads four UInt32 header fields, then a body whose size is the text length plus the data
    /// length. Summing as long keeps two large uint values from wrapping. On a seekable stream the
    /// size is capped at the bytes left: with text 10, data 20 and 15 bytes remaining, 15 bytes are
    /// read. A size above int.MaxValue throws InvalidDataException, and with both lengths zero no
    /// buffer is assigned.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey original, Stream modified)
    {
        TextRecord10 commandHeader = new TextRecord10(original);
        BinaryReader reader = new BinaryReader(modified);
        commandHeader.SetLeadRecord((RecordHeader21)reader.ReadUInt32());
        commandHeader.SetTrailer((RecordTrailer)reader.ReadUInt32());
        commandHeader.SetTextLength(reader.ReadUInt32());
        commandHeader.SetDataLength(reader.ReadUInt32());
        long dataSize = (long)commandHeader.GetTextLength() + commandHeader.GetDataLength();
        if (dataSize > 0)
        {
            if (modified.CanSeek)
            {
                dataSize = Math.Min(dataSize, Math.Max(0L, modified.Length - modified.Position));
            }

            if (dataSize > int.MaxValue)
            {
                throw new InvalidDataException();
            }

            commandHeader.AssignBuffer(reader.ReadBytes((int)dataSize));
        }

        original = commandHeader;
        return true;
    }
}

internal sealed class DataFlagReader : RecordReader11
{
    /// <summary>
    /// Wraps the record and reads one UInt16 as its short value.
    /// </summary>
    protected override bool ReadBody(ref RecordBase3 original, BinaryReader modified)
    {
        ShortValueHolder metadata = new ShortValueHolder(original);
        metadata.GetFlags5();
        metadata.SetShortValue(modified.ReadUInt16());
        original = metadata;
        return true;
    }
}

internal sealed class ContextProvider2 : WgtWriterBase
{
    private readonly ShapeRenderer9 headerGenerator;
    /// <summary>
    /// The handler is created once, with this provider as its owner, and GetInner returns that same
    /// instance on every call.
    /// </summary>
    public ContextProvider2()
    {
        headerGenerator = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return headerGenerator;
    }
}

internal sealed class DefaultContextProvider : NodeWriterBase
{
    private readonly ShapeRenderer9 headerGenerator;
    public DefaultContextProvider()
    {
        headerGenerator = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return headerGenerator;
    }
}

internal sealed class CollectionWriter3 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 element, Stream stream)
    {
        ShortQuadData other = (ShortQuadData)element;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(other.GetValueA());
        writer.Write(other.GetValueB());
        writer.Write(other.GetValueC());
        writer.Write(other.GetValueD());
        return true;
    }
}

internal class ShallowCloneable
{
    /// <summary>
    /// MemberwiseClone copies the fields one level deep, so reference-type fields end up shared
    /// between the original and the copy.
    /// </summary>
    internal ShallowCloneable CloneShallow()
    {
        return (ShallowCloneable)MemberwiseClone();
    }
}

internal abstract class ElementHandlerBase : ForwardingVisitorBase
{
    protected abstract void HandleElement(IntRectangle bounds, DeviceContext context);

    /// <summary>
    /// While a clip region is active, the element's bounds are added to that region and
    /// HandleElement is skipped; TryProcess reports the same condition.
    /// </summary>
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        WrappedValue element = (WrappedValue)node;
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddRectangle((FloatRect)element.GetWrapped().GetBounds());
            return;
        }

        HandleElement(element.GetWrapped().GetBounds(), context);
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}

internal sealed class EllipseShapeElement : RecordBase4
{
    private ElementHolder2 _boundingBox;
    private ElementHolder2 _ellipseDimension;
    /// <summary>
    /// Draws only after both operands have arrived through WriteValue; the box is fitted to the
    /// body before the ellipse is added with the two radii.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (_boundingBox != null && _ellipseDimension != null)
        {
            FloatRect position = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(_boundingBox), state.GetBody());
            float[] radii = RecordBase4.GetFloatPair(_ellipseDimension);
            ((IPathBuilder)state.GetBody()).AddEllipse(position, radii[0], radii[1], false);
        }
    }
    
    public override string GetName()
    {
        return RecordBase4.ToHexString(162);
    }

    /// <summary>
    /// Writes the two operands before the marker byte 162, the same value GetName formats.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(_boundingBox, writer);
        RecordBase4.WriteObject(_ellipseDimension, writer);
        writer.WriteByte(162);
    }

    /// <summary>
    /// Routes each operand by its payload kind; any other payload is ignored.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.BoundingBox)
        {
            _boundingBox = value;
        }
        else if (value.GetPayload() == PrintCommand.EllipseDimension)
        {
            _ellipseDimension = value;
        }
    }

    public ElementHolder2 GetBoundingBox()
    {
        return _boundingBox;
    }

    public void SetBoundingBox(ElementHolder2 value)
    {
        _boundingBox = value;
    }

    public ElementHolder2 GetEllipseDimension()
    {
        return _ellipseDimension;
    }

    public void SetEllipseDimension(ElementHolder2 value)
    {
        _ellipseDimension = value;
    }
}

internal class SolidHistoryEntity : AcisDataObject
{
    private Cad3DSolid _solid;
    public SolidHistoryEntity(Cad3DSolid entity, AcDbObjectType type, DimensionData reactor)
        : base(entity, type, reactor)
    {
        SetSolid(entity);
    }

    protected Cad3DSolid GetSolid()
    {
        return _solid;
    }

    protected void SetSolid(Cad3DSolid value)
    {
        _solid = value;
    }

    /// <summary>
    /// Links the solid to the first reference that resolves to an AcshHistoryObject and stops
    /// there; references that resolve to nothing or to another type are skipped.
    /// </summary>
    public override void ReadExtraData(EntityCollection drawing)
    {
        base.ReadExtraData(drawing);
        foreach (HandleEntry handle in GetReferences())
        {
            AcshHistoryObject obj = drawing.FindByHandle(handle.GetHandle()) as AcshHistoryObject;
            if (obj == null)
            {
                continue;
            }

            GetSolid().HandleToHistoryObject = obj.GetHistoryClass().ObjectHandle;
            break;
        }
    }

    /// <summary>
    /// Keeps _solid in step with the entity the base class is given.
    /// </summary>
    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        SetSolid((Cad3DSolid)entity);
    }
}

internal class ThresholdChecker : ConfiguredBase
{
    /// <summary>
    /// Matches only when the resolved value exactly equals the X component of the view size.
    /// </summary>
    public override bool Matches(RenderOptions4 options)
    {
        float threshold = GetResolved().GetValue();
        PixelPoint viewSize = options.GetViewSize();
        return threshold == viewSize.GetX();
    }
}
