/*
 * Bundles several unrelated internal helpers. A key-holding cipher wrapper checks key, nonce and
 * tag lengths before handing work to native cipher routines, and a page context creates its
 * drawing, color and text helpers on first use. Calendar choice for date fields runs from field
 * flags through culture and locale IDs, and a binary structure parses a header and property
 * dictionary, checks them against tag constants and offers endian-aware byte readers, hex
 * formatting and a hex dump. A settings reader walks token children to fill document settings and
 * nested cell formats, with nesting depth capped at 127.
 */
using System;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Settings;
using ZenbeMex.Themes;

/// <summary>
/// Holds one native cipher context built from key bytes. Every constructor ends with a non-null
/// context: CreateContext throws when the native factory returns null, and the context overload
/// throws on a null argument.
/// </summary>
internal sealed class CipherBlock2 : AsymmetricKey
{
    private readonly NativeCipher.CipherContext context;

    /// <summary>
    /// Copied from NativeCipher.KeySize once, in the static constructor. It sizes the stream buffer
    /// and the ProcessNewBlock result, and ValidateLength accepts only this length.
    /// </summary>
    public static readonly int KeyLength;

    /// <summary>
    /// ValidateLength runs inside the constructor chain, so a wrong-length key fails with
    /// ArgumentException before any native context is created. A null key fails earlier, on
    /// key.Length.
    /// </summary>
    public CipherBlock2(byte[] key) : this(ValidateLength(key), 0)
    {
    }

    /// <summary>
    /// Does no length check of its own and passes key and offset straight to the native factory, so
    /// the caller must ensure enough bytes follow offset.
    /// </summary>
    public CipherBlock2(byte[] key, int offset) : base(false)
    {
        context = CreateContext(key, offset);
    }

    /// <summary>
    /// Reads exactly KeyLength bytes from the current stream position. A short read makes
    /// ReadFull's count differ from KeyLength, which throws EndOfStreamException instead of keying
    /// from a partly filled buffer.
    /// </summary>
    public CipherBlock2(System.IO.Stream stream) : base(false)
    {
        byte[] buffer = new byte[KeyLength];
        if (KeyLength != StreamUtilities.ReadFull(stream, buffer))
        {
            throw new System.IO.EndOfStreamException(StringTable.Get(1246150243));
        }
        context = CreateContext(buffer, 0);
    }

    static CipherBlock2()
    {
        KeyLength = NativeCipher.KeySize;
    }

    public CipherBlock2(NativeCipher.CipherContext cipherContext) : base(false)
    {
        context = cipherContext ?? throw new ArgumentNullException(StringTable.Get(1246150199));
    }

    /// <summary>
    /// The native routine writes into output starting at offset, so the caller must leave room for
    /// the data it produces.
    /// </summary>
    public void ProcessBlock(byte[] output, int offset)
    {
        NativeCipher.Process(context, output, offset);
    }

    /// <summary>
    /// Allocates a fresh KeyLength-byte array, has ProcessBlock fill it from offset 0, and returns
    /// it.
    /// </summary>
    public byte[] ProcessNewBlock()
    {
        byte[] output = new byte[KeyLength];
        ProcessBlock(output, 0);
        return output;
    }

    /// <summary>
    /// Both modes need a non-null nonce of at most 255 bytes. Fixed mode also requires inputLength
    /// to equal NativeCipher.TagSize and then calls the native overload that takes no length. Any
    /// other mode value throws, and otherwise the native call's boolean result is returned.
    /// </summary>
    public bool ProcessWithMode(NativeCipher.CipherMode2 mode, byte[] nonce, byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset)
    {
        switch (mode)
        {
        case NativeCipher.CipherMode2.Variable:
            if (nonce == null)
            {
                throw new ArgumentNullException(StringTable.Get(1246150188));
            }
            if (nonce.Length > 255)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1246150169));
            }
            return NativeCipher.Process(output, outputOffset, context, nonce, input, inputOffset, inputLength);
        case NativeCipher.CipherMode2.Fixed:
            if (nonce == null)
            {
                throw new ArgumentNullException(StringTable.Get(1246150166));
            }
            if (nonce.Length > 255)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1246150147));
            }
            // If TagSize were 16, an inputLength of 15 or 17 would throw here before the native
            // call is reached.
            if (NativeCipher.TagSize != inputLength)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1246150136));
            }
            return NativeCipher.Process(output, outputOffset, context, nonce, input, inputOffset);
        default:
            throw new ArgumentOutOfRangeException(StringTable.Get(1246150133));
        }
    }

    /// <summary>
    /// Turns a null result from the native factory into ArgumentException, so no caller can end up
    /// holding a null context.
    /// </summary>
    private static NativeCipher.CipherContext CreateContext(byte[] key, int offset)
    {
        return NativeCipher.CreateContext(key, offset) ?? throw new ArgumentException(StringTable.Get(1246150409));
    }

    /// <summary>
    /// Returns the same array so the check can sit in a constructor initializer chain. The
    /// exception message ends with the required KeyLength.
    /// </summary>
    private static byte[] ValidateLength(byte[] key)
    {
        if (key.Length != KeyLength)
        {
            throw new ArgumentException(StringTable.Get(1246150586) + KeyLength.ToString(), StringTable.Get(1246150114));
        }
        return key;
    }
}

