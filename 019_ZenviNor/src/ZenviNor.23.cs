/*
 * Reads and writes the binary records of several drawing objects and measures drawing entities.
 * TextEntityCodec2 writes a flags byte whose set bits mark fields left at their defaults, and
 * reads them back in the same order. UcsTableCodec reads the common object header before the UCS
 * name, origin and axes, and BlockRecordCodec wraps the base read and write steps with buffer and
 * handle set-up. EntityMeasurer turns circles, arcs, ellipses and polylines into parameter objects
 * for two calculators. PackedFlags34 splits one 32-bit word into bit fields, and HandlePair reads
 * two vectors in sequence.
 */
using System;
using System.Collections.Generic;

internal class TextEntityCodec2 : AttributeDefinitionEntity
{
    /// <summary>
    /// Each clear bit in the flags byte means the matching optional field follows in the stream.
    /// The fields must be read in exactly the order ReadBody writes them.
    /// </summary>
    protected override void ReadSpecificData()
    {
        var flags = ReadByteValue();
        if ((flags & 1) == 0)
        {
            // When bit 1 is clear, a leading double is read and discarded, so the stream position
            // stays aligned.
            this.ReadDouble();
        }
        GetAttDef().FirstAlignment.X = ReadDouble();
        GetAttDef().FirstAlignment.Y = ReadDouble();
        if ((flags & 2) == 0)
        {
            // The second alignment is present only when bit 2 is clear. Each coordinate is read
            // with the matching first-alignment coordinate passed in as its reference value.
            GetAttDef().SecondAlignment.X = ReadThickness(GetAttDef().FirstAlignment.X);
            GetAttDef().SecondAlignment.Y = ReadThickness(GetAttDef().FirstAlignment.Y);
        }
        ReadBitExtrusion(new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
        GetAttDef().Thickness = ReadBitThickness();
        if ((flags & 4) == 0)
        {
            // Angles are stored in radians but held on the attribute definition in degrees.
            GetAttDef().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        }
        if ((flags & 8) == 0)
        {
            GetAttDef().RotationAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        }
        GetAttDef().TextHeight = ReadDouble();
        if ((flags & 16) == 0)
        {
            GetAttDef().ScaleX = ReadDouble();
        }
        GetAttDef().DefaultString = ReadText();
        if ((flags & 32) == 0)
        {
            GetAttDef().GenerationFlag = ReadShort();
        }
        if ((flags & 64) == 0)
        {
            GetAttDef().HorizontalAlignment = ReadShort();
        }
        if ((flags & 128) == 0)
        {
            GetAttDef().VerticalJustification = ReadShort();
        }
    }

    protected override void ReadBody(BitWriter5 binaryWriter)
    {
        // Bit 1 is always set by the writer, because the value skipped on reading is never written
        // here; ReadSpecificData discards it only when bit 1 is clear.
        Byte flags = 1;
        // Bit 2 is set only when both second-alignment coordinates are 0. If only one of them is
        // 0, both are still written.
        if (GetAttDef().SecondAlignment.X == 0.0)
        {
            if(GetAttDef().SecondAlignment.Y == 0.0) flags |= 2;
        }
        if (GetAttDef().ObliqueAngle == 0.0)
        {
            flags |= 4;
        }
        if (GetAttDef().RotationAngle == 0.0)
        {
            flags |= 8;
        }
        // Every flag below marks a default value that is left out. With second alignment (0,0),
        // both angles 0, ScaleX 1 and all three shorts 0, flags becomes 255. Then only the first
        // alignment, extrusion, thickness, height and default text are written.
        if (GetAttDef().ScaleX == 1)
        {
            flags |= 16;
        }
        if (GetAttDef().GenerationFlag == 0)
        {
            flags |= 32;
        }
        if (GetAttDef().HorizontalAlignment == 0)
        {
            flags |= 64;
        }
        if (GetAttDef().VerticalJustification == 0)
        {
            flags |= 128;
        }
        // The write order mirrors ReadSpecificData field for field. Any change here must also be
        // made there, or the fields will shift on reading.
        reader.WriteByte(flags);
        reader.WriteReal(GetAttDef().FirstAlignment.X);
        reader.WriteReal(GetAttDef().FirstAlignment.Y);
        if ((flags & 2) == 0)
        {
            reader.WriteDouble(GetAttDef().SecondAlignment.X);
            reader.WriteDouble(GetAttDef().SecondAlignment.Y);
        }
        reader.WriteExtrusion(new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
        reader.WriteThickness(GetAttDef().Thickness);
        if ((flags & 4) == 0)
        {
            // The degrees held on the definition are converted back to radians, matching the
            // conversion done on reading.
            this.reader.WriteReal(AngleConverter.DegreesToRadians(GetAttDef().ObliqueAngle));
        }
        if ((flags & 8) == 0)
        {
            this.reader.WriteReal(AngleConverter.DegreesToRadians(GetAttDef().RotationAngle));
        }
        reader.WriteReal(GetAttDef().TextHeight);
        if ((flags & 16) == 0)
        {
            reader.WriteReal(GetAttDef().ScaleX);
        }
        WriteText(GetAttDef().DefaultString);
        if ((flags & 32) == 0)
        {
            reader.WriteSmallInt(GetAttDef().GenerationFlag);
        }
        if ((flags & 64) == 0)
        {
            reader.WriteSmallInt(GetAttDef().HorizontalAlignment);
        }
        if ((flags & 128) == 0)
        {
            reader.WriteSmallInt(GetAttDef().VerticalJustification);
        }
    }

    /// <summary>
    /// After the base handles are resolved, each reference with code 5 is looked up. If it resolves
    /// to a TextStyleRecord2, its style name is copied onto the attribute definition. When several
    /// match, the last one wins, and references that don't resolve are skipped.
    /// </summary>
    public override void ReadExtraData(EntityCollection objectsStore)
    {
        base.ReadExtraData(objectsStore);

        foreach (var handle in GetReferences())
        {
            if (handle.GetCode() != 5)
                continue;
            var cadStyle = objectsStore.FindByHandle(handle.GetHandle()) as TextStyleRecord2;
            if (cadStyle != null)
            {
                this.GetAttDef().StyleName = cadStyle.GetStyle().StyleName;
            }
        }
    }
}
internal class AttributeFlagCodec : AppIdControlReader
{
    /// <summary>
    /// Consumes one bit and keeps nothing, matching the single false bit that DisableFlag writes.
    /// </summary>
    protected override void ResetState()
    {
        bool m_bMulti = ReadBit();
    }

    protected override void DisableFlag()
    {
        reader.WriteFlag(false);
    }
}
internal class ViewportFlagCodec : LengthProvider
{
    /// <summary>
    /// Consumes one bit from the stream without storing it.
    /// </summary>
    protected override void WriteFooter()
    {
        bool m_bMulti = ReadBit();
    }
}
/// <summary>
/// Wraps a CadUcsTableObject. ReadBody fills its header fields and then its name, origin and axis
/// vectors, and ShouldWriteChildren writes those geometry fields back.
/// </summary>
internal class UcsTableCodec : CadOwnedObjectEntry
{
    private readonly ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject ucsObject;

    public UcsTableCodec(ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject tableObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData pathCollection) : base(tableObject, objectType, pathCollection)
    {
        this.ucsObject = tableObject;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject GetUcsObject()
    {
        return this.ucsObject;
    }

    /// <summary>
    /// Registers the wrapped UCS object with the document's UCS list.
    /// </summary>
    public override void ReadCommonData(CadDocument2 objectsManager)
    {
        objectsManager.GetUcsList().Add(GetUcsObject());
    }

    /// <summary>
    /// The order of these steps follows the stream layout: handle, extended data, reactor count,
    /// xdictionary flag, name, two flag fields, a short, and the shared flag. ShouldReadChildren
    /// uses TextValue, so it must run after the name has been read here.
    /// </summary>
    public override void ReadBody()
    {
        this.GetOwnerObject2().ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.GetOwnerObject2().XdataContainer);
        this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        this.GetOwnerObject2().Numreactors = this.ReadReactorCount();
        var xDictionaryFlag = this.GetHelpReader().__nafba8b74e603200b51aadd67();
        this.TextValue = this.ReadText();
        this.dafr = this.ReadBit();
        this.GetShortValue();
        this.dafs = this.ReadSharedFlag(xDictionaryFlag);
        // ShouldReadChildren reads the UCS geometry and always returns true, so ReadTail always
        // runs afterwards.
        if (ShouldReadChildren())
            this.ReadTail();
    }

    public override bool ShouldReadChildren()
    {
        // Copies the name read in ReadBody, then reads origin, X direction and Y direction in that
        // fixed order.
        this.ucsObject.Name = GetTextValue();
        this.Read3DPointInto(this.ucsObject.Origin);
        this.Read3DPointInto(this.ucsObject.DirectionX);
        this.Read3DPointInto(this.ucsObject.DirectionY);
        // Subclasses can override ReadSpecificData and WriteSpecificData to add fields after the
        // axes. Both do nothing here.
        ReadSpecificData();
        return true;
    }

    public override bool ShouldWriteChildren()
    {
        this.reader.WritePoint3D(this.ucsObject.Origin);
        this.reader.WritePoint3D(this.ucsObject.DirectionX);
        this.reader.WritePoint3D(this.ucsObject.DirectionY);
        WriteSpecificData();
        return true;
    }

    /// <summary>
    /// Owned items with code 4 that resolve to a UcsTableRecord set SoftOwner to that table's
    /// handle. Other codes and lookups that don't resolve are ignored.
    /// </summary>
    public override void ReadExtraData(EntityCollection objectsStore)
    {
        base.ReadExtraData(objectsStore);

        foreach (var handle in GetOwnedItems())
        {
            if (handle.GetCode() != 4)
                continue;
            var cadMenu = objectsStore.FindByHandle(handle.GetHandle()) as UcsTableRecord;
            if (cadMenu != null)
            {
                this.GetUcsObject().SoftOwner = cadMenu.GetUcsTable().ObjectHandle;
            }
        }
    }

    /// <summary>
    /// Names of this object are read and written through the label routines instead of the base
    /// text encoding.
    /// </summary>
    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string newValue)
    {
        this.WriteLabel(newValue);
    }

    /// <summary>
    /// The UCS name serves as the handle string.
    /// </summary>
    protected override string GetHandleString()
    {
        return this.ucsObject.Name;
    }

    protected override bool GetIsLinked()
    {
        return false;
    }

    protected override bool GetIsShared()
    {
        return false;
    }

    protected virtual void ReadSpecificData()
    {
    }

    protected virtual void WriteSpecificData()
    {
    }

    /// <summary>
    /// Reads one short in ReadBody. The value returned is not stored there, so the call only
    /// advances the stream.
    /// </summary>
    protected virtual short GetShortValue()
    {
        return this.ReadShort();
    }
}
internal sealed class BlockRecordCodec : XLineWriter2
{
    public override void ReadBody()
    {
        // Clears the buffer before the base read, so state from an earlier record is not carried
        // over.
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 bitBuffer)
    {
        // The base processing runs between starting and committing a buffer. The commit happens
        // only after the base has written all of its output.
        this.StartNewBuffer();
        base.Process(bitBuffer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string newValue)
    {
        this.WriteString(newValue);
    }

    protected override void ReadTail()
    {
        // Moves to the owner handle before the base tail reads the remaining handles.
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 bitBuffer)
    {
        // Resets the handle base before the base writes its fields, so handle offsets start fresh
        // for each record.
        this.ResetHandleBase();
        base.WriteFields(bitBuffer);
    }
}
internal sealed class MLeaderStyleFactory2 : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject();
    }
}
internal sealed class FieldFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Field.CadField();
    }
}
internal sealed class EntityMeasurer : ICadEntityMeasurer, IMeasurer<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>
{
    private ShapeAreaCalculator shapeCalculator;
    private CurveLengthCalculator curveCalculator;

