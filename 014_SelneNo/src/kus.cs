/*
 * Collects separate helpers for an imaging library: XML reader, writer and document helpers that
 * set XmlResolver to null, a colour lookup table that maps three input channels to output channels
 * by trilinear interpolation, string converters for three enums, a rectangle shape, fixed-point
 * RGB-to-YCbCr tables, a resampler factory and font height fallbacks. The types share no state
 * with each other. PixelBlockDecoder needs its calls in order: ReadHeader (or ReadSamples with the
 * fields already set) fills Samples, InitializeOffsets fills cornerOffsets, and only then can
 * Interpolate run, because it reads both arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Extensions;

internal static class XmlUtils
{
    /// <summary>
    /// Wraps the stream in a StreamWriter with the given encoding and a line terminator from the
    /// decoded string, so the XML writer emits that terminator for each newline it writes.
    /// </summary>
    public static XmlTextWriter CreateWriter(Stream stream, Encoding encoding)
    {
        return new XmlTextWriter(new StreamWriter(stream, encoding) { NewLine = StringDecoder.DecodeString(312476153) });
    }

    /// <summary>
    /// Setting XmlResolver to null stops the reader from fetching external entities or DTDs that
    /// the document refers to.
    /// </summary>
    public static XmlTextReader CreateReader(Stream stream)
    {
        XmlTextReader reader = new XmlTextReader(stream);
        reader.XmlResolver = null;
        return reader;
    }

    /// <summary>
    /// Builds a parser context whose namespace manager already knows the given prefixes, so a
    /// fragment that uses those prefixes without declaring them can still be read. Keys are
    /// prefixes and values are URIs, and both are cast to string, so a non-string entry throws
    /// InvalidCastException. A null table gives a context with no extra prefixes.
    /// </summary>
    public static XmlTextReader CreateReaderWithNamespaces(string xml, Hashtable namespaces)
    {
        NameTable nameTable = new NameTable();
        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
        if (namespaces != null)
        {
            foreach (DictionaryEntry entry in namespaces)
            {
                namespaceManager.AddNamespace((string)entry.Key, (string)entry.Value);
            }
        }

        // The context gets the same nameTable the namespace manager was built on, because
        // XmlParserContext rejects a manager with a different name table.
        XmlParserContext context = new XmlParserContext(nameTable, namespaceManager, null, XmlSpace.Default);
        XmlTextReader reader = new XmlTextReader(xml, XmlNodeType.Document, context);
        reader.XmlResolver = null;
        return reader;
    }

    /// <summary>
    /// PreserveWhitespace is set before LoadXml because whitespace nodes are kept or dropped during
    /// parsing, and setting it afterwards would not change the tree that was already loaded.
    /// </summary>
    [PortingHint(true)]
    public static XmlDocument ParseXml(string xml, bool preserveWhitespace)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.PreserveWhitespace = preserveWhitespace;
        document.LoadXml(xml);
        return document;
    }

    /// <summary>
    /// Unlike ParseXml, this always keeps whitespace, so the stream's layout is kept when the
    /// document is saved again.
    /// </summary>
    [PortingHint(true)]
    public static XmlDocument LoadXmlDocument(Stream stream)
    {
        XmlDocument document = new XmlDocument() { PreserveWhitespace = true, XmlResolver = null };
        document.Load(stream);
        return document;
    }

    /// <summary>
    /// Parses the file only so that XmlDocument.Load throws on unreadable or malformed XML; the
    /// document itself is discarded.
    /// </summary>
    [PortingHint(true)]
    public static void LoadFile(string fileName)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(fileName);
    }

    [PortingHint(true)]
    public static void SaveDocument(XmlDocument document, Stream stream)
    {
        document.Save(stream);
    }

    /// <summary>
    /// Returns the whole document as one string through OuterXml, with no writer or encoding
    /// involved.
    /// </summary>
    [PortingHint(true)]
    public static string SerializeDocument(XmlDocument document)
    {
        return document.OuterXml;
    }

    /// <summary>
    /// Runs the XPath query and copies the matches into a List&lt;XmlNode&gt; returned as IList; a
    /// query with no matches gives an empty list. When a table is given, its prefixes are
    /// registered first. With a null table the query has no namespace manager, so an expression
    /// that uses a prefix throws in SelectNodes.
    /// </summary>
    public static IList SelectNodes(XmlElement element, string xpath, Hashtable namespaces)
    {
        XmlNodeList nodes;
        if (namespaces != null)
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
            foreach (DictionaryEntry entry in namespaces)
            {
                namespaceManager.AddNamespace((string)entry.Key, (string)entry.Value);
            }

            nodes = element.SelectNodes(xpath, namespaceManager);
        }
        else
        {
            nodes = element.SelectNodes(xpath);
        }

        // Copying gives callers a plain list they can index and count without going through
        // XmlNodeList.
        List<XmlNode> result = new List<XmlNode>();
        foreach (XmlNode node in nodes)
        {
            result.Add(node);
        }

        return result;
    }
}

/// <summary>
/// Holds a label, an amount and a kind behind get/set method pairs; nothing here checks the three
/// values or links them to each other.
/// </summary>
internal sealed class ValueEventArgs2 : EventArgs
{
    private string label;
    private double amount;
    private ValueKind4 kind;

    public string GetLabel() { return label; }
    public void SetLabel(string value) { label = value; }
    public double GetAmount() { return amount; }
    public void SetAmount(double value) { amount = value; }
    public ValueKind4 GetKind() { return kind; }
    public void SetKind(ValueKind4 value) { kind = value; }
}

internal sealed class ImageDrawer2
{
    public static void Initialize()
    {
    }

    /// <summary>
    /// Passes a decoded string and 12f to TraceWriter.WriteTrace at the image centre. The centre
    /// uses integer division, so a 101 by 51 image gives (50, 25).
    /// </summary>
    public void DrawCenteredMark(Image image)
    {
        TraceWriter.WriteTrace(image, true, StringDecoder.DecodeString(312607487), 12f, image.Width / 2, image.Height / 2, null, 1, 1);
    }
}

/// <summary>
/// Holds a colour lookup table. channels is the number of input coordinates, gridDimensionality is
/// the number of grid points along each input axis, and gridSize is the number of output values
/// stored per grid point, which is also the innermost stride of Samples. entrySize selects one-byte
/// or two-byte samples when reading.
/// </summary>
internal class PixelBlockDecoder
{
    protected byte[] reserved;

    protected byte channels;
    protected byte gridSize;
    protected byte gridDimensionality;
    protected byte entrySize;

    /// <summary>
    /// Flat sample array with the first input axis outermost and the output values innermost; the
    /// reader normalises each value.
    /// </summary>
    protected float[] Samples;
    /// <summary>
    /// Offsets from a cell's base index to its eight corners; InitializeOffsets fills them.
    /// </summary>
    protected int[] cornerOffsets;
    protected float[] weights;

    public PixelBlockDecoder(byte channels, byte gridSize, byte gridDimensionality, byte entrySize)
    {
        reserved = null;

        this.channels = channels;
        this.gridSize = gridSize;
        this.gridDimensionality = gridDimensionality;
        this.entrySize = entrySize;

        Samples = null;
        cornerOffsets = null;
        weights = new float[8];
    }

    public static PixelBlockDecoder Create(byte channels, byte gridSize, byte gridDimensionality, byte entrySize)
    {
        return ColorFactory2.Create(channels, gridSize, gridDimensionality, entrySize);
    }

    /// <summary>
    /// Reads sixteen bytes and uses only the first as the grid point count for every axis, then one
    /// byte for sample size, three reserved bytes, and finally the samples. The order matters
    /// because ReadSamples continues from where the header leaves the reader. channels and gridSize
    /// are not read here, so the constructor must already have set them.
    /// </summary>
    public void ReadHeader(BigEndianReader3 byteReader)
    {
        byte[] data = byteReader.ReadBytes(16);
        entrySize = byteReader.ReadByte();
        reserved = byteReader.ReadBytes(3);
        gridDimensionality = data[0];
        ReadSamples(byteReader);
    }

    /// <summary>
    /// The sample count is gridSize times gridDimensionality raised to the power channels. For 3
    /// inputs, 17 points and 3 outputs that is 3 × 17 × 17 × 17 = 14739. The running product is a
    /// long and is checked after each multiplication, so an oversized table throws ImageException
    /// before the int cast. An entrySize other than 1 or 2 leaves Samples as it was.
    /// </summary>
    public void ReadSamples(BigEndianReader3 byteReader)
    {
        long total = gridSize;
        for (int c = 0; c < channels; c++)
        {
            total *= gridDimensionality;
            if (total > int.MaxValue)
            {
                throw new ImageException("The colour lookup table size exceeds the supported range.");
            }
        }

        int count = (int)total;
        switch (entrySize)
        {
            case 1:
                Samples = byteReader.ReadNormalizedBytes(count);
                break;
            case 2:
                Samples = byteReader.ReadNormalizedUInt16(count);
                break;
        }
    }

    /// <summary>
    /// When a scaled coordinate lands exactly on the last grid index, this steps back one cell and
    /// sets the fraction to 1, so the cell's far corner at index+1 still lies inside the grid. This
    /// ref overload writes the result back into the caller's variables.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    protected static void AdjustIndex(byte gridSize, ref int gridCoord, ref float gridCoordFrac)
    {
        if (gridCoord == gridSize)
        {
            gridCoord--;
            gridCoordFrac = 1f;
        }
    }

    /// <summary>
    /// Makes the same adjustment, but returns the index and fraction through out parameters and
    /// leaves the inputs untouched.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    protected static void AdjustIndex(byte gridSize, int gridCoord, float gridCoordFrac, out int i0, out float g0)
    {
        if (gridCoord == gridSize)
        {
            gridCoord--;
            gridCoordFrac = 1f;
        }

        i0 = gridCoord;
        g0 = gridCoordFrac;
    }

    /// <summary>
    /// Corner k adds strides according to its bits: bit 0 adds the first axis stride gridSize ×
    /// gridDimensionality², bit 1 adds the second axis stride gridSize × gridDimensionality, and
    /// bit 2 adds the third axis stride gridSize. With 17 points and 3 outputs the strides are 867,
    /// 51 and 3, so corner 7 is at 921.
    /// </summary>
    public virtual void InitializeOffsets()
    {
        cornerOffsets = new int[8];
        cornerOffsets[0] = 0;
        cornerOffsets[1] = gridSize * gridDimensionality * gridDimensionality;
        cornerOffsets[2] = gridSize * gridDimensionality;
        cornerOffsets[3] = cornerOffsets[1] + cornerOffsets[2];
        cornerOffsets[4] = gridSize;
        cornerOffsets[5] = cornerOffsets[4] + cornerOffsets[1];
        cornerOffsets[6] = cornerOffsets[4] + cornerOffsets[2];
        cornerOffsets[7] = cornerOffsets[6] + cornerOffsets[1];
    }

    /// <summary>
    /// Clamps the inputs to [0, 1] and scales the first three by gridDimensionality − 1. Each
    /// scaled value is split into a cell index and a fraction, and the eight surrounding samples
    /// are blended with trilinear weights for each of the gridSize outputs. Results overwrite
    /// coordinate in place, so the array must hold at least three inputs and gridSize outputs; the
    /// inputs are copied to locals before any write.
    /// </summary>
    public virtual void Interpolate(float[] coordinate)
    {
        int channelIndex;

        for (channelIndex = 0; channelIndex < channels; channelIndex++)
        {
            coordinate[channelIndex] = ColorMath2.ClampUnit(coordinate[channelIndex]);
        }

        byte gridCoordinateMax = (byte)(gridDimensionality - 1);
        byte gridCoordinateLargestIndex = gridCoordinateMax;

        // With 17 points, input 0.5 scales to 8.0, giving index 8 and fraction 0. Input 1.0 scales
        // to 16, which AdjustIndex turns into index 15 with fraction 1.
        float gridCoordinate0 = coordinate[0] * gridCoordinateLargestIndex;
        float gridCoordinate1 = coordinate[1] * gridCoordinateMax;
        float gridCoordinate2 = coordinate[2] * gridCoordinateMax;

        int gridPoz0 = (int)gridCoordinate0;
        int gridPoz1 = (int)gridCoordinate1;
        int gridPoz2 = (int)gridCoordinate2;

        float gridCoordFrac0 = gridCoordinate0 - gridPoz0;
        float gridCoordFrac1 = gridCoordinate1 - gridPoz1;
        float gridCoordFrac2 = gridCoordinate2 - gridPoz2;

        AdjustIndex(gridCoordinateLargestIndex, gridPoz0, gridCoordFrac0, out int j, out float f0);

        AdjustIndex(gridCoordinateMax, gridPoz1, gridCoordFrac1, out int k, out float f1);

        AdjustIndex(gridCoordinateMax, gridPoz2, gridCoordFrac2, out int l, out float f2);

        float mf3 = 1f - f2;
        float mf2 = 1f - f1;
        float mf1 = 1f - f0;

        int[] offsets = cornerOffsets;
        int gridPoz = j * offsets[1] +
                      k * offsets[2] +
                      l * offsets[4];

        // Weight k multiplies f or 1 − f for each axis, chosen by the same bits as
        // cornerOffsets[k], and the eight weights sum to 1. With fractions 0.25, 0 and 0, only
        // corners 0 and 1 get weight: 0.75 and 0.25.
        float[] miscf = new float[8];
        miscf[0] = mf3 * mf2 * mf1;
        miscf[1] = mf3 * mf2 * f0;
        miscf[2] = mf3 * f1 * mf1;
        miscf[3] = mf3 * f1 * f0;
        miscf[4] = f2 * mf2 * mf1;
        miscf[5] = f2 * mf2 * f0;
        miscf[6] = f2 * f1 * mf1;
        miscf[7] = f2 * f1 * f0;

        float[] gridEntries = Samples;

        for (int l1 = gridSize, i = 0; i < l1; i++)
        {
            // Sums in double and then clamps the result back to [0, 1].
            double item0 = 0d;
            int j0 = 0;
            while (j0 < 8)
            {
                item0 += gridEntries[gridPoz + offsets[j0] + i] * miscf[j0];
                j0++;
            }

            coordinate[i] = ColorMath2.ClampUnit((float)item0);
        }
    }
}

internal sealed partial class SortClause : ValueNodeBase
{
    private readonly bool hasPrefix;
    private readonly bool hasSuffix;

    private readonly string name;
    private readonly SortOrder? order;
    /// <summary>
    /// Scans the option list once. The Prefix and Suffix catalog entries are matched by reference
    /// identity and set flags. An item with code 1 and secondary code 21 or 22 supplies the name,
    /// and the item right after it is consumed; it sets the order only if it is Ascending or
    /// Descending, and it is not checked for prefix or suffix. With several names the last one
    /// wins, and order stays null when no keyword follows a name. value is expected to be an
    /// OptionList; any other type makes the as-cast yield null, and GetEnumerator then throws
    /// NullReferenceException.
    /// </summary>
    private SortClause(ValueBase value)
        : base(value)
    {
        IEnumerator<ValueBase> enumerator = (value as OptionList).GetEnumerator();
        while (enumerator.MoveNext())
        {
            value = enumerator.Current;
            if (ReferenceEquals(ValueCatalog.StandardProperties.Prefix, value))
            {
                hasPrefix = true;
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.Suffix, value))
            {
                hasSuffix = true;
            }
            else if (value.GetCode() == 1)
            {
                if (((LineStyleBase)value).GetCode2() == 21 || ((LineStyleBase)value).GetCode2() == 22)
                {
                    name = ((LineStyleBase)value).GetStringValue();
                    if (enumerator.MoveNext())
                    {
                        value = enumerator.Current;
                        if (ReferenceEquals(ValueCatalog.StandardProperties.Ascending, value))
                        {
                            order = new SortOrder?(SortOrder.Ascending);
                        }
                        else if (ReferenceEquals(ValueCatalog.StandardProperties.Descending, value))
                        {
                            order = new SortOrder?(SortOrder.Descending);
                        }
                    }
                }
            }
        }
    }

    internal static SortClause Create(ValueBase value)
    {
        return new SortClause(value);
    }

    public SortOrder? GetOrder()
    {
        return order;
    }

    public string GetName()
    {
        return name;
    }

    public bool HasPrefix()
    {
        return hasPrefix;
    }

    public bool HasSuffix()
    {
        return hasSuffix;
    }
}

internal sealed class RawDataLoaderProxy : ClippedRasterBase, IPartialRawDataLoader
{
    private readonly RawDataSettings settings;
    private readonly IPartialRawDataLoader loader;
    /// <summary>
    /// The settings parameter shadows the field. It is reassigned to its Clone,
    /// EnsureMonochromePalette is applied to that object, and only then is the field set, so the
    /// adjustment goes to the object Clone returns rather than to the argument passed in.
    /// </summary>
    public RawDataLoaderProxy(RasterImage image, Rectangle rectangle, IPartialRawDataLoader loader, RawDataSettings settings) :
        base(image, rectangle, null, false)
    {
        this.loader = loader;
        settings = settings.Clone();
        RawDataExporterBase.EnsureMonochromePalette(settings);
        this.settings = settings;
    }

    /// <summary>
    /// Packs this proxy and the call's arguments into an object array and passes it, with a
    /// resource stream and a fixed key, to a bridge invoker; the method itself does no work on the
    /// pixels.
    /// </summary>
    public void Process(Rectangle rectangle, byte[] sourceRawData, Point copyFrom, Point destPosition)
    {
        object[] args = new object[] { this, rectangle, sourceRawData, copyFrom, destPosition };
        BridgeInvoker invoker = Resources.CreateBridgeInvoker();
        Stream stream = Resources.OpenResource();
        string key = "ZnaHq1,CW;";
        invoker.Invoke(stream, key, args);
    }

    /// <summary>
    /// Ignores loadOptions and forwards to the four-argument overload.
    /// </summary>
    public void Process(Rectangle rectangle, byte[] sourceRawData, Point copyFrom, Point destPosition, LoadOptions loadOptions)
    {
        this.Process(rectangle, sourceRawData, copyFrom, destPosition);
    }
}

/// <summary>
/// Encode and TryParse use the same two decoded strings, so On and Off round-trip. TryParse
/// lower-cases the input with the current culture and throws ArgumentException on unmatched text
/// instead of returning false; a null text throws from ToLower.
/// </summary>
internal sealed class BoolEnumConverter : ValueConverter<ToggleMode>
{
    public override string Encode(ToggleMode value)
    {
        switch (value)
        {
            case ToggleMode.On:
                return StringDecoder.DecodeString(312694383);
            case ToggleMode.Off:
                return StringDecoder.DecodeString(312694361);

            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out ToggleMode value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312694383))
        {
            value = ToggleMode.On;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694361))
        {
            value = ToggleMode.Off;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}

/// <summary>
/// Maps ten FileFormat2 values to decoded strings. Encode and TryParse share each id, so every
/// value, Unknown included, round-trips. Any enum value outside these ten throws ArgumentException
/// in Encode.
/// </summary>
internal sealed class FormatConverter : ValueConverter<FileFormat2>
{
    public override string Encode(FileFormat2 value)
    {
        switch (value)
        {
            case FileFormat2.Png:
                return StringDecoder.DecodeString(312695699);
            case FileFormat2.Jpeg:
                return StringDecoder.DecodeString(312695716);
            case FileFormat2.Gif:
                return StringDecoder.DecodeString(312695737);
            case FileFormat2.Tiff:
                return StringDecoder.DecodeString(312695626);
            case FileFormat2.Webp:
                return StringDecoder.DecodeString(312694801);
            case FileFormat2.Cmyk:
                return StringDecoder.DecodeString(312695647);
            case FileFormat2.Unknown:
                return StringDecoder.DecodeString(312695084);
            case FileFormat2.Wmf:
                return StringDecoder.DecodeString(312695635);
            case FileFormat2.Svg:
                return StringDecoder.DecodeString(312695652);
            case FileFormat2.Marker:
                return StringDecoder.DecodeString(312695672);

            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Unrecognised text returns false. The comparison is made against the lower-cased input, so
    /// matching depends on the encoded strings being lower case.
    /// </summary>
    public override bool TryParse(string text, out FileFormat2 value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695699))
        {
            value = FileFormat2.Png;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695716))
        {
            value = FileFormat2.Jpeg;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695737))
        {
            value = FileFormat2.Gif;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695626))
        {
            value = FileFormat2.Tiff;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694801))
        {
            value = FileFormat2.Webp;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695647))
        {
            value = FileFormat2.Cmyk;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = FileFormat2.Unknown;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695635))
        {
            value = FileFormat2.Wmf;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695652))
        {
            value = FileFormat2.Svg;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695672))
        {
            value = FileFormat2.Marker;
            return true;
        }

        value = default(FileFormat2);
        return false;
    }
}

/// <summary>
/// Rectangle shape that keeps float bounds. Paint draws the exact float rectangle through the path
/// renderer, while DrawShape rounds the bounds to whole pixels for GDI+. MeasureBounds converts the
/// bounds using the inherited PageUnit.
/// </summary>
internal sealed class RectangleShape3 : PenRenderer, IGraphicsPainter
{
    private RectangleF bounds;

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Requiring identical runtime types keeps Equals symmetric between this class and any
        // derived one.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((RectangleShape3)obj);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than ^, so this is (base hash × 397) xor the bounds hash.
        // It uses the same two parts as IsEqualTo, so equal shapes get equal hashes.
        return base.GetHashCode() * 397 ^ bounds.GetHashCode();
    }

    public void Paint(Graphics graphics)
    {
        PathRenderer.DrawPath(ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(bounds)), GetPen(), graphics.GetRenderContext());
    }

    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, bounds);
    }

    protected override void DrawShape(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        graphics.DrawRectangle(pen, RectangleExtensions.ToGdiRectangle(Rectangle.Round(bounds)));
    }

    protected bool IsEqualTo(RectangleShape3 other)
    {
        return base.Equals(other) && bounds.Equals(other.bounds);
    }
}

internal static class IntegerMath
{
    /// <summary>
    /// Rounds a value up to the nearest even number.
    /// </summary>
    /// <param name="value">The value to round.</param>
    /// <returns>The even value.</returns>
    public static int RoundUpToEven(int value)
    {
        // value & 1 is 1 for odd numbers, so 7 becomes 8 and 6 stays 6. Negative odd values move
        // toward zero, so −3 becomes −2. In an unchecked context int.MaxValue wraps to
        // int.MinValue.
        return value + (value & 1);
    }
}

/// <summary>
/// Follows the same pattern as BoolEnumConverter for Switch, with its own two strings; unmatched
/// text also throws instead of returning false.
/// </summary>
internal sealed class TwoStateConverter : ValueConverter<Switch>
{
    public override string Encode(Switch value)
    {
        switch (value)
        {
            case Switch.On:
                return StringDecoder.DecodeString(312697998);
            case Switch.Off:
                return StringDecoder.DecodeString(312697987);
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string text, out Switch value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312697998))
        {
            value = Switch.On;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697987))
        {
            value = Switch.Off;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}

/// <summary>
/// Builds eight blocks of 256 entries in 16.16 fixed point, each entry a coefficient times a byte
/// value from 0 to 255. Blocks at 0, 256 and 512 hold 0.299, 0.587 and 0.114; blocks at 768, 1024
/// and 1280 hold −0.16874, −0.33126 and 0.5; blocks at 1536 and 1792 hold −0.41869 and −0.08131.
/// These are the JPEG (JFIF) RGB-to-YCbCr coefficients.
/// </summary>
internal abstract class YCbCrTableBase : PixelRowConverter3
{
    protected int[] Table;

    protected override void OnConfigured()
    {
        Table = new int[2048];
        for (int i = 0; i <= 255; ++i)
        {
            Table[i] = ToFixedPoint(0.299) * i;
            Table[i + 256] = ToFixedPoint(0.587) * i;
            // 32768 is 0.5 in 16.16 units, added on top of the product in this block.
            Table[i + 512] = ToFixedPoint(0.114) * i + 32768;
            Table[i + 768] = -ToFixedPoint(0.16874) * i;
            Table[i + 1024] = -ToFixedPoint(0.33126) * i;
            // 8388608 is 128 × 65536, so this block adds 128 in 16.16 units, plus 32768 − 1, which
            // is just under 0.5.
            Table[i + 1280] = ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
            Table[i + 1536] = -ToFixedPoint(0.41869) * i;
            Table[i + 1792] = -ToFixedPoint(0.08131) * i;
        }
    }

    /// <summary>
    /// Scales by 65536 and rounds to the nearest integer, so 0.299 gives 19595.
    /// </summary>
    private static int ToFixedPoint(double value) { return (int)(value * 65536d + 0.5d); }
}

/// <summary>
/// Each mode maps to a pair of filters, one from CreateReader and one from CreateWriter. A mode
/// outside the three cases leaves the filter null and throws ImageException, and the message
/// receives the enum type's full name rather than the mode value.
/// </summary>
internal sealed class ResamplerFactory : IFormatFactory
{
    public IIntFilter CreateReader(ResamplingMode mode)
    {
        IIntFilter filter = null;

        switch (mode)
        {
            case ResamplingMode.Lanczos3:
                filter = new ResizeFilter(new LanczosKernel());
                break;
            case ResamplingMode.Wbrf:
                filter = new ImageSurfaceProcessor();
                break;
            case ResamplingMode.Adaptive:
                filter = new ResamplingFilter();
                break;
        }

        if (filter == null)
        {
            throw new ImageException(string.Format(StringDecoder.DecodeString(312903979), mode.GetType().FullName));
        }

        return filter;
    }

    public ISignalFilter CreateWriter(ResamplingMode mode)
    {
        ISignalFilter filter = null;

        switch (mode)
        {
            case ResamplingMode.Lanczos3:
                filter = new FilterResampler(new LanczosKernel());
                break;
            case ResamplingMode.Wbrf:
                filter = new KernelResampler();
                break;
            case ResamplingMode.Adaptive:
                filter = new AdaptiveResampler();
                break;
        }

        if (filter == null)
        {
            throw new ImageException(string.Format(StringDecoder.DecodeString(312903979), mode.GetType().FullName));
        }

        return filter;
    }
}

internal sealed class FontMetrics2
{
    /// <summary>
    /// A non-zero CapHeight from the descriptor is returned as it is. Zero triggers a measurement
    /// of the 'X' glyph: the smallest and largest edge Bottom values are tracked, and their span is
    /// divided by 10 with integer division, so a span from −5 to 700 gives 70. A glyph with no
    /// edges gives 0.
    /// </summary>
    public static int GetCapHeight(FontDescriptor2 font)
    {
        int capHeight = font.CapHeight;
        if (capHeight != 0)
            return capHeight;

        GlyphIndexMapper mapper = new GlyphIndexMapper(font, false);
        int glyphIndex = mapper.GetGlyphIndex('X');

        Glyph glyph = (Glyph)mapper.BuildFontTable()[glyphIndex];
        int min = 0, max = 0;
        bool first = true;
        foreach (EdgeInfo edge in glyph.GetEdges())
        {
            int y = edge.Bottom();
            if (first)
            {
                min = max = y;
                first = false;
                continue;
            }

            if (y > max)
                max = y;

            if (y < min)
                min = y;
        }

        return (max - min) / 10;
    }

    /// <summary>
    /// Uses the same fallback as GetCapHeight, measured on the 'x' glyph when XHeight is zero.
    /// </summary>
    public static int GetXHeight(FontDescriptor2 font)
    {
        int xheight = font.XHeight;
        if (xheight != 0)
            return xheight;

        GlyphIndexMapper mapper = new GlyphIndexMapper(font, false);
        int glyphIndex = mapper.GetGlyphIndex('x');

        Glyph glyph = (Glyph)mapper.BuildFontTable()[glyphIndex];
        int min = 0, max = 0;
        bool first = true;
        foreach (EdgeInfo edge in glyph.GetEdges())
        {
            int y = edge.Bottom();
            if (first)
            {
                min = max = y;
                first = false;
                continue;
            }

            if (y > max)
                max = y;

            if (y < min)
                min = y;
        }

        return (max - min) / 10;
    }
}