/// <summary>
/// Page context around one document. The document, attribute resolver and initial color context are
/// fixed at construction, while the drawing context and text renderer are created on first request
/// and then cached.
/// </summary>
internal sealed class DocumentContext7 : IPageContext
{
    [ZenbeMex.XAttr.OwnerReference]
    private readonly ZenbeMex.DocumentBase document;
    private ColorContext colorContext;
    private IDrawingContext drawingContext;
    private TextRenderer2 textRenderer;
    private readonly IAttributeResolver attributeResolver;

    /// <summary>
    /// drawing may be null; GetDrawing then supplies a ShapeRenderContext on first call. The color
    /// context is taken from the document once, so later document changes reach this object only
    /// through SetFrame.
    /// </summary>
    internal DocumentContext7(ZenbeMex.DocumentBase document, IDrawingContext drawing)
    {
        this.document = document;
        colorContext = document.GetColorContext();
        attributeResolver = new DocumentDataSource(document);
        drawingContext = drawing;
    }

    private static Theme CreateDefaultTheme()
    {
        return LoaderFactory.CreateRenderer().GetTheme();
    }

    /// <summary>
    /// Goes through GetDrawing, so calling it also forces the lazy drawing context into existence.
    /// </summary>
    [SpecialName]
    public IWarningSink GetFrame()
    {
        return GetDrawing().GetFrame();
    }

    [SpecialName]
    public IAttributeResolver GetFormat()
    {
        return attributeResolver;
    }

    /// <summary>
    /// Falls back to CreateDefaultTheme only while colorContext is null and stores the result, so
    /// repeated calls return the same object. Passing null to SetFrame makes the next call rebuild
    /// the default.
    /// </summary>
    [SpecialName]
    public ColorContext GetSettings()
    {
        if (colorContext == null)
        {
            colorContext = CreateDefaultTheme();
        }
        return colorContext;
    }

    [SpecialName]
    public void SetFrame(ColorContext value)
    {
        colorContext = value;
    }

    [SpecialName]
    public IDrawingContext GetDrawing()
    {
        if (drawingContext == null)
        {
            drawingContext = new ShapeRenderContext();
        }
        return drawingContext;
    }

    /// <summary>
    /// Built from the document's text settings as they stand at the first call. Later changes to
    /// those settings are not picked up, because the instance is cached.
    /// </summary>
    [SpecialName]
    public TextRenderer2 GetFootnotes()
    {
        if (textRenderer == null)
        {
            textRenderer = new TextRenderer2(document.GetTextSettings());
        }
        return textRenderer;
    }

    [SpecialName]
    public DocumentBase GetDocument()
    {
        return document;
    }
}

/// <summary>
/// Name-existence test: the rule matches when the tree holds an entry for its primary name. The two
/// trailing base arguments are passed as null.
/// </summary>
internal sealed class ExistenceRule : QualifiedNameBase
{
    internal ExistenceRule(FieldContext context, string name) : base(context, name, null, null)
    {
    }

    /// <summary>
    /// A conditional formatter that is not satisfied short-circuits to false before any lookup.
    /// Otherwise the result depends only on whether Find returns a non-null entry.
    /// </summary>
    internal override bool Matches(INameTree tree, MatchContext context)
    {
        if (GetFormatter().IsConditional() && !GetFormatter().IsSatisfied())
        {
            return false;
        }
        return tree.Find(GetPrimaryName()) != null;
    }
}

/// <summary>
/// Sequence of AlgorithmIdentifier2 values, with factories that turn loosely typed or tagged input
/// into this type.
/// </summary>
internal sealed class Sequence : SequenceBase2
{
    /// <summary>
    /// The single-element form wraps the element in a one-item array, so it matches the array
    /// constructor.
    /// </summary>
    public Sequence(AlgorithmIdentifier2 element) : base(new AlgorithmIdentifier2[] { element })
    {
    }

    public Sequence(AlgorithmIdentifier2[] elements) : base(elements)
    {
    }

    [Obsolete("Use 'GetInstance' instead")]
    public Sequence(ValueList2 values)
        : base(values)
    {
    }

    internal Sequence(SequenceBase2 sequence)
        : base(sequence)
    {
    }

    /// <summary>
    /// Null input yields null, and an existing Sequence is returned as the same instance. Any other
    /// SequenceBase2 is wrapped through the internal constructor, and everything else goes through
    /// ValueList2.FromObject, whose exceptions propagate.
    /// </summary>
    public static Sequence FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is Sequence result)
        {
            return result;
        }
        if (value is SequenceBase2 sequence)
        {
            return new Sequence(sequence);
        }
        return new Sequence(ValueList2.FromObject(value));
    }

    /// <summary>
    /// explicitTag is forwarded unchanged; the only difference from FromTaggedImplicit is which
    /// ValueList2 factory is called.
    /// </summary>
    public static Sequence FromTagged(ValueSource2 source, bool explicitTag)
    {
        return new Sequence(ValueList2.FromTagged(source, explicitTag));
    }

    public static Sequence FromTaggedImplicit(ValueSource2 source, bool explicitTag)
    {
        return new Sequence(ValueList2.FromTaggedImplicit(source, explicitTag));
    }
}

internal sealed class CodeReader : AbstractBase
{
    private PathOperation kind;

    public CodeReader()
    {
    }

    /// <summary>
    /// Reads one 32-bit integer from the reader and stores it as the kind. Until this runs, GetKind
    /// returns the enum's default value.
    /// </summary>
    protected override void ReadContent()
    {
        SetKind((PathOperation)GetReader().ReadInt32());
    }

    public PathOperation GetKind()
    {
        return kind;
    }

    private void SetKind(PathOperation value)
    {
        kind = value;
    }
}

