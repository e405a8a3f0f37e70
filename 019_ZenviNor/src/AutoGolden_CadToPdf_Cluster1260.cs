/*
 * Collects small pieces of format support: a CAD handler that binds a revolved-surface entity to
 * its value node, plot-command handlers that fill pen width or line properties in shared plot
 * properties (or leave them as they are), two stack operators on a document reader, value records
 * with field-by-field equality, byte helpers for string encodings and a 32-bit word-sum checksum,
 * and factories that each return a fresh entity or measure object. Each of the three plot handlers
 * first throws on null properties, then sets plotObject to null, and only afterwards may change
 * properties. The equality types first require the exact same runtime type and then compare
 * fields; where they override hashing, they mix field hashes with the multiplier 397.
 */
using System;
using System.Collections.Generic;

internal sealed class CadRevolvedSurfaceEntity : CadEntityHandlerBase {
    [System.Runtime.CompilerServices.SpecialName]
    public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType() {
        return ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.REVOLVEDSURFACE;
    }
    /// <summary>
    /// Acts only when the value's runtime type is exactly RevolvedSurfaceObject, so a subclass
    /// fails the GetType comparison and is left untouched. The cast of entity assumes a
    /// CadRevolvedSurface was passed alongside such a value; any other entity throws
    /// InvalidCastException.
    /// </summary>
    protected override void PrepareObject(ValueNode value, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity) {
        if (value.GetType() == typeof(RevolvedSurfaceObject)) {
            ((RevolvedSurfaceObject)value).SetSurface((ZenviNor.FileFormats.Cad.CadObjects.CadRevolvedSurface)entity);
        }
    }
}

internal abstract class ItemContainer : LabeledItem {
    private LabeledItem[] childItems;
    internal LabeledItem[] GetChildItems() {
        return childItems;
    }
    /// <summary>
    /// Stores the array reference it is given, and null is accepted; later changes to that array
    /// show through GetChildItems.
    /// </summary>
    internal void SetChildItems(LabeledItem[] items) {
        childItems = items;
    }
}

internal sealed class FixedDoubleSetting : ItemKindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue() {
        return 276d;
    }
}

internal sealed partial class PenWidthSetting : EntityTemplate {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923456987);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.PenWidth;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.PenWidth;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Pen;
    }
    /// <summary>
    /// Sets the pen width only when the settings still hold -1, the unset marker, so a width set
    /// earlier is never overwritten. Properties that are not PltPlotSettings leave everything
    /// unchanged.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456982));
        }
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null) {
            return;
        }
        if (settings.GetPenWidth() != -1) {
            return;
        }
        int width = 0;
        // A NaN scale gives width 0 rather than the result of casting NaN to int. Any other scale
        // is truncated toward zero: 2.7 gives 2 and -1.5 gives -1.
        if (!double.IsNaN(GetScale())) {
            width = (int)GetScale();
        }
        settings.SetPenWidth(width);
    }
    protected override EntityTemplate CreateInstance(double scale, bool flag) {
        return new PenWidthSetting(scale, flag);
    }
}