    /// <summary>
    /// Hands this measurer to the entity's own method and returns its result.
    /// </summary>
    public double MeasureLength(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase item)
    {
        return item.__n66911281fdec653d7e9ed5e6(this);
    }

    public double MeasureArea(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase item)
    {
        return item.GetArea(this);
    }

    /// <summary>
    /// Returns 0 for any item.
    /// </summary>
    public double MeasureOther(ZenviNor.Measurement.IMeasurableEntity item)
    {
        return 0;
    }

    public double GetCircleLength(ZenviNor.FileFormats.Cad.CadObjects.CadCircle entity)
    {
        // A radius below double.Epsilon (zero or negative) or an infinite radius gives 0 without
        // calling the calculator.
        if (entity.Radius < double.Epsilon || double.IsInfinity(entity.Radius))
            return 0;
        // The radius is passed as the weight of a WeightHolder, which is the parameter the
        // calculator call takes.
        var defaultParam = new WeightHolder();
        defaultParam.SetWeight(entity.Radius);
        return this.shapeCalculator.EllipseArea(defaultParam);
    }

    public double GetCircleArea(ZenviNor.FileFormats.Cad.CadObjects.CadCircle entity)
    {
        if (entity.Radius < double.Epsilon || double.IsInfinity(entity.Radius))
            return 0;
        var defaultParam = new WeightHolder();
        defaultParam.SetWeight(entity.Radius);
        return this.curveCalculator.GetCircumference(defaultParam);
    }