internal static class CalendarTypeResolver
{
    /// <summary>
    /// The lunar flag is checked first and overrides the Saka and Um al-Qura flags. When it is set,
    /// the document's culture-source option chooses thread-based or field-code resolution, and any
    /// other option value throws. With no flag set the result is Gregorian.
    /// </summary>
    internal static CalendarType GetCalendarType<T>(T field) where T : Field, ICalendarOptions
    {
        if (field.UseLunarCalendar)
        {
            switch (field.GetDocument().FieldOptions.FieldUpdateCultureSource)
            {
            case FieldUpdateCultureSource.CurrentThread:
                return GetThreadCalendarType(field);
            case FieldUpdateCultureSource.FieldCode:
                return GetFieldCodeCalendarType(field);
            default:
                throw new ArgumentOutOfRangeException();
            }
        }
        if (field.UseSakaEraCalendar)
        {
            return CalendarType.SakaEra;
        }
        if (field.UseUmAlQuraCalendar)
        {
            return CalendarType.UmAlQura;
        }
        return CalendarType.Gregorian;
    }

    /// <summary>
    /// An unset locale whose primary language is not 9 yields Gregorian, whatever the calendar
    /// locale says. Otherwise the calendar locale decides: primary language 1 gives Hijri, 13 gives
    /// Hebrew, and anything else gives Gregorian. For example, a set locale with a calendar locale
    /// of primary language 13 returns Hebrew.
    /// </summary>
    private static CalendarType GetFieldCodeCalendarType(Field field)
    {
        int localeId = field.GetLocaleInfo().GetLocaleId();
        int calendarLocaleId = field.GetLocaleInfo().GetCalendarLocaleId();
        if (!field.GetLocaleInfo().IsLocaleSet() && !BitFlags.HasPrimaryLanguage(localeId, 9))
        {
            return CalendarType.Gregorian;
        }
        if (BitFlags.HasPrimaryLanguage(calendarLocaleId, 1))
        {
            return CalendarType.Hijri;
        }
        if (BitFlags.HasPrimaryLanguage(calendarLocaleId, 13))
        {
            return CalendarType.Hebrew;
        }
        return CalendarType.Gregorian;
    }

    /// <summary>
    /// The thread culture is checked first: primary language 1 or 13 decides the result alone. Only
    /// when the thread culture's primary language is 9 does the field's calendar locale get
    /// consulted, and any other culture yields Gregorian.
    /// </summary>
    private static CalendarType GetThreadCalendarType(Field field)
    {
        int cultureId = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
        int calendarLocaleId = field.GetLocaleInfo().GetCalendarLocaleId();
        if (BitFlags.HasPrimaryLanguage(cultureId, 1))
        {
            return CalendarType.Hijri;
        }
        if (BitFlags.HasPrimaryLanguage(cultureId, 13))
        {
            return CalendarType.Hebrew;
        }
        if (!BitFlags.HasPrimaryLanguage(cultureId, 9))
        {
            return CalendarType.Gregorian;
        }
        if (BitFlags.HasPrimaryLanguage(calendarLocaleId, 1))
        {
            return CalendarType.Hijri;
        }
        if (BitFlags.HasPrimaryLanguage(calendarLocaleId, 13))
        {
            return CalendarType.Hebrew;
        }
        return CalendarType.Gregorian;
    }
}

internal static class StreamFactory2
{
    /// <summary>
    /// counting selects a CountingStream over a BlockStream. Both receive the same size and true as
    /// the third argument.
    /// </summary>
    internal static System.IO.Stream WrapStream(System.IO.Stream stream, int size, bool counting)
    {
        if (!counting)
        {
            return new BlockStream(stream, size, true);
        }
        return new CountingStream(stream, size, true);
    }

    /// <summary>
    /// passThrough false wraps the stream in a zlib input stream; true wraps it in a
    /// LeaveOpenStream without decompression.
    /// </summary>
    internal static System.IO.Stream WrapStream(System.IO.Stream stream, bool passThrough)
    {
        if (!passThrough)
        {
            return new ZlibInputStream(stream, true);
        }
        return new LeaveOpenStream(stream, true);
    }
}

/// <summary>
/// Layout node that applies one scale factor to all of its children. It has no parent-supplied
/// value, since null is passed to the base.
/// </summary>
internal sealed class ScaledNode : LayoutNode
{
    private readonly float scale;

    public ScaledNode(float scale) : base(null)
    {
        this.scale = scale;
    }

    /// <summary>
    /// Only AcceptingNode children are admitted. Any other type throws ArgumentException naming
    /// both the child's type and this node's type.
    /// </summary>
    public override void AddChild(LayoutNode child)
    {
        if (!(child is AcceptingNode node))
        {
            throw new ArgumentException(StringTable.Get(1246908430) + child.GetType().Name + StringTable.Get(1246910451) + GetType().Name + StringTable.Get(1247131033));
        }
        base.AddChild(node);
    }

    /// <summary>
    /// Brackets the children between BeginScale and EndScale, so the writer sees the scale apply to
    /// every child. The closing call is reached only if no child's Accept throws.
    /// </summary>
    public override void Accept(WriterVisitor visitor)
    {
        visitor.BeginScale(scale, GetTag());
        foreach (LayoutNode item in GetChildren())
        {
            item.Accept(visitor);
        }
        visitor.EndScale();
    }

