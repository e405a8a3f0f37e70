/*
 * Holds several internal helpers for image and document output: a token writer, converters that
 * turn gradient stops into point curves, and a rasterizer that draws a rendered vector page into a
 * bitmap or raster image. The token writer appends names, numbers, arrays, rectangles, matrices
 * and escaped byte strings to one stream, and its only mutable state is an optional encoder that
 * changes how string values are emitted. The rasterizer gets pixels from a System.Drawing bitmap,
 * or draws straight into a created raster image through Aspose graphics, and falls back between
 * these routes when creation fails. The remaining types are small adapters: a typed list that
 * calls aewg after each edit, a format descriptor, a base64-backed resource, a font filter
 * chooser, a block writer and a glyph-run expander. Binder must receive Bind before its getters
 * are called, because they read the decoder it stores.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Wraps the stream given at construction and never replaces it; each Write method appends tokens
/// in call order, and the separators and delimiters come from StringTable so callers only pass
/// content.
/// </summary>
internal class PdfWriter
{
    private readonly System.IO.Stream stream;
    /// <summary>
    /// Null until SetEncryptor; while it is set, WriteNamedString and WriteUnicodeString send their
    /// bytes through Encode and write the result between a second pair of delimiters instead of
    /// escaping them.
    /// </summary>
    private EtpWriterFactory encryptor;
    public PdfWriter(System.IO.Stream stream)
    {
        // Rejecting null here lets every other member use the stream without checking it.
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109717199));
        }
        this.stream = stream;
        this.encryptor = null;
    }

    public System.IO.Stream GetStream()
    {
        return this.stream;
    }

    public void CloseStream()
    {
        this.stream.Close();
    }

    public void WriteByte(byte value)
    {
        this.stream.WriteByte(value);
    }

    /// <summary>
    /// Each char becomes one byte holding its low 8 bits, so only characters up to U+00FF come out
    /// unchanged; for example 'é' (U+00E9) is written as 0xE9.
    /// </summary>
    public void WriteText(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            this.stream.WriteByte((byte)text[i]);
        }
    }

    public void WriteFormatted(string format, string arg0)
    {
        this.WriteText(String.Format(format, arg0));
    }

    public void WriteFormatted(string format, string arg0, string arg1)
    {
        this.WriteText(String.Format(format, arg0, arg1));
    }

    public void WriteFormatted(string format, string arg0, string arg1, string arg2)
    {
        this.WriteText(String.Format(format, arg0, arg1, arg2));
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        this.stream.Write(buffer, offset, count);
    }

    public void WriteTextLine(string text)
    {
        this.WriteText(text);
        this.WriteNewLine();
    }

    public void WriteNewLine()
    {
        this.WriteText(StringTable.DecodeString(2109491798));
    }

    public void WriteFloat(float value)
    {
        this.WriteText(PdfWriter.FormatFloat(value));
    }

    public void WriteSpace()
    {
        this.WriteText(StringTable.DecodeString(2109594052));
    }

    /// <summary>
    /// Appends the space token after the text, so consecutive calls leave the items separated.
    /// </summary>
    public void WriteSpaced(string text)
    {
        this.WriteText(text);
        this.WriteSpace();
    }

    /// <summary>
    /// Despite the name, this appends the space token, not the newline token, after the formatted
    /// text.
    /// </summary>
    public void WriteLineFormatted(string format, string arg0)
    {
        this.WriteSpaced(String.Format(format, arg0));
    }

    public void WriteLineFormatted(string format, string arg0, string arg1)
    {
        this.WriteSpaced(String.Format(format, arg0, arg1));
    }

    public void WriteOpen()
    {
        this.WriteText(StringTable.DecodeString(2109652458));
    }

    public void WriteClose()
    {
        this.WriteText(StringTable.DecodeString(2109652243));
    }

    /// <summary>
    /// Writes the name, the newline token and the value, or nothing at all, not even the name, when
    /// StringUtil.auku rejects the value; WriteNamedBool, WriteNamedInt and WriteNamedFloat inherit
    /// this skip.
    /// </summary>
    public void WriteNamedValue(string name, string value)
    {
        if (!StringUtil.auku(value))
        {
            return;
        }

        this.WriteText(name);
        this.WriteNewLine();
        this.WriteText(value);
    }

    public void WriteNamedBool(string name, bool value)
    {
        this.WriteNamedValue(name, PdfWriter.BoolToToken(value));
    }

    /// <summary>
    /// false and true map to two fixed table tokens; WriteBoolArray uses the same mapping.
    /// </summary>
    private static string BoolToToken(bool value)
    {
        if (!value)
        {
            return StringTable.DecodeString(2109504772);
        }
        return StringTable.DecodeString(2109504880);
    }

    /// <summary>
    /// Unlike WriteNamedValue, the array overloads never skip: an empty array still writes the
    /// name, the newline token and the empty brackets.
    /// </summary>
    public void WriteNamedArray(string name, bool[] values)
    {
        this.WriteText(name);
        this.WriteNewLine();
        this.WriteBoolArray(values);
    }

    public void WriteNamedArray(string name, float[] values)
    {
        this.WriteText(name);
        this.WriteNewLine();
        this.WriteFloatArray(values);
    }

    public void WriteNamedArray(string name, int[] values)
    {
        this.WriteText(name);
        this.WriteNewLine();
        this.WriteIntArray(values);
    }

    /// <summary>
    /// The name is followed directly by the string, with no newline token between them, unlike
    /// WriteNamedValue.
    /// </summary>
    public void WriteNamedUnicode(string name, string value)
    {
        if (!StringUtil.auku(value))
        {
            return;
        }

        this.WriteText(name);
        this.WriteUnicodeString(value);
    }

    /// <summary>
    /// Same skip rule as WriteNamedValue; after that, the branch taken depends on whether an
    /// encoder is set.
    /// </summary>
    public void WriteNamedString(string name, string value, bool escape)
    {
        if (!StringUtil.auku(value))
        {
            return;
        }

        this.WriteText(name);
        if (this.encryptor != null)
        {
            // Encoding.ASCII yields one byte per char and turns non-ASCII characters into '?', so
            // the buffer length equals value.Length.
            byte[] plain = new byte[value.Length];
            System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, plain, 0);
            byte[] encoded = this.encryptor.Encode(plain);
            // In the encoded branch the escape flag is ignored, because the encoded bytes go
            // through StringUtil.aiae rather than WriteEscapedText.
            this.WriteText(StringTable.DecodeString(2109727010));
            this.WriteText(StringUtil.aiae(encoded));
            this.WriteText(StringTable.DecodeString(2109490729));
            return;
        }

        this.WriteText(StringTable.DecodeString(2109500800));
        // With escape false the value is written byte for byte, so any parentheses or backslashes
        // in it stay unescaped.
        if (escape)
        {
            this.WriteEscapedText(value);
        }
        else
        {
            this.WriteText(value);
        }

        this.WriteText(StringTable.DecodeString(2109500808));
    }

    public void WriteUnicodeString(string text)
    {
        if (this.encryptor != null)
        {
            // Two bytes per UTF-16 code unit plus two for the 0xFE 0xFF byte order mark; for
            // example "Ab" needs 6 bytes.
            int num = text.Length * 2 + 2;
            byte[] array = new byte[num];
            array[0] = 254;
            array[1] = byte.MaxValue;
            // Big-endian UTF-16 fills the buffer after the mark at offset 2, which matches the
            // mark.
            System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, array, 2);
            byte[] encoded = this.encryptor.Encode(array);
            this.WriteText(StringTable.DecodeString(2109727010));
            this.WriteText(StringUtil.aiae(encoded));
            this.WriteText(StringTable.DecodeString(2109490729));
            return;
        }

        this.WriteText(StringTable.DecodeString(2109500800));
        // The byte order mark is written raw; only the code units that follow pass through
        // escaping.
        this.WriteByte((byte)254);
        this.WriteByte((byte)255);
        for (int i = 0; i < text.Length; i++)
        {
            int code = (int)text[i];
            // Each char is written as its 16-bit code, high byte first, so surrogate pairs come
            // out as two separate code units.
            this.WriteInt16(code);
        }

        this.WriteText(StringTable.DecodeString(2109500808));
    }

    /// <summary>
    /// Emits Left, Top, Right and Bottom in that order, separated by newline tokens and wrapped in
    /// the same opening and closing tokens the arrays use.
    /// </summary>
    public void WriteNamedRectangle(string name, System.Drawing.RectangleF rect)
    {
        this.WriteText(name);
        this.WriteNewLine();
        this.WriteText(StringTable.DecodeString(2109493034));
        this.WriteFloat(rect.Left);
        this.WriteNewLine();
        this.WriteFloat(rect.Top);
        this.WriteNewLine();
        this.WriteFloat(rect.Right);
        this.WriteNewLine();
        this.WriteFloat(rect.Bottom);
        this.WriteText(StringTable.DecodeString(2109493074));
    }

    /// <summary>
    /// DateTime.MinValue marks an absent date and writes nothing; any other date is formatted by
    /// ValueConverter2 and then written as an escaped string.
    /// </summary>
    public void WriteNamedDate(string name, DateTime date)
    {
        if (date == DateTime.MinValue)
        {
            return;
        }

        string formatted = String.Format(StringTable.DecodeString(2109717242), ValueConverter2.FormatDateVariant(date));
        this.WriteNamedString(name, formatted, true);
    }

    public void WriteNamedInt(string name, int value)
    {
        this.WriteNamedValue(name, ValueConverter2.IntToInvariantString(value));
    }

    public void WriteNamedFloat(string name, float value)
    {
        this.WriteNamedValue(name, PdfWriter.FormatFloat(value));
    }

    public void WriteNamedMatrix(string name, AffineMatrix2 matrix)
    {
        this.WriteText(name);
        this.WriteNewLine();
        this.WriteText(StringTable.DecodeString(2109493034));
        this.WriteMatrix(matrix);
        this.WriteText(StringTable.DecodeString(2109493074));
    }

    public void WriteEscapedText(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            this.WriteEscapedByte((byte)text[i]);
        }
    }

    /// <summary>
    /// Splits a 16-bit code into high then low byte and escapes each; for example 0x0041 writes
    /// 0x00 then 0x41, while 0x2829 writes a backslash before each of 0x28 and 0x29.
    /// </summary>
    public void WriteInt16(int value)
    {
        this.WriteEscapedByte((byte)(value >> 8));
        this.WriteEscapedByte((byte)value);
    }

    /// <summary>
    /// Bytes 40 '(', 41 ')' and 92 '\' get a backslash prefix so they cannot close the string early
    /// or start an escape.
    /// </summary>
    public void WriteEscapedByte(byte value)
    {
        switch (value)
        {
            case 40:
            case 41:
            case 92:
                this.WriteByte(92);
                this.WriteByte(value);
                return;
            // Carriage return is replaced by a decoded token instead of being written as the raw
            // byte.
            case 13:
                this.WriteText(StringTable.DecodeString(2109717222));
                return;
            default:
                this.WriteByte(value);
                return;
        }
    }

    /// <summary>
    /// The newline token goes only between elements, never after the last one; an empty array
    /// writes just the two bracket tokens.
    /// </summary>
    public void WriteBoolArray(bool[] values)
    {
        this.WriteText(StringTable.DecodeString(2109493034));
        for (int i = 0; i < values.Length; i++)
        {
            this.WriteText(PdfWriter.BoolToToken(values[i]));
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteText(StringTable.DecodeString(2109493074));
    }

    public void WriteFloatArray(float[] values)
    {
        this.WriteText(StringTable.DecodeString(2109493034));
        for (int i = 0; i < values.Length; i++)
        {
            this.WriteFloat(values[i]);
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteText(StringTable.DecodeString(2109493074));
    }

    public void WriteIntArray(int[] values)
    {
        this.WriteText(StringTable.DecodeString(2109493034));
        for (int i = 0; i < values.Length; i++)
        {
            this.WriteText(ValueConverter2.IntToInvariantString(values[i]));
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteText(StringTable.DecodeString(2109493074));
    }

    /// <summary>
    /// Writes the six components from avdu, avdx, avdz, avea, aveb and avec in that fixed order,
    /// separated by newline tokens; WriteNamedMatrix wraps them in brackets.
    /// </summary>
    public void WriteMatrix(AffineMatrix2 matrix)
    {
        this.WriteFloat(matrix.avdu());
        this.WriteNewLine();
        this.WriteFloat(matrix.avdx());
        this.WriteNewLine();
        this.WriteFloat(matrix.avdz());
        this.WriteNewLine();
        this.WriteFloat(matrix.avea());
        this.WriteNewLine();
        this.WriteFloat(matrix.aveb());
        this.WriteNewLine();
        this.WriteFloat(matrix.avec());
    }

    internal void SetEncryptor(EtpWriterFactory factory)
    {
        this.encryptor = factory;
    }

    /// <summary>
    /// Scales each 0-255 channel read from ahfw, ahfx and ahfy to the 0-1 range; for example 255
    /// becomes 1 and 51 becomes 0.2.
    /// </summary>
    internal static string ColorToString(RgbColor color)
    {
        return String.Format(StringTable.DecodeString(2109717229), PdfWriter.FormatFloat(color.ahfw() / 255f), PdfWriter.FormatFloat(color.ahfx() / 255f), PdfWriter.FormatFloat(color.ahfy() / 255f));
    }

    internal static string FormatFloat(float value)
    {
        return ValueConverter2.FloatToString(value);
    }

    /// <summary>
    /// The larger absolute coordinate is divided by 32767, truncated, and increased by one; for
    /// example x=70000, y=-10 gives 70000/32767≈2.14, so 3; (0,0) gives 1, and exactly 32767 gives
    /// 2.
    /// </summary>
    internal static int ComputeChunkCount(float x, float y)
    {
        return (int)(Math.Max(Math.Abs(x), Math.Abs(y)) / 32767f) + 1;
    }
}

/// <summary>
/// Stores the source passed to Bind as a TextDecoderBase, so Bind must run first; before that,
/// GetSourceName and Describe dereference null.
/// </summary>
internal sealed class Binder : IRendererBinder
{
    private TextDecoderBase decoder;

    public AiNodeType NodeType
    {
        get
        {
            return AiNodeType.String;
        }
    }

    public string GetSourceName()
    {
        return this.decoder.GetEncodingName();
    }

    public string Describe()
    {
        // Wraps the encoding name in the same plain string delimiters that WriteNamedString uses.
        return StringTable.DecodeString(2109500800) + this.decoder.GetEncodingName() + StringTable.DecodeString(2109500808);
    }

    public void Bind(TextBase source)
    {
        // The cast throws InvalidCastException if the source is not a TextDecoderBase.
        this.decoder = (TextDecoderBase)source;
    }
}

/// <summary>
/// Expands n gradient stops into 2n-1 points: each stop plus one midpoint between each neighbouring
/// pair, placed at the next stop's MedianPointLocation percent of the gap.
/// </summary>
internal static class GradientPointConverter
{
    /// <summary>
    /// Callers must pass at least one stop; with none, the length works out to -1 and the array
    /// allocation throws. A single stop gives a one-point result.
    /// </summary>
    internal static Aspose.PSD.PointF[] BuildTransparencyPoints(IGradientTransparencyPoint[] points)
    {
        Aspose.PSD.PointF[] result = new Aspose.PSD.PointF[points.Length * 2 - 1];
        int num = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            result[num++] = new Aspose.PSD.PointF(points[i].Location, (float)points[i].Opacity);
            float num2 = points[i + 1].Location - points[i].Location;
            // Example: stops at 0 (opacity 100) and 4096 (opacity 0) with median 50 produce
            // (0,100), (2048,50) and (4096,0).
            float x = points[i].Location + num2 * ((float)points[i + 1].MedianPointLocation / 100f);
            result[num++] = new Aspose.PSD.PointF(x, (float)(points[i].Opacity + points[i + 1].Opacity) / 2f);
        }

        // The loop stops one short of the end, so the last stop is added here without a following
        // midpoint.
        int num3 = points.Length - 1;
        result[num] = new Aspose.PSD.PointF(points[num3].Location, (float)points[num3].Opacity);
        return result;
    }

    /// <summary>
    /// Returns three arrays, one per channel in UnpackRgb order, each 2n-1 long, with x at the stop
    /// or midpoint location and y at the channel value.
    /// </summary>
    internal static Aspose.PSD.PointF[][] BuildColorPoints(IGradientColorPoint[] points)
    {
        int num = points.Length * 2 - 1;
        Aspose.PSD.PointF[][] result = GradientPointConverter.CreateChannelArrays(num);
        byte[] array = new byte[3];
        byte[] array2 = new byte[3];
        for (int i = 0; i < points.Length - 1; i++)
        {
            int num2 = i * 2;
            // Colours come from the packed integer of each stop; BuildColorPointsFromInts reads
            // the component array instead.
            ColorConverter2.UnpackRgb(points[i].RawColor.GetAsInt(), out array[0], out array[1], out array[2]);
            ColorConverter2.UnpackRgb(points[i + 1].RawColor.GetAsInt(), out array2[0], out array2[1], out array2[2]);
            for (int j = 0; j < 3; j++)
            {
                result[j][num2] = new Aspose.PSD.Point(points[i].Location, (int)array[j]);
                float num3 = points[i + 1].Location - points[i].Location;
                float x = points[i].Location + num3 * ((float)points[i + 1].MedianPointLocation / 100f);
                // The midpoint value is the plain average of the two stops, so it can land on a
                // half, for example 100 and 51 give 75.5.
                result[j][num2 + 1] = new Aspose.PSD.PointF(x, ((float)array[j] + (float)array2[j]) / 2f);
            }
        }

        // As in the transparency version, the final stop has no midpoint and fills the last slot
        // of each channel.
        int num4 = points.Length - 1;
        ColorConverter2.UnpackRgb(points[num4].RawColor.GetAsInt(), out array[0], out array[1], out array[2]);
        for (int k = 0; k < 3; k++)
        {
            result[k][num - 1] = new Aspose.PSD.Point(points[num4].Location, (int)array[k]);
        }

        return result;
    }

    internal static Aspose.PSD.PointF[][] BuildColorPointsFromInts(IGradientColorPoint[] points)
    {
        int num = points.Length * 2 - 1;
        Aspose.PSD.PointF[][] result = GradientPointConverter.CreateChannelArrays(num);
        int[] array = new int[3];
        int[] array2 = new int[3];
        for (int i = 0; i < points.Length - 1; i++)
        {
            int num2 = i * 2;
            // Components 1 to 3 are scaled from 16-bit to 8-bit; component 0 is not read.
            array[0] = GradientPointConverter.ScaleUShortToByte((ushort)points[i].RawColor.Components[1].Value);
            array[1] = GradientPointConverter.ScaleUShortToByte((ushort)points[i].RawColor.Components[2].Value);
            array[2] = GradientPointConverter.ScaleUShortToByte((ushort)points[i].RawColor.Components[3].Value);
            array2[0] = GradientPointConverter.ScaleUShortToByte((ushort)points[i + 1].RawColor.Components[1].Value);
            array2[1] = GradientPointConverter.ScaleUShortToByte((ushort)points[i + 1].RawColor.Components[2].Value);
            array2[2] = GradientPointConverter.ScaleUShortToByte((ushort)points[i + 1].RawColor.Components[3].Value);
            for (int j = 0; j < 3; j++)
            {
                result[j][num2] = new Aspose.PSD.Point(points[i].Location, array[j]);
                float num3 = points[i + 1].Location - points[i].Location;
                float x = points[i].Location + num3 * ((float)points[i + 1].MedianPointLocation / 100f);
                result[j][num2 + 1] = new Aspose.PSD.PointF(x, ((float)array[j] + (float)array2[j]) / 2f);
            }
        }

        int num4 = points.Length - 1;
        array[0] = GradientPointConverter.ScaleUShortToByte((ushort)points[num4].RawColor.Components[1].Value);
        array[1] = GradientPointConverter.ScaleUShortToByte((ushort)points[num4].RawColor.Components[2].Value);
        array[2] = GradientPointConverter.ScaleUShortToByte((ushort)points[num4].RawColor.Components[3].Value);
        for (int k = 0; k < 3; k++)
        {
            result[k][num - 1] = new Aspose.PSD.Point(points[num4].Location, array[k]);
        }

        return result;
    }

    /// <summary>
    /// Uses the 16-bit components when there are more than three; otherwise unpacks the packed
    /// integer.
    /// </summary>
    internal static void GetRgbComponents(IGradientColorPoint point, out byte red, out byte green, out byte blue)
    {
        if (point != null && point.RawColor != null && point.RawColor.Components != null && point.RawColor.Components.Length > 3)
        {
            red = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[1].Value);
            green = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[2].Value);
            blue = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[3].Value);
            return;
        }

        ColorConverter2.UnpackRgb(point.RawColor.GetAsInt(), out red, out green, out blue);
    }

    /// <summary>
    /// Maps 0-65535 onto 0-255 with rounding; for example 65535 gives 255, 32768 gives 127.50 and
    /// rounds to 128, and 32767 gives 127.
    /// </summary>
    internal static byte ScaleUShortToByte(ushort value)
    {
        return (byte)Math.Round(value / 65535d * 255d);
    }

    private static Aspose.PSD.PointF[][] CreateChannelArrays(int length)
    {
        Aspose.PSD.PointF[][] array = new Aspose.PSD.PointF[3][];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new Aspose.PSD.PointF[length];
        }

        return array;
    }
}

/// <summary>
/// Passes the Cmyk mode and 16 to the base saver; ConvertPalette ignores the palette it receives
/// and returns a fresh Gray16PlaneWriter every time.
/// </summary>
internal sealed class CmykPaletteHandler : ImageSaverBase
{
    public CmykPaletteHandler(IPsdCompressionLoader loader) : base(ColorModes.Cmyk, 16, loader)
    {
    }

    protected override IRasterBlockWriter ConvertPalette(IColorPalette palette)
    {
        return new Gray16PlaneWriter();
    }
}

/// <summary>
/// Draws a rendered page with System.Drawing into an ARGB array, then writes it to a stream or
/// copies it into a new RasterImage; RasterizeWithGraphics is the other route, drawing straight
/// into the image.
/// </summary>
internal static class VectorRasterizer
{
    /// <summary>
    /// Renders the page to ARGB pixels, then hands them, together with the owner, stream and
    /// options, to SavePixels.
    /// </summary>
    public static void RasterizeToStream(object owner, Aspose.Rendering.GarmenixPage page, System.IO.Stream output, Aspose.PSD.ImageOptionsBase options, bool fillBackground)
    {
        int w;
        int h;
        int[] array = VectorRasterizer.RenderToPixels(page, options.VectorRasterizationOptions, fillBackground, out w, out h);
        VectorRasterizer.SavePixels(owner, output, options, w, h, array);
    }

    public static Aspose.PSD.RasterImage RasterizeToImage(Aspose.PSD.VectorImage image, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle bounds)
    {
        Aspose.Rendering.GarmenixPage garmenixPage = image.jli(options, RenderMode.Raster, bounds);
        // An empty background colour sets fillBackground, which later turns fully transparent
        // pixels white.
        bool fillBackground = options.VectorRasterizationOptions.BackgroundColor.IsEmpty;
        Aspose.PSD.ImageOptionsBase imageOptionsBase;
        // When jli().aqzu() holds, this takes the graphics route on a cloned options object, so
        // the caller's BufferSizeHint stays untouched.
        if (((Aspose.PSD.Image)image).jli().aqzu())
        {
            imageOptionsBase = options.Clone();
            // The hint is capped at the image's: for example 500 against 200 becomes 200, 0 or
            // less becomes 200, and 100 stays 100.
            if (imageOptionsBase.BufferSizeHint > image.BufferSizeHint || imageOptionsBase.BufferSizeHint <= 0L)
            {
                imageOptionsBase.BufferSizeHint = image.BufferSizeHint;
            }
            return VectorRasterizer.RasterizeWithGraphics(image.avni(), garmenixPage, imageOptionsBase, fillBackground);
        }

        Aspose.PSD.RasterImage rasterImage;
        // The bitmap route is tried first; an ArgumentException or OutOfMemoryException from it
        // falls back to drawing directly into a raster image.
        try
        {
            rasterImage = VectorRasterizer.RasterizeToImage(image.avni(), garmenixPage, options, fillBackground);
        }
        catch (ArgumentException)
        {
            rasterImage = VectorRasterizer.RasterizeWithGraphics(image.avni(), garmenixPage, options, fillBackground);
        }
        catch (OutOfMemoryException)
        {
            rasterImage = VectorRasterizer.RasterizeWithGraphics(image.avni(), garmenixPage, options, fillBackground);
        }
        return rasterImage;
    }

    public static void RasterizeToStream(Aspose.PSD.VectorImage image, Aspose.PSD.ImageOptions.VectorRasterizationOptions options, System.IO.Stream output)
    {
        // An empty rectangle asks jli for the whole image; the bitmap is saved as BMP and disposed
        // by the using block.
        Aspose.Rendering.GarmenixPage garmenixPage = image.jli(options, RenderMode.Raster, Aspose.PSD.Rectangle.Empty);
        using (System.Drawing.Bitmap bitmap = VectorRasterizer.RenderToBitmap(garmenixPage, options))
        {
            bitmap.Save(output, System.Drawing.Imaging.ImageFormat.Bmp);
        }
    }

    /// <summary>
    /// Builds a transform that maps the source rectangle, or the bounds when both sides are
    /// positive, onto a width×height target offset by offsetX and offsetY, after converting all
    /// four values with UnitConverter2.atss at the given resolution.
    /// </summary>
    public static void DrawScaledPage(Aspose.Rendering.GarmenixCanvas canvas, float width, float height, float offsetX, float offsetY, float resolution, Aspose.PSD.RectangleF rectF, Aspose.PSD.RectangleF bounds)
    {
        width = (float)UnitConverter2.atss((double)width, (double)resolution);
        height = (float)UnitConverter2.atss((double)height, (double)resolution);
        offsetX = (float)UnitConverter2.atss((double)offsetX, (double)resolution);
        offsetY = (float)UnitConverter2.atss((double)offsetY, (double)resolution);
        bool flag = false;
        float num;
        float num2;
        float value;
        float value2;
        if (bounds.Width > 0f && bounds.Height > 0f)
        {
            flag = true;
            num = bounds.Width;
            num2 = bounds.Height;
            value = -bounds.X;
            value2 = -bounds.Y;
        }
        else
        {
            num = rectF.Width;
            num2 = rectF.Height;
            value = 0f;
            value2 = 0f;
        }

        // The scale divides the target size by the reference size, which is the bounds when they
        // are used, else rectF.
        float num3 = width / num;
        float num4 = height / num2;
        // Each Prepend applies before the earlier ones, so a point is shifted by -bounds, then by
        // -rectF, then scaled, then offset; with rectF at (10,20) size 100×50, a 200×100 target
        // and no offset, (10,20) maps to (0,0) and (110,70) to (200,100).
        AffineMatrix2 matrix = new AffineMatrix2();
        matrix.alrz(offsetX, offsetY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        matrix.alry(num3, num4, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        matrix.alrz(-rectF.X, -rectF.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        if (flag)
        {
            matrix.alrz(value, value2, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }

        canvas.SetTransform(matrix);
        // A positive offset clips drawing to the target rectangle and passes matrix.avdy() on
        // through nuh().nui; otherwise any clip is cleared.
        if (offsetX > 0f || offsetY > 0f)
        {
            canvas.SetClipPath(Aspose.Rendering.GarmenixPath.aoqx(new System.Drawing.RectangleF(offsetX, offsetY, width, height)));
            ((CompositeNodeBase)canvas).nuh().nui(matrix.avdy());
            return;
        }

        canvas.SetClipPath(null);
    }

    public static Aspose.PSD.RasterImage RasterizeToImage(object owner, Aspose.Rendering.GarmenixPage page, Aspose.PSD.ImageOptionsBase options, bool fillBackground)
    {
        int width;
        int height;
        // Width and height come back from the rendered bitmap, so the created image matches its
        // pixel size exactly.
        int[] srcPixels = VectorRasterizer.RenderToPixels(page, options.VectorRasterizationOptions, fillBackground, out width, out height);
        Aspose.PSD.RasterImage rasterImage = VectorRasterizer.CreateRasterImage(owner, options, width, height);
        rasterImage.SaveArgb32Pixels(rasterImage.Bounds, srcPixels);
        return rasterImage;
    }

    /// <summary>
    /// Used when the bitmap route is skipped or fails; it sizes the image from avpz and avqb and
    /// draws in points with the text and smoothing settings from the options.
    /// </summary>
    private static Aspose.PSD.RasterImage RasterizeWithGraphics(object owner, Aspose.Rendering.GarmenixPage page, Aspose.PSD.ImageOptionsBase options, bool fillBackground)
    {
        Aspose.PSD.RasterImage rasterImage = VectorRasterizer.CreateRasterImage(owner, options, (int)page.avpz(), (int)page.avqb());
        Aspose.PSD.Graphics graphics = new Aspose.PSD.Graphics(rasterImage);
        graphics.PageUnit = Aspose.PSD.GraphicsUnit.Point;
        graphics.TextRenderingHint = options.VectorRasterizationOptions.TextRenderingHint;
        graphics.SmoothingMode = options.VectorRasterizationOptions.SmoothingMode;
        GraphicsRenderer2 renderer = new GraphicsRenderer2(graphics);
        // The page size from avpy and aoqv is fitted into a target converted by
        // UnitConverter2.aexc, with no offset.
        renderer.FitNodeScale(page, new Aspose.PSD.SizeF(page.avpy(), page.aoqv()), 0f, 0f, (float)UnitConverter2.aexc((double)page.avpy()), (float)UnitConverter2.aexc((double)page.aoqv()));
        if (fillBackground)
        {
            // Only when fillBackground is set does the image go through PixelPipeline.gry with an
            // ImageDataSource over itself.
            PixelPipeline.gry(rasterImage.Bounds, new VectorRasterizer.ImageDataSource(rasterImage), rasterImage);
        }

        return rasterImage;
    }

    /// <summary>
    /// The caller owns the returned bitmap and must dispose it; both callers in this class do so
    /// with using.
    /// </summary>
    private static System.Drawing.Bitmap RenderToBitmap(Aspose.Rendering.GarmenixPage page, Aspose.PSD.ImageOptions.VectorRasterizationOptions options)
    {
        System.Drawing.Bitmap result;
        try
        {
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((int)page.avpz(), (int)page.avqb());
            // A fixed 96 dpi together with the Point page unit fixes how page points map to
            // pixels.
            bitmap.SetResolution(96f, 96f);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                // With null options the Graphics defaults stay; otherwise the option enums are
                // cast straight to the System.Drawing enums, so their values must line up.
                if (options != null)
                {
                    graphics.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)options.TextRenderingHint;
                    graphics.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)options.SmoothingMode;
                }
                GraphicsRenderer renderer = new GraphicsRenderer();
                renderer.OutputBitmap = bitmap;
                renderer.FitNodeScale(page, page.aoqu(), graphics, 0f, 0f, page.aoqu().Width, page.aoqu().Height);
            }
            result = bitmap;
        }
        catch (ArgumentException ex)
        {
            // Rethrows with a message that includes the requested pixel size and keeps the
            // original exception as the inner one.
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109630188), page.avpz(), page.avqb(), ex.Message), ex);
        }
        return result;
    }

    private static int[] RenderToPixels(Aspose.Rendering.GarmenixPage page, Aspose.PSD.ImageOptions.VectorRasterizationOptions options, bool fillBackground, out int width, out int height)
    {
        int[] result;
        using (System.Drawing.Bitmap bitmap = VectorRasterizer.RenderToBitmap(page, options))
        {
            width = bitmap.Width;
            height = bitmap.Height;
            // One int per pixel, row by row, read out of the bitmap before it is disposed.
            int[] array = new int[width * height];
            BitmapUtilities.ReadPixels(bitmap, array);
            if (fillBackground)
            {
                VectorRasterizer.ReplaceTransparentWithWhite(array);
            }
            result = array;
        }
        return result;
    }

    /// <summary>
    /// Packs the six arguments in this fixed order and passes them to rjh of the embedded resource
    /// host.
    /// </summary>
    private static void SavePixels(object owner, System.IO.Stream output, Aspose.PSD.ImageOptionsBase options, int width, int height, int[] pixels)
    {
        object[] args = new object[]
        {
            owner,
            output,
            options,
            width,
            height,
            pixels
        };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Creates the image on a disposable clone of the options backed by a new MemoryStream; if
    /// Image.Create throws ImageCreateException, a TransformedRasterImage of the same size is used
    /// instead.
    /// </summary>
    private static Aspose.PSD.RasterImage CreateRasterImage(object owner, Aspose.PSD.ImageOptionsBase options, int width, int height)
    {
        Aspose.PSD.RasterImage rasterImage;
        try
        {
            using (Aspose.PSD.ImageOptionsBase imageOptionsBase = options.Clone())
            {
                imageOptionsBase.Source = new Aspose.PSD.Sources.StreamSource(new System.IO.MemoryStream());
                imageOptionsBase.aoef(true);
                rasterImage = (Aspose.PSD.RasterImage)Aspose.PSD.Image.Create(imageOptionsBase, width, height);
            }
        }
        catch (Aspose.PSD.CoreExceptions.ImageCreateException)
        {
            rasterImage = new TransformedRasterImage((Aspose.PSD.RasterImage)null, width, height);
        }
        // Both branches then receive jli(owner) and alyg(true), so callers get the same setup from
        // either path.
        rasterImage.jli(owner);
        rasterImage.alyg(true);
        return rasterImage;
    }

    /// <summary>
    /// Only pixels that are exactly 0, transparent black, become white; a pixel with zero alpha and
    /// any colour bits set stays as it is.
    /// </summary>
    private static void ReplaceTransparentWithWhite(int[] pixels)
    {
        int white = ColorConversionHelper.WhiteArgb();
        for (int i = 0; i < pixels.Length; i++)
        {
            if (pixels[i] == 0)
            {
                pixels[i] = white;
            }
        }
    }

    private sealed class ImageDataSource : PixelSourceBase
    {
        private readonly Aspose.PSD.RasterImage image;

        /// <summary>
        /// Passes the image's jli() value to the base source and keeps the image itself in a field.
        /// </summary>
        public ImageDataSource(Aspose.PSD.RasterImage image) : base(((Aspose.PSD.Image)image).jli())
        {
            this.image = image;
        }
    }
}

/// <summary>
/// Keeps the raw source list and a typed list built from it; edits go to Items and call aewg, while
/// sourceItems is never updated afterwards.
/// </summary>
internal sealed class ObjectList<T> : OptionsBase where T : OptionsContainer, new()
{
    protected internal readonly System.Collections.Generic.List<object> sourceItems;
    protected internal readonly System.Collections.Generic.List<T> Items;
    public ObjectList(System.Collections.Generic.List<object> source)
    {
        // The source list is stored as given, not copied, so later changes to it by the caller
        // show through sourceItems.
        this.sourceItems = source;
        this.Items = new System.Collections.Generic.List<T>();
        foreach (object current in this.sourceItems)
        {
            // Activator needs T to have a public constructor that takes the raw object; the new()
            // constraint covers only the parameterless one used elsewhere.
            T item = (T)(Activator.CreateInstance(typeof(T), new object[]
            {
                current
            }));
            this.Items.Add(item);
        }
    }

    public ObjectList()
    {
        this.Items = new System.Collections.Generic.List<T>();
        this.sourceItems = new System.Collections.Generic.List<object>();
    }

    public int Count()
    {
        return this.Items.Count;
    }

    public T GetItem(int index)
    {
        return this.Items[index];
    }

    /// <summary>
    /// An out-of-range index throws from List before aewg runs, so a failed set signals no change.
    /// </summary>
    public void SetItem(int index, T item)
    {
        this.Items[index] = item;
        this.aewg();
    }

    public void AddItem(T item)
    {
        this.Items.Add(item);
        this.aewg();
    }

    /// <summary>
    /// Clear runs before AddRange, so passing this same list empties it.
    /// </summary>
    public void ReplaceItems(ObjectList<T> other)
    {
        this.Items.Clear();
        this.Items.AddRange(other.Items);
        this.aewg();
    }

    /// <summary>
    /// Builds a fresh list from each item's GetValues, in Items order, so it reflects edits and
    /// ignores sourceItems.
    /// </summary>
    protected internal System.Collections.Generic.List<object> ToObjectList()
    {
        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
        foreach (T current in this.Items)
        {
            list.Add(current.GetValues());
        }
        return list;
    }
}

/// <summary>
/// Advertises TIFF support and accepts any options object that is a TiffOptions, including
/// subclasses.
/// </summary>
internal sealed class TiffDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Tiff;
        }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return options is TiffOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new evy();
    }
}

/// <summary>
/// Holds base64 text and a title; the stream is decoded on every OpenStream call.
/// </summary>
internal sealed class Base64Resource : ChangeHandler
{
    private string encodedData;
    private string title;
    public string GetEncodedData()
    {
        return this.encodedData;
    }

    public void SetEncodedData(string value)
    {
        this.encodedData = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Each call returns a new MemoryStream; invalid base64 throws FormatException and null throws
    /// ArgumentNullException.
    /// </summary>
    public override Stream OpenStream()
    {
        byte[] buffer = Convert.FromBase64String(this.GetEncodedData());
        return new MemoryStream(buffer);
    }

    /// <summary>
    /// Returns the length of the encoded text, not of the decoded bytes; for example "AAAA" gives 4
    /// although it decodes to 3 bytes.
    /// </summary>
    public override int GetLength()
    {
        return this.GetEncodedData().Length;
    }

    /// <summary>
    /// Null and empty both count as no data, so OpenStream is not reached for them if callers check
    /// here first.
    /// </summary>
    public override bool HasData()
    {
        return !string.IsNullOrEmpty(this.GetEncodedData());
    }
}

/// <summary>
/// For embedding and subsetting, looks for the font's first name that is neither standard nor
/// excluded and builds a single filter from it; in every other case it defers to the default
/// adapter.
/// </summary>
internal sealed class FontNameProvider : IEntryProvider
{
    private readonly FontFile font;
    public FontNameProvider(FontFile font)
    {
        this.font = font;
    }

    /// <summary>
    /// Compared case-insensitively by IsStandardName.
    /// </summary>
    private static readonly string[] StandardNames = new string[]
    {
        StringTable.DecodeString(2109475225),
        StringTable.DecodeString(2109475204),
        StringTable.DecodeString(2109475251),
        StringTable.DecodeString(2109475262),
        StringTable.DecodeString(2109475237),
        StringTable.DecodeString(2109475280),
        StringTable.DecodeString(2109475295),
        StringTable.DecodeString(2109475274),
        StringTable.DecodeString(2109589226),
        StringTable.DecodeString(2109475324),
        StringTable.DecodeString(2109475307),
        StringTable.DecodeString(2109475094),
        StringTable.DecodeString(2109475101),
        StringTable.DecodeString(2109593714),
        StringTable.DecodeString(2109475127),
        StringTable.DecodeString(2109475106),
        StringTable.DecodeString(2109475113),
        StringTable.DecodeString(2109475156),
        StringTable.DecodeString(2109475139),
        StringTable.DecodeString(2109475150),
        StringTable.DecodeString(2109475189),
        StringTable.DecodeString(2109475168),
        StringTable.DecodeString(2109475183),
        StringTable.DecodeString(2109474970),
        StringTable.DecodeString(2109474945),
        StringTable.DecodeString(2109474956),
        StringTable.DecodeString(2109475003),
        StringTable.DecodeString(2109474982),
        StringTable.DecodeString(2109474989),
        StringTable.DecodeString(2109475032),
        StringTable.DecodeString(2109475015),
        StringTable.DecodeString(2109475058),
        StringTable.DecodeString(2109593720),
        StringTable.DecodeString(2109593703),
        StringTable.DecodeString(2109595538),
        StringTable.DecodeString(2109474941),
        StringTable.DecodeString(2109474934),
        StringTable.DecodeString(2109474920),
        StringTable.DecodeString(2109475065),
        StringTable.DecodeString(2109595545),
        StringTable.DecodeString(2109595524),
        StringTable.DecodeString(2109475044),
        StringTable.DecodeString(2109595571),
        StringTable.DecodeString(2109595582),
        StringTable.DecodeString(2109595557),
        StringTable.DecodeString(2109595600),
        StringTable.DecodeString(2109595615),
        StringTable.DecodeString(2109595594),
        StringTable.DecodeString(2109474835),
        StringTable.DecodeString(2109595633),
        StringTable.DecodeString(2109595644),
        StringTable.DecodeString(2109595627),
        StringTable.DecodeString(2109474846),
        StringTable.DecodeString(2109474821),
        StringTable.DecodeString(2109595414),
        StringTable.DecodeString(2109595421),
        StringTable.DecodeString(2109492100),
        StringTable.DecodeString(2109595400)
    };
    /// <summary>
    /// Checked with List.Contains, so, unlike StandardNames, the match is case-sensitive.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> ExcludedNames = new System.Collections.Generic.List<string>
    {
        StringTable.DecodeString(2109595447),
        StringTable.DecodeString(2109595426),
        StringTable.DecodeString(2109595433),
        StringTable.DecodeString(2109595476),
        StringTable.DecodeString(2109595459)
    };

    public mr[] GetFilters(clt kind)
    {
        if (kind == clt.Embedding || kind == clt.Subsetting)
        {
            return this.GetFiltersFromNames(kind);
        }
        return ResourceAdapterFactory.CreateDefaultAdapter(this.font).GetFilters(kind);
    }

    private mr[] GetFiltersFromNames(clt kind)
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        // Keys of uhp come first, then the block names from arqy, so a non-standard key wins over
        // any block name.
        foreach (string key in this.font.mhh().uhp.Keys)
        {
            list.Add(key);
        }
        foreach (NamedBlock block in this.font.mhh().arqy())
        {
            list.Add(block.GetName());
        }
        // Trimming first means names with surrounding spaces still match the standard and excluded
        // lists.
        for (int i = 0; i < list.Count; i++)
        {
            list[i] = list[i].Trim();
        }
        foreach (string name in list)
        {
            if (!FontNameProvider.IsStandardName(name) && !FontNameProvider.ExcludedNames.Contains(name))
            {
                // Returns on the first qualifying name; its bool argument is true when
                // IsEmbeddable says the font cannot be embedded.
                return new mr[]
                {
                    new mr(string.Format(StringTable.DecodeString(2109595470), this.font.GetText(), name), StringTable.DecodeString(2109595323), !FontNameProvider.IsEmbeddable(this.font))
                };
            }
        }
        // Reached when every name is standard or excluded, or when there are none.
        return ResourceAdapterFactory.CreateDefaultAdapter(this.font).GetFilters(kind);
    }

    private static bool IsStandardName(string name)
    {
        string[] array = FontNameProvider.StandardNames;
        for (int i = 0; i < array.Length; i++)
        {
            string text = array[i];
            if (string.Compare(text, name, true) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A missing writer or a zero value from pjx counts as embeddable; otherwise any of the
    /// IsBitSet checks for 1, 2, 8 or 9 makes it not embeddable.
    /// </summary>
    private static bool IsEmbeddable(FontFile font)
    {
        FontWriter writer = font.mhh().arqu();
        if (writer == null)
        {
            return true;
        }
        uint num = writer.pjx();
        if (num == 0u)
        {
            return true;
        }
        bool flag = EqualityHelper.IsBitSet(num, (ushort)1) || EqualityHelper.IsBitSet(num, (ushort)2) || EqualityHelper.IsBitSet(num, (ushort)8) || EqualityHelper.IsBitSet(num, (ushort)9);
        return !flag;
    }
}

/// <summary>
/// Writes its own size, a fixed integer tag, then one byte per component from pcm.
/// </summary>
internal sealed class DataBlock : ResourceBlockBase
{
    public DataBlock(Jp2Writer writer) : base(writer)
    {
    }

    public override uint Size
    {
        get
        {
            // Eight plus one per component, matching the one byte the loop writes for each; for
            // example 3 components give 11.
            return 8u + (uint)this.aewk.ComponentCount;
        }
    }

    public override void WriteContent(BinaryDataWriter writer)
    {
        writer.Write(this.Size);
        writer.Write(1651532643);
        for (int i = 0; i < (int)this.aewk.ComponentCount; i++)
        {
            writer.Write((byte)this.aewk.Components[i].pcm());
        }
    }
}

/// <summary>
/// Replaces one glyph handle in a run with the handles listed for it in the block's layer table,
/// and moves the caller's index past them.
/// </summary>
internal sealed class TokenExpander : IIterator
{
    private readonly LayerListBlock block;
    private readonly RecordBase2 owner;
    internal TokenExpander(LayerListBlock block, RecordBase2 owner)
    {
        this.block = block;
        this.owner = owner;
    }

    public bool TryNext(GlyphRun record, ref int index)
    {
        // aozz returns -1 when the glyph's source is not in the colour table; the run is then left
        // untouched.
        int num = this.block.GetColorTable().aozz(record.GetGlyph(index).GetSource());
        if (num == -1)
        {
            return false;
        }

        return this.ExpandEntry(record, ref index, num);
    }

    private bool ExpandEntry(GlyphRun record, ref int index, int entryIndex)
    {
        // An index past the last layer means the table and the layers disagree, and decoding stops
        // with an error naming the channel.
        if (entryIndex > this.block.GetLayerCount() - 1)
        {
            throw new DecodeException(string.Format(StringTable.DecodeString(2109589658), this.block.GetChannelName()));
        }
        System.Collections.Generic.List<ResourceHandle> list = record.GetGlyphs();
        ShortArrayRecord entry = this.block.GetLayers()[entryIndex];
        // An empty entry reports false and leaves the original handle in place.
        if (entry.GetValueCount() == 0)
        {
            return false;
        }

        ResourceHandle[] array = new ResourceHandle[entry.GetValueCount()];
        for (int i = 0; i < entry.GetValueCount(); i++)
        {
            array[i] = new ResourceHandle((EquatableKey)new OffsetValue(entry.GetValues()[i]));
        }
        // Inserting first shifts the original handle to index+length, where it is removed; for
        // example [A,B,C] at index 1 with values 5,6,7 becomes [A,5,6,7,C].
        list.InsertRange(index, array);
        list.RemoveAt(index + array.Length);
        // The index ends up after the inserted handles (4 in the example), so the caller's next
        // lookup starts after them rather than at one of the new handles.
        index += array.Length;
        return true;
    }
}
