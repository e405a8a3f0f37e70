using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
/// <summary>
/// With OptIn member serialization Json.NET writes only members marked JsonProperty, so every field
/// below is carried over and any new field needs the attribute too.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class WarpedTextDescriptor : ResourceBase
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private ClassIdentifier classID;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private ClassIdentifier warpClassID;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private string className;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int descriptorVersion;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private short textVersion;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private double[] transformMatrix;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int bottom;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int right;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int top;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int left;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private short version;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int warpDescriptorVersion;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private short warpVersion;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private string warpClassName;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private KeyedStreamBlock[] warpItems;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private KeyedStreamBlock[] items;

    /// <summary>
    /// Both identifiers are required because GetThirdCode and WriteBody call GetTotalLength and
    /// WriteTo on them without null checks.
    /// </summary>
    public WarpedTextDescriptor(ClassIdentifier classIDParam, ClassIdentifier warpClassIDParam)
    {
        if (classIDParam == null) throw new ArgumentNullException(nameof(classIDParam));
        if (warpClassIDParam == null) throw new ArgumentNullException(nameof(warpClassIDParam));

        classID = classIDParam;
        warpClassID = warpClassIDParam;
    }

    /// <summary>
    /// Gets the warp items of an envelope distortion filter effect.
    /// </summary>
    /// <returns></returns>
    public KeyedStreamBlock[] GetWarpItems()
    {
        // Returns the field's array itself, so changing its elements changes what WriteBody writes
        // and what GetThirdCode counts.
        return this.warpItems;
    }
    /// <summary>
    /// Sets the warp items of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetWarpItems(KeyedStreamBlock[] value)
    {
        // Null is accepted. WriteBody then writes a four-byte zero count and GetThirdCode adds
        // nothing for warp items.
        this.warpItems = value;
    }

    /// <summary>
    /// Gets the warp class name of an envelope distortion filter effect.
    /// </summary>
    /// <returns></returns>
    public string GetWarpClassName()
    {
        return this.warpClassName;
    }
    /// <summary>
    /// Sets the warp class name of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetWarpClassName(string value)
    {
        // The name is measured with PsdIoHelpers.GetUnicodeStringSize plus four bytes in
        // GetThirdCode and written with WriteSwappedUnicodeString in WriteBody.
        this.warpClassName = value;
    }

    /// <summary>
    /// Gets the warp class id.
    /// </summary>
    public ClassIdentifier GetWarpClassId()
    {
        return this.warpClassID;
    }
    /// <summary>
    /// Sets the warp class id.
    /// </summary>
    /// <param name="value"></param>
    public void SetWarpClassId(ClassIdentifier value)
    {
        // Rejects null for the same reason as the constructor: the identifier is dereferenced when
        // computing length and writing.
        if (value == null) throw new ArgumentNullException(nameof(value));
        this.warpClassID = value;
    }

    /// <summary>
    /// Gets the version of an envelope distortion filter effect.
    /// </summary>
    public short GetWarpVersion()
    {
        return this.warpVersion;
    }
    /// <summary>
    /// Sets the version of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetWarpVersion(short value)
    {
        // WriteBody stores this value as a two-byte big-endian integer right after the main items.
        this.warpVersion = value;
    }

    /// <summary>
    /// Gets the warp descriptor version.
    /// </summary>
    /// <returns></returns>
    public int GetWarpDescriptorVersion()
    {
        return this.warpDescriptorVersion;
    }
    /// <summary>
    /// Sets the warp descriptor version.
    /// </summary>
    /// <param name="value"></param>
    public void SetWarpDescriptorVersion(int value)
    {
        // Written as a four-byte big-endian integer directly after the warp version.
        this.warpDescriptorVersion = value;
    }

    /// <summary>
    /// Gets the version of an envelope distortion filter effect.
    /// </summary>
    public short GetVersion()
    {
        return this.version;
    }
    /// <summary>
    /// Sets the version of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetVersion(short value)
    {
        this.version = value;
    }

    /// <summary>
    /// Gets the Left of deform region.
    /// </summary>
    public int GetLeft()
    {
        return this.left;
    }
    /// <summary>
    /// Sets the Left of deform region.
    /// </summary>
    /// <param name="value"></param>
    public void SetLeft(int value)
    {
        // Left, top, right and the bottom value are written as four big-endian 32-bit integers in
        // that order at the end of the body.
        this.left = (value);
    }

    /// <summary>
    /// Gets the Top of deform region.
    /// </summary>
    public int GetTop()
    {
        return this.top;
    }
    /// <summary>
    /// Sets the Top of deform region.
    /// </summary>
    /// <param name="value"></param>
    public void SetTop(int value)
    {
        this.top = (value);
    }

    /// <summary>
    /// Gets the Right of deform region.
    /// </summary>
    public int GetRight()
    {
        return this.right;
    }
    /// <summary>
    /// Sets the Right of deform region.
    /// </summary>
    /// <param name="value"></param>
    public void SetRight(int value)
    {
        this.right = (value);
    }

    /// <summary>
    /// Gets the Bottom of deform region.
    /// </summary>
    public int GetReserved()
    {
        // Returns the bottom field, which WriteBody writes as the fourth bound after right.
        return this.bottom;
    }
    /// <summary>
    /// Sets the Bottom of deform region.
    /// </summary>
    /// <param name="value"></param>
    public void SetReserved(int value)
    {
        this.bottom = (value);
    }

    /// <summary>
    /// Gets the array of 6 real numbers representing a 2x3 transformation matrix.
    /// </summary>
    public double[] GetTransformMatrix()
    {
        // Returns the stored array reference itself, not a copy, and may return null.
        return this.transformMatrix;
    }
    /// <summary>
    /// Sets the array of 6 real numbers representing a 2x3 transformation matrix.
    /// </summary>
    /// <param name="value"></param>
    public void SetTransformMatrix(double[] value)
    {
        // Any length is accepted here. A null array or one whose length is not six is written as
        // 48 zero bytes, not as its values.
        this.transformMatrix = value;
    }

    /// <summary>
    /// Gets the text version of an envelope distortion filter effect.
    /// </summary>
    public short GetTextVersion()
    {
        return this.textVersion;
    }
    /// <summary>
    /// Sets the text version of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetTextVersion(short value)
    {
        this.textVersion = value;
    }

    /// <summary>
    /// Gets the descriptor version of an envelope distortion filter effect.
    /// </summary>
    public int GetDescriptorVersion()
    {
        return this.descriptorVersion;
    }
    /// <summary>
    /// Sets the descriptor version of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetDescriptorVersion(int value)
    {
        this.descriptorVersion = value;
    }

    /// <summary>
    /// Gets the class name of an envelope distortion filter effect.
    /// </summary>
    public string GetClassName()
    {
        return this.className;
    }
    /// <summary>
    /// Sets the class name of an envelope distortion filter effect.
    /// </summary>
    /// <param name="value"></param>
    public void SetClassName(string value)
    {
        this.className = value;
    }

    /// <summary>
    /// Gets the class id.
    /// </summary>
    public ClassIdentifier GetClassId()
    {
        return this.classID;
    }
    /// <summary>
    /// Sets the class id.
    /// </summary>
    /// <param name="value"></param>
    public void SetClassId(ClassIdentifier value)
    {
        // Null is refused so the later GetTotalLength and WriteTo calls on classID cannot hit a
        // null reference.
        if (value == null) throw new ArgumentNullException(nameof(value));
        this.classID = value;
    }

    public override int GetFirstCode()
    {
        // 0x3842494D
        return 943868237;
    }

    public override int GetSecondCode()
    {
        // 0x54795368
        return 1417237352;
    }

    public override int GetThirdCode()
    {
        int length = 0;

        // Fixed part of the body size. The lines below add the parts whose size depends on the
        // names, identifiers and items.
        length += 0x4E;
        // Each class name adds its Unicode string size plus four more bytes.
        length += PsdIoHelpers.GetUnicodeStringSize(this.GetClassName()) + 4;
        length += this.classID.GetTotalLength();
        length += PsdIoHelpers.GetUnicodeStringSize(this.GetWarpClassName()) + 4;
        length += this.warpClassID.GetTotalLength();

        // Null arrays and null entries are skipped, matching WriteBody, which writes only non-null
        // items. Each item contributes its GetAlignment value.
        if (this.GetItems() != null)
        {
            foreach (var item in this.GetItems())
            {
                if (item != null)
                {
                    length += item.GetAlignment();
                }
            }
        }
        if (this.GetWarpItems() != null)
        {
            foreach (var item in this.GetWarpItems())
            {
                if (item != null)
                {
                    length += item.GetAlignment();
                }
            }
        }

        // The total is passed through PaddingHelper.AlignTo4 before being returned.
        length = PaddingHelper.AlignTo4(length);

        return length;
    }
    public override int GetFourthCode()
    {
        return 6;
    }

    /// <summary>
    /// Gets items array.
    /// </summary>
    /// <returns></returns>
    public KeyedStreamBlock[] GetItems()
    {
        return this.items;
    }
    /// <summary>
    /// Sets items array.
    /// </summary>
    /// <param name="value"></param>
    public void SetItems(KeyedStreamBlock[] value)
    {
        this.items = value;
    }
    /// <summary>
    /// Scans the main items for the first IntegerBlock whose key class name is
    /// "unitRelativeScaleHoriz" and returns its value. The items array must be set, since the loop
    /// dereferences it without a null check.
    /// </summary>
    internal int FindTextItemId()
    {
        int ratio = -1;
        foreach (var item in this.GetItems())
        {
            var ratioItem = item as IntegerBlock;
            if (ratioItem != null)
            {
                // Ordinal string equality, so the key must match exactly, including case.
                if (ratioItem.GetKeyName().GetClassName() == "unitRelativeScaleHoriz")
                {
                    ratio = ratioItem.GetValue();
                    break;
                }
            }
        }
        // Stays -1 when no matching integer block exists, including when the array is empty.
        return ratio;
    }

    public override void WriteBody(StreamContainer stream, int length)
    {
        // The default header is written first. The start position is taken after it, so the
        // padding at the end is measured from the body only.
        WriteDefaultHeader(stream);
        // Used by PadStream at the end to pad the body written from this point.
        long start = stream.Position;

        //Version
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(GetVersion()));

        //TransformMatrix
        if (GetTransformMatrix() != null)
        {
            // Exactly six values give 6 × 8 = 48 bytes, the same size as the zero block written
            // for a null array or any other length, so later fields keep fixed offsets.
            if (GetTransformMatrix().Length == 6)
            {
                foreach (double t in GetTransformMatrix())
                {
                    stream.Write(ByteOrderConverter.DoubleToBigEndianBytes(t));
                }
            }
            else
            {
                stream.Write(new byte[48]);
            }

        }
        else
        {
            stream.Write(new byte[48]);
        }

        // Text version is two bytes and the descriptor version four bytes, both big-endian.
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(GetTextVersion()));//TextVersion
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetDescriptorVersion()));//DescriptorVersion
        PsdIoHelpers.WriteSwappedUnicodeString(stream, GetClassName());//className
        this.classID.WriteTo(stream);//classID

        if (GetItems() != null)
        {
            // Only non-null entries are counted, so the count matches the Load calls below. For
            // example, [a, null, b] writes 2 and then loads a and b.
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetItems().Count(block => block != null)));//arrayLength
            foreach (var item in GetItems())
            {
                if (item != null)
                {
                    // Load is called with the output stream for each non-null item, in array
                    // order.
                    item.Load(stream);
                }
            }
        }
        else
        {
            // A null item array is written as a count of zero.
            stream.Write(new byte[4]);
        }

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(GetWarpVersion()));//WarpItemVersion
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetWarpDescriptorVersion()));//WarpDescriptorVersion
        PsdIoHelpers.WriteSwappedUnicodeString(stream, GetWarpClassName());//WarpClassName
        this.warpClassID.WriteTo(stream);//WarpClassID

        if (GetWarpItems() != null)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetWarpItems().Count(block => block != null)));//warpArrayLength
            foreach (var item in GetWarpItems())
            {
                if (item != null)
                {
                    item.Load(stream);
                }
            }
        }
        else
        {
            stream.Write(new byte[4]);
        }

        // The bounds are written as left, top, right and then the bottom value from GetReserved.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetLeft()));//boundsLeft
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetTop()));//boundsTop
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetRight()));//boundsRight
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetReserved()));//boundsBottom

        // Pads from the body start recorded above, after all fields have been written.
        PaddingHelper.PadStream(stream, start);
    }
}
/// <summary>
/// Stores seven optional values with typed accessors and a private boxed get/set pair for each. The
/// boxed pairs cast the object back to the field's type.
/// </summary>
internal sealed class OptionalAttributes : ElementContainer
{
    private int? fontGroupID;
    private int? assocParagraphStyleID;
    private List<double> vertSubscriptOffset;
    private double? nearCapHeightProportion;
    private double? aboveLineBreakClearance;
    private BoxedValueAccessor autoParagraphSpecificationInfo;
    private StateHolder fill;

