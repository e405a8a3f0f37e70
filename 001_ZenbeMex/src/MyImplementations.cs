/*
 * Defines several unrelated internal types. The two largest do arithmetic on 12-bit values and
 * parse path command strings. The arithmetic forms carry-less products, folds them back to 12
 * bits, and extends this to vectors that are multiplied or squared and then reduced. The parser
 * turns path commands into figures added to a brush, carrying the pen position and last control
 * points from one command to the next. The other types hold shape content, register default rules,
 * wrap an object for serialization, compare node pairs by identity, write a small option struct,
 * rewrite text by font name, store a factory and score input against a code table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Every multiply reads only the low 12 bits of its second operand, and Encode(uint) folds a
/// product of up to 24 bits back to 12, so results stay within 0..4095 whenever the inputs are
/// 12-bit values.
/// </summary>
internal struct BchCodec : ICodeTable
{
    /// <summary>
    /// Multiplies two vectors of degree coefficients as polynomials, then reduces the result back
    /// to degree coefficients. product needs at least 2*degree-1 slots and holds unreduced
    /// carry-less products; reduction to 12 bits waits until the final loop, so each slot is folded
    /// once.
    /// </summary>
    public void Encode(int degree, int[] modulusTerms, ushort[] result, ushort[] left, ushort[] right, uint[] product)
    {
        product[0] = Pack(left[0], right[0]);
        for (int i = 1; i < degree; i++)
        {
            // Slot 2i-1 is zeroed before its first XOR, and slots i..2i-2 were written by earlier
            // iterations, so every slot the inner loop touches is initialised. For degree 3: i=1
            // clears slot 1, adds the cross pair into it and sets slot 2; i=2 clears slot 3, adds
            // into slots 2 and 3, and sets slot 4.
            product[i + i - 1] = 0u;
            ushort leftItem = left[i];
            ushort rightItem = right[i];
            for (int j = 0; j < i; j++)
            {
                // Both cross products for the pair (i, j) land in the same slot i+j, so one call
                // XORs them together before they are accumulated.
                product[i + j] ^= MultiplyCross(leftItem, right[j], left[j], rightItem);
            }
            product[i + i] = Pack(leftItem, rightItem);
        }
        // Folds the high slots downward from the top. Each overflow goes to i-degree+t for every
        // modulusTerms entry except the last, which is not read. Working downward lets an overflow
        // that lands at or above degree be folded again later in the same loop, provided each term
        // used is below degree.
        for (int i = (degree - 1) * 2; i >= degree; i--)
        {
            uint overflow = product[i];
            for (int t = 0; t < modulusTerms.Length - 1; t++)
            {
                product[i - degree + modulusTerms[t]] ^= overflow;
            }
            // The one-bit shift can raise a 23-bit product to 24 bits; Encode(uint) also folds
            // bits 21 to 23.
            product[i - degree] ^= overflow << 1;
        }
        for (int i = 0; i < degree; i++)
        {
            // Reduction to 12 bits happens only here, once per slot.
            result[i] = Encode(product[i]);
        }
    }

    /// <summary>
    /// Uses the same layout and reduction as the two-operand overload, but forms no cross terms:
    /// odd slots stay zero and slot 2i receives Unpack(input[i]). This is the shape of squaring a
    /// polynomial whose coefficients add by XOR, because each cross term would appear twice and
    /// cancel.
    /// </summary>
    public void Encode(int degree, int[] modulusTerms, ushort[] result, ushort[] input, uint[] product)
    {
        product[0] = Unpack(input[0]);
        for (int i = 1; i < degree; i++)
        {
            product[i + i - 1] = 0u;
            product[i + i] = Unpack(input[i]);
        }
        for (int i = (degree - 1) * 2; i >= degree; i--)
        {
            uint overflow = product[i];
            for (int t = 0; t < modulusTerms.Length - 1; t++)
            {
                product[i - degree + modulusTerms[t]] ^= overflow;
            }
            product[i - degree] ^= overflow << 1;
        }
        for (int i = 0; i < degree; i++)
        {
            result[i] = Encode(product[i]);
        }
    }

    public ushort Encode(ushort left, ushort right)
    {
        // Applies the single-operand Encode to left, then multiplies that by right through Decode.
        return Decode(Encode(left), right);
    }

    public ushort Encode(ushort value)
    {
        // Alternates Pack with Decode(acc, ...) multiplies in a fixed chain. If Pack doubles the
        // exponent, the chain runs x^2, power3 = x^3, x^12, power15 = x^15, x^240, x^255, x^1020,
        // x^1023, x^2046 and x^2047, and it returns x^4094. Those exponents match the names power3
        // and power15.
        ushort acc = value;
        acc = Pack(acc);
        ushort power3 = Decode(acc, value);
        acc = Pack(power3);
        acc = Pack(acc);
        ushort power15 = Decode(acc, power3);
        acc = Pack(power15);
        acc = Pack(acc);
        acc = Pack(acc);
        acc = Pack(acc);
        acc = Decode(acc, power15);
        acc = Pack(acc);
        acc = Pack(acc);
        acc = Decode(acc, power3);
        acc = Pack(acc);
        acc = Decode(acc, value);
        return Pack(acc);
    }

    public ushort Decode(ushort value)
    {
        // Returns 65535 for 0 and 0 for any other value. value is promoted to int, so value-1 is
        // negative only for 0; the arithmetic shift by 31 turns that into -1, and casting -1 to
        // ushort gives 65535. For 5, 4>>31 is 0.
        return (ushort)(value - 1 >> 31);
    }

    public ushort Decode(ushort left, ushort right)
    {
        // Computes a carry-less multiply, then folds. Each set bit k of right among bits 0..11
        // adds left shifted by k, combined with XOR instead of +, so no carry crosses bit
        // positions. Bits of right above 11 are ignored. Example: 3 times 3 gives 3 ^ 6 = 5, not
        // 9.
        int a = left;
        int b = right;
        int product = a * (b & 1);
        for (int bit = 1; bit < 12; bit++)
        {
            product ^= a * (b & 1 << bit);
        }
        return Encode((uint)product);
    }

    public uint Pack(ushort left, ushort right)
    {
        // Forms the same carry-less product as Decode(left, right) but returns it unreduced, up to
        // 23 bits for 12-bit inputs. The vector multiply stores these values and reduces them
        // later.
        int a = left;
        int b = right;
        int product = a * (b & 1);
        for (int bit = 1; bit < 12; bit++)
        {
            product ^= a * (b & 1 << bit);
        }
        return (uint)product;
    }

    private uint MultiplyCross(ushort a, ushort b, ushort c, ushort d)
    {
        // Computes a*b XOR c*d as two unreduced carry-less products in a single pass over the 12
        // low bits of b and d.
        int a1 = a;
        int b1 = b;
        int c1 = c;
        int d1 = d;
        int first = a1 * (b1 & 1);
        int second = c1 * (d1 & 1);
        for (int bit = 1; bit < 12; bit++)
        {
            first ^= a1 * (b1 & 1 << bit);
            second ^= c1 * (d1 & 1 << bit);
        }
        return (uint)(first ^ second);
    }

    public ushort Encode(uint value)
    {
        // Reduces the value to 12 bits by folding. Bits 12 and up are XORed in at bit 0 (high) and
        // again at bit 3 (part1 moves bits 12..20 to 3..11). Bits 21..23, which that second copy
        // would push past bit 11, are folded once more at bit 0 (part3) and at bit 3 (part2).
        // Example: 4096, with only bit 12 set, gives high 1 and part1 8, so 9.
        uint low = value & 4095u;
        uint high = value >> 12;
        uint part1 = (value & 2093056u) >> 9;
        uint part2 = (value & 14680064u) >> 18;
        uint part3 = value >> 21;
        return (ushort)(low ^ high ^ part1 ^ part2 ^ part3);
    }

    public ushort Pack(ushort value)
    {
        // Passes the SpreadUshort form of value through the same 12-bit fold as Encode(uint).
        uint spread = BitInterleave.SpreadUshort(value);
        return Encode(spread);
    }

    public uint Unpack(ushort value)
    {
        // Unreduced form that the squaring overload stores in its even slots.
        return BitInterleave.SpreadUshort(value);
    }
}

/// <summary>
/// Holds a shape's content as plain text, as a list of formatted elements or as a drawing. kind is
/// switched by SetText, by SetDrawing and by SetShading with a non-null value.
/// </summary>
internal sealed class ShapeContent : BaseEntity
{
    private ContentKind3 kind;
    private FormatState elements;
    private string text;
    private string rawText;
    private ContainerNode2 drawing;
    private ChartFormulaData shading;

    public ShapeContent()
    {
    }

    internal ShapeContent DeepClone()
    {
        // MemberwiseClone copies every field, including kind and both text strings. The three
        // reference-typed parts are then replaced with copies, so edits to the clone's elements,
        // drawing or shading do not reach this instance. Parts that are null stay null.
        ShapeContent clone = (ShapeContent)MemberwiseClone();
        if (elements != null)
        {
            clone.elements = elements.DeepCopy();
        }
        if (drawing != null)
        {
            clone.drawing = drawing.dhjy();
        }
        if (shading != null)
        {
            clone.shading = shading.domb();
        }
        clone.aybg(this.cqbd());
        return clone;
    }

    internal string GetFullText()
    {
        // When a drawing is present, its paragraphs' texts are joined with no separator and the
        // text fields are not consulted; otherwise BuildText supplies the result.
        if (GetDrawing() != null)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Paragraph3 paragraph in GetDrawing().dhkb())
            {
                builder.Append(paragraph.GetText());
            }
            return builder.ToString();
        }
        return BuildText();
    }

    internal float GetFontSize()
    {
        // NaN means no size. It is returned when there is no first paragraph or when its
        // properties' ctwb() is false.
        float size = float.NaN;
        if (GetFirstItem() != null && GetFirstItem().EnsureParagraphProps().ctwb())
        {
            size = (float)GetFirstItem().EnsureParagraphProps().ctvu().ebbq().enbn();
        }
        return size;
    }

    internal ContentKind3 GetKind()
    {
        return kind;
    }

    internal FormatState GetElements()
    {
        return elements;
    }

    internal void SetElements(FormatState value)
    {
        elements = value;
    }

    internal string BuildText()
    {
        // Rebuilds text from elements only when StringHelper.dwlf(text) is false and elements
        // exist. The result is cached in text, and null data points are skipped. Example: points
        // whose aamr() values are "a" and "b", with a null between them, give "a b ", which Trim
        // turns into "a b".
        if (!StringHelper.dwlf(text) && elements != null)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < elements.GetStyleData().alsl(); i++)
            {
                DataPoint point = elements.GetStyleData()[i];
                if (point != null)
                {
                    builder.Append(point.aamr());
                    builder.Append(' ');
                }
            }
            text = builder.ToString().Trim();
        }
        return text;
    }

    internal void SetText(string value)
    {
        // Sets both text and rawText and drops elements, so BuildText has nothing to rebuild the
        // given text from afterwards.
        kind = ContentKind3.Text;
        rawText = value;
        text = value;
        elements = null;
    }

    internal string GetRawText()
    {
        return rawText;
    }

    internal ContainerNode2 GetDrawing()
    {
        return drawing;
    }

    internal void SetDrawing(ContainerNode2 value)
    {
        // Only kind and drawing change; text, elements and shading keep their values. GetFullText
        // still prefers the drawing whenever it is non-null.
        kind = ContentKind3.Drawing;
        drawing = value;
    }

    internal ChartFormulaData GetShading()
    {
        return shading;
    }

    internal void SetShading(ChartFormulaData value)
    {
        // A null shading is stored but leaves kind unchanged.
        shading = value;
        if (shading != null)
        {
            kind = ContentKind3.Text;
        }
    }

    internal bool HasFirstItemFlag()
    {
        // Same test that GetFontSize makes before it reads a size.
        return GetFirstItem() != null && GetFirstItem().EnsureParagraphProps().ctwb();
    }

    internal Paragraph3 GetFirstItem()
    {
        // Returns null when there is no drawing, when its paragraph list is empty, or when the
        // first entry is null; later entries are not searched.
        if (GetDrawing() != null && GetDrawing().dhkb().Count > 0 && GetDrawing().dhkb()[0] != null)
        {
            return GetDrawing().dhkb()[0];
        }
        return null;
    }
}

internal sealed class ProviderRegistration : AttributeWriterBase
{
    public ProviderRegistration()
    {
    }

    /// <summary>
    /// Built once for the type and shared by every RegisterDefaults call.
    /// </summary>
    private static readonly ColorValue4 DefaultColor = ColorValue4.egjx(ColorValue.azgp);

    protected override void RegisterDefaults(IEditableNameTree tree, AttributeBuilder builder)
    {
        // Adds two rule entries in this order, each keyed by a StringTable lookup: the first holds
        // DefaultColor and the second Value2.PresetColorOne. The tree argument is not read.
        builder.crqa((PropertyValue)new RuleEntry(StringTable.cgza(1247104974), (Value2)DefaultColor));
        builder.crqa((PropertyValue)new RuleEntry(StringTable.cgza(1247139333), (Value2)Value2.PresetColorOne));
    }
}

internal sealed class SerializableWrapper : BinarySerializable, IDescriptor
{
    /// <summary>
    /// Both constructors build this from their argument. WriteTo serializes it as a single item,
    /// and GetInnerObject reads through it.
    /// </summary>
    internal WrappedObject wrapped;

    public SerializableWrapper(ISourceRecord record)
    {
        wrapped = new WrappedObject(record);
    }

    public SerializableWrapper(BigNumber2 number)
    {
        wrapped = new WrappedObject(number);
    }

    public string GetDescription()
    {
        return StringTable.cgza(1246076473);
    }

    public override byte[] ToBytes()
    {
        // Any exception thrown while the base serializes is caught and becomes a null return, so
        // callers see null rather than an exception.
        try
        {
            return base.ToBytes();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override void WriteTo(BlockStreamWriter writer)
    {
        writer.WriteItem(wrapped);
    }

    public BigNumber2 GetInnerObject()
    {
        return wrapped.bsij();
    }
}

/// <summary>
/// Equality compares both nodes by reference and by position: (a, b) equals (a, b) but not (b, a),
/// even though both orders hash alike because XOR is symmetric.
/// </summary>
internal sealed class ReferencePair
{
    private readonly LayoutNode11 first;
    private readonly LayoutNode11 second;

    public ReferencePair(LayoutNode11 first, LayoutNode11 second)
    {
        this.first = first;
        this.second = second;
    }

    public override bool Equals(object obj)
    {
        // Null and any object that is not a ReferencePair compare unequal; for pairs, IsSameAs
        // decides.
        if (obj == null)
        {
            return false;
        }
        ReferencePair other = obj as ReferencePair;
        if (other == null)
        {
            return false;
        }
        return IsSameAs(other);
    }

    public bool IsSameAs(ReferencePair other)
    {
        if (other == null)
        {
            return false;
        }
        return ReferenceEquals(GetFirst(), other.GetFirst()) && ReferenceEquals(GetSecond(), other.GetSecond());
    }

    public override int GetHashCode()
    {
        // Calls GetHashCode on both nodes, so both must be non-null before a pair is hashed, for
        // example as a dictionary key. Equal pairs hold the same two objects and therefore always
        // get the same hash.
        return GetFirst().GetHashCode() ^ GetSecond().GetHashCode();
    }

    public LayoutNode11 GetFirst()
    {
        return first;
    }

    public LayoutNode11 GetSecond()
    {
        return second;
    }
}

internal struct OptionState
{
    private int length;
    private ParseMode mode;
    private bool flag;

    public readonly ParseMode GetMode()
    {
        return mode;
    }

    public void SetMode(ParseMode value)
    {
        // Only ParseMode values whose byte value is 0 or 1 are accepted; anything larger throws
        // before mode changes.
        if ((byte)value > 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246182459), ResourceHelper.GetText1246188452());
        }
        mode = value;
    }

    public readonly int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        // Negative lengths are passed to ErrorReporter3.epiv; the assignment comes after that
        // call.
        if (value < 0)
        {
            ErrorReporter3.epiv(StringTable.cgza(1247080929));
        }
        length = value;
    }

    public readonly bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    internal BinaryWriter2 ToBinary()
    {
        // The order of the three writes (flag, then mode, then length) fixes the layout of the
        // result.
        BinaryWriter2 writer = default(BinaryWriter2);
        writer.aeai(GetFlag());
        writer.aeai(GetMode());
        writer.aeai(GetLength());
        return writer;
    }
}

/// <summary>
/// Rewrites text for fonts whose name contains a known keyword. The keyword map gives a key, the
/// key selects an array of mappers, and the mappers run in order over the text. The map and each
/// key's mappers are loaded once and then reused.
/// </summary>
internal sealed class SymbolReplacer : ITextTokenizer
{
    /// <summary>
    /// Built on first use from ReplacementSource.ckdk(). A Lazy&lt;T&gt; created this way uses its
    /// default thread-safe mode, so concurrent first calls share one build.
    /// </summary>
    private readonly Lazy<Dictionary<string, string>> keywordMap;
    /// <summary>
    /// Caches the mapper array for each key. A key with no mappers caches an empty array, so it is
    /// not loaded again.
    /// </summary>
    private readonly ConcurrentDictionary<string, IStringMapper[]> mapperCache;

    public SymbolReplacer()
    {
        keywordMap = new Lazy<Dictionary<string, string>>(new Func<Dictionary<string, string>>(ReplacementSource.ckdk));
        mapperCache = new ConcurrentDictionary<string, IStringMapper[]>();
    }

    public ReadOnlyBuffer<char> Tokenize(string fontName, ReadOnlyBuffer<char> text)
    {
        // Blank font names and text for which ArrayUtils.evxu returns true pass through unchanged,
        // as does a font whose name matches no keyword.
        if (string.IsNullOrWhiteSpace(fontName) || ArrayUtils.evxu(text))
        {
            return text;
        }
        string key = FindMapperKey(fontName);
        if (string.IsNullOrWhiteSpace(key))
        {
            return text;
        }
        return this.ApplyMappers(key, text);
    }

    private static IStringMapper[] LoadMappers(string key)
    {
        // A null from the source becomes an empty array, which ApplyMappers treats as nothing to
        // do.
        return ReplacementSource.ckdk(key) ?? new IStringMapper[0];
    }

    private string FindMapperKey(string fontName)
    {
        // Returns the value of the first keyword found inside fontName. string.Contains matches
        // ordinally and case-sensitively. When several keywords match, the winner depends on the
        // dictionary's enumeration order.
        foreach (KeyValuePair<string, string> entry in keywordMap.Value)
        {
            if (fontName.Contains(entry.Key))
            {
                return entry.Value;
            }
        }
        return string.Empty;
    }

    private ReadOnlyBuffer<char> ApplyMappers(string key, ReadOnlyBuffer<char> text)
    {
        // GetOrAdd may call LoadMappers more than once for the same key during concurrent first
        // use, but only one array is stored and every caller gets that one.
        IStringMapper[] mappers = mapperCache.GetOrAdd(key, new Func<string, IStringMapper[]>(LoadMappers));
        if (mappers.Length == 0)
        {
            return text;
        }
        string current = text.ToString();
        // Each mapper sees the previous mapper's output, so array order matters. mapped must be
        // non-null, since Equals is called on it.
        foreach (IStringMapper mapper in mappers)
        {
            string mapped = mapper.MapText(current);
            if (!mapped.Equals(current))
            {
                current = mapped;
            }
        }
        return ArrayUtils.evxr(current);
    }
}

/// <summary>
/// Records a factory that builds an object from an IServiceProvider, together with the type it was
/// declared for.
/// </summary>
internal sealed class FactoryRegistration : BindingSource2
{
    private readonly Func<IServiceProvider, object> factory;
    private readonly Type declaredType;
    private readonly ServiceKind serviceKind;

    public FactoryRegistration(ContextHandle context, Type declaredType, Func<IServiceProvider, object> factory) : base(context)
    {
        this.factory = factory;
        this.declaredType = declaredType;
    }

    public Func<IServiceProvider, object> GetFactory()
    {
        return factory;
    }

    public override Type GetDeclaredType()
    {
        return declaredType;
    }

    public override Type GetValueType()
    {
        return null;
    }

    public override ServiceKind CreateAccessor()
    {
        return serviceKind;
    }
}

/// <summary>
/// Parses path data written with the letter commands of SVG path syntax into PathFigure objects
/// added to brush. currentPoint is the pen position. subpathStart is where the last move placed the
/// pen and is used by close. The two control fields let smooth curves reflect the previous
/// segment's control point.
/// </summary>
internal sealed class PathDataParser
{
    /// <summary>
    /// PointF.Empty, which is (0,0), means there is no previous control. ResetControlPoints clears
    /// these fields when the command family changes.
    /// </summary>
    private PointF lastCubicControl;
    private PointF lastQuadControl;
    private PointF currentPoint;
    private PathFigure currentFigure;
    /// <summary>
    /// Receives finished figures. Its cmcv() value decides in AddFigure whether figures with an
    /// empty size are kept.
    /// </summary>
    private readonly Brush4 brush;
    private PointF subpathStart;

    internal PathDataParser(Brush4 brush)
    {
        this.brush = brush;
    }

    /// <summary>
    /// Each match is one command: group 1 holds the command letter and group 2 its argument text.
    /// </summary>
    private static readonly Regex CommandPattern = new Regex(StringTable.cgza(1247391895));

    internal void ParsePathData(string data, PathDataTarget target)
    {
        // Returns without adding anything when StringHelper.dwlf(data) is false.
        if (!StringHelper.dwlf(data))
        {
            return;
        }
        MatchCollection matches = CommandPattern.Matches(data);
        float[] args;
        char command;
        bool isAbsolute;
        char rawCommand;
        bool previousWasMove = false;
        foreach (Match match in matches)
        {
            rawCommand = match.Groups[1].Value[0];
            command = StringHelper.dwld(rawCommand);
            // The switch matches lowercase letters, so a letter that StringHelper.dwld changes is
            // treated as absolute. In path syntax, uppercase commands are absolute and lowercase
            // ones relative.
            isAbsolute = !(command == rawCommand);
            // Created before any command runs, so every case, including a close right after
            // another close, has a figure to work on.
            if (currentFigure == null)
            {
                currentFigure = new PathFigure();
            }
            string argumentText = match.Groups[2].Value;
            // Arc arguments use the one-argument overload of FloatParser.dzwu; every other command
            // also passes true.
            args = command == 'a' ? FloatParser.dzwu(argumentText) : FloatParser.dzwu(argumentText, true);
            // Runs even when the arguments later prove invalid, so a rejected command still ends a
            // chain of smooth curves.
            this.ResetControlPoints(command);
            if (args != null)
            {
                // Drops a trailing incomplete group, so a command with surplus numbers still runs
                // on its complete groups.
                args = TrimArguments(command, args);
            }
            // A rejected command only adds a warning naming the raw letter. The figure and the pen
            // stay as they were, and previousWasMove keeps its old value.
            if (!HasValidArguments(command, args))
            {
                target.alux(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable.cgza(1247391820), rawCommand));
            }
            else
            {
                switch (command)
                {
                    case 'm':
                        this.MoveTo(isAbsolute, args, previousWasMove);
                        break;
                    case 'l':
                        this.LineTo(args, isAbsolute);
                        break;
                    case 'h':
                        this.LineTo(this.ExpandSingleAxis(args, isAbsolute, false), isAbsolute);
                        break;
                    case 'v':
                        this.LineTo(this.ExpandSingleAxis(args, isAbsolute, true), isAbsolute);
                        break;
                    case 'a':
                        ArcTo(args, isAbsolute);
                        break;
                    case 'c':
                        CubicTo(args, isAbsolute);
                        break;
                    case 's':
                        SmoothCubicTo(args, isAbsolute);
                        break;
                    case 'q':
                        QuadTo(args, isAbsolute);
                        break;
                    case 't':
                        SmoothQuadTo(args, isAbsolute);
                        break;
                    case 'z':
                        // Close returns the pen to the subpath start, marks the figure through
                        // eqjs(true), hands it to AddFigure and clears it. The next command then
                        // starts a new figure at the top of the loop.
                        currentPoint = subpathStart;
                        currentFigure.eqjs(true);
                        this.AddFigure(currentFigure);
                        currentFigure = null;
                        break;
                    default:
                        target.alux(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable.cgza(1247393778), rawCommand));
                        break;
                }
                // Set only after a command actually ran, so a rejected command between two moves
                // does not hide the second move from the lone-move check.
                previousWasMove = command == 'm';
            }
        }
        // Flushes the last figure when the data does not end with a close. AddFigure ignores the
        // null that a final close leaves behind.
        this.AddFigure(currentFigure);
    }

    private static float[] TrimArguments(char command, float[] args)
    {
        // Returns null for h or v without numbers and for m with fewer than two, which
        // HasValidArguments then rejects. Other commands are cut to whole groups by
        // TruncateToMultiple.
        switch (command)
        {
            case 'h':
            case 'v':
                if (args.Length == 0)
                {
                    return null;
                }
                return args;
            case 'm':
                if (args.Length < 2)
                {
                    return null;
                }
                return args;
            case 'l':
            case 't':
                return TruncateToMultiple(args, 2);
            case 'q':
            case 's':
                return TruncateToMultiple(args, 4);
            case 'a':
                return TruncateToMultiple(args, 7);
            case 'c':
                return TruncateToMultiple(args, 6);
            case 'z':
            default:
                return args;
        }
    }

    private static float[] TruncateToMultiple(float[] args, int groupSize)
    {
        // Keeps args unchanged when its length is a non-zero multiple of the group size, and cuts
        // longer input down to whole groups. Shorter or empty input is returned as is and then
        // fails HasValidArguments. Example: with groups of 6, 13 numbers become 12, while 5
        // numbers stay 5 and are rejected.
        if (args.Length != 0 && args.Length % groupSize == 0)
        {
            return args;
        }
        if (args.Length > groupSize)
        {
            int count = args.Length / groupSize * groupSize;
            float[] trimmed = new float[count];
            Array.Copy(args, trimmed, count);
            return trimmed;
        }
        return args;
    }

    private static bool HasValidArguments(char command, float[] args)
    {
        // Checks the counts after trimming. h and v need at least one number and m at least two,
        // with extra pairs drawn as lines. l and t need an even count, q and s a multiple of 4
        // (tested with & 3), a a multiple of 7 and c a multiple of 6. z and unknown letters pass
        // here, and unknown letters then reach the warning in the switch's default case.
        if (args == null)
        {
            return false;
        }
        switch (command)
        {
            case 'h':
            case 'v':
                return args.Length != 0;
            case 'm':
                return args.Length >= 2;
            case 'l':
            case 't':
                return args.Length != 0 && (args.Length & 1) == 0;
            case 'q':
            case 's':
                return args.Length != 0 && (args.Length & 3) == 0;
            case 'a':
                return args.Length != 0 && args.Length % 7 == 0;
            case 'c':
                return args.Length != 0 && args.Length % 6 == 0;
            case 'z':
            default:
                return true;
        }
    }

    private void MoveTo(bool isAbsolute, float[] args, bool previousWasMove)
    {
        // The first pair starts a new figure and becomes subpathStart. Further numbers are drawn
        // as line segments, as path syntax defines for a move with extra coordinates. In relative
        // form, those lines are offsets from the moved-to point.
        this.DiscardLoneMove(previousWasMove);
        float[] start = new float[2];
        start[0] = args[0];
        start[1] = args[1];
        this.StartFigure(start, isAbsolute);
        subpathStart = currentPoint;
        int remaining = args.Length - 2;
        if (remaining > 0)
        {
            float[] lineArgs = new float[remaining];
            Array.Copy(args, 2, lineArgs, 0, remaining);
            this.LineTo(lineArgs, isAbsolute);
        }
    }

    private void DiscardLoneMove(bool previousWasMove)
    {
        // When two moves come in a row and the figure's first element is a CurveEvent whose
        // dmlr().dkoq() is at most 1, all its elements are cleared. Because StartFigure flushes
        // only figures that have elements, the cleared figure is then dropped instead of added.
        if (previousWasMove && currentFigure.eqju() > 0)
        {
            CurveEvent first = currentFigure.eqjv()[0] as CurveEvent;
            if (first != null && first.dmlr().dkoq() <= 1)
            {
                currentFigure.eqjv().Clear();
            }
        }
    }

    private void ResetControlPoints(char command)
    {
        // Cubic commands keep lastCubicControl, quadratic commands keep lastQuadControl, and every
        // other command clears both. So an s after a line or a q reflects nothing and uses the
        // current point as its first control.
        switch (command)
        {
            case 'c':
            case 's':
                lastQuadControl = PointF.Empty;
                break;
            case 'q':
            case 't':
                lastCubicControl = PointF.Empty;
                break;
            default:
                lastCubicControl = PointF.Empty;
                lastQuadControl = PointF.Empty;
                break;
        }
    }

    private void StartFigure(float[] args, bool isAbsolute)
    {
        // A non-empty figure is flushed before the new one replaces it; an empty one is simply
        // dropped.
        if (currentFigure.eqju() > 0)
        {
            this.AddFigure(currentFigure);
        }
        currentFigure = new PathFigure();
        if (!isAbsolute)
        {
            // Relative move coordinates are offsets from the pen position before the move.
            args = ToAbsolute(args, currentPoint, 2);
        }
        currentPoint = new PointF(args[0], args[1]);
    }

    private void LineTo(float[] args, bool isAbsolute)
    {
        if (!isAbsolute)
        {
            args = ToAbsolute(args, currentPoint, 2);
        }
        CurveEvent line = new CurveEvent();
        // The pen position becomes the line's first point when the figure is empty or when
        // GeometryHelper2.PointsAreEqual says eqjs() differs from it. Otherwise the line continues
        // from the existing point without repeating it.
        if (currentFigure.eqju() == 0 || !GeometryHelper2.PointsAreEqual(currentFigure.eqjs(), currentPoint))
        {
            line.dmlr().dkol(currentPoint);
        }
        AddPoints(line, args);
        currentFigure.eqjv().Add((PathElement)line);
        // The pen moves to the last pair, so a multi-point line leaves it at its final point.
        currentPoint = new PointF(args[args.Length - 2], args[args.Length - 1]);
    }

    private static void AddPoints(CurveEvent line, float[] args)
    {
        // Reads args in x, y pairs; an odd trailing number is ignored.
        for (int count = args.Length / 2, i = 0; i < count; i++)
        {
            line.dmlr().dkol(new PointF(args[i * 2], args[i * 2 + 1]));
        }
    }

    private void SmoothCubicTo(float[] args, bool isAbsolute)
    {
        if (!isAbsolute)
        {
            args = ToAbsolute(args, currentPoint, 4);
        }
        // Each segment's first control is the previous segment's second control, reflected about
        // the current point. AddCubic updates lastCubicControl after every segment, so chained s
        // segments keep reflecting.
        for (int i = 0; i < args.Length; i += 4)
        {
            PointF start = currentPoint;
            PointF control1 = Reflect(lastCubicControl, start);
            PointF control2 = new PointF(args[i], args[i + 1]);
            PointF end = new PointF(args[i + 2], args[i + 3]);
            this.AddCubic(start, control1, control2, end);
        }
    }

    private void CubicTo(float[] args, bool isAbsolute)
    {
        if (!isAbsolute)
        {
            // Relative groups of six are offset from the pen position at the start of each group,
            // because ToAbsolute chains them.
            args = ToAbsolute(args, currentPoint, 6);
        }
        for (int i = 0; i < args.Length; i += 6)
        {
            PointF start = currentPoint;
            PointF control1 = new PointF(args[i], args[i + 1]);
            PointF control2 = new PointF(args[i + 2], args[i + 3]);
            PointF end = new PointF(args[i + 4], args[i + 5]);
            this.AddCubic(start, control1, control2, end);
        }
    }

    private void AddCubic(PointF start, PointF control1, PointF control2, PointF end)
    {
        // A cubic is stored as a four-point QuadPointShape; AddQuad uses the three-point
        // constructor.
        currentFigure.eqjv().Add((PathElement)new QuadPointShape(start, control1, control2, end));
        currentPoint = end;
        lastCubicControl = control2;
    }

    private void SmoothQuadTo(float[] args, bool isAbsolute)
    {
        if (!isAbsolute)
        {
            args = ToAbsolute(args, currentPoint, 2);
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            PointF start = currentPoint;
            // With no earlier quadratic control, the control is the current point itself, which
            // makes the segment straight.
            PointF control = Reflect(lastQuadControl, start);
            PointF end = new PointF(args[i], args[i + 1]);
            this.AddQuad(start, control, end);
        }
    }

    private void QuadTo(float[] args, bool isAbsolute)
    {
        if (!isAbsolute)
        {
            args = ToAbsolute(args, currentPoint, 4);
        }
        for (int i = 0; i < args.Length; i += 4)
        {
            PointF start = currentPoint;
            PointF control = new PointF(args[i], args[i + 1]);
            PointF end = new PointF(args[i + 2], args[i + 3]);
            this.AddQuad(start, control, end);
        }
    }

    private void AddQuad(PointF start, PointF control, PointF end)
    {
        currentFigure.eqjv().Add((PathElement)new QuadPointShape(start, control, end));
        currentPoint = end;
        lastQuadControl = control;
    }

    private static PointF Reflect(PointF control, PointF center)
    {
        // Mirrors control through center as 2*center - control. Example: control (4, 2) about (6,
        // 6) gives (8, 10). A control of exactly (0, 0) counts as empty and yields center.
        if (control.IsEmpty)
        {
            return center;
        }
        float x = center.X * 2f - control.X;
        float y = center.Y * 2f - control.Y;
        return new PointF(x, y);
    }

    private void ArcTo(float[] args, bool isAbsolute)
    {
        // Each group of seven numbers is rx, ry, rotation, large-arc flag, sweep flag, end x and
        // end y. Radii and end coordinates pass through ConvertUtil.PixelToPoint, while the start
        // is the stored pen position and the rotation is used as given.
        for (int i = 0; i < args.Length; i += 7)
        {
            double startX = currentPoint.X;
            double startY = currentPoint.Y;
            double rx = ZenbeMex.ConvertUtil.PixelToPoint((double)args[i]);
            double ry = ZenbeMex.ConvertUtil.PixelToPoint((double)args[i + 1]);
            double rotation = args[i + 2];
            bool largeArc = MathUtil.adyg(args[i + 3], 1f);
            bool sweep = MathUtil.adyg(args[i + 4], 1f);
            double endX = ZenbeMex.ConvertUtil.PixelToPoint((double)args[i + 5]);
            double endY = ZenbeMex.ConvertUtil.PixelToPoint((double)args[i + 6]);
            // A relative end point is offset from the pen after conversion.
            endX = isAbsolute ? endX : currentPoint.X + endX;
            endY = isAbsolute ? endY : currentPoint.Y + endY;
            // When MathUtil.adyp returns true for either radius, this group and all remaining
            // groups of the command are skipped, and the pen stays where it is.
            if (MathUtil.adyp(rx) || MathUtil.adyp(ry))
            {
                return;
            }
            double centerX, centerY, startAngle, sweepAngle, radiusX, radiusY;
            ConvertArcParameters(startX, endX, startY, endY, rx, ry, rotation, largeArc, sweep, out centerX, out centerY, out startAngle, out sweepAngle, out radiusX, out radiusY);
            PathPointBuffer points = BuildArcPoints(rotation, sweep, startAngle, sweepAngle, radiusX, radiusY, centerX, centerY);
            // The arc is added as a polyline through LineTo in absolute form, which also moves the
            // pen to the last sampled point, taken at the end angle.
            this.LineTo(points.ejpk(), true);
        }
    }

    /// <summary>
    /// Converts an arc given by its end points into center form. It rotates the half-difference of
    /// the end points into the ellipse's axes (x1p, y1p), enlarges the radii if they cannot span
    /// the end points, and solves for the center. It then measures start and sweep angles between
    /// unit vectors. Angles pass in and out through MathUtil.adyf and MathUtil.adyg.
    /// </summary>
    internal static void ConvertArcParameters(double x1, double x2, double y1, double y2, double rx, double ry, double angle, bool largeArc, bool sweep, out double centerX, out double centerY, out double startAngle, out double sweepAngle, out double radiusX, out double radiusY)
    {
        double angleRad = MathUtil.adyf(angle);
        double cos = Math.Cos(angleRad);
        double sin = Math.Sin(angleRad);
        double halfDx = (x1 - x2) / 2d;
        double halfDy = (y1 - y2) / 2d;
        double x1p = cos * halfDx + sin * halfDy;
        double y1p = -sin * halfDx + cos * halfDy;
        radiusX = Math.Abs(rx);
        radiusY = Math.Abs(ry);
        double rxSq = radiusX * radiusX;
        double rySq = radiusY * radiusY;
        double x1pSq = x1p * x1p;
        double y1pSq = y1p * y1p;
        double lambda = x1pSq / rxSq + y1pSq / rySq;
        // lambda above 1 means the ellipse is too small to reach both end points, so both radii
        // grow by sqrt(lambda) until it just fits. Example, assuming angleRad is 0: ends (0,0) and
        // (4,0) with radii 1 give x1p -2, y1p 0 and lambda 4. The radii become 2, the radicand is
        // 0 and the center is (2,0).
        if (lambda > 1d)
        {
            radiusX = radiusX * Math.Sqrt(lambda);
            radiusY = radiusY * Math.Sqrt(lambda);
            rxSq = radiusX * radiusX;
            rySq = radiusY * radiusY;
        }
        // The center can lie on either side of the chord; equal largeArc and sweep flags select
        // the negative root.
        double sign = largeArc == sweep ? -1 : 1;
        double radicand = (rxSq * rySq - rxSq * y1pSq - rySq * x1pSq) / (rxSq * y1pSq + rySq * x1pSq);
        // Rounding after scaling can leave the radicand slightly negative, and coincident end
        // points make it 0/0. All such cases are clamped to 0, which places the center at the
        // midpoint.
        if (radicand < 0d || double.IsNaN(radicand) || double.IsInfinity(radicand))
        {
            radicand = 0d;
        }
        double coefficient = sign * Math.Sqrt(radicand);
        double cxp = coefficient * (radiusX * y1p / radiusY);
        double cyp = coefficient * -(radiusY * x1p / radiusX);
        double midX = (x1 + x2) / 2d;
        double midY = (y1 + y2) / 2d;
        centerX = midX + (cos * cxp - sin * cyp);
        centerY = midY + (sin * cxp + cos * cyp);
        double ux = (x1p - cxp) / radiusX;
        double uy = (y1p - cyp) / radiusY;
        double vx = (-x1p - cxp) / radiusX;
        double vy = (-y1p - cyp) / radiusY;
        double length = Math.Sqrt(ux * ux + uy * uy);
        double dot = ux;
        sign = uy < 0d ? -1 : 1;
        // The start angle is the angle of u from the x axis, with its sign taken from uy; a
        // zero-length u gives 0.
        startAngle = length > 0d ? sign * Math.Acos(dot / length) : 0d;
        startAngle = MathUtil.adyg(startAngle);
        length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
        dot = ux * vx + uy * vy;
        // The sweep's sign comes from the cross product of u and v and its size from Math.Acos,
        // which returns 0 to π. Before the flag adjustment, the sweep therefore spans at most half
        // a turn in either direction.
        sign = ux * vy - uy * vx < 0d ? -1 : 1;
        sweepAngle = length > 0d ? sign * Math.Acos(dot / length) : 0d;
        sweepAngle = MathUtil.adyg(sweepAngle);
        // The sweep flag fixes the direction. A false flag with a positive sweep subtracts 360,
        // and a true flag with a negative sweep adds 360. The final % keeps the sign of its left
        // operand, as C# remainder does.
        if (!sweep && sweepAngle > 0d)
        {
            sweepAngle = sweepAngle - 360d;
        }
        else if (sweep && sweepAngle < 0d)
        {
            sweepAngle = sweepAngle + 360d;
        }
        sweepAngle = sweepAngle % 360d;
        startAngle = startAngle % 360d;
    }

    private static PathPointBuffer BuildArcPoints(double rotation, bool sweep, double startAngle, double sweepAngle, double radiusX, double radiusY, double centerX, double centerY)
    {
        // Rotating by the negated angle in this form (x = cos*px + sin*py, y = -sin*px + cos*py)
        // turns the ellipse by +rotation.
        double rotationRad = MathUtil.adyf(-rotation);
        double cos = Math.Cos(rotationRad);
        double sin = Math.Sin(rotationRad);
        PathPointBuffer points = new PathPointBuffer();
        // Samples every 1 unit of angle from the smaller bound upward, then adds the exact upper
        // bound. An arc from 0 to 90.5 gives points at 0, 1, ..., 90 and 90.5, which is 92 points.
        // A zero sweep gives one point. Without the sweep flag the bounds swap, so the loop still
        // counts upward.
        double from = sweep ? startAngle : startAngle + sweepAngle;
        double to = sweep ? startAngle + sweepAngle : startAngle;
        for (double angle = from; angle < to; angle++)
        {
            AddArcPoint(sweep, radiusX, radiusY, centerX, centerY, angle, cos, sin, points);
        }
        AddArcPoint(sweep, radiusX, radiusY, centerX, centerY, to, cos, sin, points);
        return points;
    }

    private static void AddArcPoint(bool append, double radiusX, double radiusY, double centerX, double centerY, double angle, double cos, double sin, PathPointBuffer points)
    {
        double angleRad = MathUtil.adyf(angle);
        double px = radiusX * Math.Cos(angleRad);
        double py = radiusY * Math.Sin(angleRad);
        double pointX = cos * px + sin * py + centerX;
        double pointY = -sin * px + cos * py + centerY;
        // With append false, ejpg is called with 0 ahead of each value, y before x. If that
        // inserts at the front, each pair keeps x before y and the list runs opposite to the
        // sampling order, from startAngle to startAngle+sweepAngle, as in the appended case.
        if (append)
        {
            points.ejpg((float)pointX);
            points.ejpg((float)pointY);
            return;
        }
        points.ejpg(0, (float)pointY);
        points.ejpg(0, (float)pointX);
    }

    /// <summary>
    /// Converts relative coordinates group by group: every value in a group is offset from the end
    /// point of the previous group, starting from origin. Example: from (10,10), c 1 1 2 2 3 3 1 1
    /// 2 2 3 3 gives (11,11), (12,12), (13,13), then, from (13,13), (14,14), (15,15), (16,16).
    /// </summary>
    private static float[] ToAbsolute(float[] values, PointF origin, int groupSize)
    {
        float[] result = new float[values.Length];
        float value;
        float lastX = origin.X;
        float lastY = origin.Y;
        for (int i = 0; i < result.Length; i++)
        {
            if (i % groupSize == 0)
            {
                origin = new PointF(lastX, lastY);
            }
            if (i % 2 == 0)
            {
                result[i] = value = origin.X + values[i];
                lastX = value;
            }
            else
            {
                result[i] = value = origin.Y + values[i];
                lastY = value;
            }
        }
        return result;
    }

    /// <summary>
    /// Turns h or v values into x, y pairs for LineTo. Absolute input fixes the other axis at the
    /// pen, while relative input puts 0 there because LineTo adds the pen later. Example: with the
    /// pen at (5,7), H 3 9 gives 3 7 9 7. v 2 4 gives 0 2 0 4, which becomes (5,9) and then (5,13).
    /// </summary>
    private float[] ExpandSingleAxis(float[] values, bool isAbsolute, bool vertical)
    {
        float[] result = new float[values.Length * 2];
        for (int i = 0; i < result.Length; i++)
        {
            if (vertical)
            {
                float fixedX = isAbsolute ? currentPoint.X : 0f;
                result[i] = i % 2 == 0 ? fixedX : values[i / 2];
            }
            else
            {
                float fixedY = isAbsolute ? currentPoint.Y : 0f;
                result[i] = i % 2 == 0 ? values[i / 2] : fixedY;
            }
        }
        return result;
    }

    private void AddFigure(PathFigure figure)
    {
        // Null figures are ignored. When brush.cmcv() is 0 every figure is added; otherwise a
        // figure is added only when the size of BrushBounds.dwxl(figure) is not empty.
        if (figure == null)
        {
            return;
        }
        if (brush.cmcv() == 0)
        {
            brush.cmct().Add(figure);
            return;
        }
        if (!BrushBounds.dwxl(figure).Size.IsEmpty)
        {
            brush.cmct().Add(figure);
        }
    }
}

internal sealed class CodeLookupRule : LookupBase
{
    public CodeLookupRule()
    {
    }

    /// <summary>
    /// Stored in ascending order and passed unchanged to BaseFormatDetector.akeq.
    /// </summary>
    private static readonly int[] Codes = new int[] { 2154725, 2154732, 2155753, 2155756, 2155758, 2155760, 2157040, 2157810, 2157817, 2158053, 2158057, 2158565, 2158569, 2160869, 2160873, 2161376, 2161381, 2161385, 14688484, 14688492, 14688493, 14688506, 14738464, 14738916, 14740512, 14741024, 14754020, 14754029, 14754042, 14950628, 14950633, 14950636, 14950637, 14950639, 14950648, 14950650, 15002656, 15065120, 15066144, 15196192, 15327264, 15327520, 15328288, 15474916, 15474925, 15474938, 15528480, 15530272, 15591913, 15591920, 15591928, 15605988, 15605997, 15606010, 15655200, 15655968, 15918112, 16326884, 16326893, 16326906, 16376864, 16441376, 16442400, 16442857 };

    public override string GetDisplayName()
    {
        return StringTable.cgza(1247038023);
    }

    public override DetectionResult2 Evaluate(CodeInput input)
    {
        // Scores input against Codes using BaseFormatDetector.akeq and LookupBase.bqkl. A zero
        // score returns null. Otherwise the result carries the score, a label chosen by
        // input.fcbv(), and the same name that GetDisplayName returns.
        string label = input.fcbv() ? StringTable.cgza(1247039414) : StringTable.cgza(1247038032);
        int score = BaseFormatDetector.akeq(input, Codes, LookupBase.bqkl);
        if (score != 0)
        {
            return new DetectionResult2(score, label, StringTable.cgza(1247038023));
        }
        return null;
    }
}
