/*
 * Collects small format-handling pieces: a U3D header block that reads and writes its fields in
 * one fixed order, with flag bits deciding whether an optional value is present; a file-backed
 * stream source; fixed style values and data holders; a generic three-value container with value
 * equality; a four-operand expression node; a CAD format provider; factories that each create one
 * IFC entity or type; and record readers, writers and actions that work on a FileCacheKey with a
 * stream or DeviceContext. The classes share no state with one another.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Accessors map onto the deob.biey fields: GetChecksum/SetChecksum use Reserved,
/// GetOffset/SetOffset use Checksum, and bits 8 and 4 of Offset serve as flags.
/// </summary>
internal sealed class U3dHeaderBlock : TreeNode9 {
    public U3dHeaderBlock(U3dScene scene) : base(scene) {
        SetInfo(U3dBlockType.FileHeaderU3D);
    }
    public ImageHeaderInfo2 GetBlock() {
        return deob.biey;
    }
    public uint GetChecksum() {
        return deob.biey.Reserved;
    }
    public void SetChecksum(uint value) {
        deob.biey.Reserved = value;
    }
    public uint GetLength() {
        return deob.biey.Length;
    }
    public void SetLength(uint value) {
        deob.biey.Length = value;
    }
    public ulong GetOffset() {
        return deob.biey.Checksum;
    }
    public void SetOffset(ulong value) {
        deob.biey.Checksum = value;
    }
    /// <summary>
    /// Bit value 8 of Offset decides whether Scale is part of the serialized block; WriteCore and
    /// BuildCore both test it here.
    /// </summary>
    public bool HasOptionalData() {
        return (deob.biey.Offset & 8) != 0;
    }
    /// <summary>
    /// Only bit 8 changes; for example Offset 0x5 becomes 0xD with true and goes back to 0x5 with
    /// false, leaving the other bits intact.
    /// </summary>
    public void SetHasOptionalData(bool value) {
        if (value) {
            deob.biey.Offset |= 8;
        }
        else {
            deob.biey.Offset &= ~(uint)8;
        }
    }
    public bool IsLocked() {
        return (deob.biey.Offset & 4) != 0;
    }
    /// <summary>
    /// Only bit 4 changes; WriteCore later stores the inverse of this bit in deob.biff.
    /// </summary>
    public void SetLocked(bool value) {
        if (value) {
            deob.biey.Offset |= 4;
        }
        else {
            deob.biey.Offset &= ~(uint)4;
        }
    }
    /// <summary>
    /// Offset is read before HasOptionalData is tested, so the flag check sees the value just read;
    /// when bit 8 is clear, Scale keeps whatever value it held before.
    /// </summary>
    protected override void WriteCore(ArithmeticBitReader reader) {
        reader.ReadUInt32(out deob.biey.fdys);
        reader.ReadUInt32(out deob.biey.Offset);
        reader.ReadUInt32(out deob.biey.Length);
        reader.ReadUInt64(out deob.biey.Checksum);
        reader.ReadUInt32(out deob.biey.Reserved);
        if (HasOptionalData()) {
            reader.ReadDouble(out deob.biey.Scale);
        }
        // Computed after all reads so it reflects the lock bit of the block just read, not an
        // earlier value.
        deob.biff = !IsLocked();
    }
    /// <summary>
    /// Writes the same fields in the same order, with the same bit 8 test, as WriteCore reads them,
    /// so a written block reads back field for field; changing the order in one method requires the
    /// same change in the other.
    /// </summary>
    protected override void BuildCore(RangeEncoder encoder) {
        encoder.WriteUInt32(deob.biey.fdys);
        encoder.WriteUInt32(deob.biey.Offset);
        encoder.WriteUInt32(deob.biey.Length);
        encoder.WriteUInt64(deob.biey.Checksum);
        encoder.WriteUInt32(deob.biey.Reserved);
        if (HasOptionalData()) {
            encoder.WriteDouble(deob.biey.Scale);
        }
    }
}
internal sealed class FileStreamSource3 : StreamSourceBase {
    /// <summary>
    /// The file path.</summary>
    private string filePath;
    /// <summary>
    /// The path is stored as given and is not checked until OpenStream uses it.
    /// </summary>
    public FileStreamSource3(string path) {
        filePath = path;
    }
    public string GetFilePath() {
        return filePath;
    }
    public void SetFilePath(string path) {
        filePath = path;
    }
    /// <summary>
    /// Each call opens a new read-only stream; the caller owns it and must dispose it.
    /// </summary>
    public override Stream OpenStream() {
        return File.OpenRead(filePath);
    }
    /// <summary>
    /// Returns a new source with the same path rather than this instance, so a later SetFilePath on
    /// either one leaves the other unchanged.
    /// </summary>
    public override object ReadObject() {
        return new FileStreamSource3(filePath);
    }
}
/// <summary>
/// Fixed style values: weight 2, square line cap and flat arc.
/// </summary>
internal sealed class FlatSquareStyle : ColorModelBase {
    internal override double GetWeight() => 2d;
    internal override LineCap3 GetSpaceInfo() => LineCap3.Square;
    internal override ArcStyle __na91723c8d3add76ca1337c1f() => ArcStyle.Flat;
}
internal sealed class StandardHeightStyle : ItemKindBase {
    internal override double __n0eedc3885a238fdf3f77b451() => 38d;
}
/// <summary>
/// The getters return the stored array and header exactly as they were set; no copy is made here.
/// </summary>
internal sealed class ByteDataHolder {
    /// <summary>
    /// The data.
    /// </summary>
    private Color3[] data;
    private ChunkHeader2 header;
    public Color3[] GetDataBytes() {
        return data;
    }
    public void SetDataBytes(Color3[] value) {
        data = value;
    }
    public ChunkHeader2 GetHeader() {
        return header;
    }
    public void SetHeader(ChunkHeader2 value) {
        header = value;
    }
}
/// <summary>
/// Immutable holder of three values of possibly different types, compared by value.
/// </summary>
internal sealed class Triple2<T0, T1, T2> {
    /// <summary>
    /// The item 1. This field is readonly.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 item1;
    /// <summary>
    /// The item 2. This field is readonly.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 item2;
    /// <summary>
    /// The item 3. This field is readonly.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T2 item3;
    /// <summary>
    /// Initializes a new instance of the <see cref="Triple2{T0, T1, T2}"/> class.
    /// </summary>
    /// <param name="item1">The item 1.</param>
    /// <param name="item2">The item 2.</param>
    /// <param name="item3">The item 3.</param>
    [global::System.Diagnostics.DebuggerHidden]
    public Triple2(T0 item1, T1 item2, T2 item3) {
        this.item1 = item1;
        this.item2 = item2;
        this.item3 = item3;
    }
    /// <summary>
    /// Gets the item 1 value.
    /// </summary>
    /// <returns>The item 1 value.</returns>
    public T0 GetFirst() {
        return item1;
    }
    /// <summary>
    /// Gets the item 2 value.
    /// </summary>
    /// <returns>The item 2 value.</returns>
    public T1 GetSecond() {
        return item2;
    }
    /// <summary>
    /// Gets the item 3 value.
    /// </summary>
    /// <returns>The item 3 value.</returns>
    public T2 GetThird() {
        return item3;
    }
    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns><c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.</returns>
    [global::System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj) {
        Triple2<T0, T1, T2> other;
        if (obj is Triple2<T0, T1, T2>) {
            other = obj as Triple2<T0, T1, T2>;
            // Reference equality shortcut; otherwise each item is compared with its type's default
            // comparer, so two null items count as equal.
            if (this == other) {
                return true;
            }
            else {
                if (other != null && global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(item1, other.item1) && global::System.Collections.Generic.EqualityComparer<T1>.Default.Equals(item2, other.item2) && global::System.Collections.Generic.EqualityComparer<T2>.Default.Equals(item3, other.item3)) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
        // Reached when obj is null or is not a Triple2 with the same three type arguments.
        return false;
    }
    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
    [global::System.Diagnostics.DebuggerHidden]
    public override int GetHashCode() {
        // Mixes the three item hashes with a fixed seed and multiplier, so triples that are equal
        // under Equals hash alike; because each step multiplies, item order matters.
        return ((-656739378 + global::System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(item1)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(item2)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<T2>.Default.GetHashCode(item3);
    }
    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="T:System.String"/> that represents this instance.</returns>
    [global::System.Diagnostics.DebuggerHidden]
    public override string ToString() {
        // Null items are passed to the format as null strings; the format pattern itself comes
        // from the resource table.
        return string.Format((global::System.IFormatProvider)null, ResourceStrings2.GetString(-923334429), new object[] {((object)item1 == null ? (string)null : item1.ToString()), ((object)item2 == null ? (string)null : item2.ToString()), ((object)item3 == null ? (string)null : item3.ToString())});
    }
}
/// <summary>
/// Expression node with four operands that builds its name from theirs and can't be renamed.
/// </summary>
internal class CompositeExpression : UnsupportedRecordBase {
    internal KeyedPropertyBase FirstOperand;
    internal KeyedPropertyBase SecondOperand;
    internal KeyedPropertyBase ThirdOperand;
    internal KeyedPropertyBase FourthOperand;
    public CompositeExpression(KeyedPropertyBase first, KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth) : base (26) {
        FirstOperand = first;
        SecondOperand = second;
        ThirdOperand = third;
        FourthOperand = fourth;
    }
    /// <summary>
    /// The name is a prefix, then the four operand names joined by the same separator string, then
    /// a suffix; every operand's BuildName is called, so each operand must be non-null.
    /// </summary>
    public override string BuildName()
 => ResourceStrings2.GetString(-923505609) + FirstOperand.BuildName() + ResourceStrings2.GetString(-923333588) + SecondOperand.BuildName() + ResourceStrings2.GetString(-923333588) + ThirdOperand.BuildName() + ResourceStrings2.GetString(-923333588) + FourthOperand.BuildName() + ResourceStrings2.GetString(-923333629);
    /// <summary>
    /// The name is always derived from the operands, so setting one always throws.
    /// </summary>
    public override void SetName(string name) {
        throw new CodedException((ushort)15);
    }
    /// <summary>
    /// Bundles the operands in the same first-to-fourth order that BuildName uses.
    /// </summary>
    public override ChannelBundle __n0cc5c836dedb45fdd492a33f() {
        return ChannelBundle.Create(FirstOperand, SecondOperand, ThirdOperand, FourthOperand);
    }
}
internal sealed class CadFormatProvider : ImageHandlerBase {
    /// <summary>
    /// A new list is built on each call, so a caller can change its copy without affecting later
    /// calls; it covers the plain CAD, DWT and DXF format variants.
    /// </summary>
    public List<ZenviNor.FileFormat> GetSupportedFormats() => new List<ZenviNor.FileFormat>{ZenviNor.FileFormat.CadR1_1, ZenviNor.FileFormat.CadR1_2, ZenviNor.FileFormat.CadR1_4, ZenviNor.FileFormat.CadR2_0, ZenviNor.FileFormat.CadR2_10, ZenviNor.FileFormat.CadR2_21, ZenviNor.FileFormat.CadR2_22, ZenviNor.FileFormat.CadR2_5, ZenviNor.FileFormat.CadR2_6, ZenviNor.FileFormat.CadR9, ZenviNor.FileFormat.CadR010, ZenviNor.FileFormat.CadR011_012, ZenviNor.FileFormat.CadR013, ZenviNor.FileFormat.CadR014, ZenviNor.FileFormat.CadR2000, ZenviNor.FileFormat.CadR2004, ZenviNor.FileFormat.CadR2007, ZenviNor.FileFormat.CadR2010, ZenviNor.FileFormat.CadR2013, ZenviNor.FileFormat.CadR2018, ZenviNor.FileFormat.DwtCadR1_1, ZenviNor.FileFormat.DwtCadR1_2, ZenviNor.FileFormat.DwtCadR1_4, ZenviNor.FileFormat.DwtCadR2_0, ZenviNor.FileFormat.DwtCadR2_10, ZenviNor.FileFormat.DwtCadR2_21, ZenviNor.FileFormat.DwtCadR2_22, ZenviNor.FileFormat.DwtCadR2_5, ZenviNor.FileFormat.DwtCadR2_6, ZenviNor.FileFormat.DwtCadR9, ZenviNor.FileFormat.DwtCadR010, ZenviNor.FileFormat.DwtCadR011_012, ZenviNor.FileFormat.DwtCadR013, ZenviNor.FileFormat.DwtCadR014, ZenviNor.FileFormat.DwtCadR2000, ZenviNor.FileFormat.DwtCadR2004, ZenviNor.FileFormat.DwtCadR2007, ZenviNor.FileFormat.DwtCadR2010, ZenviNor.FileFormat.DwtCadR2013, ZenviNor.FileFormat.DwtCadR2018, ZenviNor.FileFormat.DXFCadR010, ZenviNor.FileFormat.DXFCadR012, ZenviNor.FileFormat.DXFCadR014, ZenviNor.FileFormat.DXFCadR015, ZenviNor.FileFormat.DXFCadR021, ZenviNor.FileFormat.DXFCadR0221, ZenviNor.FileFormat.DXFCadR0222, ZenviNor.FileFormat.DXFCadR025, ZenviNor.FileFormat.DXFCadR026, ZenviNor.FileFormat.DXFCadR9, ZenviNor.FileFormat.DXFCadR10, ZenviNor.FileFormat.DXFCadR11, ZenviNor.FileFormat.DXFCadR13, ZenviNor.FileFormat.DXFCadR14, ZenviNor.FileFormat.DXFCadR2000, ZenviNor.FileFormat.DXFCadR2004, ZenviNor.FileFormat.DXFCadR2007, ZenviNor.FileFormat.DXFCadR2010, ZenviNor.FileFormat.DXFCadR2013};
    /// <summary>
    /// Only images of type EldeTix are accepted; Convert casts without checking, so callers should
    /// test CanDecode first.
    /// </summary>
    public bool CanDecode(ZenviNor.Image image) => image is ZenviNor.FileFormats.Cad.EldeTix;
    /// <summary>
    /// The unchecked cast throws InvalidCastException for any image that CanDecode would reject.
    /// </summary>
    public IRangeSet Convert(ZenviNor.Image image, int option) => new CadLayoutRenderer((ZenviNor.FileFormats.Cad.EldeTix)image, option);
}
internal abstract class ResultHolderBase : ValueNode {
    private TraceEntity resultValue;
    public TraceEntity GetResultValue() {
        return resultValue;
    }
    public void SetResultValue(TraceEntity value) {
        resultValue = value;
    }
}
/// <summary>
/// This and each factory below return a new instance on every call, never a shared one.
/// </summary>
internal sealed class LightFixtureFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightFixture4X3();
}
internal sealed class AlarmTypeFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAlarmType4X3();
}
internal sealed class CapacitanceMeasureTypeFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcElectricCapacitanceMeasure4X3();
}
internal sealed class SystemFurnitureElementTypeFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSystemFurnitureElementType4X3();
}
internal sealed class ConnectionPointGeometryFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConnectionPointGeometry2X3();
}
internal sealed class CostValueFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCostValue4();
}
internal sealed class AsymmetricIShapeProfileFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAsymmetricIShapeProfileDef4();
}
internal sealed class MetricFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMetric4();
}
internal sealed class BinaryEntityWriter : BinaryPayloadWriter {
    /// <summary>
    /// The common header is written before the record's value, and the cast throws if key is not an
    /// EntityRecord8; the method always reports success.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(key, writer);
        EntityRecord8 record = (EntityRecord8)key;
        writer.Write(record.eqpr());
        return true;
    }
}
internal sealed class SeekingBinaryWriter : SizedRecordWriter3 {
    /// <summary>
    /// A nonzero GetFlags5 value moves the stream forward by that many bytes from its current
    /// position without writing them; zero leaves the position alone, and the method always reports
    /// success.
    /// </summary>
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer) {
        if (record.GetFlags5() != 0) {
            writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}
internal sealed class HeaderReader21 : FrameReader {
    /// <summary>
    /// Reads three 32-bit values, then a payload whose length is the sum of two record values, and
    /// swaps key for the new record only when that payload is acceptable.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream) {
        ExtendedRecord6 record = new ExtendedRecord6(key);
        // The reader is not disposed, because disposing a BinaryReader would close the caller's
        // stream.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        record.ajxq(reader.ReadUInt32());
        record.ajxs(reader.ReadUInt32());
        record.ajxu(reader.ReadUInt32());
        // Adding two 32-bit values as ulong can't overflow; for example 10 and 6 give a 16-byte
        // payload.
        ulong size = (ulong)record.ajxr() + record.ajxt();
        // ReadBytes takes an int count, so any larger size is rejected instead of being cast down.
        if (size > int.MaxValue) {
            return false;
        }
        // For seekable streams, a size larger than the bytes left fails early; non-seekable
        // streams go on to ReadBytes, which returns fewer bytes when the stream ends.
        if (stream.CanSeek && (long)size > stream.Length - stream.Position) {
            return false;
        }
        // A zero size sets no payload on the record.
        if (size > 0) {
            record.ajxw(reader.ReadBytes((int)size));
        }
        // Key is replaced only on success; after a false return the caller's key is unchanged,
        // though the stream has already moved past the 12 header bytes.
        key = record;
        return true;
    }
}
internal sealed class FrameFinalizer : ActionBase {
    /// <summary>
    /// Does nothing when the context has no clip region.
    /// </summary>
    public override void ExecuteCore(FileCacheKey key, DeviceContext context) {
        if (context.GetClipRegion() != null) {
            context.GetClipRegion().ehqs();
        }
    }
}
internal sealed class ViewportSizeHandler : ProcessorBase4 {
    /// <summary>
    /// Sets the context's transforms, window extents and tools from the entry's page setup; the
    /// cast requires key to be a LabeledDataEntry.
    /// </summary>
    protected override void ApplyViewportSize(FileCacheKey key, DeviceContext context) {
        PageSetup bunit = ((LabeledDataEntry)key).GetMetadata();
        // The float-to-int casts truncate toward zero, so fractional origin values are dropped.
        context.SetWorldTransform(new IntRectangle(0, 0, (int)bunit.GetOrigin().fddi(), (int)bunit.GetOrigin().fddk()));
        // Must follow the previous line so the page transform receives the rectangle just set.
        context.SetPageTransform(context.GetWorldTransform());
        // Each extent is the origin component divided by the matching extent component; for
        // example 800 over 200 gives 4.
        context.SetWindowExtentX((float)bunit.GetOrigin().fddi() / (float)bunit.GetExtent().fddi());
        context.SetWindowExtentY((float)bunit.GetOrigin().fddk() / (float)bunit.GetExtent().fddk());
        context.SetPrimaryTool(bunit.GetOrigin().fddm());
        context.SetSecondaryTool(bunit.GetExtent().fddm());
    }
}