    public double GetEllipseLength(ZenviNor.FileFormats.Cad.CadObjects.CadEllipse entity)
    {
        return this.shapeCalculator.ArcSegmentArea(ToEllipseParams(entity));
    }

    public double GetEllipseArea(ZenviNor.FileFormats.Cad.CadObjects.CadEllipse entity)
    {
        return this.curveCalculator.GetArcLength(ToEllipseParams(entity));
    }

    private static Arc2 ToEllipseParams(
        ZenviNor.FileFormats.Cad.CadObjects.CadEllipse entity)
    {
        // The major radius is the value foew returns for MajorEndPoint against a new point. A
        // degenerate or infinite value yields the parameter object from Arc2.ailj() instead.
        double majorRadius = entity.MajorEndPoint.foew(new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
        if (majorRadius < double.Epsilon || double.IsInfinity(majorRadius))
            return Arc2.ailj();
        // Example: a major radius of 10 with an AxisRatio of 0.5 gives a minor radius of 5.
        var minorRadius = majorRadius * entity.AxisRatio;
        double startAngle, arcLength;
        GetArcAngles(entity, out startAngle, out arcLength);
        var result = new Arc2();
        result.aill(majorRadius);
        result.ailn(minorRadius);
        result.ailp(startAngle);
        result.ailr(arcLength);
        return result;
    }

    public double GetArcLength(ZenviNor.FileFormats.Cad.CadObjects.CadArc entity)
    {
        double radius = entity.Radius;
        if (radius < double.Epsilon || double.IsInfinity(radius))
            return 0;
        double arcStart, arcLength;
        GetArcAngles(entity, out arcStart, out arcLength);
        // The calculator receives the radius, start angle and sweep packed into a Vector3D's X, Y
        // and Z.
        var circularProcessing = new Vector3D();
        circularProcessing.SetX(entity.Radius);
        circularProcessing.SetY(arcStart);
        circularProcessing.SetZ(arcLength);
        return this.shapeCalculator.SectorSegmentArea(circularProcessing);
    }

    public double GetArcArea(ZenviNor.FileFormats.Cad.CadObjects.CadArc entity)
    {
        double radius = entity.Radius;
        if (radius < double.Epsilon || double.IsInfinity(radius))
            return 0;
        double arcStart, arcLength;
        GetArcAngles(entity, out arcStart, out arcLength);
        var circularProcessing = new Vector3D();
        circularProcessing.SetX(entity.Radius);
        circularProcessing.SetY(arcStart);
        circularProcessing.SetZ(arcLength);
        return curveCalculator.GetSweepLength(circularProcessing);
    }

    /// <summary>
    /// Normalizes the two angles into a start and a signed sweep. For start 30 and end 90, the
    /// start is 30 and the sweep is 60. For start 300 and end 60, the start is 60 and the sweep is
    /// -(360-240) = -120, so a wrapped arc is measured backwards from its end angle.
    /// </summary>
    private static void GetArcAngles(
        ZenviNor.FileFormats.Cad.CadObjects.CadArc entity,
        out double arcStart,
        out double arcLength)
    {
        if (entity.StartAngle <= entity.EndAngle)
        {
            arcStart = entity.StartAngle;
            arcLength = entity.EndAngle - entity.StartAngle;
        }
        else
        {
            arcStart = entity.EndAngle;
            arcLength = -(360 - (entity.StartAngle - entity.EndAngle));
        }
    }

    /// <summary>
    /// Collects vertex locations in order and passes them to the calculator, together with the
    /// closed flag taken from CLOSED_POLY.
    /// </summary>
    public double GetPolylineBaseArea(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase polyline)
    {
        var polylineMeasuringParam = new GeometryData2();
        polylineMeasuringParam.SetWeights(new List<double>());
        polylineMeasuringParam.SetPoints(new List<ZenviNor.Primitives.Point3D>());
        polylineMeasuringParam.SetClosed((polyline.Flag & ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.CLOSED_POLY) ==
                                        ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.CLOSED_POLY);
        // prev is assigned only inside the loop, so at least two vertices must remain after
        // GetVertices filters them.
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint prev = null, curr = null;
        var childs = this.GetVertices(polyline);
        for (int pointIndex = 0; pointIndex < childs.Count - 1; pointIndex++)
        {
            // The first pass takes vertex 0, and later passes reuse the previous next vertex. The
            // loop therefore adds vertices 0 to Count-2, and the line after it adds the last one.
            if (prev == null)
                curr = ((ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexBase)childs[pointIndex]).LocationPoint;
            else
                curr = prev;

            prev = ((ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexBase)childs[pointIndex + 1])
                .LocationPoint;
            polylineMeasuringParam.GetPoints().Add(new ZenviNor.Primitives.Point3D(curr.X, curr.Y, curr.Z));
        }
        polylineMeasuringParam.GetPoints().Add(new ZenviNor.Primitives.Point3D(prev.X, prev.Y, prev.Z));
 
        return this.curveCalculator.GetPolylineLength(polylineMeasuringParam);
    }

    /// <summary>
    /// Works on a copy, so the polyline's own child list is never changed.
    /// </summary>
    private List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> GetVertices(
        ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase polyline)
    {
        var childObjects =
            new List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>(polyline.ChildObjects);
        // SEQEND markers are dropped, so only vertices remain.
        childObjects.RemoveAll(element => element is ZenviNor.FileFormats.Cad.CadObjects.CadSeqend);
        // For spline-fit polylines, 2D vertices whose Flags has a value other than 0 or 8 are
        // removed. Vertices with no Flags value are kept.
        if ((polyline.Flag & ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.SPLINE_FIT) ==
            ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.SPLINE_FIT)
            childObjects.RemoveAll(element =>
                element is ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex &&
                ((ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex)element).Flags != 8 &&
                ((ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex)element).Flags != 0 &&
                ((ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex)element).Flags.HasValue);
        // For a closed polyline, the first vertex is appended again, unless it is a poly-face-mesh
        // vertex. For example, three vertices become four, ending where they started.
        if ((polyline.Flag & ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.CLOSED_POLY) ==
            ZenviNor.FileFormats.Cad.CadConsts.CadPolylineFlag.CLOSED_POLY && childObjects.Count > 0 &&
            !(childObjects[0] is ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexPolyFaceMesh))
            childObjects.Add(childObjects[0]);

        return childObjects;
    }
}
/// <summary>
/// Bit layout: bit 0 and bit 1 are single flags, bits 2 to 5 hold a 4-bit code (0 to 15), bit 6 is
/// a flag, and bits 7 to 31 hold the rest. Each setter masks its input, so out-of-range values lose
/// their high bits.
/// </summary>
internal struct PackedFlags34
{
    private uint bits;