    /// <summary>
    /// Pre-order walk: this node is visited before its children, and no closing call is made.
    /// </summary>
    public override void Accept(NodeVisitor4 visitor)
    {
        visitor.Visit(this);
        foreach (LayoutNode item in GetChildren())
        {
            item.Accept(visitor);
        }
    }
}

internal abstract partial class BinaryStructure
{
    /// <summary>
    /// Each tag and key field is set in the static constructor from a table string via ToTagValue.
    /// Parse compares the header against HeaderTag, the two format tags and VersionTag, and
    /// CreateSummary uses the keys to look up dictionary entries.
    /// </summary>
    public static readonly int HeaderTag;

    public static readonly int ClassTag;

    public static readonly int PrimaryFormatTag;

    public static readonly int SecondaryFormatTag;

    public static readonly int DeviceTag;

    public static readonly int TableTag;

    public static readonly int VersionTag;

    public static readonly int DocumentKey;

    public static readonly int ParagraphKey;

    public static readonly int RunKey;

    public static readonly int ColorKey;

    public static readonly int SectionKey;

    public static readonly int BorderKey;

    public static readonly int ShadingKey;

    public static readonly int TabKey;

    public static readonly int NumberingKey;

    public static readonly int ExtensionKey;

    /// <summary>
    /// Cached Environment.NewLine, used by ToString and HexDump to end lines.
    /// </summary>
    private static readonly string LineBreak;

    private BinaryHeader header;

    private PropertyDictionary dictionary;

    private byte[] data;

    private ConfigSource source;

    /// <summary>
    /// Both constructors parse at once, so malformed data makes construction throw
    /// InvalidFormatException. Only this overload records a config source.
    /// </summary>
    protected internal BinaryStructure(RangeOptions options)
    {
        source = options.Source;
        data = options.GetData();
        Parse(data);
    }

    protected internal BinaryStructure(byte[] bytes)
    {
        data = bytes;
        Parse(bytes);
    }

    static BinaryStructure()
    {
        LineBreak = Environment.NewLine;
        HeaderTag = ToTagValue(StringTable.Get(1247435886));
        ClassTag = ToTagValue(StringTable.Get(1247435867));
        PrimaryFormatTag = ToTagValue(StringTable.Get(1247435856));
        SecondaryFormatTag = ToTagValue(StringTable.Get(1247435853));
        DeviceTag = ToTagValue(StringTable.Get(1247435834));
        TableTag = ToTagValue(StringTable.Get(1247435831));
        VersionTag = ToTagValue(StringTable.Get(1247435820));
        DocumentKey = ToTagValue(StringTable.Get(1247435801));
        ParagraphKey = ToTagValue(StringTable.Get(1247435798));
        RunKey = ToTagValue(StringTable.Get(1247435779));
        ColorKey = ToTagValue(StringTable.Get(1247433720));
        SectionKey = ToTagValue(StringTable.Get(1247433717));
        BorderKey = ToTagValue(StringTable.Get(1247433698));
        ShadingKey = ToTagValue(StringTable.Get(1247433695));
        TabKey = ToTagValue(StringTable.Get(1247433684));
        NumberingKey = ToTagValue(StringTable.Get(1247433665));
        ExtensionKey = ToTagValue(StringTable.Get(1247600209));
    }

    private int GetFormat()
    {
        return header.Format;
    }

    private int GetVersion()
    {
        return header.Version;
    }

    private int GetSignature()
    {
        return header.Signature;
    }

    public virtual BinaryHeader GetHeader()
    {
        return header;
    }

    public virtual PropertyDictionary GetDictionary()
    {
        return dictionary;
    }

    /// <summary>
    /// Reads the first four bytes of ByteConverter's output big-endian, so the text must convert to
    /// at least four bytes.
    /// </summary>
    public static int ComputeTag(string text)
    {
        return ReadBigEndianInt32(ByteConverter.GetBytes(text), 0);
    }

    /// <summary>
    /// Three consecutive big-endian ints, 12 bytes in all, starting at offset.
    /// </summary>
    public static Point3 ReadPoint(byte[] bytes, int offset)
    {
        int x = ReadBigEndianInt32(bytes, offset);
        int y = ReadBigEndianInt32(bytes, offset + 4);
        int z = ReadBigEndianInt32(bytes, offset + 8);
        return new Point3(x, y, z);
    }

    /// <summary>
    /// Copies four bytes in storage order with no byte swapping.
    /// </summary>
    public static VersionStamp ReadColor(byte[] bytes, int offset)
    {
        byte first = bytes[offset];
        byte second = bytes[offset + 1];
        byte third = bytes[offset + 2];
        byte fourth = bytes[offset + 3];
        return new VersionStamp(first, second, third, fourth);
    }

    /// <summary>
    /// Six consecutive big-endian shorts, 12 bytes in all.
    /// </summary>
    public static ShortSixTuple ReadMatrix(byte[] bytes, int offset)
    {
        short first = ReadBigEndianShort(bytes, offset);
        short second = ReadBigEndianShort(bytes, offset + 2);
        short third = ReadBigEndianShort(bytes, offset + 4);
        short fourth = ReadBigEndianShort(bytes, offset + 6);
        short fifth = ReadBigEndianShort(bytes, offset + 8);
        short sixth = ReadBigEndianShort(bytes, offset + 10);
        return new ShortSixTuple(first, second, third, fourth, fifth, sixth);
    }

