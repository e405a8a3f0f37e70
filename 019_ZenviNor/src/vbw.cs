/*
 * Gathers several small pieces of a document and image pipeline: drawing commands that parse their
 * arguments from text, a palette record, two pixel stores, a 2D vector, a base for value builders
 * and two stream-step classes. The command classes follow one cycle. IndexOf fills fields from
 * text, Accept hands them to the IDocumentState (a no-op for the two string settings), and
 * ToString renders them back as text. BitRaster packs one bit per pixel into a byte grid, while
 * Bgra32Bitmap keeps four bytes per pixel in a flat array addressed by ComputeIndex. TokenReader2
 * chooses the next reader from the first byte it reads, and ResultMatcher hands matching over to
 * the token it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Draws a single arc point on the document body once both coordinates have been parsed from text.
/// </summary>
internal sealed class PointCommand : NumericFormatBase
{
    /// <summary>
    /// -1.0737418e+09 marks a coordinate as not set; Accept compares against this same value.
    /// </summary>
    private float xValue = -1.0737418e+09f;
    private float yValue = -1.0737418e+09f;

    public PointCommand()
    {
    }

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801271);
    }

    public float GetXValue()
    {
        return xValue;
    }

    public void SetXValue(float value)
    {
        xValue = value;
    }

    public float GetYValue()
    {
        return yValue;
    }

    public void SetYValue(float value)
    {
        yValue = value;
    }

    /// <summary>
    /// Drops the first two characters of text, splits the rest on the separator string and parses X
    /// then Y with DefaultFormat. Text of two characters or fewer leaves both coordinates at the
    /// marker. Always returns 0, whatever was parsed.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            xValue = float.Parse(tokenizer.NextToken(), DefaultFormat);
            yValue = float.Parse(tokenizer.NextToken(), DefaultFormat);
        }

        return 0;
    }

    public override void Accept(IDocumentState context)
    {
        // Both coordinates must be above the marker, so an unparsed or half-set point adds no arc.
        if (xValue > -1.0737418e+09f && yValue > -1.0737418e+09f)
        {
            context.GetBody().AddArc(xValue, yValue, false, true);
        }
    }

    public override string ToString()
    {
        // Starts from the same string GetName returns, then appends x, a comma, y and a closing
        // semicolon.
        StringBuilder sb = new StringBuilder(ResourceStrings2.GetString(-922801271));
        sb.Append(FormatSingle(xValue, null));
        sb.Append(',');
        sb.Append(FormatSingle(yValue, null));
        sb.Append(';');
        return sb.ToString();
    }
}

/// <summary>
/// Maps every type code to a TiffSRationalType built with that code; the code is not checked here.
/// </summary>
internal sealed class SRationalTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort typeCode)
    {
        return new TiffSRationalType(typeCode);
    }
}

/// <summary>
/// Stores a square page as a 1-bit-per-pixel grid indexed [byte column, row], where each byte holds
/// eight horizontally adjacent pixels.
/// </summary>
internal sealed class BitRaster
{
    /// <summary>
    /// Массив пикселов для холста с заданным разрешением
    /// </summary>
    private byte[,] bits;
    /// <summary>
    /// Разрешение для данного холста
    /// в точках на дюйм
    /// </summary>
    private double resolution;
    /// <summary>
    /// Размер страницы холста (квадрат)
    /// в точках 72 dpi
    /// </summary>
    private int pageSize;
    /// <summary>
    /// Размер страницы холста
    /// в линиях
    /// </summary>
    private double lineSize;
    /// <summary>
    /// Частичный сдвиг холста по оси x
    /// </summary>
    private int offsetX;
    /// <summary>
    /// Частичный сдвиг холста по оси y
    /// </summary>
    private int offsetY;
    /// <summary>
    /// Общий сдвиг холста
    /// Не используется
    /// </summary>
    private int totalOffset;

    /// <summary>
    /// Построить холст для рисования с заданным разрешением
    /// </summary>
    /// <param name="size">Размер печатной страницы в точках (72 dpi); страница - квадратная</param>
    /// <param name="dpi">Разрешение создаваемого холста (в точка на дюйл)</param>
    public BitRaster(int size, double dpi)
    {
        resolution = dpi;
        pageSize = size;
        // Converts the page size from 72-dpi points to device lines: a 612-point page at 300 dpi
        // gives 612 * 300 / 72 = 2550 lines.
        lineSize = dpi * size / 72.0;
        // The first dimension counts bytes across a row and the second counts rows, both rounded
        // up. For 2550 lines this gives bits[319, 2550], since 2550 / 8 = 318.75.
        bits = new byte[(int)Math.Ceiling(lineSize / 8.0), (int)Math.Ceiling(lineSize)];
        offsetX = 0;
        offsetY = 0;
    }

    /// <summary>
    /// Доступ к массиву данных, представляющих страницу
    /// </summary>
    public byte[,] GetBits()
    {
        return bits;
    }

    /// <summary>
    /// Доступ к разрешению страницы
    /// в точках на дюйм
    /// </summary>
    public double GetDpi()
    {
        return resolution;
    }

    /// <summary>
    /// Доступ к размеру страницы в линиях
    /// </summary>
    public double GetWidth()
    {
        return lineSize;
    }

    /// <summary>
    /// Доступ к размеру страницы
    /// в точках с разрешением 72 dpi
    /// </summary>
    public int GetLineCount()
    {
        return pageSize;
    }

    /// <summary>
    /// Доступ к частичному сдвигу холста по оси x
    /// </summary>
    public int GetCursorX()
    {
        return offsetX;
    }

    /// <summary>
    /// Установить значение частичного сдвига холста по оси x
    /// </summary>
    public void SetCursorX(int value)
    {
        offsetX = value;
    }

    /// <summary>
    /// Доступ к частичному сдвигу холста по оси y
    /// </summary>
    public int GetCursorY()
    {
        return offsetY;
    }

    /// <summary>
    /// Установить значение частичного сдвига холста по оси y
    /// </summary>
    public void SetCursorY(int value)
    {
        offsetY = value;
    }

    /// <summary>
    /// Доступ к общему сдвигу холста
    /// </summary>
    public int GetPenWidth()
    {
        return totalOffset;
    }

    /// <summary>
    /// Установить значение общего сдвига холста
    /// </summary>
    public void SetPenWidth(int value)
    {
        totalOffset = value;
    }

    /// <summary>
    /// Развести цвет в точку с заданными координатами
    /// </summary>
    /// <param name="x">Координата по горизонтали</param>
    /// <param name="y">Координата по вертикали</param>
    public void SetPixel(int x, int y)
    {
        // Coordinates are shifted by the cursor offsets first, so a pixel left of or above the
        // offset is dropped without writing.
        int x1 = x - offsetX;
        int y1 = y - offsetY;
        if (x1 >= 0 && y1 >= 0)
        {
            int plus = 0;
            // Splits x1 into a byte column and a bit: x = 19 with offsetX 0 ends with plus = 2 and
            // x1 = 3, setting bit 3 of bits[2, y1]. The leftmost pixel of each byte therefore
            // lands in its lowest bit.
            while (x1 >= 8)
            {
                x1 -= 8;
                plus++;
            }
            try
            {
                // OR keeps pixels already set in the same byte; writes past either dimension throw
                // and are swallowed, so oversized coordinates are clipped silently.
                GetBits()[plus, y1] |= (byte)(1 << x1);
            }
            catch (IndexOutOfRangeException)
            {
                // Уже достигли конца страницы
            }
        }
    }
}

internal sealed partial class SemicolonSymbol : IndexRange2
{
    /// <summary>
    /// Single shared instance handed out by GetInstance; the (-1, -1) arguments go to the
    /// IndexRange2 constructor.
    /// </summary>
    private static readonly SemicolonSymbol instance = new SemicolonSymbol(-1, -1);

    [SpecialName]
    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.Semicolon;
    }

    public override string ToString()
    {
        return ResourceStrings2.GetString(-923309886);
    }

    public static SemicolonSymbol GetInstance()
    {
        return instance;
    }
}

internal sealed class ElementFactory4 : IEntityFactory2
{
    /// <summary>
    /// Returns null unless image is an ObjectSceneState. The container argument is not used, and
    /// the two ints pass straight to CachedImage.
    /// </summary>
    public CadRasterImage2 Create(ZenviNor.StreamContainer container, ImageBase image, int firstValue, int secondValue)
    {
        CadRasterImage2 result = null;
        ObjectSceneState state = image as ObjectSceneState;
        if (state != null)
        {
            result = new CachedImage(state, firstValue, secondValue);
        }

        return result;
    }
}

/// <summary>
/// Keeps pixels in a flat byte array in blue, green, red, alpha order, four bytes per pixel, with
/// rows back to back and no padding.
/// </summary>
internal sealed class Bgra32Bitmap : RasterCodec2
{
    private int stride;

    private byte[] pixelData;

    public Bgra32Bitmap(int Width, int Height)
        : base(Width, Height)
    {
        // Stride is bytes per row: a width of 10 gives 40, and a 10 by 5 bitmap allocates 200
        // bytes.
        stride = Width * 4;
        pixelData = new byte[stride * Height];
    }

    public Bgra32Bitmap(int Width, int Height, byte[] data)
        : base(Width, Height)
    {
        stride = Width * 4;
        // A supplied buffer must hold at least stride * Height bytes; a longer one is accepted and
        // its extra bytes are never indexed. The array is kept by reference, so later writes to it
        // by the caller show in the bitmap.
        if (data.Length < stride * Height)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922958392));
        }
        pixelData = data;
    }

    public int GetStride()
    {
        return stride;
    }

    internal byte[] GetPixelData()
    {
        return pixelData;
    }

    public override void __n0b05d6b9ec2e391643bacd13(byte alpha, byte red, byte green, byte blue)
    {
        // Fills every pixel with one color, stepping four bytes at a time up to stride *
        // GetHeight().
        for (int i = 0; i < stride * GetHeight(); i += 4)
        {
            pixelData[i] = blue;
            pixelData[i + 1] = green;
            pixelData[i + 2] = red;
            pixelData[i + 3] = alpha;
        }
    }

    public override void __nc3bfa3bea15fecc20b8cc929(int x, int y, Color3 color)
    {
        int i = ComputeIndex(x, y);
        // Hands the whole buffer and the index of the pixel's first byte to color.SetFromBytes,
        // which reads the pixel into color.
        color.SetFromBytes(pixelData, i);
    }

    /// <summary>
    /// Writes one pixel in the same BGRA byte order the fill loop uses. Coordinates are not
    /// bounds-checked, so an index past the array throws IndexOutOfRangeException.
    /// </summary>
    public override void WriteRun(int x, int y, Color3 color)
    {
        int i = ComputeIndex(x, y);
        pixelData[i] = color.GetBlue();
        pixelData[i + 1] = color.GetGreen();
        pixelData[i + 2] = color.GetRed();
        pixelData[i + 3] = color.GetAlpha();
    }

    internal override int ComputeIndex(int x, int y)
    {
        // Row-major index of the pixel's blue byte: (3, 2) in a width-10 bitmap gives 2 * 40 + 3 *
        // 4 = 92.
        return y * stride + x * 4;
    }
}

/// <summary>
/// Stores its raw argument text and renders it through a format string; Accept leaves the document
/// untouched.
/// </summary>
internal sealed class TextSetting2 : NumericFormatBase
{
    private string text;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800978);
    }

    public override int IndexOf(string text)
    {
        // Keeps the whole text, first two characters included, unlike the coordinate commands that
        // skip them. Always returns 0.
        this.text = text;
        return 0;
    }

    public override void Accept(IDocumentState context)
    {
    }

    public override string ToString()
    {
        string result = ResourceStrings2.GetString(-922801591);
        // Falls back to the name string when no text was set, so the format never receives a null
        // or empty value.
        string value = string.IsNullOrEmpty(text) ? ResourceStrings2.GetString(-922800978) : text;
        return string.Format(result, value);
    }
}

/// <summary>
/// Collects three operand holders through WriteValue, then in Accept applies the color model and an
/// optional palette to the buffer's current state.
/// </summary>
internal sealed class PaletteComponent : RecordBase4
{
    private ElementHolder2 colorSpace;
    private ElementHolder2 formatAttribute;
    private ElementHolder2 paletteData;

    public override void Accept(IDocumentState context)
    {
        // The context must also be an IRecordBuffer; any other IDocumentState throws
        // InvalidCastException here.
        IRecordBuffer buffer = (IRecordBuffer)context;
        if (colorSpace != null)
        {
            // colorSpace must be an IndexedEntry. Its index is compared with the values
            // OpcodeLookup gives for CMYK and grayscale, and with no colorSpace the record does
            // nothing.
            int index = ((IndexedEntry)colorSpace).GetIndex();
            if (index == OpcodeLookup.LookupSecond(ColorModel3.CMYK))
            {
                buffer.GetCurrent().__nf042e7498ab7458b50418887(ColorModel3.CMYK);
            }
            else if (index == OpcodeLookup.LookupSecond(ColorModel3.GRAYSCALE))
            {
                buffer.GetCurrent().__nf042e7498ab7458b50418887(ColorModel3.GRAYSCALE);
            }
            else
            {
                // Any other color space stops here with NotSupportedException, before the format
                // or palette are read.
                throw new NotSupportedException(ResourceStrings2.GetString(-922803860));
            }
            // The palette is built only when both the format and the palette data are present;
            // without either, only the color model is set.
            if (formatAttribute != null)
            {
                aaze format = (aaze)((IndexedEntry)formatAttribute).GetIndex();
                if (paletteData != null)
                {
                    byte[] data = ((PayloadBlock2)paletteData).GetPayload4();
                    // Builds the palette from the format mapped through TiffTagLookup, a value
                    // taken from the current state and the raw payload bytes.
                    VersionedItems palette = ColorMapCodec.CreatePaletteFromBytes(
                        TiffTagLookup.LookupIndex(format),
                        buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a(),
                        data);
                    buffer.GetCurrent().ApplyPalette(
                        palette);
                }
            }
        }
    }

    [SpecialName]
    public override string GetName()
    {
        // Names the record by the same byte 106 that WriteMarker writes last.
        return RecordBase4.ToHexString(106);
    }

    public override void WriteMarker(ExtendedBinaryWriter reporter)
    {
        // Operands are written in a fixed order (color space, format, palette data) and are
        // followed by the marker byte 106.
        WriteObject(colorSpace, reporter);
        WriteObject(formatAttribute, reporter);
        WriteObject(paletteData, reporter);
        reporter.WriteByte(106);
    }

    protected internal override void WriteValue(ElementHolder2 me)
    {
        // Routes each holder by its payload. The three checks are independent ifs, so a later
        // holder with the same payload replaces an earlier one.
        if (me.GetPayload() == PrintCommand.ColorSpace)
        {
            colorSpace = me;
        }
        if ((int)me.GetPayload() == 0)
        {
            formatAttribute = me;
        }
        if (me.GetPayload() == PrintCommand.PaletteData)
        {
            paletteData = me;
        }
    }

    public ElementHolder2 GetColorSpace()
    {
        return colorSpace;
    }

    public void SetColorSpace(ElementHolder2 value)
    {
        colorSpace = value;
    }

    public ElementHolder2 GetFormatAttribute()
    {
        return formatAttribute;
    }

    public void SetFormatAttribute(ElementHolder2 value)
    {
        formatAttribute = value;
    }

    public ElementHolder2 GetPaletteData()
    {
        return paletteData;
    }

    public void SetPaletteData(ElementHolder2 value)
    {
        paletteData = value;
    }
}

/// <summary>
/// Parses center, radius and an optional thickness from text and forwards them to OnCropStart on
/// the document body.
/// </summary>
internal sealed class EllipseCommand : NumericFormatBase
{
    private float centerX = -1.0737418e+09f;

    private float centerY = -1.0737418e+09f;

    private float radius = -32768f;

    /// <summary>
    /// The default thickness of 5 is kept when the text carries only three values.
    /// </summary>
    private float thickness = 5f;

    public EllipseCommand()
    {
    }

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801613);
    }

    public float GetRadius()
    {
        return radius;
    }

    public void SetRadius(float value)
    {
        radius = value;
    }

    public float GetThickness()
    {
        return thickness;
    }

    public void SetThickness(float value)
    {
        thickness = value;
    }

    /// <summary>
    /// Skips the first two characters as PointCommand does, then reads center x, center y and
    /// radius in order; a fourth token, if present, replaces thickness.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            centerX = float.Parse(tokenizer.NextToken(), DefaultFormat);
            centerY = float.Parse(tokenizer.NextToken(), DefaultFormat);
            radius = float.Parse(tokenizer.NextToken(), DefaultFormat);
            if (tokenizer.HasMoreTokens())
                thickness = float.Parse(tokenizer.NextToken(), DefaultFormat);
        }

        return 0;
    }

    public override void Accept(IDocumentState context)
    {
        // Unlike PointCommand, there is no marker check, so unparsed default values are forwarded
        // as they stand.
        context.GetBody().OnCropStart(
            centerX,
            centerY,
            radius,
            thickness,
            true);
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(ResourceStrings2.GetString(-922801613));
        sb.Append(FormatSingle(centerX, null));
        sb.Append(',');
        sb.Append(FormatSingle(centerY, null));
        sb.Append(',');
        // The radius is appended with FormatSingle, like the other values.
        sb.Append(FormatSingle(radius, null));
        // Thickness is written only when it is above -1, so with the default of 5 it always
        // appears.
        if (thickness > -1f)
        {
            sb.Append(',');
            sb.Append(FormatSingle(thickness, null));
        }
        sb.Append(';');
        return sb.ToString();
    }

    public float GetCenterX()
    {
        return centerX;
    }

    public void SetCenterX(float value)
    {
        centerX = value;
    }

    public float GetCenterY()
    {
        return centerY;
    }

    public void SetCenterY(float value)
    {
        centerY = value;
    }
}

/// <summary>
/// Follows the same pattern as TextSetting2, with its own name string used both by GetName and as
/// the fallback value.
/// </summary>
internal sealed class IdSetting : NumericFormatBase
{
    private string id;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800409);
    }

    public override int IndexOf(string text)
    {
        // Stores the text unchanged, null or empty included; ToString substitutes the name for
        // those.
        id = text;
        return 0;
    }

    public override void Accept(IDocumentState context)
    {
    }

    public override string ToString()
    {
        string result = ResourceStrings2.GetString(-922801591);
        string value = string.IsNullOrEmpty(id) ? ResourceStrings2.GetString(-922800409) : id;
        return string.Format(result, value);
    }
}

/// <summary>
/// Two-float value type whose equality is exact comparison of components.
/// </summary>
[Serializable]
public struct Vector24 : IEquatable<Vector24>
{
    public float X;

    public float Y;

    public Vector24(float x, float y)
    {
        X = x;
        Y = y;
    }

    public float Length()
    {
        // Takes the square root in double, then narrows the result back to float.
        return (float)Math.Sqrt((double)LengthSquared());
    }

    public float LengthSquared()
    {
        return X * X + Y * Y;
    }

    public bool Equals(Vector24 other)
    {
        // Compares components with ==, so a NaN component makes a vector unequal even to itself,
        // while 0 and -0 compare equal.
        if (X != other.X)
            return false;
        return Y == other.Y;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Vector24))
            return false;
        return Equals((Vector24)obj);
    }

    public override int GetHashCode()
    {
        // Combines the component hashes as (391 + hash(X)) * 23 + hash(Y), so swapping X and Y
        // usually changes the hash.
        int result = (391 + X.GetHashCode()) * 23;
        return result + Y.GetHashCode();
    }

    public static bool operator ==(Vector24 one, Vector24 another)
    {
        return one.Equals(another);
    }

    public static bool operator !=(Vector24 one, Vector24 another)
    {
        return !one.Equals(another);
    }

    public static float Dot(Vector24 one, Vector24 another)
    {
        return one.X * another.X + one.Y * another.Y;
    }

    public static Vector24 operator *(Vector24 one, float another)
    {
        return new Vector24(one.X * another, one.Y * another);
    }

    public static Vector24 operator -(Vector24 one, Vector24 another)
    {
        return new Vector24(one.X - another.X, one.Y - another.Y);
    }

    public static Vector24 operator +(Vector24 one, Vector24 another)
    {
        return new Vector24(one.X + another.X, one.Y + another.Y);
    }
}

/// <summary>
/// Base for builders that describe one kind of value by keyword and type, create its expression or
/// default, and build errors through the CharTables factories.
/// </summary>
internal abstract class OperandBuilder
{
    public abstract string Keyword();

    public abstract CssProperty GetValueType();

    public abstract bool IsConstant();

    public abstract CodedValue CreateExpression(IValueAccessor @params, StyleResolver styleResolver);

    public abstract CodedValue CreateDefault();

    public virtual CodedValue ResolveExpression(
        IResourceStore resourceStore,
        StyleResolver styleResolver,
        string attributeName,
        ObjectFlagTable xmlType,
        CodedValue inputValue,
        int scopeAttributePrefix)
    {
        // The base ignores every argument except inputValue. A non-null input is returned
        // unchanged; otherwise a fresh default is created.
        if (inputValue != null)
            return inputValue;
        return CreateDefault();
    }

    protected Observer FromString(string value)
    {
        return CharTables.CreateArgumentError(value);
    }

    protected Observer FromShort(short value)
    {
        return CharTables.CreateShortError(value);
    }

    protected Observer FromIdentifier(IValueAccessor value)
    {
        return CharTables.CreateValueError(value.ToString());
    }

    protected Observer FromIdentifier(string value)
    {
        return CharTables.CreateValueError(value);
    }

    protected Observer FromTypeName(string value)
    {
        return CharTables.CreateLimitError(value);
    }

    protected bool IsIntegerKind(CodedValue source)
    {
        // Only objects whose code is 1 are cast to KeyedPropertyBase; anything else returns false
        // before the cast.
        if (source.GetCode() != 1)
            return false;
        return ((KeyedPropertyBase)source).GetCode2() == 23;
    }

    protected bool IsKindWithCode(CodedValue source, short minTypeCode)
    {
        if (source.GetCode() != 1)
            return false;
        // Same test as IsIntegerKind, with the second code supplied by the caller.
        return ((KeyedPropertyBase)source).GetCode2() == minTypeCode;
    }

    protected static IList<T> CopyToArray<T>(IList<T> value)
    {
        // Expands one to three values to four, repeating entries as box shorthand does: [a] gives
        // [a, a, a, a], [a, b] gives [a, b, a, b], and [a, b, c] gives [a, b, c, b].
        T[] array = new T[4];
        // A list of zero or four items is copied as is, and the empty one leaves default(T) in
        // every slot. More than four items make CopyTo throw ArgumentException.
        value.CopyTo(array, 0);
        switch (value.Count)
        {
        case 1:
            array[1] = value[0];
            array[2] = value[0];
            array[3] = value[0];
            break;
        case 2:
            array[2] = value[0];
            array[3] = value[1];
            break;
        case 3:
            array[3] = value[1];
            break;
        }

        return array;
    }
}

/// <summary>
/// Reads one byte and hands control to the step chosen by that byte's character class, passing
/// along the stored position.
/// </summary>
internal sealed class TokenReader2 : CodecBase3
{
    private int positionInFile;

    internal TokenReader2(RenderJob Parent, int positionInFile)
        : base(Parent)
    {
        this.positionInFile = positionInFile;
    }

    [SpecialName]
    internal override bool TryRead()
    {
        // Always false; this step does no reading of its own here.
        return false;
    }

    public override void Serialize(BufferedStream yd)
    {
        int num = yd.ReadByte();
        // Bytes 96 to 126 ('`' through '~', which include the lowercase letters) start a
        // TokenRecognizer.
        if (num > 95 && num < 127)
        {
            GetHandle().SetOutput(new TokenRecognizer(GetHandle(), num, positionInFile));
        }
        else if ((num > 47 && num < 58) || num == 43 || num == 45 || num == 46)
        {
            // Digits, '+', '-' and '.' start a CharTokenizer with a zero count and empty initial
            // text.
            GetHandle().SetOutput(new CharTokenizer(GetHandle(), num, positionInFile, 0, string.Empty));
        }
        else if (num > 63 && num < 95)
        {
            // Bytes 64 to 94 ('@' through '^', which include the uppercase letters) go to
            // ControlCodeStep.
            GetHandle().SetOutput(new ControlCodeStep(GetHandle(), num, positionInFile, 0, string.Empty));
        }
        else
        {
            // Anything else installs a FailureResponse. That covers '_' (95), control bytes, DEL
            // and the -1 that ReadByte returns at the end of the stream.
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
        }
    }
}

/// <summary>
/// Passes matching to a ConcreteToken, which calls back into this matcher; any other replacement
/// fails with a null target.
/// </summary>
internal sealed class ResultMatcher : ExtractorBase
{
    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag replacement, out DataChunk3 target)
    {
        ConcreteToken converter = replacement as ConcreteToken;
        if (converter == null)
        {
            target = null;
            return false;
        }

        return converter.flhf(this, out target);
    }

    internal bool AcceptsByte(byte currentByte)
    {
        // Accepts every byte value unconditionally.
        return true;
    }

    internal DataChunk3 CreateResult(long skipped, byte[] sensitivity)
    {
        // Wraps the skipped-byte count and the byte array in a new HeaderReader13.
        return new HeaderReader13(skipped, sensitivity);
    }
}