internal static class ByteHelpers {
    public static string EncodeBase64(byte[] data) {
        return System.Convert.ToBase64String(data);
    }
    public static string DecodeUtf8(byte[] data) {
        return System.Text.Encoding.UTF8.GetString(data);
    }
    /// <summary>
    /// Each pair of bytes becomes one char with the high byte first, so 0x00 0x41 gives 'A' and
    /// 0x04 0x10 gives U+0410. The input needs an even byte count: with an odd count, reading the
    /// second byte of the last pair throws IndexOutOfRangeException.
    /// </summary>
    public static string DecodeUtf16BigEndian(byte[] data) {
        string result = string.Empty;
        for (int index = 0, length = data.Length; index < length; index += 2) {
            result += System.Convert.ToChar((data[index] << 8) + data[index + 1]).ToString();
        }
        return result;
    }
    /// <summary>
    /// Inverse of DecodeUtf16BigEndian: each UTF-16 code unit becomes two bytes, high byte first,
    /// so "A" gives 0x00 0x41. A surrogate pair is written as two separate code units.
    /// </summary>
    public static byte[] EncodeUtf16BigEndian(string text) {
        System.Collections.Generic.List<byte> result = new System.Collections.Generic.List<byte>();
        for (int index = 0, length = text.Length; index < length; index++) {
            char character = text[index];
            result.Add((byte)(character >> 8));
            result.Add((byte)character);
        }
        return result.ToArray();
    }
    /// <summary>
    /// Writes a length byte followed by one byte per char. Null or empty text gives the single byte
    /// 0, and text longer than 255 chars is cut to 255. Any char of 128 or above is written as byte
    /// 42 ('*'), so "é" becomes 0x01 0x2A.
    /// </summary>
    public static byte[] EncodePascalString(string text) {
        System.Collections.Generic.List<byte> result = new System.Collections.Generic.List<byte>();
        byte length = !string.IsNullOrEmpty(text) ? text.Length < 256 ? (byte)text.Length : (byte)255 : (byte)0;
        result.Add(length);
        for (int index = 0; index < length; index++) {
            char character = text[index];
            result.Add(character < 128 ? (byte)character : (byte)42);
        }
        return result.ToArray();
    }
    /// <summary>
    /// Reads a run of length-prefixed chunks: a count byte, then up to that many bytes, each mapped
    /// straight to the char with that code. Zero bytes are dropped from the text but still count
    /// toward the length. For example, [2,65,0,1,66] gives "A" then "B". A chunk cut short by the
    /// end of data keeps what was read, and empty data gives an empty array.
    /// </summary>
    public static string[] DecodeNullTerminatedStrings(byte[] data) {
        System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
        int position = 0;
        int length = data.Length;
        while (position < length) {
            byte count = data[position++];
            string text = string.Empty;
            while (count-- > 0 && position < length) {
                byte value = data[position++];
                if (value != 0) {
                    text += System.Convert.ToChar(value).ToString();
                }
            }
            result.Add(text);
        }
        return result.ToArray();
    }
    /// <summary>
    /// Adds big-endian 32-bit words in a 64-bit accumulator and returns the low 32 bits. A length
    /// of 0 means the whole array, so a nonzero offset then fails the bounds check. For example,
    /// bytes 00 00 00 01 00 00 00 02 give 3.
    /// </summary>
    public static uint ComputeChecksum(byte[] data, uint offset, uint length) {
        if (length == 0u) {
            length = (uint)data.Length;
        }
        if ((long)(offset + length) > data.Length) {
            throw new System.Exception(ResourceStrings2.GetString(-923528162));
        }
        uint wordCount = length / 4u;
        ulong sum = 0ul;
        for (int word = 0; word < wordCount; word++) {
            byte[] buffer = new byte[4];
            buffer[0] = data[offset + 4 * word];
            buffer[1] = data[offset + 4 * word + 1];
            buffer[2] = data[offset + 4 * word + 2];
            buffer[3] = data[offset + 4 * word + 3];
            // BitConverter reads in machine byte order; reversing on little-endian machines makes
            // each word read as big-endian on every platform.
            if (System.BitConverter.IsLittleEndian) {
                System.Array.Reverse(buffer);
            }
            sum += System.BitConverter.ToUInt32(buffer, 0);
        }
        // Trailing bytes are zero-padded from the top, so the first leftover byte goes up 24 bits,
        // the next 16, then 8. A single leftover byte is shifted by 24.
        int remaining = (int)(length - wordCount * 4u);
        if (remaining != 0) {
            offset += wordCount * 4u;
            int shift = 24;
            for (; remaining > 0; remaining--) {
                sum += (uint)(data[offset] << shift);
                shift -= 8;
                offset++;
            }
        }
        // Masking keeps the sum modulo 2^32, so 0xFFFFFFFF plus 2 gives 1.
        return (uint)(sum & 0xFFFFFFFFul);
    }
    /// <summary>
    /// Keys are the zero-based positions as strings ("0", "1", ...) in enumeration order, and
    /// values are boxed as object. An empty sequence gives an empty dictionary.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, object> ToIndexedDictionary<T>(System.Collections.Generic.IEnumerable<T> items) {
        System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>();
        int index = 0;
        foreach (T item in items) {
            result.Add(index.ToString(), item);
            index++;
        }
        return result;
    }
}