    /// <summary>
    /// With reverse set, the loop walks backward from the last byte of the range. For example,
    /// offset 2 and length 3 copy bytes[4], bytes[3], bytes[2] before conversion to characters.
    /// </summary>
    public static string ReadString(byte[] bytes, int offset, int length, bool reverse)
    {
        byte[] buffer = new byte[length];
        int step = (reverse ? (-1) : 1);
        int start = (reverse ? (offset + length - 1) : offset);
        int i = 0;
        int position = start;
        for (; i < length; i++)
        {
            buffer[i] = bytes[position];
            position += step;
        }
        return new string(ByteConverter.ToChars(buffer));
    }

    /// <summary>
    /// For bytes 0x12, 0x34, big-endian gives 0x1234 and little-endian gives 0x3412. The cast to
    /// short lets values of 0x8000 and above turn negative.
    /// </summary>
    public static short ReadShort(byte[] bytes, int offset, bool littleEndian)
    {
        int first = bytes[offset] & 0xFF;
        int second = bytes[offset + 1] & 0xFF;
        return (short)(littleEndian ? ((second << 8) | first) : ((first << 8) | second));
    }

    public static short ReadBigEndianShort(byte[] bytes, int offset)
    {
        int high = bytes[offset] & 0xFF;
        int low = bytes[offset + 1] & 0xFF;
        return (short)((high << 8) | low);
    }

    /// <summary>
    /// Output is little-endian, the reverse of ReadBigEndianInt32: 0x01020304 becomes 04 03 02 01.
    /// </summary>
    public static byte[] Int32ToBytes(int value)
    {
        return WriteInt32(value, new byte[4]);
    }

    /// <summary>
    /// A null buffer is replaced by a new 4-byte array. Only the first four slots are written, and
    /// the filled buffer is returned.
    /// </summary>
    public static byte[] WriteInt32(int value, byte[] buffer)
    {
        if (buffer == null)
        {
            buffer = new byte[4];
        }
        for (int i = 0; i < 4; i++)
        {
            buffer[i] = (byte)value;
            value >>= 8;
        }
        return buffer;
    }

    public static byte[] Int64ToBytes(long value)
    {
        return WriteInt64(value, new byte[8]);
    }

    /// <summary>
    /// The 64-bit counterpart: least significant byte first, eight bytes.
    /// </summary>
    public static byte[] WriteInt64(long value, byte[] buffer)
    {
        if (buffer == null)
        {
            buffer = new byte[8];
        }
        for (int i = 0; i < 8; i++)
        {
            buffer[i] = (byte)value;
            value >>= 8;
        }
        return buffer;
    }

    /// <summary>
    /// Masking each short with 0xFFFF stops sign extension from setting high bits when the halves
    /// are combined. With little-endian bytes 01 02 03 04 the halves are 0x0201 and 0x0403, giving
    /// 0x04030201.
    /// </summary>
    public static int ReadInt32(byte[] bytes, int offset, bool littleEndian)
    {
        int first = ReadShort(bytes, offset, littleEndian) & 0xFFFF;
        int second = ReadShort(bytes, offset + 2, littleEndian) & 0xFFFF;
        if (!littleEndian)
        {
            return (first << 16) | second;
        }
        return (second << 16) | first;
    }

    public static int ReadBigEndianInt32(byte[] bytes, int offset)
    {
        int high = ReadBigEndianShort(bytes, offset) & 0xFFFF;
        int low = ReadBigEndianShort(bytes, offset + 2) & 0xFFFF;
        return (high << 16) | low;
    }

    /// <summary>
    /// The 0xFFFFFFFF mask keeps a negative low half from filling the upper 32 bits during the OR.
    /// </summary>
    public static long ReadBigEndianInt64(byte[] bytes, int offset)
    {
        long high = ReadBigEndianInt32(bytes, offset) & 0xFFFFFFFFu;
        long low = ReadBigEndianInt32(bytes, offset + 4) & 0xFFFFFFFFu;
        return (high << 32) | low;
    }

    /// <summary>
    /// Header and dictionary are both parsed from the whole array before validation. The signature
    /// must equal HeaderTag, the format must be either format tag, and the version must equal
    /// VersionTag; otherwise InvalidFormatException is thrown.
    /// </summary>
    private void Parse(byte[] bytes)
    {
        header = new BinaryHeader(bytes);
        dictionary = PropertyDictionary.Parse(bytes);
        if (GetSignature() != HeaderTag || ((GetFormat() != PrimaryFormatTag && GetFormat() != SecondaryFormatTag) || GetVersion() != VersionTag))
        {
            throw new InvalidFormatException();
        }
    }