    public int? GetFirstValue()
    {
        return this.fontGroupID;
    }
    public void SetFirstValue(int? value)
    {
        this.fontGroupID = value;
    }

    public int? GetSecondValue()
    {
        return this.assocParagraphStyleID;
    }
    public void SetSecondValue(int? value)
    {
        this.assocParagraphStyleID = value;
    }

    public List<double> GetSamples()
    {
        return this.vertSubscriptOffset;
    }
    public void SetSamples(List<double> value)
    {
        this.vertSubscriptOffset = value;
    }

    public double? GetScale()
    {
        return this.nearCapHeightProportion;
    }
    public void SetScale(double? value)
    {
        this.nearCapHeightProportion = value;
    }

    public double? GetOffset()
    {
        return this.aboveLineBreakClearance;
    }
    public void SetOffset(double? value)
    {
        this.aboveLineBreakClearance = value;
    }

    public BoxedValueAccessor GetOutline()
    {
        return this.autoParagraphSpecificationInfo;
    }
    public void SetOutline(BoxedValueAccessor value)
    {
        this.autoParagraphSpecificationInfo = value;
    }

    public StateHolder GetFill()
    {
        return this.fill;
    }
    public void SetFill(StateHolder value)
    {
        this.fill = value;
    }
    /// <summary>
    /// Boxing an int? that has no value yields null, so callers see null for an unset value.
    /// </summary>
    private object GetFirstValueBoxed()
    {
        return this.GetFirstValue();
    }
    private void SetFirstValueBoxed(object value)
    {
        // A null object casts to an empty int?. An object of any other type throws
        // InvalidCastException.
        this.SetFirstValue((int?)value);
    }
    private object GetSecondValueBoxed()
    {
        return this.GetSecondValue();
    }
    private void SetSecondValueBoxed(object value)
    {
        this.SetSecondValue((int?)value);
    }
    private object GetSamplesBoxed()
    {
        return this.GetSamples();
    }
    private void SetSamplesBoxed(object value)
    {
        // Reference-type casts keep a null as null. A non-null object that is not a List<double>
        // throws InvalidCastException.
        this.SetSamples((System.Collections.Generic.List<double>)value);
    }
    private object GetScaleBoxed()
    {
        return this.GetScale();
    }
    private void SetScaleBoxed(object value)
    {
        this.SetScale((double?)value);
    }
    private object GetOffsetBoxed()
    {
        return this.GetOffset();
    }
    private void SetOffsetBoxed(object value)
    {
        this.SetOffset((double?)value);
    }
    private object GetOutlineBoxed()
    {
        return this.GetOutline();
    }
    private void SetOutlineBoxed(object value)
    {
        this.SetOutline((BoxedValueAccessor)value);
    }
    private object GetFillBoxed()
    {
        return this.GetFill();
    }
    private void SetFillBoxed(object value)
    {
        this.SetFill((StateHolder)value);
    }
}
internal abstract class EmfPlusRecordCodec : RecordSerializer<EmfPlusRecord>
{
    /// <summary>
    /// Reads a 12-byte header in this order: a 16-bit type, 16-bit flags, a 32-bit size and a
    /// 32-bit data size. The reader must be at the start of a record. BinaryReader reads these as
    /// little-endian.
    /// </summary>
    public static void ReadRecordHeader(EmfPlusRecord emfPlusRecord, BinaryReader reader)
    {
        // The raw 16-bit value is cast to the enum without a range check, so unknown values pass
        // through as undefined enum values.
        var rt = (EmfPlusRecordType)reader.ReadInt16();
        emfPlusRecord.Type = rt;
        emfPlusRecord.Flags = reader.ReadInt16();
        emfPlusRecord.Size = reader.ReadInt32();
        emfPlusRecord.DataSize = reader.ReadInt32();
    }
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
        // Writes no bytes. It only switches the shared context value to GdiPlus.
        context.Value = ContextState.GdiPlus;
    }
}
internal sealed class EmptyStringResolver : TextFormatterBase
{
    /// <summary>
    /// Returns an empty string for every item, including null, without reading the item.
    /// </summary>
    public string GetDisplayName(ChainedRuleBase item)
    {
        return string.Empty;
    }
}
/// <summary>
/// Fixed-capacity byte writer. The position starts at 0 and advances by one per WriteByte.
/// </summary>
internal sealed class ByteBuffer3
{
    private byte[] buffer;
    private int pos;
    public ByteBuffer3(int size)
    {
        this.buffer = new byte[size];
    }
    public void WriteByte(byte data)
    {
        // Writing past the size given to the constructor throws IndexOutOfRangeException from the
        // array access. The position has already been incremented by then.
        this.buffer[this.pos++] = data;
    }
    public byte[] GetBuffer()
    {
        // Returns the whole backing array, including trailing zero bytes not yet written.
        // GetPosition tells how many bytes are valid.
        return this.buffer;
    }
    public int GetPosition()
    {
        return this.pos;
    }
}
internal class RecordFactory2
{
    /// <summary>
    /// Each call returns a new, separate collection. Subclasses can override this to supply a
    /// different record.
    /// </summary>
    public virtual CloneableCollection CreateRecord()
    {
        return new CloneableCollection();
    }
}
internal static class XmlTextHelper
{
    public static string EscapeXml(string s, bool isAttribute)
    {
        // SecurityElement.Escape turns <, >, &, " and ' into entities, e.g. "a<b" becomes
        // "a&lt;b".
        string enc = System.Security.SecurityElement.Escape(s);
        return enc;
    }
    public static string StripNamespacePrefix(string tag)
    {
        // Only tags starting with "!d!" are changed. Any other tag, such as "w:p", is returned
        // unchanged.
        if (tag.StartsWith("!d!"))
        {
            string[] tagPieces = tag.Split(':');
            string tagName = string.Empty;

            // Joins every piece after the first colon with the colons removed. "!d!w:tag" gives
            // "tag", "!d!a:b:c" gives "bc", and "!d!x" with no colon gives an empty string.
            for (int i = 1; i < tagPieces.Length; i++)
            {
                tagName += tagPieces[i];
            }

            return tagName;
        }

        return tag;
    }
}
internal static class StreamCompression
{
    public static byte[] Decompress(byte[] data, int length, OperationMode mode)
    {
        using (System.IO.MemoryStream srcStream = new System.IO.MemoryStream(data))
        {
            return Decompress(srcStream, length, mode);
        }
    }
    public static byte[] Decompress(System.IO.Stream source, int length, OperationMode mode)
    {
        // A length of zero means the source stream's length is used as the starting buffer
        // capacity. This requires a stream that reports Length.
        if (length == 0)
            length = (int)source.Length;

        // The length is only a starting capacity. ToArray below returns however many bytes were
        // actually decompressed.
        System.IO.MemoryStream dstStream = new System.IO.MemoryStream(length);

        // The source is wrapped in a decompressing stream chosen by mode, and all of its output is
        // copied into the memory stream.
        using (System.IO.Stream ds = createZLibInputStream(mode, source, CompressionMode2.Decompress))
        {
            DataHelper.Copy(ds, dstStream);
        }

        return dstStream.ToArray();
    }
    public static byte[] Compress(byte[] data, OperationMode mode)
    {
        using (System.IO.MemoryStream srcStream = new System.IO.MemoryStream(data))
        {
            return Compress(srcStream, mode);
        }
    }
    public static byte[] Compress(System.IO.Stream source, OperationMode mode)
    {
        using (System.IO.MemoryStream tmp = new System.IO.MemoryStream())
        {
            // Compresses into a temporary memory stream and returns its bytes.
            CompressTo(source, tmp, mode);
            return tmp.ToArray();
        }
    }
    public static int CompressTo(System.IO.Stream source, System.IO.Stream destinationStream, OperationMode mode)
    {
        // The destination position is recorded so the return value is only the number of bytes
        // this call adds.
        int pos = (int)destinationStream.Position;
        using (System.IO.Stream ds = createZLibInputStream(mode, destinationStream, CompressionMode2.Compress))
        {
            StreamHelpers.CopyStream(source, ds);
        }

        // Read after the using block has disposed the compressing stream, so bytes written while
        // it is disposed are counted. For example, a start at 10 and an end at 58 return 48.
        return (int)destinationStream.Position - pos;
    }
    private static System.IO.Stream createZLibInputStream(OperationMode mode, System.IO.Stream source, CompressionMode2 compressionMode)
    {
        // Default selects CodecStream and Raw selects DecodingStream, for both directions. Any
        // other mode throws InvalidOperationException.
        switch (mode)
        {
            case OperationMode.Default:
                return new CodecStream(source, compressionMode, true);
            case OperationMode.Raw:
                return new DecodingStream(source, compressionMode, true);
            default:
                throw new InvalidOperationException("mode");
        }
    }
}
internal partial class StreamList<T0> : System.Collections.Generic.IList<T0>, ICollection<T0>, IEnumerable<T0>, System.Collections.IEnumerable, ListBase<T0>, ISegmentOwner
{
    protected readonly System.IO.Stream stream;
    private readonly StructStreamAccessor<T0> accessor;
    private readonly TypedBinaryWriter<T0> writer;
    private readonly TypedBinaryReader<T0> reader;
    /// <summary>
    /// Byte position of element 0 in the stream. Element i lives at streamOffset + i ×
    /// accessor.Size().
    /// </summary>
    private readonly long streamOffset;
    private readonly long count;
    public StreamList(long capacity, T0 emptyItem, System.IO.Stream stream, long streamOffset, bool filledMode) : this(stream, streamOffset)
    {
        // The count is fixed at construction, so a negative capacity is rejected before anything
        // is written.
        if (capacity < 0L)
        {
            throw new System.ArgumentOutOfRangeException("capacity", Strings.CapacityShouldntBeNegative);
        }

        // The count is stored before the loop below decrements capacity, so the loop does not
        // change Count.
        this.count = capacity;
        this.writer = new TypedBinaryWriter<T0>(stream);
        this.reader = new TypedBinaryReader<T0>(stream);

        long targetStreamOffset = streamOffset;
        // When filled, each slot receives emptyItem at consecutive offsets. With capacity 3, size
        // 8 and offset 100, it writes at 100, 108 and 116. Otherwise the existing stream bytes are
        // left as they are.
        if (filledMode)
        {
            while (capacity-- > 0)
            {
                this.accessor.Write(emptyItem, stream, targetStreamOffset);
                targetStreamOffset += this.accessor.Size();
            }
        }
    }
    /// <summary>
    /// Copies items[offset] through items[offset + length - 1] into consecutive slots starting at
    /// outputStreamOffset. With offset 2 and length 3 it copies items 2, 3 and 4.
    /// </summary>
    public StreamList(System.Collections.Generic.IList<T0> items, int offset, long length, System.IO.Stream outputStream, long outputStreamOffset) : this(outputStream, outputStreamOffset)
    {
        if (items == null)
        {
            throw new System.ArgumentNullException("items", Strings.ItemsIsNull);
        }

        if (offset < 0)
        {
            throw new System.ArgumentOutOfRangeException("offset", Strings.OffsetShouldntBeNegative);
        }

        if (length < 0L)
        {
            throw new System.ArgumentOutOfRangeException("length", Strings.LengthShouldntBeNegative);
        }

        // Stored before the loop below counts length down to zero.
        this.count = length;
        this.writer = new TypedBinaryWriter<T0>(outputStream);
        this.reader = new TypedBinaryReader<T0>(outputStream);
        long targetStreamOffset = outputStreamOffset;
        while (length-- > 0L)
        {
            // Indexing past the end of items throws from the source list's indexer.
            this.accessor.Write(items[offset++], outputStream, targetStreamOffset);
            targetStreamOffset += this.accessor.Size();
        }
    }
    public bool IsReadOnly
    {
        get
        {
            // Reflects the stream's CanWrite flag. The list's size stays fixed in every case,
            // because Add, Insert, Remove, RemoveAt and Clear always throw.
            return !this.stream.CanWrite;
        }
    }
    public int Count
    {
        get
        {
            // The stored 64-bit count is cast to int for the IList contract.
            return (int)this.count;
        }
    }
    /// <summary>
    /// Gets a value indicating the size of this list in bytes.
    /// </summary>
    public long GetStreamLength()
    {
        // Returns the whole underlying stream's length, which includes any bytes before
        // streamOffset or after the last element.
        return this.stream.Length;
    }
    public T0 this[int index]
    {
        get
        {
            // Moves the shared stream position to the element, with no index check. With
            // streamOffset 16 and size 4, index 3 reads from byte 28.
            this.stream.Position = this.streamOffset + index * this.accessor.Size();
            return this.reader.GetValueReader().Invoke();
        }
        set
        {
            // Seeks the same way as the getter. The stream position is left after the written
            // element.
            this.stream.Position = this.streamOffset + index * this.accessor.Size();
            this.writer.GetWriteAction().Invoke(value);
        }
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        return new StreamList<T0>.Enumerator2(this);
    }
    public int IndexOf(T0 item)
    {
        int index = 0;
        using (System.Collections.Generic.IEnumerator<T0> etor = this.GetEnumerator())
        {
            while (etor.MoveNext())
            {
                T0 current = etor.Current;
                // Uses object.Equals, so null matches a null element and otherwise the element
                // type's Equals decides. Each step reads and seeks the stream again.
                if (object.Equals(item, current))
                    return index;

                ++index;
            }
        }
        return -1;
    }
    public bool Contains(T0 item)
    {
        T0 item1 = item;
        // True exactly when IndexOf finds a match, which is a linear scan over the stream.
        bool flag = this.IndexOf(item1) >= 0;
        return flag;
    }
    public void Add(T0 item)
    {
        // The element count is fixed at construction, so every size-changing member throws
        // NotSupportedException.
        throw new System.NotSupportedException(Strings.CollectionIsReadOnly);
    }
    public void Insert(int index, T0 item)
    {
        throw new System.NotSupportedException(Strings.CollectionIsReadOnly);
    }
    public void RemoveAt(int index)
    {
        throw new System.NotSupportedException(Strings.CollectionIsReadOnly);
    }
    public bool Remove(T0 item)
    {
        throw new System.NotSupportedException(Strings.CollectionIsReadOnly);
    }
    public void Clear()
    {
        throw new System.NotSupportedException(Strings.CollectionIsReadOnly);
    }
    public void CopyTo(T0[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new System.ArgumentNullException("array", Strings.ArrayIsNull);
        }

        if (arrayIndex < 0)
        {
            throw new System.ArgumentOutOfRangeException("arrayIndex", Strings.ArrayIndexShouldntBeNegative);
        }

        // The whole list must fit after arrayIndex. With 3 elements and arrayIndex 2, the array
        // needs a length of at least 5.
        if (arrayIndex + this.count > array.Length)
        {
            throw new System.ArgumentException(Strings.ArrayTooSmall, "array");
        }

        // Each element is read through the indexer, so the stream position ends after the last
        // element copied.
        for (var index = 0; index < this.count; index++)
        {
            array[arrayIndex++] = this[index];
        }
    }
    public void ReadRange(long offset, T0[] buffer, int bufferOffset, int count)
    {
        // The offset is an element index, not a byte offset. Offset 5 with size 8 seeks to
        // streamOffset + 40.
        this.stream.Seek(this.streamOffset + offset * this.accessor.Size(), System.IO.SeekOrigin.Begin);
        StreamHelpers2.WriteArray(this.stream, buffer, bufferOffset, count);
    }
    public void WriteRange(long offset, T0[] buffer, int bufferOffset, int count)
    {
        this.stream.Seek(this.streamOffset + offset * this.accessor.Size(), System.IO.SeekOrigin.Begin);
        StreamHelpers2.ReadIntoArray(this.stream, buffer, bufferOffset, count);
    }
    public void ReadRangeUntyped(long offset, System.Array buffer, int bufferOffset, int count)
    {
        // The Array must actually be a T0[]. Any other array type throws InvalidCastException.
        ReadRange(offset, (T0[])buffer, bufferOffset, count);
    }
    public void WriteRangeUntyped(long offset, System.Array buffer, int bufferOffset, int count)
    {
        WriteRange(offset, (T0[])buffer, bufferOffset, count);
    }
    /// <summary>
    /// Accepts indices from 0 to count - 1, and throws separate exceptions for negative and
    /// too-large values.
    /// </summary>
    private void LongRangeCheck(int index)
    {
        if (index < 0)
        {
            throw new System.ArgumentOutOfRangeException("index", Strings.IndexShouldntBeNegative);
        }

        if (index >= this.count)
        {
            throw new System.ArgumentOutOfRangeException("index", Strings.IndexOutOfRange);
        }
    }
    private sealed partial class Enumerator2 : System.Collections.Generic.IEnumerator<T0>, System.Collections.IEnumerator, System.IDisposable
    {
        private readonly System.Collections.Generic.IList<T0> source;
        private readonly int count;
        private T0 current;
        private int index;
        /// <summary>
        /// Takes the count once at creation and starts before the first element, at -1.
        /// </summary>
        public Enumerator2(System.Collections.Generic.IList<T0> source)
        {
            this.source = source;
            this.count = source.Count;
            this.index = -1;
        }
        object System.Collections.IEnumerator.Current
        {
            get {
                return this.Current;
            }
        }
        public bool MoveNext()
        {
            // Stops once the last index, count - 1, has been reached. An empty source returns
            // false at once, because -1 ≥ -1.
            if (this.index >= this.count - 1)
            {
                return false;
            }

            this.index++;
            // Each advance reads through the list's indexer, which seeks the stream for that
            // element.
            this.current = this.source[this.index];
            return true;
        }
        public void Reset()
        {
            this.index = -1;
        }
        public void Dispose()
        {
        }
    }
}
/// <summary>
/// Plain mutable state shared through public fields, with no validation of its own.
/// </summary>
internal sealed class ParserState3
{
    public bool FirstFlag;
    public bool SecondFlag;
    public int Depth;
    public int MaxDepth;
    public System.Collections.IDictionary[] Tables;
    public IGlyphEntry Owner;
    public int Line;
    public int Column;
    public int Offset;
    public int Length;
    public string Text;
    /// <summary>
    /// Preallocated with room for 100 diagnostics.
    /// </summary>
    public Diagnostics2[] Entries = new Diagnostics2[100];
    /// <summary>
    /// These three indices start at -1, below any valid index into Entries.
    /// </summary>
    public int CurrentIndex = -1;
    public int LastIndex = -1;
    public int ExpectedEntries = -1;
}
internal sealed class BorderRenderer : PropertyBinderBase
{
    public override string GetName()
    {
        return "Replacement";
    }
    public override CssProperty GetKind()
    {
        return CssProperty.BorderStyle;
    }
    public override bool IsEmptyAllowed()
    {
        return false;
    }
    /// <summary>
    /// Expands one to three values into four by shorthand rules, rejects more than four, and writes
    /// them as Style, Width, S and D. The list returned by Detach must accept Add.
    /// </summary>
    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool computeOffsetOnly)
    {
        System.Collections.Generic.IList<Context2> BorderArr = ExpressionNode.Detach(value);

        // One value a gives a,a,a,a. Two values a,b give a,b,a,b. Three values a,b,c give a,b,c,b.
        switch (BorderArr.Count)
        {
            case 1:
                BorderArr.Add(BorderArr[0]);
                BorderArr.Add(BorderArr[0]);
                BorderArr.Add(BorderArr[0]);
                break;
            case 2:
                BorderArr.Add(BorderArr[0]);
                BorderArr.Add(BorderArr[1]);
                break;
            case 3:
                BorderArr.Add(BorderArr[1]);
                break;
        }

        // A fifth value produces the exception built from CreateFontFromObject using that value,
        // and it is thrown before anything is written.
        if (BorderArr.Count > 4)
        {
            throw this.CreateFontFromObject(BorderArr[4]);
        }

        // Every property receives the same computeOffsetOnly flag, passed to the writer unchanged.
        writer.WriteProperty("Style", BorderArr[0], computeOffsetOnly);
        writer.WriteProperty("Width", BorderArr[1], computeOffsetOnly);
        writer.WriteProperty("S", BorderArr[2], computeOffsetOnly);
        writer.WriteProperty("D", BorderArr[3], computeOffsetOnly);
    }
}