internal sealed class ContainsKeyOperator : NamedReference {
    /// <summary>
    /// Pops the key from the top of the stack and the dictionary from beneath it, then pushes one
    /// BooleanValue. A null reader does nothing. With fewer than two items it throws before
    /// popping, so the stack stays intact. If the second item is not a dictionary or has no
    /// entries, both items have already been popped when the exception is thrown.
    /// </summary>
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null) {
            return;
        }
        if (reader.GetItemCount() < 2) {
            throw new System.Exception(ResourceStrings2.GetString(-923438745));
        }
        TypedValue key = reader.PopItem();
        PropertyDictionary dictionary = reader.PopItem() as PropertyDictionary;
        if (dictionary == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923438745));
        }
        System.Collections.Generic.Dictionary<TypedValue, TypedValue> entries = dictionary.GetEntries();
        if (entries == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923438745));
        }
        // The lookup uses the entries dictionary's comparer, so whether a key matches depends on
        // TypedValue's equality.
        if (entries.ContainsKey(key)) {
            reader.PushItem(new BooleanValue(true));
            return;
        }
        reader.PushItem(new BooleanValue(false));
    }
}

internal sealed class AssignFromSourceOperator : NamedReference {
    /// <summary>
    /// Pushes the current context's source value, wrapped as a NumericValue2. A missing reader or
    /// missing context is a silent no-op that pushes nothing.
    /// </summary>
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null || reader.GetCurrentContext() == null) {
            return;
        }
        reader.PushItem(new NumericValue2(reader.GetCurrentContext().GetSourceValue()));
    }
}

internal sealed class PlotPropertiesCommand : KindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind() {
        return OperationCode.Sm;
    }
    /// <summary>
    /// Does nothing while scale settings are disabled, and with no operands it turns line
    /// properties off. Otherwise it takes up to two numeric operands, each truncated to int: the
    /// first sets the primary value and the second the secondary. For operands 3 and 5, line
    /// properties are enabled with primary 3 and secondary 5. A lone operand 4 sets only the
    /// primary and leaves the secondary as it was.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923461675));
        }
        plotObject = null;
        if (properties.GetScaleSettings().IsDisabled()) {
            return;
        }
        if (GetObjectCount() == 0) {
            properties.GetLineProperties().SetEnabled(false);
            return;
        }
        int count;
        int firstValue = 0;
        int secondValue = 0;
        count = 0;
        foreach (CacheDescriptorBase item in GetObjects()) {
            count++;
            // A non-numeric first or second operand reports its position and the item through
            // ApplyTitle, then returns before line properties are touched. Operands after the
            // second are counted but not type-checked.
            if (count == 1) {
                NumericValue first = item as NumericValue;
                if (first == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                firstValue = (int)first.GetValue();
            }
            if (count == 2) {
                NumericValue second = item as NumericValue;
                if (second == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                secondValue = (int)second.GetValue();
            }
        }
        // More than two operands is reported, but processing goes on and the first two values are
        // still applied.
        if (count < 1 || count > 2) {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
        }
        properties.GetLineProperties().SetEnabled(true);
        if (count > 0) {
            properties.GetLineProperties().SetPrimaryValue(firstValue);
        }
        if (count > 1) {
            properties.GetLineProperties().SetSecondaryValue(secondValue);
        }
    }
}

internal sealed class ItalicTextStyle : CommandFactoryBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue() {
        return -7d;
    }
    internal override FontStyle3 CreateUnit() {
        return FontStyle3.Italic;
    }
}

internal sealed class PlotFileModeHandler : EnumNameProvider {
    [System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue() {
        return MessageType.Fsappend;
    }
    /// <summary>
    /// Checks its argument and yields no plot object; the plot properties stay unchanged.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455499));
        }
        plotObject = null;
    }
}