    /// <summary>
    /// Puts the header and dictionary after line breaks, indents that body through
    /// RangeOptions.IndentLines, and closes it with a bracket.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable.Get(1247433662));
        System.Text.StringBuilder body = new System.Text.StringBuilder();
        body.Append(LineBreak).Append(header);
        body.Append(LineBreak).Append(LineBreak).Append(dictionary);
        result.Append(RangeOptions.IndentLines(StringTable.Get(1247106617), body));
        return result.Append(']').ToString();
    }

    /// <summary>
    /// Convert.ToString in base 16 gives no leading zero. Values under 16 get a table prefix, and
    /// keeping only the last two characters bounds the width: 0x0A takes the prefix, while 0xAB is
    /// used as converted.
    /// </summary>
    public static string ToHexByte(byte value)
    {
        string text = ((value < 0 || value >= 16) ? string.Empty : StringTable.Get(1247081335)) + System.Convert.ToString(value, 16);
        if (text.Length > 2)
        {
            text = text.Substring(text.Length - 2);
        }
        return text;
    }

    /// <summary>
    /// Picks a prefix by magnitude band: under 16, under 256, under 4096, or none. Negative shorts
    /// convert to four two's-complement digits, for example -1 gives ffff, and the final trim keeps
    /// at most four characters.
    /// </summary>
    public static string ToHexShort(short value)
    {
        string text = ((value < 0 || value >= 16) ? ((value >= 0 && value < 256) ? (StringTable.Get(1246911136) + System.Convert.ToString(value, 16)) : ((value < 0 || value >= 4096) ? (System.Convert.ToString(value, 16) ?? string.Empty) : (StringTable.Get(1247081335) + System.Convert.ToString(value, 16)))) : (StringTable.Get(1247433635) + System.Convert.ToString(value, 16)));
        if (text.Length > 4)
        {
            text = text.Substring(text.Length - 4);
        }
        return text;
    }

    /// <summary>
    /// Same banding as ToHexShort extended up to 268435456, with each band below that getting its
    /// own prefix; the result is trimmed to the last eight characters.
    /// </summary>
    public static string ToHexInt(int value)
    {
        string text = ((value < 0 || value >= 16) ? ((value >= 0 && value < 256) ? (StringTable.Get(1247433611) + System.Convert.ToString(value, 16)) : ((value < 0 || value >= 4096) ? ((value < 0 || value >= 65536) ? ((value < 0 || value >= 1048576) ? ((value < 0 || value >= 16777216) ? ((value >= 0 && value < 268435456) ? (StringTable.Get(1247081335) + System.Convert.ToString(value, 16)) : (System.Convert.ToString(value, 16) ?? string.Empty)) : (StringTable.Get(1246911136) + System.Convert.ToString(value, 16))) : (StringTable.Get(1247433635) + System.Convert.ToString(value, 16))) : (StringTable.Get(1247408033) + System.Convert.ToString(value, 16))) : (StringTable.Get(1247433606) + System.Convert.ToString(value, 16)))) : (StringTable.Get(1247433625) + System.Convert.ToString(value, 16)));
        if (text.Length > 8)
        {
            text = text.Substring(text.Length - 8);
        }
        return text;
    }

    /// <summary>
    /// Produces one line per 16 bytes: a hex offset, the byte values in hex with a separator after
    /// each pair, and a text column. Letters, '$' and '_' appear as themselves, and every other
    /// byte appears as '.'.
    /// </summary>
    public static string HexDump(byte[] bytes)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        System.Text.StringBuilder hexPart = null;
        System.Text.StringBuilder textPart = null;
        System.Text.StringBuilder offsetPart = null;
        // For 40 bytes, rowCount is 2 and remainder is 8. That gives full rows at offsets 0 and 10
        // hex and a final row at offset 20 holding 8 bytes plus 8 padded slots.
        int rowLength = 16;
        int rowCount = bytes.Length / rowLength;
        int remainder = bytes.Length % rowLength;
        byte[] offsetBytes = new byte[8];
        int position = 0;
        int row = 0;
        int j = 0;
        for (; row < rowCount; row++)
        {
            hexPart = new System.Text.StringBuilder();
            textPart = new System.Text.StringBuilder();
            j = 0;
            for (; j < 8; j++)
            {
                offsetBytes[j] = 0;
            }
            byte[] digits = System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(row * 16, 16));
            int k = 0;
            // Right-aligns the offset digits in the 8-slot buffer. Row 2 has offset 32, hex "20",
            // so its digits go into slots 6 and 7.
            int target = offsetBytes.Length - digits.Length;
            for (; k < digits.Length; k++)
            {
                offsetBytes[target] = digits[k];
                target++;
            }
            offsetPart = new System.Text.StringBuilder(new string(ByteConverter.ToChars(offsetBytes)));
            j = 0;
            for (; j < rowLength; j++)
            {
                byte value = bytes[position++];
                // position has already been incremented, so the separator follows the 2nd, 4th and
                // later bytes of the input.
                hexPart.Append(ToHexByte(value)).Append((position % 2 == 0) ? StringTable.Get(1247032340) : string.Empty);
                if (char.IsLetter((char)value) || (char)value == '$' || (char)value == '_')
                {
                    textPart.Append((char)value);
                }
                else
                {
                    textPart.Append('.');
                }
            }
            result.Append(offsetPart).Append(StringTable.Get(1247433586)).Append(hexPart).Append(StringTable.Get(1247433583))
                .Append(textPart)
                .Append(LineBreak);
        }
        // The final row is emitted even when remainder is 0, giving a row of only padding at
        // offset bytes.Length.
        hexPart = new System.Text.StringBuilder();
        textPart = new System.Text.StringBuilder();
        j = 0;
        for (; j < 8; j++)
        {
            offsetBytes[j] = 0;
        }
        byte[] lastDigits = System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(row * 16, 16));
        int l = 0;
        int lastTarget = offsetBytes.Length - lastDigits.Length;
        for (; l < lastDigits.Length; l++)
        {
            offsetBytes[lastTarget] = lastDigits[l];
            lastTarget++;
        }
        offsetPart = new System.Text.StringBuilder(System.Text.Encoding.UTF8.GetString(offsetBytes, 0, offsetBytes.Length));
        j = 0;
        for (; j < remainder; j++)
        {
            byte lastValue = bytes[position++];
            hexPart.Append(ToHexByte(lastValue)).Append((position % 2 == 0) ? StringTable.Get(1247032340) : string.Empty);
            if (char.IsLetter((char)lastValue) || (char)lastValue == '$' || (char)lastValue == '_')
            {
                textPart.Append((char)lastValue);
            }
            else
            {
                textPart.Append('.');
            }
        }
        // Padding keeps a partial row as wide as a full one. Testing (j + 1) places the separators
        // where the byte loop would have put them.
        for (j = remainder; j < 16; j++)
        {
            hexPart.Append(StringTable.Get(1247106617)).Append(((j + 1) % 2 == 0) ? StringTable.Get(1247032340) : string.Empty);
        }
        result.Append(offsetPart).Append(StringTable.Get(1247433586)).Append(hexPart).Append(StringTable.Get(1247433583))
            .Append(textPart)
            .Append(LineBreak);
        return result.ToString();
    }

    /// <summary>
    /// A DocumentKey entry takes precedence and yields a single-shape container. Otherwise a
    /// SectionKey entry is required, and the remaining five values are fetched and cast for
    /// SlotContainer.Create. Wrongly typed entries fail at the casts, and a missing SectionKey
    /// entry leads to InvalidFormatException.
    /// </summary>
    public virtual SlotContainer CreateSummary()
    {
        if (dictionary.TryGetValue(DocumentKey, out var value))
        {
            return SlotContainer.CreateSingle((ArrayShape)value);
        }
        ArrayShape first = (ArrayShape)dictionary[SectionKey];
        if (first != null)
        {
            ArrayShape second = (ArrayShape)dictionary[BorderKey];
            ArrayShape third = (ArrayShape)dictionary[ShadingKey];
            DataValue2 paragraph = (DataValue2)dictionary[ParagraphKey];
            DataValue2 run = (DataValue2)dictionary[RunKey];
            DataValue2 color = (DataValue2)dictionary[ColorKey];
            return SlotContainer.Create(first, second, third, paragraph, run, color);
        }
        throw new InvalidFormatException(StringTable.Get(1247433573));
    }

    /// <summary>
    /// Writes the header first, then the dictionary, matching the order Parse reads them back.
    /// </summary>
    public virtual void Save(System.IO.Stream stream)
    {
        GetHeader().Write(stream);
        GetDictionary().Write(stream);
    }

    /// <summary>
    /// Reverses the UTF-8 bytes before BitConverter reads the first four. For text of exactly four
    /// bytes on a little-endian machine, the text's first byte becomes the most significant byte.
    /// Shorter text throws.
    /// </summary>
    private static int ToTagValue(string text)
    {
        byte[] array = System.Text.Encoding.UTF8.GetBytes(text);
        Array.Reverse(array);
        return System.BitConverter.ToInt32(array, 0);
    }

    private sealed partial class TagNameMap : System.Collections.Generic.Dictionary<int, string>
    {
        /// <summary>
        /// Static lookup shared by all instances, pairing integer codes with display strings.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>
        /// Runs once before TagNameMap is first used. Each call pairs a fixed integer code with a
        /// string from StringTable.
        /// </summary>
        static TagNameMap()
        {
            Register(1651532643, StringTable.Get(1247438160));
            Register(1919251299, StringTable.Get(1247438131));
            Register(1667523942, StringTable.Get(1247438110));
            Register(1668246642, StringTable.Get(1247438073));
            Register(1668112752, StringTable.Get(1247438042));
            Register(1785737827, StringTable.Get(1247438022));
            Register(1919251300, StringTable.Get(1247437990));
            Register(1718909296, StringTable.Get(1247437945));
            Register(1768449138, StringTable.Get(1247437933));
            Register(1685074537, StringTable.Get(1247437910));
            Register(1785737832, StringTable.Get(1247437878));
            Register(1783636000, StringTable.Get(1247437849));
            Register(1885564018, StringTable.Get(1247437825));
            Register(1919251232, StringTable.Get(1247435767));
            Register(1970433056, StringTable.Get(1247435738));
            Register(1970628964, StringTable.Get(1247435732));
            Register(1969843814, StringTable.Get(1247435717));
            Register(1969451892, StringTable.Get(1247435689));
            Register(2020437024, StringTable.Get(1247435677));
        }
    }
}

