/*
 * Groups several unrelated internal helpers. A JSON converter reads and writes KeyValuePair
 * structs through cached reflection accessors. A character scanner walks a string, an error
 * factory builds and throws ProcessingException2 and formats four-number boxes, and a 5x5 kernel
 * feeds a convolution base class. A tile enumerator cuts a rectangle of a raw buffer into bands of
 * whole rows, and a splitter moves child boxes between image blocks. The rest are brush and
 * accessor data holders, a font typeface built from glyph metrics, and a struct that turns JSON
 * container positions into a path string for error messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Newtonsoft.Json;
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Handles KeyValuePair&lt;,&gt; structs and their Nullable forms, writing the two members under
/// the names taken from the string table and reading them back through the pair's two-argument
/// constructor.
/// </summary>
[ByteValue((byte)1), DataTag(0)]
internal sealed class KeyValuePairConverter : JsonConverterBase
{
    public KeyValuePairConverter()
    {
    }
    /// <summary>
    /// Holds one accessor per concrete pair type, built by CreateAccessor the first time that type
    /// is requested.
    /// </summary>
    private static readonly CopyOnWriteCache<Type, DynamicMemberAccessor> accessors;
    static KeyValuePairConverter()
    {
        KeyValuePairConverter.accessors = new CopyOnWriteCache<Type, DynamicMemberAccessor>(CreateAccessor);
    }
    /// <summary>
    /// Takes the two generic arguments of the pair type, finds the constructor whose parameters are
    /// exactly (key type, value type), and binds the two string-table member names to that type.
    /// </summary>
    private static DynamicMemberAccessor CreateAccessor(Type pairType)
    {
        Type[] arguments = pairType.GetGenericArguments();
        Type keyType = arguments[0];
        Type valueType = arguments[1];
        return DynamicMemberAccessor.Create
        (
            pairType,
            pairType.GetConstructor
            (
                new Type[]
                {
                    keyType,
                    valueType
                }
            ),
            new string[]
            {
                StringTable.GetString(1523548457),
                StringTable.GetString(1522550653)
            }
        );
    }
    /// <summary>
    /// For null, calls appy and returns without looking up an accessor; otherwise it writes each
    /// member's name and then its value, in a fixed order, between appl and arpi.
    /// </summary>
    public override void WriteJson(JsonWriter writer, [DataTag(2)]object value, FormatterSettingsBase serializer)
    {
        if (value == null)
        {
            writer.appy();
            return;
        }
        DynamicMemberAccessor accessor = KeyValuePairConverter.accessors.Get(value.GetType());
        // When bzit returns a MemberSerializerBase, member names pass through its cnyg before
        // being written; otherwise the raw names are used.
        MemberSerializerBase memberSerializer = serializer.bzit() as MemberSerializerBase;
        writer.appl();
        writer.appp(memberSerializer != null ? memberSerializer.cnyg(StringTable.GetString(1523548457)) : StringTable.GetString(1523548457));
        serializer.clui
        (
            writer,
            accessor.GetValue(value, StringTable.GetString(1523548457)),
            accessor.GetMemberType(StringTable.GetString(1523548457))
        );
        writer.appp(memberSerializer != null ? memberSerializer.cnyg(StringTable.GetString(1522550653)) : StringTable.GetString(1522550653));
        serializer.clui
        (
            writer,
            accessor.GetValue(value, StringTable.GetString(1522550653)),
            accessor.GetMemberType(StringTable.GetString(1522550653))
        );
        writer.arpi();
    }
    /// <summary>
    /// A missing member stays null and is passed to the constructor as null; if a member appears
    /// twice, the later one overwrites the earlier.
    /// </summary>
    [return: DataTag(2)]
    public override object ReadJson(JsonReader reader, Type objectType, [DataTag(2)]object existingValue, FormatterSettingsBase serializer)
    {
        // A null token is accepted only when djjg holds for objectType; otherwise it raises a
        // serialization error.
        if (reader.ajvr() == JsonToken.Null)
        {
            if (!TypeHelper.djjg(objectType))
            {
                throw JsonSerializationException.Create
                (
                    reader,
                    StringTable.GetString(1523548435)
                );
            }
            return null;
        }
        DynamicMemberAccessor accessor;
        object key = null;
        object value = null;
        // bppa runs before the loop and again after each property, so the loop keeps going only
        // while the reader stands on a PropertyName token.
        reader.bppa();
        // When djjg holds, the accessor is keyed by Nullable.GetUnderlyingType, so a Nullable pair
        // and its plain form share one cache entry.
        Type pairType = TypeHelper.djjg(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;
        accessor = KeyValuePairConverter.accessors.Get(pairType);
        BaseDescriptor keyDescriptor;
        keyDescriptor = serializer.bzit().apcc
        (
            accessor.GetMemberType(StringTable.GetString(1523548457))
        );
        BaseDescriptor valueDescriptor;
        valueDescriptor = serializer.bzit().apcc
        (
            accessor.GetMemberType(StringTable.GetString(1522550653))
        );
        while (reader.ajvr() == JsonToken.PropertyName)
        {
            string propertyName;
            propertyName = reader.pzb().ToString();
            // Names are matched ignoring case, so a property name differing only in letter case
            // still fills the same member.
            if (string.Equals(propertyName, StringTable.GetString(1523548457), StringComparison.OrdinalIgnoreCase))
            {
                reader.bppb
                (
                    keyDescriptor,
                    false
                );
                key = serializer.cluf
                (
                    reader,
                    keyDescriptor.GetOriginalType()
                );
            }
            else if (string.Equals
            (
                propertyName,
                StringTable.GetString(1522550653),
                StringComparison.OrdinalIgnoreCase
            ))
            {
                reader.bppb
                (
                    valueDescriptor,
                    false
                );
                value = serializer.cluf
                (
                    reader,
                    valueDescriptor.GetOriginalType()
                );
            }
            else
            {
                // Properties matching neither name are passed to bpos and their values are not
                // stored.
                reader.bpos();
            }
            reader.bppa();
        }
        // Calls the constructor found in CreateAccessor, with key and value in that parameter
        // order.
        return accessor.Target.Invoke
        (
            new object[]
            {
                key,
                value
            }
        );
    }
    /// <summary>
    /// Accepts a type only if, after unwrapping when djjg holds, it is a struct, a constructed
    /// generic and built from KeyValuePair&lt;,&gt;.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        Type pairType = TypeHelper.djjg
        (
            objectType
        ) ? Nullable.GetUnderlyingType(objectType) : objectType;
        return ReflectionHelpers2.IsStructType
        (
            pairType
        ) && ReflectionHelpers2.IsConstructedGeneric
        (
            pairType
        ) && pairType.GetGenericTypeDefinition() == typeof(KeyValuePair<,>);
    }
}

/// <summary>
/// Keeps a text and a cursor; reads past the end yield EndOfText instead of throwing, and every
/// move clamps the cursor to the text length.
/// </summary>
internal sealed class ExpressionScanner
{
    /// <summary>
    /// Never assigned, so it holds the default char '\0'.
    /// </summary>
    public static readonly char EndOfText;
    private int position;
    private string text;
    public ExpressionScanner()
    {
        this.SetText((string)null);
    }
    public ExpressionScanner(string text)
    {
        this.SetText(text);
    }
    public string GetText()
    {
        return text;
    }
    public int GetPosition()
    {
        return position;
    }
    public int GetRemaining()
    {
        return text.Length - position;
    }
    public bool IsAtEnd()
    {
        return position >= text.Length;
    }
    public void Reset()
    {
        this.position = 0;
    }
    public void SetText(string value)
    {
        // A null text becomes empty, so Length-based members never see null; the cursor always
        // restarts at 0.
        text = ((value != null) ? value : string.Empty);
        this.position = 0;
    }
    public char Peek()
    {
        return this.Peek(0);
    }
    /// <summary>
    /// Any index at or past the end returns EndOfText; with text "ab" at position 1, Peek(1) gives
    /// '\0'.
    /// </summary>
    public char Peek(int offset)
    {
        int index = this.position + offset;
        if (index < text.Length)
        {
            return text[index];
        }
        return ExpressionScanner.EndOfText;
    }
    public string Slice(int start)
    {
        return this.Slice(start, text.Length);
    }
    public string Slice(int start, int end)
    {
        return text.Substring(start, end - start);
    }
    public void Advance()
    {
        this.Advance(1);
    }
    public void Advance(int count)
    {
        // Clamped so the cursor never passes the end; Advance(10) on a 3-char text from 0 leaves
        // position 3.
        this.position = Math.Min(this.position + count, text.Length);
    }
    /// <summary>
    /// Moves to the first match at or after the cursor, or to the end when there is none, so
    /// IsAtEnd then reports true.
    /// </summary>
    public void SeekTo(string value, bool ignoreCase)
    {
        this.position = text.IndexOf
        (
            value,
            this.position,
            ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal
        );
        if (this.position < 0)
        {
            this.position = text.Length;
        }
    }
    public void SeekTo(char value)
    {
        this.position = text.IndexOf
        (
            value,
            this.position
        );
        if (this.position < 0)
        {
            this.position = text.Length;
        }
    }
    public void SeekTo(char[] values)
    {
        this.position = text.IndexOfAny
        (
            values,
            this.position
        );
        if (this.position < 0)
        {
            this.position = text.Length;
        }
    }
    public void SkipChars(char[] values)
    {
        while (this.IsOneOf(this.Peek(), values))
        {
            this.Advance();
        }
    }
    /// <summary>
    /// Stops on '\r', '\n' or the end, leaving the cursor on the line break itself.
    /// </summary>
    public void SkipLine()
    {
        for (char current = this.Peek(); current != '\r' && (current != '\n' && !this.IsAtEnd()); current = this.Peek())
        {
            this.Advance();
        }
    }
    /// <summary>
    /// char.IsWhiteSpace('\0') is false, so the EndOfText returned at the end stops the loop.
    /// </summary>
    public void SkipWhitespace()
    {
        while (char.IsWhiteSpace(this.Peek()))
        {
            this.Advance();
        }
    }
    protected bool IsOneOf(char value, char[] candidates)
    {
        char[] array = candidates;
        for (int i = 0; i < array.Length; i++)
        {
            char c = array[i];
            if (value == c)
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// The Create methods return the exception for the caller to throw, while the Throw methods raise
/// it at once; the args overloads fill the label with string.Format.
/// </summary>
internal static class ExceptionFactory
{
    public static ProcessingException2 CreateError(CodeLabelPair code)
    {
        return new ProcessingException2(code.GetLabel());
    }
    public static ProcessingException2 CreateError(CodeLabelPair code, object[] args)
    {
        return new ProcessingException2(string.Format(code.GetLabel(), args));
    }
    public static void ThrowError(CodeLabelPair code)
    {
        throw new ProcessingException2(code.GetLabel());
    }
    public static void ThrowError(CodeLabelPair code, object[] args)
    {
        throw new ProcessingException2(string.Format(code.GetLabel(), args));
    }
    public static void ThrowError(CodeLabelPair code, Exception inner)
    {
        throw new ProcessingException2(code.GetLabel(), inner);
    }
    public static void ThrowError(CodeLabelPair code, Exception inner, object[] args)
    {
        throw new ProcessingException2(string.Format(code.GetLabel(), args), inner);
    }
    /// <summary>
    /// Formats left, top, right and bottom in that order, each through FormatNumber, into the
    /// string-table format.
    /// </summary>
    public static string FormatFourValues(BoundsBox box)
    {
        return string.Format
        (
            StringTable.GetString(1523055415),
            new object[]
            {
                ExceptionFactory.FormatNumber(box.GetLeft()),
                ExceptionFactory.FormatNumber(box.GetTop()),
                ExceptionFactory.FormatNumber(box.GetRight()),
                ExceptionFactory.FormatNumber(box.GetBottom())
            }
        );
    }
    /// <summary>
    /// Requires the regex to yield exactly four matches; each is parsed with double.TryParse under
    /// the current culture, and the values go to the BoundsBox constructor in match order.
    /// </summary>
    public static BoundsBox ParseFourValues(string text, string valueName)
    {
        System.Text.RegularExpressions.MatchCollection matchCollection = System.Text.RegularExpressions.Regex.Matches
        (
            text,
            StringTable.GetString(1523055405)
        );
        if (matchCollection.Count != 4)
        {
            ExceptionFactory.ThrowInvalidFormat(valueName);
        }
        double num;
        // TrimEnd with an empty array strips trailing whitespace. ThrowInvalidFormat always
        // throws, so no unparsed value reaches the constructor.
        if (!double.TryParse(matchCollection[0].Value.TrimEnd(new char[0]), out num))
        {
            ExceptionFactory.ThrowInvalidFormat(valueName);
        }
        double num2;
        if (!double.TryParse(matchCollection[1].Value.TrimEnd(new char[0]), out num2))
        {
            ExceptionFactory.ThrowInvalidFormat(valueName);
        }
        double num3;
        if (!double.TryParse(matchCollection[2].Value.TrimEnd(new char[0]), out num3))
        {
            ExceptionFactory.ThrowInvalidFormat(valueName);
        }
        double num4;
        if (!double.TryParse(matchCollection[3].Value.TrimEnd(new char[0]), out num4))
        {
            ExceptionFactory.ThrowInvalidFormat(valueName);
        }
        return new BoundsBox(num, num2, num3, num4);
    }
    /// <summary>
    /// Values within ApproxEquals of their truncated integer use the integer format: 3.0 becomes
    /// int 3, while 2.5 truncates to 2, fails the check and uses the double format.
    /// </summary>
    private static string FormatNumber(double value)
    {
        int num = (int)value;
        if (MathHelpers.ApproxEquals(value, (double)num))
        {
            return num.ToString(StringTable.GetString(1523046958));
        }
        return value.ToString(StringTable.GetString(1523047414));
    }
    /// <summary>
    /// A null name is replaced with empty text before being placed into the error label.
    /// </summary>
    private static void ThrowInvalidFormat(string valueName)
    {
        if (valueName == null)
        {
            valueName = string.Empty;
        }
        ExceptionFactory.ThrowError
        (
            ErrorCodes2.ckiw,
            new object[]
            {
                valueName
            }
        );
    }
}

/// <summary>
/// A 5x5 box kernel whose 25 equal weights average each pixel's neighbourhood.
/// </summary>
internal sealed class BoxBlurKernel2 : ConvolutionFilterBase
{
    public BoxBlurKernel2() : base(5, 5, 41, 10)
    {
    }
    public override int[,] Kernel
    {
        get
        {
            // Builds a new array on every read, so callers can modify the result without affecting
            // later reads.
            return new int[,]
            {
                {
                    1,
                    1,
                    1,
                    1,
                    1
                },
                {
                    1,
                    1,
                    1,
                    1,
                    1
                },
                {
                    1,
                    1,
                    1,
                    1,
                    1
                },
                {
                    1,
                    1,
                    1,
                    1,
                    1
                },
                {
                    1,
                    1,
                    1,
                    1,
                    1
                }
            };
        }
    }
}

/// <summary>
/// Serves as both enumerable and enumerator: GetEnumerator returns this, so all loops over one
/// instance share a single position, and Reset throws.
/// </summary>
internal sealed class RectangleTileEnumerator : System.Collections.Generic.IEnumerator
<
    System.Collections.Generic.KeyValuePair<Rectangle, System.Array>
>, System.Collections.Generic.IEnumerable
<
    System.Collections.Generic.KeyValuePair<Rectangle, System.Array>
>, System.Collections.IEnumerable, IDisposable, System.Collections.IEnumerator
{
    private readonly RawDataBuffer buffer;
    private readonly Rectangle bounds;
    private readonly Rectangle area;
    private readonly bool exactSize;
    private int tileSize;
    /// <summary>
    /// Count of area elements already delivered; MoveNext uses it to find the next band's first
    /// row.
    /// </summary>
    private long processed;
    private System.Collections.Generic.KeyValuePair <Rectangle, System.Array> current;
    /// <summary>
    /// The tracker's byte limit is cast to int, and no tracker means limit 0, which selects the
    /// default tile size.
    /// </summary>
    public RectangleTileEnumerator(RawDataBuffer buffer, Rectangle bounds, Rectangle area, bool exactSize, MemoryTracker tracker = null) : this(buffer, bounds, area, exactSize, (tracker == null) ? 0 : ((int)tracker.GetLimitBytes()))
    {
    }
    public RectangleTileEnumerator(RawDataBuffer buffer, Rectangle bounds, Rectangle area, bool exactSize, int memoryLimit)
    {
        // The area must lie inside the buffer's bounds, because every read offset is computed
        // relative to bounds.
        if (!bounds.Contains(area))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522789470));
        }
        this.buffer = buffer;
        this.bounds = bounds;
        this.area = area;
        this.exactSize = exactSize;
        ComputeTileSize(area, (long)memoryLimit);
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }
    public System.Collections.Generic.KeyValuePair<Rectangle, System.Array> Current { get { return current; } }
    public void Dispose()
    {
    }
    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<Rectangle, System.Array>> GetEnumerator()
    {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    /// <summary>
    /// Each call yields one band of whole rows of the area paired with an array of its elements;
    /// only the last band can have fewer rows.
    /// </summary>
    public bool MoveNext()
    {
        long done = this.processed;
        Rectangle area = this.area;
        long total = (long)area.Width * (long)area.Height;
        // When all elements are delivered, Current is reset to default and enumeration ends.
        if (total - done == 0L)
        {
            this.current = default(System.Collections.Generic.KeyValuePair<Rectangle, System.Array>);
            return false;
        }
        int size = this.tileSize;
        int width = area.Width;
        // tileSize is always a multiple of the area width, so this is an exact row count per band.
        int rows = size / width;
        // A band starts at the row after the rows already delivered and is clipped to the area, so
        // the last band shrinks: height 10 with 4 rows per band gives 4, 4 and 2.
        Rectangle tile = new Rectangle(area.X, (int)((long)area.Y + done / (long)width), width, rows);
        tile.Intersect(area);
        // The previous band's array is reused; later bands are never larger than the first, so
        // without exactSize a reused array can be longer than count, with trailing elements left
        // from the band before.
        Array array = this.current.Value;
        int count = tile.Width * tile.Height;
        if (array == null || (this.exactSize && array.Length != count))
        {
            array = Array.CreateInstance(this.buffer.GetElementType2(), count);
        }
        Rectangle bounds = this.bounds;
        Rectangle part = Rectangle.Intersect(bounds, tile);
        // When the band spans the whole bounds width its rows are contiguous in the buffer, so one
        // read covers it; otherwise each row is read separately.
        if (bounds.Width == part.Width)
        {
            // Linear index of the band's first element within bounds; with bounds at (0,0) and
            // width 10, row 3 column 2 gives 32.
            long index = ((long)part.Y - (long)bounds.Y) * (long)bounds.Width + (long)(part.X - bounds.X);
            this.buffer.CreateReader().Invoke(index, array, 0, count);
        }
        else
        {
            // Each row's source index is measured against bounds and its destination offset
            // against the band, so band rows pack tightly into the array.
            for (long row = (long)part.Y; row < (long)part.Bottom; row += 1L)
            {
                long sourceIndex = (row - (long)bounds.Y) * (long)bounds.Width + (long)(part.X - bounds.X);
                long destinationOffset = (row - (long)tile.Y) * (long)tile.Width + (long)(part.X - tile.X);
                this.buffer.CreateReader().Invoke(sourceIndex, array, (int)destinationOffset, part.Width);
            }
        }
        // Adds this band's element count so the next call starts after it and the end check at the
        // top can reach zero.
        this.processed += (long)count;
        this.current = new System.Collections.Generic.KeyValuePair<Rectangle, System.Array>(tile, array);
        return this.processed <= total;
    }
    public void Reset()
    {
        throw new NotSupportedException();
    }
    /// <summary>
    /// Sets the band size in elements, always a whole number of area rows and at least one row.
    /// </summary>
    private void ComputeTileSize(Rectangle area, long memoryLimit)
    {
        memoryLimit = Math.Max(0L, memoryLimit);
        long total = (long)area.Width * (long)area.Height;
        // Without a limit the size comes from a fixed byte budget divided by the element size and
        // is capped at the area's element count.
        long size = (long)(1610612735.25d / ArrayHelper2.GetElementSize(this.buffer.GetElementType2()));
        size = Math.Min(size, total);
        if (memoryLimit > 0L)
        {
            // A positive limit is raised to at least the fixed floor, then turned into an element
            // count; this size is not capped at the area.
            size = Math.Max(memoryLimit, 12582912L) / (long)ArrayHelper2.GetElementSize(this.buffer.GetElementType2());
        }
        // Rounds up to whole rows, adding a full row when already exact: with width 100, 250
        // becomes 300 and 300 becomes 400.
        size += (long)(area.Width - (int)(size % (long)area.Width));
        // When the area would need one full tile plus part of a second, the size is cut to half
        // the rows, rounded up, so the area splits into two similar tiles. With total 1000 and size
        // 600, the size becomes 500.
        if (size < total && total / size == 1L)
        {
            size = ((long)area.Height + 1L) / 2L * (long)area.Width;
        }
        // Ensures at least one row per band; the check after it requires whole rows, which
        // MoveNext relies on.
        this.tileSize = (int)System.Math.Max((long)area.Width, size);
        if (this.tileSize % area.Width != 0)
        {
            throw new InvalidOperationException();
        }
    }
}

/// <summary>
/// Splits an ImageBlock so that its leading children fit above maxHeight and the remainder stays in
/// the original block.
/// </summary>
internal sealed class ImageSplitter : ShapeGeneratorBase
{
    public ImageSplitter(ContentSplitter splitter) : base(splitter)
    {
    }
    /// <summary>
    /// Returns [head, source] when at least one child moved, else only [source]; children are taken
    /// from the front of source, keeping their order.
    /// </summary>
    public override LayoutBox[] GenerateSegments(float maxHeight, LayoutBox box)
    {
        System.Collections.Generic.List<LayoutBox> list = new System.Collections.Generic.List<LayoutBox>();
        ImageBlock source = (ImageBlock)box;
        bool moved = false;
        ImageBlock head = (ImageBlock)source.Copy();
        // If even the copy is already as tall as maxHeight or more, nothing is moved.
        if (head.ComputeHeight() < maxHeight)
        {
            while (source.qov() > 0)
            {
                LayoutBox child = source.apdk(0);
                System.Drawing.PointF location = child.GetLocation();
                head.AddChild(child);
                // The child that makes head reach maxHeight is taken back out and stays first in
                // source.
                if (head.ComputeHeight() >= maxHeight)
                {
                    head.RemoveAt(head.qov() - 1);
                    // Restores the location saved before AddChild, since the child goes back to
                    // source in its original place.
                    child.SetLocation(location);
                    break;
                }
                source.RemoveAt(0);
                moved = true;
            }
        }
        if (moved)
        {
            list.Add(head);
        }
        list.Add(source);
        return list.ToArray();
    }
}

/// <summary>
/// Holds the serialized gradient data: positions, factors and colour stops.
/// </summary>
[Configuration((FormatKind)1)]
internal abstract class GradientBrush2 : WrappedBrushBase
{
    [Serialized]
    private float[] positions;
    [Serialized]
    private float[] factors;
    [Serialized]
    private ColorStop[] colors;
    [DefaultConstructor]
    protected GradientBrush2(Aspose.Drawing.DrBrushType brushType) : base(brushType)
    {
    }
    public ColorStop[] GetColors()
    {
        return this.colors;
    }
    /// <summary>
    /// The setters store the given array reference itself, so later changes by the caller show
    /// through the getters.
    /// </summary>
    public void SetColors(ColorStop[] value)
    {
        this.colors = value;
    }
    public float[] GetFactors()
    {
        return this.factors;
    }
    public void SetFactors(float[] value)
    {
        this.factors = value;
    }
    public float[] GetPositions()
    {
        return this.positions;
    }
    public void SetPositions(float[] value)
    {
        this.positions = value;
    }
}

/// <summary>
/// Pairs a target type with getter and setter delegates that take and return object values.
/// </summary>
[ByteValue((byte)2), DataTag(0)]
internal sealed class AccessorInfo
{
    private Type targetType;
    [DataTag(new byte[]
    {
        2,
        1,
        2
    })]
    private EntryConverterFunc<object, object> valueGetter;
    [DataTag(new byte[]
    {
        2,
        1,
        2
    })]
    private PairCallback<object, object> valueSetter;
    public AccessorInfo()
    {
    }
    public Type GetTargetType()
    {
        return this.targetType;
    }
    public void SetTargetType(Type value)
    {
        this.targetType = value;
    }
    [DataTag(new byte[]
    {
        2,
        1,
        2
    })]
    public EntryConverterFunc<object, object> ValueGetter
    {
        [return: DataTag(new byte[]
        {
            2,
            1,
            2
        })]
        get
        {
            return this.valueGetter;
        }
        [param: DataTag(new byte[]
        {
            2,
            1,
            2
        })]
        set
        {
            this.valueGetter = value;
        }
    }
    [DataTag(new byte[]
    {
        2,
        1,
        2
    })]
    public PairCallback<object, object> ValueSetter
    {
        [return: DataTag(new byte[]
        {
            2,
            1,
            2
        })]
        get
        {
            return this.valueSetter;
        }
        [param: DataTag(new byte[]
        {
            2,
            1,
            2
        })]
        set
        {
            this.valueSetter = value;
        }
    }
}

/// <summary>
/// A typeface whose names and flags come from its GlyphMetricsSource style; the font data and glyph
/// lookup members all throw the same load error.
/// </summary>
internal sealed class StreamDocument : FontTypeface
{
    internal StreamDocument(FontDescriptor2 descriptor) : base(descriptor)
    {
    }
    /// <summary>
    /// Reading font data always throws, while setting it discards the value.
    /// </summary>
    [SpecialName]
    internal override DocumentState GetFontData()
    {
        throw new ImageLoadException2(StringTable.GetString(1522876912));
    }
    [SpecialName]
    internal override void SetFontData(DocumentState value)
    {
    }
    [SpecialName]
    public override IHandleTable GetCreator()
    {
        return base.GetCreator();
    }
    /// <summary>
    /// Footer, header and title map to the style's style name, family name and full name.
    /// </summary>
    [SpecialName]
    public override string GetFooter()
    {
        return (this.GetStyle() as GlyphMetricsSource).GetStyleName();
    }
    [SpecialName]
    public override string GetHeader()
    {
        return (this.GetStyle() as GlyphMetricsSource).GetFamilyName();
    }
    [SpecialName]
    public override string GetTitle()
    {
        return (this.GetStyle() as GlyphMetricsSource).GetFullName();
    }
    [SpecialName]
    public override FontFlags GetBody()
    {
        return this.ComputeFlags();
    }
    /// <summary>
    /// Counts entries in the creator's name-to-code map, or 0 when there is no creator.
    /// </summary>
    [SpecialName]
    public override int GetPageCount()
    {
        if (this.GetCreator() == null)
        {
            return 0;
        }
        return (this.GetCreator() as CharacterMap).GetNameToCodeMap().Count;
    }
    public override Drawable GetGlyphByName(string name)
    {
        throw new ImageLoadException2(StringTable.GetString(1522876912));
    }
    public override Drawable Find(ValueObjectBase key)
    {
        throw new ImageLoadException2(StringTable.GetString(1522876912));
    }
    public override ValueObjectBase[] GetAll()
    {
        throw new ImageLoadException2(StringTable.GetString(1522876912));
    }
    /// <summary>
    /// Builds flags from the lowercased full name and the style's MinX value.
    /// </summary>
    private FontFlags ComputeFlags()
    {
        FontFlags flags = (FontFlags)0;
        string fullName = (this.GetStyle() as GlyphMetricsSource).GetFullName();
        double minX = (this.GetStyle() as GlyphMetricsSource).MinX();
        if (fullName != null)
        {
            // Each check searches for a string-table fragment in the lowercased name.
            string lowerName = fullName.ToLower();
            if (lowerName.IndexOf(StringTable.GetString(1522941617)) != -1)
            {
                flags |= (FontFlags)2;
            }
            // Flag 4 is set when MinX is nonzero or either of two further fragments occurs in the
            // name.
            if (minX != 0.0 || lowerName.IndexOf(StringTable.GetString(1522941348)) != -1 || lowerName.IndexOf(StringTable.GetString(1522941355)) != -1)
            {
                flags |= (FontFlags)4;
            }
        }
        // When no check matched, flag 1 is returned, so the result is never zero.
        if (flags == (FontFlags)0)
        {
            flags = (FontFlags)1;
        }
        return flags;
    }
}

/// <summary>
/// Describes one step in a JSON path: an object property by name, or an array or constructor item
/// by index.
/// </summary>
[ByteValue((byte)1)]
internal struct MessageFormatter
{
    internal ContainerType kind;
    internal int index;
    [DataTag(2)]
    internal string propertyName;
    internal bool isIndexed;
    public MessageFormatter(ContainerType kind)
    {
        this.kind = kind;
        this.isIndexed = MessageFormatter.IsIndexKind(kind);
        this.index = -1;
        this.propertyName = null;
    }
    /// <summary>
    /// Property names containing any of these characters are written quoted and escaped, so the
    /// path stays unambiguous.
    /// </summary>
    private static readonly char[] specialChars;
    static MessageFormatter()
    {
        MessageFormatter.specialChars = new char[]
        {
            '.',
            ' ',
            '\'',
            '/',
            '"',
            '[',
            ']',
            '(',
            ')',
            '\t',
            '\n',
            '\r',
            '\f',
            '\b',
            '\\',
            '\u0085',
            '\u2028',
            '\u2029'
        };
    }
    /// <summary>
    /// Gives the capacity hint BuildPath uses: name length plus 5 for objects, index digits plus 2
    /// for items, so index 42 gives 4, the length of "[42]"; any other kind throws.
    /// </summary>
    internal int GetLength()
    {
        ContainerType kind = this.kind;
        if (kind == ContainerType.Object)
        {
            return this.propertyName.Length + 5;
        }
        if (kind == ContainerType.Array || kind == ContainerType.Constructor)
        {
            return HexDigits.CountDecimalDigits((ulong)((long)this.index)) + 2;
        }
        throw new ArgumentOutOfRangeException(StringTable.GetString(1522727392));
    }
    /// <summary>
    /// Appends this step to the builder; writer and buffer are created on first need and passed by
    /// ref so one BuildPath call reuses them.
    /// </summary>
    [ByteValue(2)]
    internal void AppendTo([DataTag(1)]StringBuilder builder, ref StringWriter writer, ref char[] buffer)
    {
        ContainerType kind = this.kind;
        if (kind != ContainerType.Object)
        {
            if (kind != ContainerType.Array && kind != ContainerType.Constructor)
            {
                return;
            }
            // Items are written as "[index]"; kinds other than object, array or constructor append
            // nothing.
            builder.Append('[');
            builder.Append(this.index);
            builder.Append(']');
        }
        else
        {
            string text = this.propertyName;
            // Names with special characters are escaped with '\'' as the quote character, between
            // two string-table pieces, with no '.' before them.
            if (text.IndexOfAny(MessageFormatter.specialChars) != -1)
            {
                builder.Append(StringTable.GetString(1523563047));
                if (writer == null)
                {
                    writer = new StringWriter(builder);
                }
                JsonStringEscaper.WriteEscaped
                (
                    writer,
                    text,
                    '\'',
                    false,
                    JsonStringEscaper.DefaultTable,
                    (ReferenceLoopMode)0,
                    null,
                    ref buffer
                );
                builder.Append(StringTable.GetString(1523563054));
                return;
            }
            // A '.' separates a plain name only from earlier text, so the first segment has no
            // leading dot: Object "a", Array 0, Object "b" gives "a[0].b".
            if (builder.Length > 0)
            {
                builder.Append('.');
            }
            builder.Append(text);
        }
    }
    internal static bool IsIndexKind(ContainerType kind)
    {
        return kind == ContainerType.Array || kind == ContainerType.Constructor;
    }
    /// <summary>
    /// Appends the stored positions and then the current one, if any; a null list is treated as
    /// empty.
    /// </summary>
    internal static string BuildPath
    (
        System.Collections.Generic.List<MessageFormatter> positions,
        System.Nullable<MessageFormatter> currentPosition
    )
    {
        // Sums GetLength first to size the builder, so a position of an unsupported kind throws
        // before anything is appended.
        int capacity = 0;
        if (positions != null)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                capacity = capacity + positions[i].GetLength();
            }
        }
        if (currentPosition.HasValue)
        {
            capacity = capacity + currentPosition.GetValueOrDefault().GetLength();
        }
        StringBuilder stringBuilder = new StringBuilder(capacity);
        StringWriter writer = null;
        char[] buffer = null;
        if (positions != null)
        {
            foreach (MessageFormatter current in positions)
            {
                current.AppendTo
                (
                    stringBuilder,
                    ref writer,
                    ref buffer
                );
            }
        }
        if (currentPosition.HasValue)
        {
            currentPosition.GetValueOrDefault().AppendTo
            (
                stringBuilder,
                ref writer,
                ref buffer
            );
        }
        return stringBuilder.ToString();
    }
    /// <summary>
    /// Appends the path and, when line info is available, its two values to the message using the
    /// invariant culture.
    /// </summary>
    internal static string FormatMessageWithPath([DataTag(2)]IFlagSet lineInfo, string path, string message)
    {
        // Only when the message does not end with a newline is it trimmed, given a trailing '.' if
        // it has none, and followed by a separator piece.
        if (!message.EndsWith(Environment.NewLine, StringComparison.Ordinal))
        {
            message = message.Trim();
            if (!StringHelper.EndsWithChar(message, '.'))
            {
                message += StringTable.GetString(1522932884);
            }
            message += StringTable.GetString(1522931482);
        }
        message += StringHelper.Format(StringTable.GetString(1523563025), CultureInfo.InvariantCulture, (object)path);
        // Line details are appended only when lineInfo exists and IsSet reports true.
        if (lineInfo != null && lineInfo.IsSet())
        {
            message += StringHelper.Format(StringTable.GetString(1523563008), CultureInfo.InvariantCulture, (object)lineInfo.GetValue(), (object)lineInfo.GetMask());
        }
        // Ends with the same string-table piece used when the message lacked a trailing '.'.
        message += StringTable.GetString(1522932884);
        return message;
    }
}
