/*
 * These are independent internal helpers. Some do integer arithmetic: rounding and hint math over
 * the modulus 8380417, and a table-driven comb multiplication. Some support serialization: a
 * composite type resolver, reading parameter defaults and an object/ID registry. The rest do
 * layout and export work: placing the footnote area around a single floating obstacle, a PDF save
 * worker, a sampled-function writer and a text decoder with a code-page fallback. The classes do
 * not call one another; the notes below follow the state and call order inside each class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Saving;

/// <summary>
/// Static integer helpers that split a value into high and low parts. UseHint calls Decompose, and
/// both accept only two gamma values. Note that 261888 * 32 and 95232 * 88 both equal 8380416, one
/// less than the modulus used below.
/// </summary>
internal sealed class PolyRounding
{
    public static int[] Power2Round(int value)
    {
        int[] parts = new int[2];
        // Shift binds looser than + and -, so this is (value + 4095) >> 13, and high * 8192 + low
        // always equals value. For example, 10000 gives 1 and 1808, 12288 gives 1 and 4096, and
        // 12289 gives 2 and -4095. The low part therefore stays in (-4096, 4096].
        parts[0] = value + 4096 - 1 >> 13;
        parts[1] = value - (parts[0] << 13);
        return parts;
    }

    public static int[] Decompose(int value, int gamma)
    {
        // First divides by 128, rounding up; the multiply-and-shift steps below then finish the
        // division by 2 * gamma without a divide instruction.
        var high = value + 127 >> 7;
        if (gamma == 261888)
        {
            // Trace for gamma 261888 and value 1571328 (3 * 523776): (1571328 + 127) >> 7 = 12276,
            // then 12276 * 1025 + 2097152 = 14680052, and >> 22 gives 3, so low comes out as 0.
            // The mask keeps high in 0..15.
            high = (high * 1025 + (1 << 21)) >> 22;
            high &= 15;
        }
        else if (gamma == 95232)
        {
            high = (high * 11275 + (1 << 23)) >> 24;
            // Branch-free wrap: when high exceeds 43, (43 - high) >> 31 is -1, so the mask keeps
            // high and XOR with itself gives 0. So 44 becomes 0, while 0..43 pass through
            // unchanged.
            high ^= ((43 - high) >> 31) & high;
        }
        else
        {
            throw new ArgumentException(StringTable.GetString(1246117145));
        }

        var low = value - high * 2 * gamma;
        // 4190208 is (8380417 - 1) / 2. When low is above it, the sign shift yields -1 and the
        // modulus is subtracted, which centres low around zero. Example: value 8380416 with gamma
        // 261888 gives high 16, masked to 0, and low 8380416 becomes -1.
        low -= (4190208 - low) >> 31 & 8380417;
        return new int[] { low, high };
    }

    /// <summary>
    /// Returns 0 when low lies within bound of zero on either side of the modulus, or exactly at
    /// modulus - bound with high 0; otherwise it returns 1. The bound is read from state on every
    /// call. With bound 100: low 50 gives 0, and low 8380317 gives 0 only when high is 0.
    /// </summary>
    public static int MakeHint(int low, int high, BlockCipherState state)
    {
        var bound = state.GetMaxSize();
        var modulus = 8380417;
        return (low <= bound || low > modulus - bound || (low == modulus - bound && high == 0)) ? 0 : 1;
    }

    /// <summary>
    /// With hint 0 the high part from Decompose is returned unchanged. Otherwise high moves one
    /// step toward the sign of low and wraps within Decompose's range, 0..15 or 0..43; a low of
    /// exactly 0 counts as a downward step. Examples: gamma 261888, high 15, low 5 gives 0; gamma
    /// 95232, high 0, low -3 gives 43.
    /// </summary>
    public static int UseHint(int value, int hint, int gamma)
    {
        var parts = Decompose(value, gamma);
        var low = parts[0];
        var high = parts[1];

        if (hint == 0)
        {
            return high;
        }

        if (gamma == 261888)
        {
            if (low > 0)
            {
                return high + 1 & 15;
            }

            return high - 1 & 15;
        }

        if (gamma == 95232)
        {
            if (low > 0)
            {
                if (high != 43)
                {
                    return high + 1;
                }

                return 0;
            }

            if (high != 0)
            {
                return high - 1;
            }

            return 43;
        }

        throw new ArgumentException(StringTable.GetString(1246117145));
    }
}

/// <summary>
/// Adds one RuleEntry as the default token, named by a string-table entry and carrying
/// Value2.TextSymbol058. The tree argument is not read.
/// </summary>
internal sealed class DefaultFieldHandler : AttributeWriterBase
{
    protected override void WriteDefaultToken(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.Add(new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol058));
    }
}

/// <summary>
/// Holds an offset and a length behind overloaded get/set methods. An offset of zero means
/// LayoutDefaults.DefaultOffset in the Effective* results, while the plain results use the stored
/// numbers.
/// </summary>
internal sealed class LayoutSpan
{
    private int offset;

    private int length;

    internal LayoutSpan(int offset, int length)
    {
        Offset(offset);
        Length(length);
    }

    internal LayoutSpan(LayoutSpan other)
    {
        Offset(other.Offset());
        Length(other.Length());
    }

    internal int Offset()
    {
        return offset;
    }

    internal void Offset(int value)
    {
        offset = value;
    }

    /// <summary>
    /// Zero is the only value that gets replaced; negative offsets come back as stored. Example:
    /// offset 0 and length 10 give EndOffset 10 and EffectiveEnd 10 + LayoutDefaults.DefaultOffset.
    /// </summary>
    internal int EffectiveOffset()
    {
        if (Offset() != 0)
        {
            return Offset();
        }

        return LayoutDefaults.DefaultOffset;
    }

    internal int Length()
    {
        return length;
    }

    internal void Length(int value)
    {
        length = value;
    }

    internal int EndOffset()
    {
        return Length() + Offset();
    }

    internal int EffectiveEnd()
    {
        return Length() + EffectiveOffset();
    }
}

/// <summary>
/// A chain of ITypeResolver instances that reports itself read-only to list callers. EnsureWritable
/// throws for them, whereas AddFilter writes to items directly, so that method is the way to fill
/// the chain.
/// </summary>
internal class CompositeFilter : GuardedList<ITypeResolver>, ITypeResolver, IPolicyCheck
{
    public CompositeFilter() : base(null)
    {
    }

    public override bool IsReadOnly => true;

    protected override void EnsureWritable()
    {
        ErrorReporter3.ThrowReadOnly();
    }

    /// <summary>
    /// Asks the resolvers in insertion order and returns the first non-null result, or null when
    /// none answers or the list is empty. The order of AddFilter calls therefore decides
    /// precedence.
    /// </summary>
    public DelegateFactories ResolveType(Type type, SerializationContext context)
    {
        foreach (var resolver in items)
        {
            var factories = resolver.ResolveType(type, context);
            if (factories != null)
            {
                return factories;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds the new instance.
    /// </summary>
    internal void AddFilter(ITypeResolver resolver)
    {
        // Null and EmptyTypeResolver add nothing to a lookup, so they are dropped rather than
        // stored.
        if (resolver == null || resolver is EmptyTypeResolver)
        {
            return;
        }

        if (resolver is CompositeFilter composite)
        {
            // A nested composite is flattened: its resolvers are appended in their own order
            // instead of the composite being stored as one entry.
            items.AddRange(composite);
            return;
        }

        items.Add(resolver);
    }

    /// <summary>
    /// Every resolver must pass PolicyCheckHelper.Check, and the loop stops at the first failure.
    /// An empty chain passes.
    /// </summary>
    bool IPolicyCheck.IsAllowed(SerializationContext context)
    {
        foreach (var resolver in items)
        {
            if (!PolicyCheckHelper.Check(resolver, context))
            {
                return false;
            }
        }

        return true;
    }

    public override string ToString()
    {
        var builder = new StringBuilder(StringTable.GetString(1247211564));
        foreach (var resolver in items)
        {
            builder.Append(resolver);
            builder.Append(StringTable.GetString(1247083913));
        }

        if (items.Count > 0)
        {
            // Cuts two characters from the end, removing what followed the last resolver before
            // ']' is added. The guard keeps the prefix intact when the list is empty.
            builder.Length -= 2;
        }

        builder.Append(']');
        return builder.ToString();
    }
}

/// <summary>
/// Pairs a root value with absolute 64-bit offsets read from a binary image. The array has one more
/// entry than the header count, so entries i and i + 1 bound item i.
/// </summary>
internal sealed class LongOffsetTable
{
    private readonly long root;
    private readonly long[] offsets;

    private LongOffsetTable(long root, long[] offsets)
    {
        this.root = root;
        this.offsets = offsets;
    }

    /// <summary>
    /// Reads the header, seeks to its table, and rebases each stored Int64 by baseOffset + shift.
    /// It then appends the header's end offset, rebased the same way, as a closing entry. Example:
    /// base 100, shift 20, stored values 0 and 40, end 70 give [120, 160, 190].
    /// </summary>
    internal static LongOffsetTable Load(byte[] data, long baseOffset, long shift)
    {
        var reader = new BinaryReader(new MemoryStream(data));
        var header = OffsetHeader.Read(reader);
        reader.BaseStream.Position = header.GetTablePosition();
        var values = new long[header.GetCount() + 1];
        for (var i = 0; i < header.GetCount(); i++)
        {
            values[i] = baseOffset + shift + reader.ReadInt64();
        }

        values[header.GetCount()] = baseOffset + shift + header.GetEndOffset();
        return new LongOffsetTable(header.GetRoot(), values);
    }

    internal long Root()
    {
        return root;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it show up in this table.
    /// </summary>
    internal long[] Offsets()
    {
        return offsets;
    }
}

internal static class ParameterDefaults
{
    /// <summary>
    /// Gets default value for specified parameter.
    /// </summary>
    /// <param name="parameter"><see cref="ParameterInfo" /> instance</param>
    /// <param name="defaultValue">Default value for parameter</param>
    /// <returns>True if parameter has valid default value</returns>
    public static bool TryGetDefault(ParameterInfo parameter, out object defaultValue)
    {
        // Asks whether a default exists before reading it, because for DateTime parameters the
        // check can throw; in that case canRead is false and DefaultValue is never touched.
        var hasDefault = TryHasDefaultValue(parameter, out var canRead);
        defaultValue = null;
        if (hasDefault)
        {
            if (canRead)
            {
                defaultValue = parameter.DefaultValue;
            }

            var nullableParameter = parameter.ParameterType.IsGenericType &&
                                    parameter.ParameterType.GetGenericTypeDefinition() == typeof(Nullable<>);
            // A null default on a non-nullable value type is replaced with a zero-filled instance,
            // so callers get a value rather than null. This also covers the unreadable DateTime
            // case above.
            if (defaultValue == null && parameter.ParameterType.IsValueType && !nullableParameter)
            {
                defaultValue = CreateUninitialized(parameter.ParameterType);
            }

            // For a nullable enum whose default comes back as a plain number, for example 1,
            // Enum.ToObject turns it into the enum value 1 of the underlying enum type.
            if (defaultValue != null && nullableParameter)
            {
                var valueType = Nullable.GetUnderlyingType(parameter.ParameterType);
                if (valueType != null && valueType.IsEnum)
                {
                    defaultValue = Enum.ToObject(valueType, defaultValue);
                }
            }
        }

        return hasDefault;
    }

    /// <summary>
    /// canRead is true unless HasDefaultValue threw a FormatException for a DateTime parameter,
    /// which is then reported as having a default. Exceptions of other types, or for other
    /// parameter types, propagate.
    /// </summary>
    public static bool TryHasDefaultValue(ParameterInfo parameter, out bool canRead)
    {
        canRead = true;
        try
        {
            return parameter.HasDefaultValue;
        }
        catch (FormatException) when (parameter.ParameterType == typeof(DateTime))
        {
            canRead = false;
            return true;
        }
    }

    [MetadataAttribute3("ReflectionAnalysis", "IL2067:UnrecognizedReflectionPattern",
        Sixth =
            "CreateValueType is only called on a ValueType. You can always create an instance of a ValueType.")]
    internal static object CreateUninitialized(Type type)
    {
        // GetUninitializedObject allocates without running any constructor, so a value type comes
        // back with all fields zero.
        return FormatterServices.GetUninitializedObject(type);
    }
}

internal sealed class OptionalMarker : SingleCharListMarker
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    internal OptionalMarker() : base('o', true)
    {
    }
}

/// <summary>
/// Decodes bytes with the given encoding. It first strips zero padding, and falls back to a code
/// page named in the string table when the encoding yields an empty string.
/// </summary>
internal sealed class FallbackDecoder : TextDecoderBase
{
    private readonly Encoding encoding;

    public FallbackDecoder(Encoding encoding)
    {
        this.encoding = encoding;
    }

    /// <summary>
    /// Returns the decoded text.
    /// </summary>
    /// <remarks>
    /// <para>If every even byte is 0, only the odd bytes are decoded.</para>
    /// <para>If the encoding yields no text, a fallback code page is used.</para>
    /// </remarks>
    public override string Decode(byte[] data)
    {
        var bytes = data;
        if (IsZeroPaddedUtf16(data))
        {
            bytes = ExtractLowBytes(data);
        }

        // Decoding runs once here to test for emptiness and again at the return. Empty input also
        // takes the fallback path.
        if (encoding.GetString(bytes).Length == 0)
        {
            return Encoding.GetEncoding(StringTable.GetString(1247145895)).GetString(bytes);
        }

        return encoding.GetString(bytes);
    }

    private static bool IsZeroPaddedUtf16(byte[] data)
    {
        // An odd length cannot be byte pairs. An empty array passes this check and the loop below,
        // so it counts as padded and yields an empty array.
        if (data.Length % 2 == 1)
        {
            return false;
        }

        for (var i = 0; i < data.Length; i++)
        {
            if (i % 2 == 0 && data[i] != 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keeps the byte at each odd index: 00 41 00 42 becomes 41 42.
    /// </summary>
    private static byte[] ExtractLowBytes(byte[] data)
    {
        var array = new byte[data.Length / 2];
        for (var i = 0; i < array.Length; i++)
        {
            array[i] = data[i * 2 + 1];
        }

        return array;
    }
}

/// <summary>
/// Multiplies a point by a scalar with a comb over a precomputed table. Each column gathers width
/// bits spaced columns apart into a table index, and the running result is doubled and the entry
/// added. At the end, the point from info.GetFillStyle() is added.
/// </summary>
internal sealed class ErrorCorrectionEncoder : EncoderBase
{
    protected override TreeNode4 EncodeCodeWord(TreeNode4 point, BigNumber2 scalar)
    {
        var curve = point.GetCurve();
        var size = ObjectTypeResolver.GetDepth(curve);
        // A scalar longer than the curve depth is rejected before any table work.
        if (scalar.BitLength() > size)
        {
            throw new InvalidOperationException(StringTable.GetString(1246135000));
        }

        StyledElement info = ObjectTypeResolver.ResolveItem(point);
        ColorPack table = info.GetLineStyle();
        int width = info.GetStyleIndex();
        // Ceiling division. With size 256 and width 5: columns = 52, fullWidth = 260, and column 1
        // reads bits 259, 207, 155, 103 and 51.
        int columns = (size + width - 1) / width;
        int fullWidth = columns * width;
        uint[] bits = ArrayOps.FromBigInteger(fullWidth, scalar);
        TreeNode4 result = curve.GetInfinity();
        for (var column = 1; column <= columns; ++column)
        {
            var index = 0U;
            for (var bit = fullWidth - column; bit >= 0; bit -= columns)
            {
                // Bit i sits in word i >> 5 at position i & 31. The higher bits in word are
                // cancelled by the next three lines.
                var word = bits[bit >> 5] >> (bit & 31);
                // Together with the next two lines this computes index = (index << 1) | (word &
                // 1), appending exactly one bit through fixed XOR and shift steps.
                index ^= word >> 1;
                index <<= 1;
                index ^= word;
            }

            TreeNode4 entry = table.Lookup((int)index);
            // Doubling before the add means column 1's entry ends up doubled columns - 1 times.
            // That matches the highest bit position read in each tooth.
            result = result.TwicePlus(entry);
        }

        return result.Add(info.GetFillStyle());
    }
}

internal sealed class ReservedBlock
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ReservedBlock()
    {
    }
}

/// <summary>
/// A numeric token that keeps its double. WriteTo emits the value through
/// FormatHelper.FormatDoubleTwoPlaces, and GetNumber returns it unchanged.
/// </summary>
internal sealed class RealNumberToken : Value2
{
    private readonly double value;

    internal RealNumberToken(double value) : base(ValueKind4.Real, value)
    {
        this.value = value;
    }

    internal override void WriteTo(StringBuilder builder)
    {
        builder.Append(FormatHelper.FormatDoubleTwoPlaces(value));
    }

    internal override double GetNumber()
    {
        return value;
    }

    internal double RoundedValue()
    {
        // Treats the stored value as points and returns it converted to millimetres through
        // CssLength.
        return new CssLength(value, LengthUnit.Point).ConvertTo(LengthUnit.Millimeter);
    }
}

/// <summary>
/// A tree of static keys, each made by branching its parent with a string-table suffix. Static
/// initializers run in declaration order, so a key moved above its parent would call Branch on
/// null.
/// </summary>
internal abstract class ObjectIdentifiers3
{
    protected ObjectIdentifiers3()
    {
    }

    public static readonly ItemKey2 RootOid = new ItemKey2(StringTable.GetString(1245979159));

    public static readonly ItemKey2 BaseOid = RootOid.Branch(StringTable.GetString(1247029289));

    public static readonly ItemKey2 BaseLeafOne = BaseOid.Branch(StringTable.GetString(1245979143));

    public static readonly ItemKey2 BaseLeafTwo = BaseOid.Branch(StringTable.GetString(1245979123));

    public static readonly ItemKey2 BaseLeafThree = BaseOid.Branch(StringTable.GetString(1245979119));

    public static readonly ItemKey2 BaseLeafFour = BaseOid.Branch(StringTable.GetString(1245979099));

    public static readonly ItemKey2 BaseLeafFive = BaseOid.Branch(StringTable.GetString(1245979095));

    public static readonly ItemKey2 BaseLeafSix = BaseOid.Branch(StringTable.GetString(1245979075));

    public static readonly ItemKey2 BaseLeafSeven = BaseOid.Branch(StringTable.GetString(1245979071));

    public static readonly ItemKey2 BaseLeafEight = BaseOid.Branch(StringTable.GetString(1245979051));

    public static readonly ItemKey2 GroupAlpha = BaseOid.Branch(StringTable.GetString(1245979047));

    /// <summary>
    /// The same suffixes recur under BaseOid, GroupAlpha, GroupBeta and GroupGamma, so these keys
    /// differ only by their parent.
    /// </summary>
    public static readonly ItemKey2 GroupAlphaFirst = GroupAlpha.Branch(StringTable.GetString(1247029289));

    public static readonly ItemKey2 GroupAlphaSecond = GroupAlpha.Branch(StringTable.GetString(1247106046));

    public static readonly ItemKey2 GroupBeta = BaseOid.Branch(StringTable.GetString(1245979037));

    public static readonly ItemKey2 GroupBetaFirst = GroupBeta.Branch(StringTable.GetString(1247029289));

    public static readonly ItemKey2 GroupBetaSecond = GroupBeta.Branch(StringTable.GetString(1247106046));

    public static readonly ItemKey2 GroupBetaThird = GroupBeta.Branch(StringTable.GetString(1247088233));

    public static readonly ItemKey2 GroupBetaFourth = GroupBeta.Branch(StringTable.GetString(1247088225));

    public static readonly ItemKey2 GroupGamma = BaseOid.Branch(StringTable.GetString(1245979017));

    public static readonly ItemKey2 GroupGammaFirst = GroupGamma.Branch(StringTable.GetString(1247029289));

    public static readonly ItemKey2 GroupGammaSecond = GroupGamma.Branch(StringTable.GetString(1247106046));

    public static readonly ItemKey2 GroupGammaThird = GroupGamma.Branch(StringTable.GetString(1247088233));

    public static readonly ItemKey2 GroupDelta = BaseOid.Branch(StringTable.GetString(1245979013));
}

/// <summary>
/// Writes a SampledFunction built from a shape or a gradient fill, either linked or plain. Domain,
/// range and channel counts go to the base constructor, and the sample bits go to the stream.
/// </summary>
internal sealed class SequenceWriter : BinnedRangeLayout
{
    private readonly SampledFunction function;

    private SequenceWriter(ExportContext6 context, SampledFunction function)
        : base(context, function.GetDomain(), function.GetRange(), function.GetInputCount(), function.GetOutputCount())
    {
        this.function = function;
    }

    internal static SequenceWriter Create(ExportContext6 context, FramedShape shape)
    {
        return new SequenceWriter(context, SampledFunction.Create(shape));
    }

    internal static SequenceWriter CreateLinked(ExportContext6 context, FramedShape shape)
    {
        return new SequenceWriter(context, SampledFunction.CreateLinked(shape));
    }

    internal static SequenceWriter Create(ExportContext6 context, GradientFill fill)
    {
        return new SequenceWriter(context, SampledFunction.Create(fill));
    }

    internal static SequenceWriter CreateLinked(ExportContext6 context, GradientFill fill)
    {
        return new SequenceWriter(context, SampledFunction.CreateLinked(fill));
    }

    internal override void WriteBody(ElementWriter2 writer)
    {
        // The base entries come first, then the bits per sample as a one-element array, then the
        // sizes from the function.
        base.WriteBody(writer);
        writer.WriteArray(StringTable.GetString(1247091784), new int[] { function.GetBitsPerSample() });
        writer.WriteArray(StringTable.GetString(1247091780), function.GetSize());
    }

    /// <summary>
    /// Puts the function's samples into this object's stream from GetStream.
    /// </summary>
    protected override void BeforeWrite()
    {
        function.WriteSamples(GetStream());
    }

    protected override int GetBinCount()
    {
        return 0;
    }
}

/// <summary>
/// The footnote area of a column. Its width and Y are recomputed from the parent on each read and
/// its setters do nothing. In modern layout its bounds are fitted around one floating object
/// overlapping the page body; in legacy layout the base bounds are used.
/// </summary>
internal sealed class FootnoteArea : LayoutNodeBase
{
    /// <summary>
    /// Finds one intersecting floating item and measures the free space above, below and beside it.
    /// It then picks a vertical or a side rectangle by ratio thresholds. The base bounds are used
    /// when the layout is legacy, no obstacle is found, or more than one is found.
    /// </summary>
    internal override void ComputeBounds()
    {
        var page = Parent().AsPage();
        var height = page.GetBottom() - page.GetTop();
        var area = new Rectangle(page.Gap, page.GetTop(), page.GetOuterLeft(), height);
        if (!page.GetDocumentNode().IsModernLayout())
        {
            base.ComputeBounds();
            return;
        }

        var obstacle = Rectangle.Empty;
        foreach (EditContext item in page.GetFloatingItems())
        {
            if (item.IsBehindText())
            {
                // Scanning stops at the first item behind text, so items after it are never
                // considered as obstacles.
                break;
            }

            var bounds = item.GetWrapBounds(area.X, area.Width).ToRectangle();
            if (!area.IntersectsWith(bounds))
            {
                continue;
            }

            if (obstacle.IsEmpty)
            {
                obstacle = bounds;
                continue;
            }

            // A second intersecting item cancels the obstacle, and the method falls back to the
            // base bounds.
            obstacle = Rectangle.Empty;
            break;
        }

        if (obstacle.IsEmpty)
        {
            base.ComputeBounds();
            return;
        }

        var leftSpace = obstacle.Left - page.Gap;
        var rightSpace = page.GetLeftEdge() - obstacle.Right;
        var sideSpace = Math.Max(leftSpace, rightSpace);
        var spaceAbove = obstacle.Y - page.GetTop();
        var spaceBelow = page.GetBottom() - obstacle.Bottom;
        double aboveValue = spaceAbove;
        double overlap = Math.Min(page.GetBottom(), obstacle.Bottom) - Math.Max(page.GetTop(), obstacle.Top);
        int chosenSpace;
        // Example: height 1000, obstacle 300..500 from the top, so spaceAbove is 300, overlap 200
        // and spaceBelow 500. Since 300 <= 500, the test is 300 >= 0.8 * 800 = 640, which fails,
        // so the space below (500) is chosen.
        if (spaceAbove <= height / 2.0)
        {
            chosenSpace = aboveValue >= 0.8 * (height - overlap) ? spaceAbove : spaceBelow;
        }
        else
        {
            chosenSpace = aboveValue >= 0.75 * height - 0.6666666666666666 * overlap ? spaceAbove : spaceBelow;
        }

        // Continuing: sideSpace 150 on width 600 gives a ratio of 0.25. In the below branch, 500 >
        // 1000 * 0.25 / 2 = 125, so the area goes below the obstacle.
        var sideRatio = (double)sideSpace / page.GetOuterLeft();
        bool useVerticalSpace;
        // The choice is compared by value, so when the spaces above and below are equal the
        // above-branch thresholds apply.
        if (chosenSpace == spaceAbove)
        {
            if (sideRatio <= 0.25)
            {
                useVerticalSpace = chosenSpace >= height * 2 * sideRatio;
            }
            else if (sideRatio <= 0.5)
            {
                useVerticalSpace = chosenSpace >= height * (sideRatio + 0.25);
            }
            else
            {
                useVerticalSpace = chosenSpace >= height * 0.5 * (sideRatio + 1.0);
            }
        }
        else if (sideRatio <= 0.5)
        {
            useVerticalSpace = chosenSpace > height * sideRatio / 2.0;
        }
        else if (sideRatio <= 0.75)
        {
            useVerticalSpace = chosenSpace > height * (sideRatio - 0.25);
        }
        else
        {
            useVerticalSpace = chosenSpace > height * (2.0 * sideRatio - 1.0);
        }

        Rectangle rect;
        if (useVerticalSpace)
        {
            if (chosenSpace == spaceAbove)
            {
                // The rectangle is relative to the parent, so page-space coordinates have
                // Parent().Y() and Parent().X() subtracted.
                rect = new Rectangle(0, 0, Parent().GetOuterLeft(), obstacle.Top - Parent().Y());
            }
            else
            {
                rect = new Rectangle(0, obstacle.Bottom - Parent().Y(), Parent().GetOuterLeft(), spaceBelow);
            }
        }
        else
        {
            // Uses the wider side. The left side runs from page.Gap to the obstacle and the right
            // side from the obstacle to the area's right edge, both clamped to the parent's
            // horizontal extent.
            var left = ((leftSpace == sideSpace) ? page.Gap : obstacle.Right);
            left = Math.Max(left, Parent().X());
            var right = ((leftSpace == sideSpace) ? obstacle.Left : area.Right);
            right = Math.Min(right, Parent().Right());
            rect = new Rectangle(left - Parent().X(), 0, right - left,
                page.GetBottom() - Parent().Y());
        }

        // An empty result falls back to the base bounds when there is one column or the obstacle
        // spans the whole width. Otherwise a 1x1 rectangle keeps the area in place.
        if (rect.Width <= 0 || rect.Height <= 0)
        {
            var columnCount = ((ColumnNode)Parent()).GetSection().GetPageSetup().GetColumnCount();
            var coversWidth = obstacle.Left <= page.Gap && !(page.GetLeftEdge() > obstacle.Right);
            if (columnCount == 1 || coversWidth)
            {
                base.ComputeBounds();
                return;
            }

            SetBounds(new Rectangle(rect.X, rect.Y, 1, 1));
            return;
        }

        SetBounds(rect);
    }

    /// <summary>
    /// False when the column has no host or the host is empty, and true when the column itself is
    /// empty. Otherwise it is true when the host's first child belongs to a different column.
    /// </summary>
    internal static bool IsFootnoteOnPage(ColumnNode column)
    {
        if (column.GetHost() == null || column.GetHost().HasNoChildren())
        {
            return false;
        }

        if (column.HasNoChildren())
        {
            return true;
        }

        var firstColumn = ListNode.GetOwner(column.GetHost().FirstChild()).FindAncestor(DocumentPartKinds.Column);
        return (object)firstColumn != column;
    }

    /// <summary>
    /// Gets a value which indicates whether it is necessary to format and render
    /// footnote elements above the footnote area.
    /// </summary>
    internal bool HasContentAbove()
    {
        return GetBounds().Y > 0;
    }

    internal override DocumentPartKinds Kind()
    {
        return DocumentPartKinds.Footnote;
    }

    internal override int Width()
    {
        // The width is copied from the parent on every read; SetWidth is empty, so outside
        // assignments cannot override it.
        base.SetWidth(Parent().Width());
        return base.Width();
    }

    internal override void SetWidth(int value)
    {
    }

    /// <summary>
    /// Computed on every read; the empty SetY override makes base.SetY the only writer.
    /// </summary>
    internal override int Y()
    {
        var source = (ContentSource)Parent();
        if (GetEffectivePosition(source) == FootnotePosition.BottomOfPage)
        {
            var offset = GetFootnoteOffset(source, true);
            var bounds = source.GetHost().GetBounds();
            var bottom = bounds.Y + bounds.Height;
            var available = bottom - offset;
            // Example: host spans 0..1000, area height 200, offset 850, so available is 150.
            // Legacy layout places the area at 850 below the content; modern layout places it at
            // 800, flush with the bottom.
            base.SetY(!GetDocumentNode().IsModernLayout() && available < Height() ? offset : bottom - Height());
            return base.Y();
        }

        var spacing = LayoutMeasurer.GetSpacingTotal(
            (LayoutItem4)(source as ColumnNode ?? ((BoxInfo)source).GetColumnInfo().GetColumn()), true);
        var hostBounds = source.GetHost().GetBounds();
        // For other positions the area sits at the host top, or lower if the column's spacing
        // total is larger.
        base.SetY(Math.Max(hostBounds.Y, spacing));
        return base.Y();
    }

    internal override void SetY(int value)
    {
    }

    internal override CompositeNode5 CloneAndInsert()
    {
        var column = (ColumnNode)Parent();
        // A column that ends its story is cloned and inserted; otherwise the next column is used
        // to host the new story.
        column = (column.EndsStory() ? ((ColumnNode)column.CloneAndInsert()) : column.GetNextColumn());
        return GetParentContainer().CreateStory(column, true);
    }

    protected override StoryType GetPrimaryStoryType()
    {
        return StoryType.FootnoteSeparator;
    }

    protected override StoryType GetAlternateStoryType()
    {
        return StoryType.FootnoteContinuationSeparator;
    }

    protected override StoryType GetAuxStoryType()
    {
        return StoryType.FootnoteContinuationNotice;
    }

    /// <summary>
    /// Legacy layout only: it is true when the footnotes continue from another column and the
    /// parent's parent has no header or footer. With a header or footer it is true only when the
    /// first column's section is this column's section.
    /// </summary>
    protected override bool UsesAlternateStory()
    {
        if (GetDocumentNode().IsModernLayout())
        {
            return false;
        }

        var column = (ColumnNode)Parent();
        if (!IsFootnoteOnPage(column))
        {
            return false;
        }

        if (!LayoutSettings.HasHeaderFooter(Parent().GetParent()))
        {
            return true;
        }

        var firstColumn = ListNode.GetOwner(column.GetHost().FirstChild()).FindAncestor(DocumentPartKinds.Column);
        var section = ((ColumnNode)firstColumn).GetSection();
        if ((object)section != column.GetSection())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// We need to incorporate the height of the preceding element into the position of footnotes
    /// and footnote separators if such a preceding element is anchored within the
    /// current column.
    /// </summary>
    internal static int GetFootnoteOffset(ContentSource source, bool ignoreFloating)
    {
        // For a column, the offset is its content height. In single-column setups it adds the
        // height of the last line, if that line holds a footnote or the layout is modern. Unless
        // ignoreFloating is set, it is pushed down past anchored floating items.
        if (source is ColumnNode column)
        {
            var offset = column.ContentHeight();
            if (GetPrecedingEntity(column) is ParagraphContext line && column.GetSection().GetPageSetup().GetColumnCount() <= 1)
            {
                var hasFootnote = ParagraphContext.ContainsItemOfType(line, typeof(FootnoteItem));
                if (column.GetDocumentNode().IsModernLayout() || hasFootnote)
                {
                    offset += line.GetLineBox().GetBottom() - line.GetLineBox().Top;
                }
            }

            if (!ignoreFloating)
            {
                TableLayout floatingLayout = column.GetPage().GetFloatingLayout(false);
                if (floatingLayout != null && source.GetHost() != null && FloatingRules.AffectsFootnotes(column))
                {
                    // Example: column Y 100 and offset 300 give a limit of 400. A floating bottom
                    // at 450 raises the offset by 50, to 350.
                    var limit = ((LayoutEntity)source).Y() + offset;
                    var maxBottom = 0;
                    foreach (EditContext item in floatingLayout.GetChildren())
                    {
                        if ((object)item.GetAnchor().FindAncestor(DocumentPartKinds.Column) != column)
                        {
                            continue;
                        }

                        if (item.GetKind() == 21595 || item.IsWrapped())
                        {
                            maxBottom = Math.Max(maxBottom, item.GetLayoutBounds().GetBottom());
                        }
                    }

                    if (maxBottom > limit)
                    {
                        offset += maxBottom - limit;
                    }
                }
            }

            return offset;
        }

        // Any other source is treated as a BoxInfo. Its column's Y plus that column's offset, with
        // floating items counted, is returned.
        var previous = ((BoxInfo)source).GetColumnInfo().GetColumn();
        return previous.Y() + GetFootnoteOffset((ContentSource)previous, false);
    }

    /// <summary>
    /// Determines the effective footnote position that must be used to process the footnote area.
    /// </summary>
    private FootnotePosition GetEffectivePosition(ContentSource source)
    {
        // For modern, non-continuous, single-column sections, the footnote position comes from the
        // section of the host's first column instead of the source's own section.
        if (!source.GetSection().IsContinuousSection() && GetDocumentNode().IsModernLayout() &&
            source.GetSection().GetPageSetup().GetColumnCount() == 1)
        {
            var firstColumn = ListNode.GetOwner(source.GetHost().FirstChild()).FindAncestor(DocumentPartKinds.Column);
            return ((ColumnNode)firstColumn).GetSection().GetPageSetup().GetFootnotePosition();
        }

        return source.GetSection().GetPageSetup().GetFootnotePosition();
    }

    private static LayoutEntity GetPrecedingEntity(ColumnNode column)
    {
        var last = column.GetLastEntity();
        if (last != null && last.Kind() == DocumentPartKinds.Line)
        {
            var line = (ParagraphContext)last;
            // A trailing empty line that is not the last line is skipped, so the line before it
            // decides the footnote offset.
            if (line.IsEmptyLine() && !line.IsLastLine())
            {
                return last.PreviousEntity();
            }
        }

        return last;
    }

    /// <summary>
    /// Fixes discrepancies in order of footnotes in a footnote area.
    /// </summary>
    internal void LinkFootnotes(List<FootnoteItem> footnotes)
    {
        // Links each footnote's section to the next one where they are out of order. It then
        // rewires the area's first and last children to outer neighbours captured before the
        // relinking.
        if (footnotes.Count == 0)
        {
            return;
        }

        // The outer neighbours are read before any sibling pointers change; afterwards they could
        // no longer be found.
        LinkedNode outerPrevious = GetFirstElement().GetPrevious();
        LinkedNode outerNext = GetLastElement().GetNext();
        var changed = false;
        int i;
        for (i = 0; i < footnotes.Count - 1; i++)
        {
            var current = (TableCellInfo)footnotes[i].Section();
            var next = (TableCellInfo)footnotes[i + 1].Section();
            var previousOfLast = current.GetLastNode().GetNext();
            var firstOfNext = next.GetFirstNode();
            if ((object)previousOfLast == firstOfNext)
            {
                continue;
            }

            current.GetLastNode().SetNextSibling((LayoutEntity)next.GetFirstNode());
            next.GetFirstNode().SetPreviousSibling((LayoutEntity)current.GetLastNode());
            changed = true;
        }

        // When all pairs were already adjacent, nothing needs reattaching.
        if (!changed)
        {
            return;
        }

        SetLastChild((LayoutEntity)((TableCellInfo)footnotes[footnotes.Count - 1].Section()).GetFirstNode());
        LastChild().SetNextSibling((LayoutEntity)outerNext);
        outerNext?.SetPreviousSibling(LastChild());
        var owner = (FootnoteItem)ListNode.GetOwner((LayoutEntity)GetFirstElement());
        var firstNode = ((TableCellInfo)footnotes[0].Section()).GetFirstNode();
        // When the first element's footnote lies in this column, the first footnote's node becomes
        // the first child. Otherwise the code walks back from the first element to a node whose
        // reference lies in this column and links it forward.
        if ((object)owner.FindAncestor(DocumentPartKinds.Column) == Parent())
        {
            SetFirstChild((LayoutEntity)firstNode);
            FirstChild().SetPreviousSibling((LayoutEntity)outerPrevious);
            outerPrevious?.SetNextSibling(FirstChild());
            return;
        }

        LinkedNode node = GetFirstElement();
        while ((object)((TableCellInfo)node.GetParent()).GetReference().FindAncestor(DocumentPartKinds.Column) != Parent())
        {
            node = node.GetPrevious();
        }

        node.SetNextSibling((LayoutEntity)firstNode);
        firstNode.SetPreviousSibling((LayoutEntity)node);
    }
}

/// <summary>
/// Parameter-only attribute, not inherited, that carries one boolean returned by IsEnabled.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class FlagAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool value;

    public FlagAttribute(bool value)
    {
        this.value = value;
    }

    public bool IsEnabled()
    {
        return value;
    }
}

/// <summary>
/// Resolves items by path and falls back to a single lazily created DefaultItem(8). That fallback
/// is shared by every miss.
/// </summary>
internal sealed class FallbackRegistry : ItemBag<ArrayMapper>
{
    private ArrayMapper fallback;

    public FallbackRegistry(Collection2 collection, DocumentContext5 context) : base(collection, context)
    {
    }

    private ArrayMapper GetFallback()
    {
        return fallback ?? (fallback = new DefaultItem(8));
    }

    public override ArrayMapper ResolveByName(string path)
    {
        // An unknown path and a known path whose base lookup returns null both yield the same
        // fallback instance.
        if (!GetSource().GetEntries().ContainsKey(path))
        {
            return GetFallback();
        }

        return (base.ResolveByName(path) ?? GetFallback());
    }
}

/// <summary>
/// Writes a PDF from layout nodes. CreateOutput picks the tagging visitor and Initialize opens the
/// writer on the save stream. WriteNode writes each node, and Finish closes the visitor's structure
/// into the writer. Finish therefore needs both earlier overrides to have run.
/// </summary>
internal sealed class PdfSaveWorker : SaveHandlerBase
{
    private PdfDocumentWriter writer;

    private NodeVisitorBase2 visitor;

    public PdfSaveWorker()
    {
    }

    protected override TagOutput CreateOutput(SaveContext2 context)
    {
        var pdfSaveOptions = (PdfSaveOptions)context.Options;
        // Options that require no tags get a NullNodeVisitor. Otherwise a TaggedNodeVisitor is
        // built from the language, artifact, accessibility, attachment-mode and floating-shape
        // settings.
        visitor = ((!pdfSaveOptions.RequiresTags())
            ? (NodeVisitorBase2)new NullNodeVisitor()
            : new TaggedNodeVisitor(new ImportOptions(pdfSaveOptions.ExportLanguageToSpanTag, GetDocumentLanguage(context),
                pdfSaveOptions.ExportParagraphGraphicsToArtifact,
                pdfSaveOptions.GetComplianceSettings().IsAccessible(),
                pdfSaveOptions.AttachmentsEmbeddingMode ==
                PdfAttachmentsEmbeddingMode.Annotations,
                pdfSaveOptions.ExportFloatingShapesAsInlineTag)));

        return new TagOutput(visitor, false, true);
    }

    protected override void Initialize(SaveContext2 context, LayoutContext3 layout)
    {
        var properties = ((PdfSaveOptions)context.Options).GetShapeProperties(context.Document);
        writer = new PdfDocumentWriter(context.Stream, properties);
        writer.GetStructure().Add(layout);
        writer.GetStructure().Add(GetDocumentLanguage(context));
    }

    private static string GetDocumentLanguage(SaveContext2 context)
    {
        // The language name comes from the locale of the default font; when it is empty, a
        // string-table value is used instead.
        var text = CodeFallback.GetLanguageName(context.Document.Styles.GetDefaultFont().GetLocaleId());
        if (!StringHelper.HasValue(text))
        {
            text = StringTable.GetString(1247032035);
        }

        return text;
    }

    protected override bool ShouldExportCustomProperties(SaveOptions options)
    {
        return ((PdfSaveOptions)options).CustomPropertiesExport != PdfCustomPropertiesExport.None;
    }

    protected override void WriteNode(LayoutItem2 node)
    {
        writer.Write(node);
    }

    /// <summary>
    /// The visitor is left first so that its owner and children are complete before they are added
    /// to the structure. The writer is closed last.
    /// </summary>
    protected override SaveOutputParameters Finish()
    {
        visitor.Leave();
        writer.GetStructure().Add(visitor.Owner());
        writer.GetStructure().Add(visitor.Children());
        writer.Close();
        return new SaveOutputParameters(StringTable.GetString(1247036761));
    }
}

internal sealed partial class EntryCollection2
{
    /// <summary>
    /// Both arrays come from the config given to the constructor; GetFlags and the flag queries
    /// read the results array.
    /// </summary>
    private readonly FeatureContext[] features;
    private readonly FallbackResult[] results;

    public EntryCollection2(EntryConfig config)
    {
        features = config.GetFeatures();
        results = config.GetResults();
    }

    public static EntryCollection2 FromTag(KeyInfo key)
    {
        // Only codes 1, 3, 8 and 14 are accepted. Any other code throws with the code appended to
        // the message.
        if (!IsSupportedCode(key.GetCode()))
        {
            throw new ArgumentException(StringTable.GetString(1246070654) + key.GetCode().ToString());
        }

        return new EntryCollection2(EntryConfig.Parse(key.GetData()));
    }

    public static bool IsSupportedCode(int code)
    {
        return code switch
        {
            1 or 3 or 8 or 14 => true,
            _ => false,
        };
    }

    public ContextAccessor[] ConvertItems()
    {
        // The converter delegate is created on first use and cached in
        // ConverterHolder.ItemConverter. Later calls reuse it.
        return Array.ConvertAll(features,
            ConverterHolder.ItemConverter ?? (ConverterHolder.ItemConverter =
                new Converter<FeatureContext, ContextAccessor>(ConverterHolder.Instance.Convert)));
    }

    public DigitalSignature2[] GetActiveItems()
    {
        var list = new List<DigitalSignature2>();
        FallbackResult[] array = results;
        // Only enabled results become DigitalSignature2 entries, in array order.
        foreach (var result in array)
        {
            if (result.IsEnabled())
            {
                list.Add(new DigitalSignature2(result.GetValue()));
            }
        }

        return list.ToArray();
    }

    public bool AllEnabled()
    {
        var allEnabled = true;
        FallbackResult[] array = results;
        foreach (var result in array)
        {
            // All flags are ANDed without stopping early; an empty array gives true.
            allEnabled &= result.IsEnabled();
        }

        return allEnabled;
    }

    public FallbackResult[] GetFlags()
    {
        // The clone is a new array holding the same elements.
        return (FallbackResult[])results.Clone();
    }

    public EntryConfig ToConfig()
    {
        return new EntryConfig(results, features);
    }

    [Serializable]
    private sealed partial class ConverterHolder
    {
        public static Converter<FeatureContext, ContextAccessor> ItemConverter;

        public static readonly ConverterHolder Instance = new ConverterHolder();
    }
}

/// <summary>
/// Works in one of two modes chosen at construction. With assignIds it hands out IDs per object
/// through idsByObject; without it, it stores and looks up objects by ID in objectsById. Each mode
/// creates only its own dictionary.
/// </summary>
internal sealed class ObjectRegistry : CycleTracker
{
    private uint lastId;
    private readonly Dictionary<string, object> objectsById;
    private readonly Dictionary<object, string> idsByObject;

    public ObjectRegistry(bool assignIds)
    {
        if (assignIds)
        {
            idsByObject = new Dictionary<object, string>(IdentityComparer.GetInstance());
        }
        else
        {
            objectsById = new Dictionary<string, object>();
        }
    }

    public override void Register(string id, object value)
    {
        // A repeated ID is reported through ErrorReporter3.ThrowDuplicateKey instead of replacing
        // the first object.
        if (!DictionaryHelper.TryAdd(objectsById, id, value))
        {
            ErrorReporter3.ThrowDuplicateKey(id);
        }
    }

    public override string GetOrAssignId(object value, out bool existed)
    {
        if (idsByObject.TryGetValue(value, out var id))
        {
            existed = true;
        }
        else
        {
            // IDs count up from the counter, so the first new object gets "1" and the next "2".
            // Objects already seen get their earlier ID back with existed set to true.
            lastId++;
            id = lastId.ToString();
            idsByObject.Add(value, id);
            existed = false;
        }

        return id;
    }

    public override object Lookup(string id)
    {
        // An unknown ID is reported through ErrorReporter3.ThrowKeyNotFound.
        if (!objectsById.TryGetValue(id, out var value))
        {
            ErrorReporter3.ThrowKeyNotFound(id);
        }

        return value;
    }
}
