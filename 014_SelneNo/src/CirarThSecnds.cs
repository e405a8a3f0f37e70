/*
 * Formats typed values into padded text and writes each field as two lines, a code line and a
 * value line, to a stream. It also renders shapes into an offscreen bitmap and then onto a shared
 * canvas. On the writing side, every numeric, descriptor and raw-byte path ends in the string
 * overload of WriteField. That overload skips the field unless cedq is at least the given version,
 * and it picks encoding cedp for string-like group codes and cedo for the rest. ShapeRenderer3
 * must have Begin called before Render or DrawTo, because Begin sets the container, bounds, bitmap
 * and graphics that those methods read. IndexPair, EntryList and IndexedPixelConverter3 are small
 * standalone helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Numeric overloads only turn the value into text and defer to the string overload; short
    /// values are padded to at least 6 characters, int values to 9, double values to 3.
    /// </summary>
    internal void WriteField(
        SelneNo.StreamContainer stream,
        string code,
        short value,
        AutoCadVersion version,
        int codeWidth,
        int valueWidth)
    {
        WriteField(stream, code, FormatValue(value), version, codeWidth, valueWidth);
    }

    internal void WriteField(
        SelneNo.StreamContainer stream,
        string code,
        double value,
        AutoCadVersion version,
        int codeWidth,
        int valueWidth)
    {
        WriteField(stream, code, FormatValue(value), version, codeWidth, valueWidth);
    }

    internal void WriteField(
        SelneNo.StreamContainer stream,
        string code,
        int value,
        AutoCadVersion version,
        int codeWidth,
        int valueWidth)
    {
        WriteField(stream, code, FormatValue(value), version, codeWidth, valueWidth);
    }

    /// <summary>
    /// Descriptor values go through the type dispatch in FormatValue(ValueDescriptorBase); an
    /// unrecognised descriptor type yields an empty value line.
    /// </summary>
    internal void WriteField(
        SelneNo.StreamContainer stream,
        string code,
        ValueDescriptorBase value,
        AutoCadVersion version,
        int codeWidth,
        int valueWidth)
    {
        WriteField(stream, code, FormatValue(value), version, codeWidth, valueWidth);
    }

    /// <summary>
    /// Both lines are padded on the left to their widths, never truncated; for example code "8"
    /// with width 3 becomes "  8".
    /// </summary>
    internal void WriteField(
        SelneNo.StreamContainer stream,
        string code,
        string value,
        AutoCadVersion version,
        int codeWidth,
        int valueWidth)
    {
        // When cedq is below the required version, the field is dropped entirely, so neither the
        // code line nor the value line appears.
        if (this.cedq >= version)
        {
            bool useTextEncoding = false;
            // Int32.Parse throws on non-numeric text, so code must be a decimal integer string.
            int groupCode = Int32.Parse(code);
            // Only codes defined in CadGroupCode are classified; any other code keeps the default
            // encoding cedo for its value.
            if (Enum.IsDefined(typeof(CadGroupCode), groupCode))
            {
                DataTypeCode typeCode = ColumnFactory.ClassifyCode(groupCode);
                if (typeCode == DataTypeCode.LongString || typeCode == DataTypeCode.Text || typeCode == DataTypeCode.String)
                {
                    useTextEncoding = true;
                }
            }

            // The code line always uses cedo; only the value line can switch to cedp.
            WriteLine(stream, PadLeft(code, codeWidth), false);
            WriteLine(stream, PadLeft(value, valueWidth), useTextEncoding);
        }
    }

    /// <summary>
    /// The text is encoded together with Environment.NewLine, so the line ending written depends on
    /// the platform the program runs on.
    /// </summary>
    private void WriteLine(SelneNo.StreamContainer stream, string text, bool useTextEncoding)
    {
        if (!useTextEncoding)
        {
            stream.Write(this.cedo.GetBytes(text + Environment.NewLine));
        }
        else
        {
            stream.Write(this.cedp.GetBytes(text + Environment.NewLine));
        }
    }

    /// <summary>
    /// Takes the first regex match in the type's string form, converts it to an int and pads it to
    /// width 3. If nothing matches, Value is empty and Convert.ToInt32 throws FormatException.
    /// </summary>
    private static string FormatTypeCode(ValueDescriptorBase value)
    {
        return PadLeft(Convert.ToInt32(Regex.Match(value.Type.ToString(), StringDecoder.DecodeString(312935453)).Value).ToString(CultureInfo.InvariantCulture), 3);
    }

    /// <summary>
    /// Null or empty text and text already at least size long come back unchanged, so an empty
    /// value is never padded; "42" with size 6 becomes "    42".
    /// </summary>
    private static string PadLeft(string text, int size)
    {
        if (string.IsNullOrEmpty(text) || text.Length >= size)
        {
            return text;
        }

        string padding = new string(' ', size - text.Length);
        StringBuilder builder = new StringBuilder(size);
        builder.Append(padding);
        builder.Append(text);
        return builder.ToString();
    }

    /// <summary>
    /// String and handle values are written unpadded and int values are padded to 9. The casts in
    /// the other branches make overload resolution pick the more specific FormatValue overloads
    /// instead of recursing into this method.
    /// </summary>
    private static string FormatValue(ValueDescriptorBase value)
    {
        if (value is StringProperty)
        {
            return ((StringProperty)value).Value;
        }
        else if (value is HandleReference)
        {
            return ((HandleReference)value).Value.ToString(CultureInfo.InvariantCulture);
        }
        else if (value is IntProperty)
        {
            return PadLeft(((IntProperty)value).Value.ToString(CultureInfo.InvariantCulture), 9);
        }
        else if (value is DoubleProperty)
        {
            return FormatValue((DoubleProperty)value);
        }
        else if (value is BoolProperty)
        {
            return FormatValue((BoolProperty)value);
        }
        else if (value is ShortProperty)
        {
            return FormatValue((ShortProperty)value);
        }

        return string.Empty;
    }

    private static string FormatValue(DoubleProperty value)
    {
        // The exact comparison with 0d also matches negative zero, so both zeros use the fixed
        // decoded text instead of FormatDouble.
        string text = (value.Value == 0d) ? StringDecoder.DecodeString(312960638) : FormatDouble(value.Value);
        return PadLeft(text, 3);
    }

    private static string FormatValue(double value)
    {
        string text = (value == 0d) ? StringDecoder.DecodeString(312960638) : FormatDouble(value);
        return PadLeft(text, 3);
    }

    /// <summary>
    /// Formats with a decoded pattern and then turns commas into periods, since ToString here
    /// follows the current culture's decimal separator.
    /// </summary>
    private static string FormatDouble(double value)
    {
        string text = value.ToString(StringDecoder.DecodeString(312957988)).Replace(',', '.');
        // If the first result contains a particular decoded substring, the value is formatted
        // again with a decoded prefix followed by 18 '#' characters.
        if (text.Contains(StringDecoder.DecodeString(312648160)))
        {
            text = value.ToString(StringDecoder.DecodeString(312534402) + new string('#', 18)).Replace(',', '.');
        }

        return text;
    }

    /// <summary>
    /// True and false map to two decoded texts, padded to at least 6 characters like the other
    /// short-width fields.
    /// </summary>
    private static string FormatValue(BoolProperty value)
    {
        string text = (value.Value) ? StringDecoder.DecodeString(312694656) : StringDecoder.DecodeString(312690894);
        return PadLeft(text, 6);
    }

    private static string FormatValue(ShortProperty value)
    {
        return PadLeft(value.Value.ToString(), 6);
    }

    private static string FormatValue(short value)
    {
        return PadLeft(value.ToString(), 6);
    }

    private static string FormatValue(bool value)
    {
        string text = (value) ? StringDecoder.DecodeString(312694656) : StringDecoder.DecodeString(312690894);
        return PadLeft(text, 6);
    }

    private static string FormatValue(int value)
    {
        return PadLeft(value.ToString(CultureInfo.InvariantCulture), 9);
    }

    /// <summary>
    /// Unless the lower-cased caption contains one of two decoded markers, all entries are returned
    /// as-is. Otherwise a new list is built holding only entries whose ObjectHandle matches no
    /// entity in cedl. This compares every entry against every existing entity.
    /// </summary>
    private IEnumerable<ITextStyleNode> FilterNewEntities(SettingsStore settings)
    {
        if (!(settings.GetCaption().ToLower().Contains(StringDecoder.DecodeString(312935443)) || settings.GetCaption().ToLower().Contains(StringDecoder.DecodeString(312935486))))
        {
            return settings.GetEntryArray();
        }

        var newEntities = new List<ITextStyleNode>();
        bool containsHandle;
        foreach (ITextStyleNode entity in settings.GetEntryArray())
        {
            containsHandle = false;
            foreach (ITextStyleNode existing in this.cedl.GetEntities())
            {
                if (entity.ObjectHandle == existing.ObjectHandle)
                {
                    containsHandle = true;
                    break;
                }
            }

            if (!containsHandle)
            {
                newEntities.Add(entity);
            }
        }

        return newEntities;
    }

    /// <summary>
    /// Decodes the raw bytes by the numeric range of the code, using the machine's byte order, and
    /// writes one field. Codes 60-79 and related ranges become a short, codes 90-99 and codes from
    /// 1071 up become an int, and 160-169 becomes a long. The double ranges become a double, and
    /// anything else is written as hex.
    /// </summary>
    private void WriteTypedData(
        byte[] data,
        SelneNo.StreamContainer stream,
        int code)
    {
        short shortValue;
        int intValue;
        long longValue;

        try
        {
            // The ranges do not overlap, so branch order only matters for readability; for example
            // 1065 is read as a short and 1075 as an int.
            if ((code >= 60 && code <= 79)
                || (code >= 170 && code <= 179)
                || (code >= 270 && code <= 289)
                || (code >= 370 && code <= 389)
                || (code >= 400 && code <= 409)
                || (code >= 1060 && code <= 1070))
            {
                // On a little-endian machine, bytes {1,0} for code 70 read as 1. Only short values
                // get the decoded prefix in front of the number.
                shortValue = BitConverter.ToInt16(data, 0);
                this.WriteField(stream, code.ToString(), string.Concat(StringDecoder.DecodeString(312936397), shortValue.ToString()), AutoCadVersion.NONE, 3, 1);
            }
            else if ((code >= 90 && code <= 99)
                     || (code >= 420 && code <= 429)
                     || (code >= 440 && code <= 449)
                     || (code >= 1071))
            {
                intValue = BitConverter.ToInt32(data, 0);
                this.WriteField(stream, code.ToString(), intValue.ToString(), AutoCadVersion.NONE, 3, 1);
            }
            else if (code >= 160 && code <= 169)
            {
                longValue = BitConverter.ToInt64(data, 0);
                this.WriteField(stream, code.ToString(), longValue.ToString(), AutoCadVersion.NONE, 3, 1);
            }
            else if ((code >= 10 && code <= 59)
                     || (code >= 110 && code <= 149)
                     || (code >= 210 && code <= 239)
                     || (code >= 460 && code <= 469)
                     || (code >= 1010 && code <= 1059))
            {
                // The invariant culture keeps a period as the decimal separator whatever the
                // current culture is.
                this.WriteField(stream, code.ToString(), BitConverter.ToDouble(data, 0).ToString(CultureInfo.InvariantCulture), AutoCadVersion.NONE, 3, 1);
            }
            else
            {
                // BitConverter.ToString renders each byte as two hex digits joined by hyphens, so
                // {0x1A,0xFF} becomes "1A-FF".
                this.WriteField(stream, code.ToString(), BitConverter.ToString(data, 0), AutoCadVersion.NONE, 3, 1);
            }
        }
        catch (Exception)
        {
            this.WriteField(stream, code.ToString(), StringDecoder.DecodeString(312961724), AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Nothing is written unless the lineweight list is non-null and non-empty. Otherwise the
    /// output is an opening pair, then for each container its type name and every attribute of its
    /// data groups, then a closing pair. The first type name is written under a different decoded
    /// code than the following ones.
    /// </summary>
    public void WriteXData(SelneNo.StreamContainer stream, EldeTix image)
    {
        if (image.GetLineweights() != null && image.GetLineweights().Count > 0)
        {
            this.WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263), AutoCadVersion.NONE, 3, 1);
            bool isFirst = true;
            foreach (ObjectContainer container in image.GetLineweights())
            {
                if (isFirst)
                {
                    this.WriteField(stream, StringDecoder.DecodeString(312691820), container.TypeName.ToString(), AutoCadVersion.NONE, 3, 1);
                    isFirst = false;
                }
                else
                {
                    this.WriteField(stream, StringDecoder.DecodeString(312690894), container.TypeName.ToString(), AutoCadVersion.NONE, 3, 1);
                }

                if (container.XdataContainer.Xdatas.Count > 0)
                {
                    foreach (NamedDataGroup xdata in container.XdataContainer.Xdatas)
                    {
                        foreach (CadAttribute data in xdata.DataList)
                        {
                            // Cad310 values are split into pieces; for example a 600-character
                            // value yields fields of 254, 254 and 92 characters, each with the
                            // same code.
                            if (data.Attribute == CadGroupCode.Cad310)
                            {
                                // long values are written in chunks of at most 254 characters
                                string text = data.Value;
                                int pos = 0;
                                int chunkSize = 254;
                                // The loop bound only caps the iteration count; the real exit is
                                // the empty chunk once pos reaches the end. An empty value writes
                                // no field at all.
                                for (int i = 0; i < text.Length; i++)
                                {
                                    // Each piece is the smaller of 254 and the number of
                                    // characters still left after pos.
                                    string chunk = text.Substring(pos, chunkSize > text.Length - pos ? text.Length - pos : chunkSize);
                                    if (chunk.Length == 0)
                                    {
                                        break;
                                    }

                                    this.WriteField(stream, ((int)data.Attribute).ToString(), chunk, AutoCadVersion.NONE, 3, 1);
                                    pos += chunk.Length;
                                }
                            }
                            else
                            {
                                // All other attributes are written in one field regardless of
                                // length.
                                this.WriteField(stream, ((int)data.Attribute).ToString(), data.Value, AutoCadVersion.NONE, 3, 1);
                            }
                        }
                    }
                }
            }

            this.WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628), AutoCadVersion.NONE, 3, 1);
        }
    }
}

/// <summary>
/// Converts a row of int pixels into one byte per pixel in a buffer taken from BufferPool.
/// </summary>
internal sealed class IndexedPixelConverter3 : PixelLoaderBase2
{
    private readonly SelneNo.IColorPalette palette;

    private readonly CachedColorPalette cachedPalette;

    /// <summary>
    /// ConvertRowInto fills the first length bytes of the rented buffer, starting at offset 0 in
    /// both arrays, and the buffer is handed back to the caller.
    /// </summary>
    protected override byte[] ConvertRow(int[] pixels)
    {
        int length = pixels.Length;
        byte[] result = BufferPool.Rent(length);
        this.ConvertRowInto(pixels, 0, result, 0, length);
        return result;
    }
}

/// <summary>
/// A mutable pair of ints compared by value on both start and end.
/// </summary>
internal struct IndexPair
{
    private int start;
    private int end;
    public IndexPair(int start, int end)
    {
        // Assigning a fresh default value first gives every field a value before the setters,
        // which are instance methods, run on this.
        this = new IndexPair();
        this.SetStart(start);
        this.SetEnd(end);
    }

    public readonly int GetStart()
    {
        return this.start;
    }

    public void SetStart(int value)
    {
        this.start = value;
    }

    public readonly int GetEnd()
    {
        return this.end;
    }

    public void SetEnd(int value)
    {
        this.end = value;
    }

    /// <summary>
    /// Gives the same value as default(IndexPair), with both ends at 0.
    /// </summary>
    public static IndexPair Empty()
    {
        IndexPair result;
        result = new IndexPair();
        result.SetStart(0);
        result.SetEnd(0);
        return result;
    }

    /// <summary>
    /// A null object or any non-IndexPair object compares unequal; boxed pairs compare by both
    /// fields.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is IndexPair)
        {
            return this.IsEqualTo((IndexPair)obj);
        }

        return false;
    }

    /// <summary>
    /// Multiplying start before the XOR makes (2,5) and (5,2) hash differently; for example (2,5)
    /// gives 794 ^ 5 = 799. Overflow wraps in the default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
        return ((this.GetStart() * 397) ^ this.GetEnd());
    }

    public bool IsEqualTo(IndexPair other)
    {
        if (this.GetStart() == other.GetStart())
        {
            return this.GetEnd() == other.GetEnd();
        }

        return false;
    }

    public static bool operator ==(IndexPair left, IndexPair right)
    {
        return left.IsEqualTo(right);
    }

    public static bool operator !=(IndexPair left, IndexPair right)
    {
        return !left.IsEqualTo(right);
    }
}

/// <summary>
/// Turns a single value or an option list into a list of CssLength items, marking the catalog's
/// standard root value separately.
/// </summary>
internal sealed class EntryList : ValueNodeBase
{
    private bool isRoot;

    private IList<CssLength> items = new List<CssLength>();

    private EntryList(ValueBase value) : base(value)
    {
        if (!IsPairNode())
        {
            // The object casts force a reference comparison, so only that exact catalog instance
            // sets isRoot, and items then stays empty.
            if ((object)ValueCatalog.StandardProperties.Root == (object)value)
            {
                this.isRoot = true;
                return;
            }

            this.items.Add(CssLength.FromCssValueOrKeyword(value));
        }
        else
        {
            // When IsPairNode() is true, value must be an OptionList: the as cast yields null
            // otherwise and the foreach would throw.
            foreach (ValueBase item in value as OptionList)
            {
                this.items.Add(CssLength.FromCssValueOrKeyword(item));
            }
        }
    }

    internal static EntryList Create(ValueBase value)
    {
        return new EntryList(value);
    }

    public bool IsRoot()
    {
        return this.isRoot;
    }

    /// <summary>
    /// Returns the live list, so callers' changes show up in this node.
    /// </summary>
    public IList<CssLength> GetItems()
    {
        return this.items;
    }
}

/// <summary>
/// Begin sizes an ARGB bitmap from the requested bounds and arranges the container's children.
/// Render then draws that bitmap, each item and an overlay onto the canvas under a lock. Dispose
/// releases the graphics and bitmap held in the fields. useScaling multiplies bitmap and layer
/// sizes by 1.3 and sets the page unit to points.
/// </summary>
internal sealed class ShapeRenderer3 : IDisposable
{
    private CanvasContext context;

    private IGraphicsCanvas canvas;

    private Graphics graphics;

    private Bitmap bitmap;

    private ContainerNode2 container;

    private RectangleF bounds;

    private bool disposeResources = true;

    private bool useScaling = true;

    public ShapeRenderer3(IGraphicsCanvas canvas, CanvasContext context)
    {
        this.context = context;
        this.canvas = canvas;
    }

    public ShapeRenderer3(IGraphicsCanvas canvas, CanvasContext context, bool useScaling) : this(canvas, context)
    {
        this.useScaling = useScaling;
    }

    /// <summary>
    /// Graphics and bitmap passed here are disposed by Dispose like ones Begin creates, and Begin
    /// overwrites them.
    /// </summary>
    public ShapeRenderer3(IGraphicsCanvas canvas, CanvasContext context, Graphics graphics, Bitmap bitmap) : this(canvas, context)
    {
        this.SetGraphics(graphics);
        this.SetBitmap(bitmap);
    }

    public ShapeRenderer3(IGraphicsCanvas canvas, CanvasContext context, Graphics graphics, Bitmap bitmap, bool useScaling) : this(canvas, context)
    {
        this.SetGraphics(graphics);
        this.SetBitmap(bitmap);
        this.useScaling = useScaling;
    }

    public Graphics GetGraphics()
    {
        return this.graphics;
    }

    private void SetGraphics(Graphics value)
    {
        this.graphics = value;
    }

    public Bitmap GetBitmap()
    {
        return this.bitmap;
    }

    private void SetBitmap(Bitmap value)
    {
        this.bitmap = value;
    }

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// container must be set before ComputeBounds, which walks its children. ComputeBounds runs
    /// even when useRequestedBounds is true, because arranging the children is a side effect the
    /// render step relies on. For requested (10,20,100,50) with no children, the area is
    /// (0,15,120,60), giving a 156x78 bitmap when scaling.
    /// </summary>
    public void Begin(ContainerNode2 container, RectangleF requestedBounds, RectangleF availableBounds, bool useRequestedBounds)
    {
        this.container = container;

        RectangleF area = this.ComputeBounds(requestedBounds, availableBounds);
        area = useRequestedBounds ? requestedBounds : area;
        this.SetBounds(area);

        float scale = this.useScaling ? 1.3f : 1.0f;
        // The (int) casts truncate; a scaled width or height below 1 gives 0, which the Bitmap
        // constructor rejects with ArgumentException.
        this.SetBitmap(new Bitmap((int)(area.Width * scale), (int)(area.Height * scale), PixelFormat.Format32bppArgb));

        this.SetGraphics(Graphics.FromImage(this.GetBitmap()));
        this.GetGraphics().Clear(Color.Transparent);
        if (this.context != null)
        {
            // The context's transform and clip are copied in before the translation, so every
            // drawing on this bitmap uses the context's coordinate space.
            this.GetGraphics().Transform = this.context.GetTransform();
            this.GetGraphics().Clip = this.context.GetClip();
        }

        // MatrixOrder.Append applies the translation after the context transform, shifting the
        // result by the area's origin.
        this.GetGraphics().TranslateTransform(area.X, area.Y, MatrixOrder.Append);

        if (this.useScaling)
        {
            this.GetGraphics().PageUnit = GraphicsUnit.Point;
        }
    }

    /// <summary>
    /// Maps only the top-left and bottom-right corners, so the result is the rectangle they span,
    /// not a bounding box of all four corners. Without a context the rectangle is returned
    /// unchanged.
    /// </summary>
    private RectangleF TransformRect(RectangleF rect)
    {
        var points = new PointF[]
        {
            new PointF(
                rect.X,
                rect.Y),
            new PointF(
                rect.Right,
                rect.Bottom)
        };

        if (this.context != null)
        {
            this.context.GetTransform().TransformPoints(points);
        }

        return new RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
    }

    /// <summary>
    /// Starts from the requested bounds grown by 10% on each side; (10,20,100,50) gives margins 10
    /// and 5 and the rectangle (0,15,120,60). Blend2 and TransformState3 children replace that
    /// result with their arranged bounds, so the last of them wins. A ContextHolder6 is arranged to
    /// whatever result is current at its position in the child list.
    /// </summary>
    private RectangleF ComputeBounds(RectangleF requestedBounds, RectangleF availableBounds)
    {
        float marginX = 0.1f * requestedBounds.Width;
        float marginY = 0.1f * requestedBounds.Height;

        RectangleF result = new RectangleF(requestedBounds.X - marginX, requestedBounds.Y - marginY,
            requestedBounds.Width + marginX * 2, requestedBounds.Height + marginY * 2);

        foreach (IStyledNode item in this.container.GetChildren())
        {
            if (item is Blend2)
            {
                // Transforms are applied to a clone so the child keeps its own components, but the
                // child itself is the one arranged.
                var blend = (Blend2)((Blend2)item).Clone();
                if (this.context != null)
                {
                    blend.TransformComponents(this.context.GetTransform());
                }

                int penWidth = blend.GetPenWidth();
                // Half the pen width is used as an inset, so with penWidth 4 and requested
                // (10,20,100,50) the child gets (-8,-18,104,54).
                float step = penWidth / 2f;
                item.Arrange(new RectangleF(
                    -requestedBounds.X + step,
                    -requestedBounds.Y + step,
                    requestedBounds.Width + penWidth,
                    requestedBounds.Height + penWidth));

                result = item.GetArrangedBounds();
            }
            else if (item is LayerOptions)
            {
                item.Arrange(this.TransformRect(ResolveLayout(item, availableBounds)));
            }
            else if (item is ContextHolder6)
            {
                item.Arrange(result);
            }
            else if (item is TransformState3)
            {
                var clone = (TransformState3)((TransformState3)item).Clone();
                if (this.context != null)
                {
                    clone.ApplyMatrix(this.context.GetTransform());
                }

                int margin = clone.ComputeMargin();
                float halfMargin = margin / 2f;
                item.Arrange(new RectangleF(
                    -requestedBounds.X - clone.GetHorizontalScaleA() + halfMargin,
                    -requestedBounds.Y - clone.GetVerticalScaleA() + halfMargin,
                    requestedBounds.Width + margin,
                    requestedBounds.Height + margin));

                result = item.GetArrangedBounds();
                // Width and height are extended by the requested origin plus the absolute scale
                // values, after the arranged bounds are read back.
                result.Width += requestedBounds.X + Math.Abs(clone.GetHorizontalScaleA());
                result.Height += requestedBounds.Y + Math.Abs(clone.GetVerticalScaleA());
            }
        }

        return result;
    }

    /// <summary>
    /// The canvas object itself is the lock, so renderers sharing one canvas draw one at a time.
    /// lockTaken makes the finally release the monitor only if Enter actually acquired it. Begin
    /// must have run first, since container and bitmap are read here.
    /// </summary>
    public void Render()
    {
        var synchronized = this.canvas;
        bool lockTaken = false;
        try
        {
            System.Threading.Monitor.Enter(synchronized, ref lockTaken);

            this.canvas.DrawBitmap(this.GetBitmap());
            foreach (IStyledNode item in this.container.GetChildren())
            {
                // Children for which the container reports ContainsLinkedItem are not drawn in
                // this pass.
                if (!this.container.ContainsLinkedItem(item))
                {
                    this.RenderItem(item, this.canvas);
                }
            }

            this.canvas.DrawOverlay(this.GetBitmap());
            this.canvas.Flush();
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(synchronized);
            }
        }
    }

    /// <summary>
    /// Each known child type draws in its own way onto target; children of any other type are
    /// ignored.
    /// </summary>
    private void RenderItem(IStyledNode item, IGraphicsCanvas target)
    {
        if (item is Blend2)
        {
            var blend = (Blend2)((Blend2)item).Clone();
            if (this.context != null)
            {
                blend.TransformComponents(this.context.GetTransform());
            }

            float offset = blend.GetOffset();
            int penWidth = blend.GetPenWidth();
            // The area is the target size grown by the pen width, working on a transformed clone
            // as ComputeBounds does.
            var area = new RectangleF(0, 0, target.GetWidth() + penWidth, target.GetHeight() + penWidth);
            target.DrawSegment(penWidth, offset, area);
            return;
        }
        else if (item is LayerOptions)
        {
            var layer = (LayerOptions)item;
            // Layer coordinates are scaled by the same factor as the bitmap.
            float scale = this.useScaling ? 1.3f : 1.0f;
            target.DrawLayer(
                layer.Area.X * scale,
                layer.Area.Y * scale,
                layer.Area.Width * scale,
                layer.Area.Height * scale,
                layer.GetLevel(),
                layer.GetRatio());
            return;
        }
        else if (item is ContextHolder6)
        {
            var holder = (ContextHolder6)item;
            IGraphicsCanvas filtered = this.RenderFiltered(holder);
            if (filtered == null)
            {
                return;
            }

            // The child's result is drawn on a cloned canvas first, then composited onto target at
            // the origin and flushed.
            target.Composite(filtered, holder.GetContext(), new Point(0, 0), 1f);
            filtered.Flush();
            return;
        }
        else if (item is TransformState3)
        {
            var clone = (TransformState3)((TransformState3)item).Clone();
            if (this.context != null)
            {
                clone.ApplyMatrix(this.context.GetTransform());
            }

            target.ApplyEffect(clone);
        }
    }

    /// <summary>
    /// Each margin is taken as an absolute value unless its side is Percentage, in which case it is
    /// a percent of the available rectangle. For available (0,0,200,100), a left margin of 10
    /// percent gives X = 20 and a right margin of 50 percent gives Width = 100. A width or height
    /// that ends up 0 falls back to the full available size.
    /// </summary>
    private static RectangleF ResolveLayout(IBorderLayout layout, RectangleF available)
    {
        RectangleF result = new RectangleF(layout.GetMarginLeft(), layout.GetMarginTop(), layout.GetMarginRight(), layout.GetMarginBottom());
        if (layout.GetLeftBorder() == BorderLine.Percentage)
        {
            result.X = available.X + layout.GetMarginLeft() / 100f * available.Width;
        }

        if (layout.GetTopBorder() == BorderLine.Percentage)
        {
            result.Y = available.Y + layout.GetMarginTop() / 100f * available.Height;
        }

        if (layout.GetRightBorder() == BorderLine.Percentage)
        {
            result.Width = layout.GetMarginRight() / 100f * available.Width;
        }

        if (layout.GetBottomBorder() == BorderLine.Percentage)
        {
            result.Height = layout.GetMarginBottom() / 100f * available.Height;
        }

        if (result.Width == 0)
        {
            result.Width = available.Width;
        }

        if (result.Height == 0)
        {
            result.Height = available.Height;
        }

        return result;
    }

    /// <summary>
    /// Returns null when there is no result or the result is the filterable node itself, which
    /// stops RenderItem from recursing into the same node forever.
    /// </summary>
    private IGraphicsCanvas RenderFiltered(FilterableBase filterable)
    {
        IStyledNode result = filterable.GetResult();
        if (result == null || (object)result == (object)filterable)
        {
            return null;
        }

        IGraphicsCanvas target = this.CreateCanvas();
        RectangleF area = result.GetArrangedBounds();
        // The bitmap reaches from the origin to the result's far edge, scaled by 1.3. It is
        // disposed as soon as DrawBitmap returns or throws.
        var picture = new Bitmap((int)((area.X + area.Width) * 1.3f),
            (int)((area.Y + area.Height) * 1.3f),
            PixelFormat.Format32bppArgb);
        try
        {
            target.DrawBitmap(picture);
        }
        finally
        {
            picture.Dispose();
        }

        this.RenderItem(result, target);
        return target;
    }

    private IGraphicsCanvas CreateCanvas()
    {
        return this.canvas.Clone();
    }

    /// <summary>
    /// The target's transform and clip are saved and reset, so the bitmap is drawn in device space,
    /// shifted back by the bounds origin. The saved copies are restored and then disposed, even if
    /// drawing fails.
    /// </summary>
    public void DrawTo(Graphics target)
    {
        var transform = target.Transform;
        var clip = target.Clip;
        try
        {
            target.ResetTransform();
            target.ResetClip();
            target.DrawImage(this.GetBitmap(), -this.GetBounds().X, -this.GetBounds().Y);
        }
        finally
        {
            target.Transform = transform;
            target.SetClip(clip, CombineMode.Replace);
            transform.Dispose();
            clip.Dispose();
        }
    }

    /// <summary>
    /// disposeResources is only set by its initializer, so the graphics and bitmap in the fields
    /// are released whenever they are non-null.
    /// </summary>
    public void Dispose()
    {
        if (this.disposeResources)
        {
            var currentGraphics = this.GetGraphics();
            if (currentGraphics != null)
            {
                currentGraphics.Dispose();
            }

            var currentBitmap = this.GetBitmap();
            if (currentBitmap == null)
            {
                return;
            }

            currentBitmap.Dispose();
        }
    }
}