internal static class SettingsReader
{
    /// <summary>
    /// Loops over the children of the named element. A child with the first name sets PrimaryValue,
    /// so a later one replaces an earlier one, while a child with the second name is appended to
    /// AdditionalValues. Empty text is ignored in both cases, and children with other names are
    /// passed over without reading their text.
    /// </summary>
    internal static void ReadValues(TokenReader3 reader, DocumentSettings settings)
    {
        while (reader.MoveToNextChild(StringTable.Get(1247648841)))
        {
            string name = reader.GetName();
            // Control flow: the primary name takes the else branch, any name other than the second
            // skips via continue, and only the second name reaches the shared read below.
            if (!(name == StringTable.Get(1247782582)))
            {
                if (name != StringTable.Get(1247645454))
                {
                    continue;
                }
            }
            else
            {
                string primaryText = reader.ReadText();
                if (StringHelper.HasText(primaryText))
                {
                    settings.PrimaryValue = ContentFormatter.Parse(primaryText);
                }
                continue;
            }
            string additionalText = reader.ReadText();
            if (StringHelper.HasText(additionalText))
            {
                settings.AdditionalValues.Add((object)ContentFormatter.Parse(additionalText));
            }
        }
    }

    /// <summary>
    /// Entry point for top-level cells: level 0 marks them as having no parent cell, and depth
    /// starts at 0.
    /// </summary>
    internal static void ReadRoot(DocumentBuilder3 builder)
    {
        ReadCells(builder, 0);
    }