/// <summary>
/// Equality covers both child nodes and the operation, and requires the exact same runtime type.
/// GetHashCode uses the same three fields, so equal expressions hash alike.
/// </summary>
internal sealed class BooleanExpression : ChangeNotifier3 {
    private TaggedNode left;
    private TaggedNode right;
    private BooleanExpression.BooleanOperation operation;
    internal BooleanExpression.BooleanOperation GetOperation() {
        return operation;
    }
    internal void SetOperation(BooleanExpression.BooleanOperation value) {
        operation = value;
    }
    internal TaggedNode GetLeft() {
        return left;
    }
    internal void SetLeft(TaggedNode value) {
        left = value;
    }
    internal TaggedNode GetRight() {
        return right;
    }
    internal void SetRight(TaggedNode value) {
        right = value;
    }
    protected bool IsEquivalentTo(BooleanExpression other) {
        return object.Equals(left, other.left) && object.Equals(right, other.right) && GetOperation() == other.GetOperation();
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsEquivalentTo((BooleanExpression)obj);
    }
    public override int GetHashCode() {
        // Combines as ((leftHash * 397) ^ rightHash) * 397 ^ operation, with a null child counting
        // as 0. Swapping left and right therefore changes the hash.
        int hash = (left != null ? left.GetHashCode() : 0) * 397;
        hash = (hash ^ (right != null ? right.GetHashCode() : 0)) * 397;
        return hash ^ (int)GetOperation();
    }
    /// <summary>
    /// Sums the kinds of the children, with a null child adding nothing: kinds 2 and 3 give 5, and
    /// no children give 0.
    /// </summary>
    internal override int GetKind() {
        int kind = 0;
        if (left != null) {
            kind += left.GetKind();
        }
        if (right != null) {
            kind += right.GetKind();
        }
        return kind;
    }
    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923733136), left, right, GetOperation());
    }
    /// <summary>
    /// The numeric values are cast into GetHashCode, so renumbering them changes the hashes of
    /// existing expressions.
    /// </summary>
    internal enum BooleanOperation {
        And = 0,
        Or = 1,
        Xor = 2,
        Exclude = 3,
        Complement = 4,
    }
}

internal sealed class SectionRecord2 : StyleBase2 {
    private GridBox header;
    private uint checksum;
    private ShortPoint[] entries;
    internal GridBox GetHeader() {
        return header;
    }
    internal void SetHeader(GridBox value) {
        header = value;
    }
    internal uint GetChecksum() {
        return checksum;
    }
    internal void SetChecksum(uint value) {
        checksum = value;
    }
    internal ShortPoint[] GetEntries() {
        return entries;
    }
    internal void SetEntries(ShortPoint[] value) {
        entries = value;
    }
    /// <summary>
    /// Equal only when the base values, the header, the checksum and every entry match in order; a
    /// checksum mismatch skips the array comparison.
    /// </summary>
    protected bool IsSameAs(SectionRecord2 other) {
        if (!HasSameValues(other)) {
            return false;
        }
        if (!object.Equals(header, other.header)) {
            return false;
        }
        if (checksum == other.checksum) {
            return TextLayout2.ArraysEqual<ShortPoint>(entries, other.entries);
        }
        return false;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsSameAs((SectionRecord2)obj);
    }
    public override int GetHashCode() {
        int hash = base.GetHashCode() * 397;
        hash = (hash ^ (header != null ? header.GetHashCode() : 0)) * 397;
        // Casting the uint checksum to int keeps its bit pattern, so checksums above int.MaxValue
        // become negative values in the hash.
        hash = (hash ^ (int)checksum) * 397;
        // Entries are hashed element by element, matching the comparison in ArraysEqual.
        return hash ^ ArrayHelper.GetArrayHashCode(entries);
    }
}

internal sealed class ZeroReservedField : EndOfFileBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override short Reserved() {
        return base.Reserved();
    }
    /// <summary>
    /// Rejects any nonzero value with ArgumentOutOfRangeException before the base setter runs, so
    /// only 0 is ever passed on.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetReserved(short value) {
        if (value != 0) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922809832));
        }
        base.SetReserved(value);
    }
}