    public uint GetFlag0()
    {
        return this.bits & 1;
    }

    public void SetFlag0(uint val)
    {
        bits = (uint)((bits & ~(1)) | (val & 1));
    }

    public uint GetFlag1()
    {
        return (this.bits & (1 << 1)) >> 1;
    }

    public void SetFlag1(uint val)
    {
        bits = (uint)((bits & ~(1 << 1)) | ((val << 1) & (1 << 1)));
    }

    public uint GetCode()
    {
        return (this.bits & ((1 << 2) | (1 << 3) | (1 << 4) | (1 << 5))) >> 2;
    }

    public void SetCode(uint val)
    {
        // Example: SetCode(20) shifts to 80, and masking with 0x3C leaves 16, so GetCode then
        // returns 4.
        bits = (uint)((bits & ~((1 << 2) | (1 << 3) | (1 << 4) | (1 << 5))) | ((val << 2) & ((1 << 2) | (1 << 3) | (1 << 4) | (1 << 5))));
    }

    public uint GetFlag6()
    {
        return (this.bits & (1 << 6)) >> 6;
    }

    public void SetFlag6(uint val)
    {
        bits = (uint)((bits & ~(1 << 6)) | ((val << 6) & (1 << 6)));
    }

    public uint GetRemainingBits()
    {
        return (uint)(this.bits & ~((1 << 7) - 1)) >> 7;
    }

    public void SetRemainingBits(uint val)
    {
        bits = (uint)((bits & ((1 << 7) - 1)) | ((val << 7) & ~((1 << 7) - 1)));
    }

    /// <summary>
    /// Replaces all 32 bits with the next uint from the reader. Because this is a struct, it
    /// returns a copy of the updated value.
    /// </summary>
    public PackedFlags34 ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}
internal struct HandlePair
{
    public Vector3d First;
    public Vector3d Second;

    /// <summary>
    /// Reads First and then Second from consecutive positions in the stream, and returns a copy of
    /// the filled struct.
    /// </summary>
    public HandlePair ReadFrom(System.IO.BinaryReader reader)
    {
        this.First = new Vector3d().ReadFrom(reader);
        this.Second = new Vector3d().ReadFrom(reader);
        return this;
    }
}