    /// <summary>
    /// Looks only at the current element's name. A true boolean under one of the four names sets
    /// the matching MultiplePages value, false leaves the earlier setting, and an unknown name is
    /// skipped.
    /// </summary>
    internal static void ReadMultiplePages(DocumentBuilder3 builder, DocumentSettings settings)
    {
        TokenReader3 reader = builder.GetReader();
        string name = reader.GetName();
        if (name == StringTable.Get(1247648358))
        {
            if (reader.ReadBool())
            {
                settings.MultiplePages = MultiplePagesType.BookFoldPrinting;
            }
        }
        else if (name == StringTable.Get(1247648220))
        {
            if (reader.ReadBool())
            {
                settings.MultiplePages = MultiplePagesType.BookFoldPrintingReverse;
            }
        }
        else if (name == StringTable.Get(1247648142))
        {
            if (reader.ReadBool())
            {
                settings.MultiplePages = MultiplePagesType.MirrorMargins;
            }
        }
        else if (name == StringTable.Get(1247648114))
        {
            if (reader.ReadBool())
            {
                settings.MultiplePages = MultiplePagesType.TwoPagesPerSheet;
            }
        }
        else
        {
            reader.Skip();
        }
    }

    private static void ReadCells(DocumentBuilder3 builder, int level)
    {
        ReadCells(builder, level, 0);
    }

    /// <summary>
    /// Skips the whole element when options say to skip cells. Otherwise each cell child becomes a
    /// CellFormatState whose index comes from an attribute, defaulting to -1, and whose merge state
    /// is the parent level.
    /// </summary>
    private static void ReadCells(DocumentBuilder3 builder, int level, int depth)
    {
        TokenReader3 reader = builder.GetReader();
        if (builder.GetOptions().SkipCells())
        {
            reader.SkipElement();
            return;
        }
        string parentName = reader.GetName();
        while (reader.MoveToNextChild(parentName))
        {
            if (reader.GetName() == StringTable.Get(1247037694))
            {
                // ReadCell can call back into ReadCells, so this cap bounds the recursion: a cell
                // met at depth 127 is skipped along with everything inside it.
                if (depth >= 127)
                {
                    reader.Skip();
                    continue;
                }
                CellFormatState cell = new CellFormatState(reader.GetIntAttribute(StringTable.Get(1247139446), -1));
                cell.SetMergeState(level);
                ReadCell(builder, cell, depth + 1);
                // Default borders are cleared only after the cell's content is read. The cell is
                // then added, so nested cells, which are added during ReadCell, appear in the list
                // before their parent.
                cell.ClearDefaultBorders();
                builder.GetTarget().GetCellFormats().Add(cell);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Maps the four border child names to property keys 1350, 1370, 1360 and 1380 in that branch
    /// order. Any other child is skipped.
    /// </summary>
    private static void ReadBorders(DocumentBuilder3 builder, CellFormatState cell)
    {
        TokenReader3 reader = builder.GetReader();
        while (reader.MoveToNextChild(StringTable.Get(1247782567)))
        {
            string name = reader.GetName();
            if (name == StringTable.Get(1247104922))
            {
                cell.GetCellProperties().SetProperty(1350, reader.ReadBorder());
            }
            else if (name == StringTable.Get(1247259707))
            {
                cell.GetCellProperties().SetProperty(1370, reader.ReadBorder());
            }
            else if (name == StringTable.Get(1247104941))
            {
                cell.GetCellProperties().SetProperty(1360, reader.ReadBorder());
            }
            else if (name == StringTable.Get(1247259727))
            {
                cell.GetCellProperties().SetProperty(1380, reader.ReadBorder());
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Handles one cell's children: two vertical-merge markers, nested cell lists, borders, and
    /// four length values stored under keys 1592 to 1595, read using the builder's load context.
    /// </summary>
    private static void ReadCell(DocumentBuilder3 builder, CellFormatState cell, int depth)
    {
        TokenReader3 reader = builder.GetReader();
        LoadContext loadContext = builder.GetLoadContext();
        while (reader.MoveToNextChild(StringTable.Get(1247037694)))
        {
            string name = reader.GetName();
            if (name == StringTable.Get(1247782546))
            {
                cell.SetVerticalMerge(BorderType2.First);
            }
            else if (name == StringTable.Get(1247782529))
            {
                cell.SetVerticalMerge(BorderType2.Previous);
            }
            else if (name == StringTable.Get(1247782509))
            {
                // The cell's own index becomes the level of the nested cells. depth is already one
                // higher than the caller's, so each nesting adds one toward the 127 cap.
                ReadCells(builder, cell.GetCellIndex(), depth);
            }
            else if (name == StringTable.Get(1247782567))
            {
                ReadBorders(builder, cell);
            }
            else if (name == StringTable.Get(1247782515))
            {
                cell.GetCellProperties().SetProperty(1592, reader.ReadLength(loadContext));
            }
            else if (name == StringTable.Get(1247782456))
            {
                cell.GetCellProperties().SetProperty(1593, reader.ReadLength(loadContext));
            }
            else if (name == StringTable.Get(1247782477))
            {
                cell.GetCellProperties().SetProperty(1594, reader.ReadLength(loadContext));
            }
            else if (name == StringTable.Get(1247782493))
            {
                cell.GetCellProperties().SetProperty(1595, reader.ReadLength(loadContext));
            }
            else
            {
                reader.Skip();
            }
        }
    }
}