internal sealed class ColorWithFlags : Color32 {
    private byte flags;
    /// <summary>
    /// Copies the alpha of the source color into the flags byte, which ToColor later uses as alpha
    /// again.
    /// </summary>
    public ColorWithFlags(Color2 color) : base(color) {
        flags = color.GetAlpha();
    }
    /// <summary>
    /// Flags of 0 force red, green and blue to 0, so (0, 255, 128, 0) is stored as all zeros and
    /// ToColor returns a fully transparent black.
    /// </summary>
    public ColorWithFlags(byte flags, byte red, byte green, byte blue) : base(red, green, blue) {
        this.flags = flags;
        if (flags == 0) {
            SetRed(0);
            SetGreen(0);
            SetBlue(0);
        }
    }
    public byte GetFlags() {
        return flags;
    }
    public void SetFlags(byte value) {
        flags = value;
    }
    public override Color2 ToColor() {
        return Color2.FromArgb(GetFlags(), GetRed(), GetGreen(), GetBlue());
    }
    /// <summary>
    /// Compares the base color channels through EqualsCore first, then the flags byte.
    /// </summary>
    protected bool IsEqualTo(ColorWithFlags other) {
        if (!EqualsCore(other)) {
            return false;
        }
        return flags == other.flags;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsEqualTo((ColorWithFlags)obj);
    }
}

internal sealed class RecordReader12 : RecordParserBase {
    /// <summary>
    /// Reads a 32-bit value through BinaryReader (little-endian) as the hatch pattern, then two
    /// four-byte payloads. The first payload read becomes the second key and the next becomes the
    /// first key, so swapping the calls would swap the two colors. A payload of any type other than
    /// CmykColor3 throws on the cast.
    /// </summary>
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader) {
        ChannelBinding binding = new ChannelBinding();
        binding.SetThirdValue((HatchPattern)reader.ReadUInt32());
        binding.SetSecondKey((CmykColor3)new FourByteReader().ReadPayload(reader));
        binding.SetFirstKey((CmykColor3)new FourByteReader().ReadPayload(reader));
        return binding;
    }
}

internal sealed class EightShortRecord : ShapeRecord5 {
    private short valueOne;
    private short valueTwo;
    private short valueThree;
    private short valueFour;
    private short valueFive;
    private short valueSix;
    private short valueSeven;
    private short valueEight;
    internal short GetValueOne() {
        return valueOne;
    }
    internal void SetValueOne(short value) {
        valueOne = value;
    }
    internal short GetValueTwo() {
        return valueTwo;
    }
    internal void SetValueTwo(short value) {
        valueTwo = value;
    }
    internal short GetValueThree() {
        return valueThree;
    }
    internal void SetValueThree(short value) {
        valueThree = value;
    }
    internal short GetValueFour() {
        return valueFour;
    }
    internal void SetValueFour(short value) {
        valueFour = value;
    }
    internal short GetValueFive() {
        return valueFive;
    }
    internal void SetValueFive(short value) {
        valueFive = value;
    }
    internal short GetValueSix() {
        return valueSix;
    }
    internal void SetValueSix(short value) {
        valueSix = value;
    }
    internal short GetValueSeven() {
        return valueSeven;
    }
    internal void SetValueSeven(short value) {
        valueSeven = value;
    }
    internal short GetValueEight() {
        return valueEight;
    }
    internal void SetValueEight(short value) {
        valueEight = value;
    }
}

/// <summary>
/// Every call returns a new entity, so callers never share one instance; the factories that follow
/// work the same way for their own entity types.
/// </summary>
internal sealed class BoundingBox2X3EntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBoundingBox2X3();
    }
}

internal sealed class ElectricMotorTypeEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElectricMotorType2X3();
    }
}

internal sealed class RelNestsEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelNests2X3();
    }
}

internal sealed class ProfilePropertiesEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProfileProperties4();
    }
}

internal sealed class MemberTypeEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMemberType4();
    }
}

internal sealed class VertexLoopEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcVertexLoop4();
    }
}

/// <summary>
/// Returns a measure type through IIfcTypeProvider rather than an entity through IEntityProvider2.
/// </summary>
internal sealed class IsothermalMoistureCapacityTypeFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIsothermalMoistureCapacityMeasure4();
    }
}

internal sealed class PolylineEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPolyline4();
    }
}

internal sealed class PcurveEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPcurve4();
    }
}

internal sealed class PowerMeasureTypeFactory2 : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPowerMeasure4X3();
    }
}

internal sealed class BeamEntityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBeam4X3();
    }
}
