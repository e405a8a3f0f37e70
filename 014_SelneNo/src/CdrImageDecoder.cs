/*
 * Turns CDR bitmap pixel data and single CDR colour values into 4-byte-per-pixel output and packed
 * ARGB integers. ConvertBitmap works on pixel data already held in a buffer.
 * ConvertBitmapFromStream reads rows from a stream. Both pick a path by colour model: they copy
 * the bytes, tint a one-byte-per-pixel image, or run the CMYK models through a profile transform.
 * The CMYK transform cuts the pixels into chunks of up to 4,194,304 bytes and splits each chunk
 * across parallel worker partitions, and each partition keeps its own result cache. ColorToArgb
 * converts one CdrColor, which ParseColor can build from comma-separated text. Profiles come from
 * the conversion context when it holds one, or else from ProfileProvider, and only the
 * ProfileProvider copies are disposed here.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed partial class CdrImageDecoder : CmsRgbConverter
{
    /// <summary>
    /// Maps colour-model names to models for ParseColorModel. That method upper-cases its input
    /// before the lookup, so a key only matches if it is stored in upper case. Two different names
    /// lead to Cmyk100X01.
    /// </summary>
    private static readonly Dictionary<string, CdrColorModel> ColorModelNames = new Dictionary<string, CdrColorModel>
    {
        {ResourceStrings.GetString(-1713813084), CdrColorModel.Cmyk100X01},
        {ResourceStrings.GetString(-1713813153), CdrColorModel.Cmyk100X01},
        {ResourceStrings.GetString(-1713813171), CdrColorModel.Cmyk255X03},
        {ResourceStrings.GetString(-1713813181), CdrColorModel.Cmy},
        {ResourceStrings.GetString(-1713813136), CdrColorModel.Rgb100},
        {ResourceStrings.GetString(-1713813147), CdrColorModel.Hsb},
        {ResourceStrings.GetString(-1713813217), CdrColorModel.Hls},
        {ResourceStrings.GetString(-1713813231), CdrColorModel.Bw},
        {ResourceStrings.GetString(-1713813238), CdrColorModel.Grayscale},
        {ResourceStrings.GetString(-1713813190), CdrColorModel.Yiq255},
        {ResourceStrings.GetString(-1713813201), CdrColorModel.LabX0C},
        {ResourceStrings.GetString(-1713813215), CdrColorModel.Rgb255}
    };

    /// <summary>
    /// Converts a bitmap whose pixels are already in bitmap.Data and writes width * 4 bytes per row
    /// into destination, starting at offset. Rows are read with a stride of BytesPerLine, so any
    /// padding at the end of a source row is skipped.
    /// </summary>
    public static void ConvertBitmap(CdrBmp bitmap, IPixelBuffer destination, byte alpha, int offset, IConversionContext context)
    {
        CdrColorModel colorModel = (CdrColorModel) bitmap.ColorModel;
        int bitsPerPixel = bitmap.Bpp;
        IPixelBuffer data = bitmap.Data;
        int bytesPerLine = bitmap.BytesPerLine;
        // Each output pixel takes 4 bytes, so a 100-pixel-wide row writes 400 bytes whatever the
        // source stride.
        int outputLineLength = bitmap.Width * 4;
        int height = bitmap.Height;
        int outputOffset = offset;
        IPixelBuffer source = bitmap.Data;
        IPixelBuffer target = destination;
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:

                // With 24 bits per pixel, 3 bytes are copied per pixel and byte 3 gets the alpha.
                // With 32 bits, the fourth copied byte is then overwritten by the alpha.
                int bytesPerPixel = bitsPerPixel / 8;
                int inputOffset = 0;
                byte[] inputLine = new byte[bytesPerLine];
                byte[] outputLine = new byte[outputLineLength];
                int row = 0;
                while (row < height)
                {
                    // The source offset advances by the stride and the output offset by width * 4,
                    // so the two buffers can have different row lengths.
                    source.ReadBytes(inputOffset, inputLine, 0, bytesPerLine);
                    int outputIndex = 0;
                    int column = 0;
                    int inputIndex = 0;
                    while (column < bitmap.Width)
                    {
                        int channel = 0;
                        while (channel < bytesPerPixel)
                        {
                            outputLine[outputIndex + channel] = inputLine[inputIndex + channel];
                            channel++;
                        }

                        // Alpha is written after the channel copy, so it always ends up in byte 3
                        // of each output pixel.
                        outputLine[outputIndex + 3] = alpha;
                        column++;
                        outputIndex += 4;
                        inputIndex += bytesPerPixel;
                    }

                    target.WriteBytes(outputOffset, outputLine, 0, outputLine.Length);
                    row++;
                    inputOffset += bytesPerLine;
                    outputOffset += outputLineLength;
                }

                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                // The last argument before alpha is the value that a full channel reaches. Here
                // channel bytes run 0 to 100, and the transform divides them by 100.
                TransformCmykPixels(data, destination, bitmap.Width, height, bytesPerLine, context, 100, alpha, offset);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                // These models store channels as 0 to 255, so the transform divides by 255
                // instead.
                TransformCmykPixels(data, destination, bitmap.Width, height, bytesPerLine, context, 255, alpha, offset);
                break;
            case CdrColorModel.Rgb100:

                int lineOffset = 0;
                // Black is the default tint. Its red, green and blue are all 0, which makes every
                // scale 1.0, so each gray byte passes through unchanged. A single palette colour
                // in bitmap.Colors replaces that tint.
                int tintArgb = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1) 
                    tintArgb = bitmap.Colors[0].RgbColorValue;
                // The tint's red sits in bits 16 to 23, green in bits 8 to 15 and blue in the low
                // byte. The casts to byte keep just those 8 bits.
                byte tintRed = (byte) (tintArgb >> 16);
                byte tintGreen = (byte) (tintArgb >> 8);
                byte tintBlue = (byte) tintArgb;
                // The output is gray * (255 - t) / 255 + t. Gray 0 gives the tint value t and gray
                // 255 gives 255. For example, with t = 255 the channel is 255 for every pixel.
                float redScale = (255 - tintRed) / 255f;
                float greenScale = (255 - tintGreen) / 255f;
                float blueScale = (255 - tintBlue) / 255f;
                byte[] grayLine = new byte[bytesPerLine];
                byte[] tintedLine = new byte[outputLineLength];
                int grayRow = 0;
                while (grayRow < height)
                {
                    source.ReadBytes(lineOffset, grayLine, 0, bytesPerLine);
                    int pixelIndex = 0;
                    int grayColumn = 0;
                    while (grayColumn < bitmap.Width)
                    {
                        // Each source byte is one gray pixel, so the pixel index and the byte
                        // index within the row are the same.
                        int gray = grayLine[grayColumn];
                        // The output order is blue, green, red, then alpha.
                        tintedLine[pixelIndex] = (byte) (gray * blueScale + tintBlue);
                        tintedLine[pixelIndex + 1] = (byte) (gray * greenScale + tintGreen);
                        tintedLine[pixelIndex + 2] = (byte) (gray * redScale + tintRed);
                        tintedLine[pixelIndex + 3] = alpha;
                        grayColumn++;
                        pixelIndex += 4;
                    }

                    target.WriteBytes(outputOffset, tintedLine, 0, tintedLine.Length);
                    grayRow++;
                    lineOffset += bytesPerLine;
                    outputOffset += outputLineLength;
                }

                break;
            case CdrColorModel.Cmy:
                break;
        }
    }

    /// <summary>
    /// Does the same conversions as ConvertBitmap, but reads rows of BytesPerLine bytes from stream
    /// and writes the results into bitmap.Data at offset. The row work is handed to PixelRowBuffer
    /// methods through ColorConversion.ConvertRow.
    /// </summary>
    public static unsafe void ConvertBitmapFromStream(Stream stream, CdrBmp bitmap, byte alpha, int offset, IConversionContext context)
    {
        ConversionSettings settings = new ConversionSettings();
        settings.Alpha = alpha;
        settings.Width = bitmap.Width;
        int height = bitmap.Height;
        CdrColorModel colorModel = (CdrColorModel) bitmap.ColorModel;
        int bitsPerPixel = bitmap.Bpp;
        int bytesPerLine = bitmap.BytesPerLine;
        int outputLineLength = settings.Width * 4;
        int outputOffset = offset;
        byte[] inputLine = new byte[bytesPerLine];
        byte[] outputLine = new byte[outputLineLength];
        PixelRowBuffer rowBuffer = new PixelRowBuffer();
        rowBuffer.Settings = settings;
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:
                // The checks below reject a row layout that cannot fit. For example, 24 bits per
                // pixel gives 3 bytes, and a width of 100 needs 300 bytes, which must not exceed
                // BytesPerLine. The long cast keeps width * bytes from overflowing int.
                rowBuffer.BytesPerPixel = bitsPerPixel / 8;
                if (rowBuffer.BytesPerPixel < 0 || rowBuffer.BytesPerPixel > 4 ||
                    (long) settings.Width * rowBuffer.BytesPerPixel > bytesPerLine)
                    throw new InvalidDataException();
                rowBuffer.OutputOffset = offset;
                IPixelBuffer target = bitmap.Data;
                int row = 0;
                while (row < height)
                {
                    ReadFully(stream, inputLine, bytesPerLine);
                    // The conversion table is built once, on the first row, from CopyPaddedRows.
                    // Later rows reuse it together with the same PixelRowBuffer settings.
                    if (rowBuffer.CopyTable == null)
                        rowBuffer.CopyTable = new ColorConversion.ConversionTable(rowBuffer.CopyPaddedRows);
                    ColorConversion.ConvertRow(inputLine, outputLine, rowBuffer.CopyTable);

                    // Each row is written to the bitmap's own Data buffer, and the output position
                    // moves by width * 4 per row.
                    target.WriteBytes(outputOffset, outputLine, 0, outputLine.Length);
                    row++;
                    outputOffset += outputLineLength;
                }

                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                TransformCmykStream(stream, bitmap.Data, rowBuffer.Settings.Width, height, bytesPerLine, context, 100, rowBuffer.Settings.Alpha, offset);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                TransformCmykStream(stream, bitmap.Data, rowBuffer.Settings.Width, height, bytesPerLine, context, 255, rowBuffer.Settings.Alpha, offset);
                break;
            case CdrColorModel.Rgb100:

                // The tint fields on rowBuffer are set the same way as in ConvertBitmap, and
                // ConvertGrayRows reads them for every row.
                int tintArgb = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1) 
                    tintArgb = bitmap.Colors[0].RgbColorValue;
                rowBuffer.Red = (byte) (tintArgb >> 16);
                rowBuffer.Green = (byte) (tintArgb >> 8);
                rowBuffer.Blue = (byte) tintArgb;
                rowBuffer.RedScale = (255 - rowBuffer.Red) / 255f;
                rowBuffer.GreenScale = (255 - rowBuffer.Green) / 255f;
                rowBuffer.BlueScale = (255 - rowBuffer.Blue) / 255f;
                // Each pixel uses one gray byte, so the width must fit within a row's
                // BytesPerLine.
                if (settings.Width > bytesPerLine)
                    throw new InvalidDataException();
                int grayRow = 0;
                while (grayRow < height)
                {
                    ReadFully(stream, inputLine, bytesPerLine);
                    if (rowBuffer.GrayTable == null)
                        rowBuffer.GrayTable = new ColorConversion.ConversionTable(rowBuffer.ConvertGrayRows);
                    ColorConversion.ConvertRow(inputLine, outputLine, rowBuffer.GrayTable);

                    bitmap.Data.WriteBytes(outputOffset, outputLine, 0, outputLine.Length);
                    grayRow++;
                    outputOffset += outputLineLength;
                }

                break;
            case CdrColorModel.Cmy:
                break;
        }
    }

    /// <summary>
    /// Packs one CdrColor into an int: alpha in bits 24 to 31, then red, green and blue. A null
    /// colour gives 0. The four bytes of ColorValue are unpacked from low to high, and each colour
    /// model reads them its own way. Models not handled below leave red, green and blue at 0.
    /// </summary>
    internal static int ColorToArgb(CdrColor color, IConversionContext context)
    {
        int argb;
        if (color == null)
            argb = 0;
        else
        {
            byte red = 0;
            byte green = 0;
            byte blue = 0;
            CdrColorModel colorModel = color.ColorModel;
            int colorValue = color.ColorValue;
            // For example, ColorValue 0x04030201 gives first = 1, second = 2, third = 3 and fourth
            // = 4.
            byte first = (byte) colorValue;
            byte second = (byte) ((colorValue & 65280) >> 8);
            byte third = (byte) ((colorValue & 16711680) >> 16);
            byte fourth = (byte) ((colorValue & unchecked((int)4278190080)) >> 24);
            byte opacity = color.Opacity;
            switch (colorModel)
            {
                case CdrColorModel.Model0x00:

                    // The low 16 bits select a palette entry, and the high 16 bits hold a tint in
                    // hundredths. A tint of 100 gives 1.0, which is the pure palette colour. A
                    // tint of 50 gives a colour halfway between white and that entry.
                    int paletteIndex = (second << 8 | first);
                    double tint = (fourth << 8 | third) / 100.0;
                    ColorStats paletteColor = new ColorStats();
                    // An index beyond any of the three table lengths leaves paletteColor as a
                    // newly constructed ColorStats.
                    if (paletteIndex < ColorTables2.GetRedValues().Length && paletteIndex < ColorTables2.GetGreenValues().Length && paletteIndex < ColorTables2.GetBlueValues().Length)
                    {
                        paletteColor.SetRed(ColorTables2.GetRedValues()[paletteIndex]);
                        paletteColor.SetGreen(ColorTables2.GetGreenValues()[paletteIndex]);
                        paletteColor.SetBlue(ColorTables2.GetBlueValues()[paletteIndex]);
                    }

                    // Each channel blends white with the palette channel by the tint, rounded. A
                    // tint above 1.0 can push the result past 255, and the checks below clamp it
                    // to 255.
                    int tintedRed = (int) System.Math.Round(255.0 * (1 - tint) + paletteColor.GetRed() * tint);
                    int tintedGreen = (int) System.Math.Round(255.0 * (1 - tint) + paletteColor.GetGreen() * tint);
                    int tintedBlue = (int) System.Math.Round(255.0 * (1 - tint) + paletteColor.GetBlue() * tint);
                    red = tintedRed < 255 ? (byte) tintedRed : (byte) 255;
                    green = tintedGreen < 255 ? (byte) tintedGreen : (byte) 255;
                    blue = tintedBlue < 255 ? (byte) tintedBlue : (byte) 255;
                    break;
                case CdrColorModel.Cmyk100X01:
                case CdrColorModel.Cmyk100X02:
                case CdrColorModel.Cmyk100X14:
                case CdrColorModel.Cmyk100X15:

                    // Each channel byte is a 0 to 100 percentage, turned here into the 0 to 1
                    // range for the profile transform.
                    float[] cmyk100 = new[] {first / 100f, second / 100f, third / 100f, fourth / 100f};
                    // A CMYK profile stored in the context under this key takes priority.
                    // Otherwise the ProfileProvider default is used, and passing
                    // !hasCmyk100Profile makes TransformWithProfile dispose only that default.
                    bool hasCmyk100Profile = context.ContainsKey(ResourceStrings.GetString(-1713811754));
                    SelneNo.StreamContainer cmyk100Profile = hasCmyk100Profile
                        ? context[ResourceStrings.GetString(-1713811754)]
                        : ProfileProvider.GetCmykProfile().GetStreamContainer();
                    byte[] cmyk100Rgb = TransformWithProfile(cmyk100Profile, cmyk100, !hasCmyk100Profile);
                    red = cmyk100Rgb[0];
                    green = cmyk100Rgb[1];
                    blue = cmyk100Rgb[2];
                    break;
                case CdrColorModel.Cmyk255X03:
                case CdrColorModel.Cmyk255X11:

                    // Same as the percentage case above, but each channel byte runs 0 to 255.
                    float[] cmyk255 = new[] {first / 255f, second / 255f, third / 255f, fourth / 255f};
                    bool hasCmyk255Profile = context.ContainsKey(ResourceStrings.GetString(-1713811754));
                    SelneNo.StreamContainer cmyk255Profile = hasCmyk255Profile
                        ? context[ResourceStrings.GetString(-1713811754)]
                        : ProfileProvider.GetCmykProfile().GetStreamContainer();
                    byte[] cmyk255Rgb = TransformWithProfile(cmyk255Profile, cmyk255, !hasCmyk255Profile);
                    red = cmyk255Rgb[0];
                    green = cmyk255Rgb[1];
                    blue = cmyk255Rgb[2];
                    break;
                case CdrColorModel.Cmy:

                    // Each of the three channels is inverted. For example, a byte of 0 gives full
                    // intensity, 255.
                    red = (byte) (255 - first);
                    green = (byte) (255 - second);
                    blue = (byte) (255 - third);
                    break;
                case CdrColorModel.Rgb100:

                    // Red comes from the third byte and blue from the first, which is the reverse
                    // of Rgb255.
                    red = third;
                    green = second;
                    blue = first;
                    break;
                case CdrColorModel.Hsb:

                    // Hue is the low 16 bits in degrees, saturation is the third byte / 255 and
                    // brightness is the fourth byte / 255.
                    short hsbHue = (short) (second << 8 | first);
                    double hsbSaturation = third / 255.0;
                    double hsbBrightness = fourth / 255.0;
                    // Subtracting 360 while the hue is above 360 brings it into range. For
                    // example, 400 becomes 40, while 360 itself is left as it is.
                    while (hsbHue > 360) 
                        hsbHue -= 360;
                    double hsbRed;
                    double hsbGreen;
                    double hsbBlue;
                    // Each 120-degree sector gives two channels weights that rise and fall
                    // linearly, and these are clamped to 1 below. At hue 60 in the first sector,
                    // red = 1 and green = 1.
                    if (hsbHue < 120)
                    {
                        hsbRed = (120 - hsbHue) / 60.0;
                        hsbGreen = hsbHue / 60.0;
                        hsbBlue = 0;
                    }
                    else if (hsbHue < 240)
                    {
                        hsbRed = 0;
                        hsbGreen = (240 - hsbHue) / 60.0;
                        hsbBlue = (hsbHue - 120) / 60.0;
                    }
                    else
                    {
                        hsbRed = (hsbHue - 240) / 60.0;
                        hsbGreen = 0;
                        hsbBlue = (360 - hsbHue) / 60.0;
                    }

                    // channel = 255 * (1 - S + S * weight) * B. For example, hue 60 with S = B = 1
                    // gives red 255, green 255 and blue 0.
                    red = (byte) System.Math.Round(255 * (1 - hsbSaturation + hsbSaturation * (hsbRed > 1 ? 1 : hsbRed)) * hsbBrightness);
                    green = (byte) System.Math.Round(255 * (1 - hsbSaturation + hsbSaturation * (hsbGreen > 1 ? 1 : hsbGreen)) * hsbBrightness);
                    blue = (byte) System.Math.Round(255 * (1 - hsbSaturation + hsbSaturation * (hsbBlue > 1 ? 1 : hsbBlue)) * hsbBrightness);
                    break;
                case CdrColorModel.Hls:

                    // The hue is read as in HSB. Lightness comes from the third byte and
                    // saturation from the fourth.
                    short hlsHue = (short) (second << 8 | first);
                    double lightness = third / 255.0;
                    double hlsSaturation = fourth / 255.0;
                    while (hlsHue > 360) 
                        hlsHue -= 360;
                    double hlsRed;
                    double hlsGreen;
                    double hlsBlue;
                    if (hlsHue < 120)
                    {
                        hlsRed = (120 - hlsHue) / 60.0;
                        hlsGreen = hlsHue / 60.0;
                        hlsBlue = 0;
                    }
                    else if (hlsHue < 240)
                    {
                        hlsRed = 0;
                        hlsGreen = (240 - hlsHue) / 60.0;
                        hlsBlue = (hlsHue - 120) / 60.0;
                    }
                    else
                    {
                        hlsRed = (hlsHue - 240) / 60.0;
                        hlsGreen = 0;
                        hlsBlue = (360 - hlsHue) / 60.0;
                    }

                    // factor = 2 * S * weight + 1 - S, so with S = 1 a full-weight channel gets 2
                    // and a zero-weight channel gets 0.
                    double redFactor =
                        2 * hlsSaturation * (hlsRed > 1 ? 1 : hlsRed) +
                        1 - hlsSaturation;
                    double greenFactor = 2 * hlsSaturation * (hlsGreen > 1 ? 1 : hlsGreen) + 1 - hlsSaturation;
                    double blueFactor = 2 * hlsSaturation * (hlsBlue > 1 ? 1 : hlsBlue) + 1 - hlsSaturation;
                    // Below half lightness the factor is scaled by L. At L = 0.5 and above, the
                    // result blends from the factor toward white. For example, L = 0.5 with factor
                    // 2 gives 255 * (0.5 * 2) = 255.
                    if (lightness < 0.5)
                    {
                        red = (byte) System.Math.Round(255 * lightness * redFactor);
                        green = (byte) System.Math.Round(255 * lightness * greenFactor);
                        blue = (byte) System.Math.Round(255 * lightness * blueFactor);
                    }
                    else
                    {
                        red = (byte) System.Math.Round(255 * ((1 - lightness) * redFactor + 2 * lightness - 1));
                        green = (byte) System.Math.Round(255 * ((1 - lightness) * greenFactor + 2 * lightness - 1));
                        blue = (byte) System.Math.Round(255 * ((1 - lightness) * blueFactor + 2 * lightness - 1));
                    }

                    break;
                case CdrColorModel.Bw:

                    // Only the first byte counts: 0 gives black and any other value gives white.
                    red = (byte)(first == 0 ? 0 : 255);
                    green = (byte)(first == 0 ? 0 : 255);
                    blue = (byte)(first == 0 ? 0 : 255);
                    break;
                case CdrColorModel.Grayscale:

                    red = first;
                    green = first;
                    blue = first;
                    break;
                case CdrColorModel.Yiq255:

                    double y = first;
                    double i = second;
                    double q = third;
                    // Values below 100 are divided by 100 and values above it by 155, so 0 maps to
                    // -1 and 255 maps to 1. Y is then moved into the 0 to 1 range. For example, a
                    // stored 100 gives Y = 0.5.
                    y -= 100;
                    if (y < 0) 
                        y /= 100;
                    else 
                        y /= 155;
                    y *= 0.5;
                    y += 0.5;
                    i -= 100;
                    if (i <= 0) 
                        i /= 100;
                    else 
                        i /= 155;
                    i *= 0.5957;
                    q -= 100;
                    if (q <= 0) 
                        q /= 100;
                    else 
                        q /= 155;
                    q *= 0.5226;
                    double yiqRed = y + 0.9563 * i + 0.621 * q;
                    double yiqGreen = y - 0.2127 * i - 0.6474 * q;
                    double yiqBlue = y - 1.107 * i + 1.7046 * q;
                    // The matrix can produce values outside 0 to 1, so each channel is clamped
                    // before it is scaled to a byte.
                    if (yiqRed > 1) yiqRed = 1;
                    if (yiqRed < 0) yiqRed = 0;
                    if (yiqGreen > 1) yiqGreen = 1;
                    if (yiqGreen < 0) yiqGreen = 0;
                    if (yiqBlue > 1) yiqBlue = 1;
                    if (yiqBlue < 0) yiqBlue = 0;
                    red = (byte) System.Math.Round(255 * yiqRed);
                    green = (byte) System.Math.Round(255 * yiqGreen);
                    blue = (byte) System.Math.Round(255 * yiqBlue);
                    break;
                case CdrColorModel.LabX0C:

                    // When the context holds a Lab profile under this key, the profile transform
                    // is used. L is scaled to 0 to 100, and a and b are read as signed bytes, so
                    // 200 becomes -56.
                    if (context.ContainsKey(ResourceStrings.GetString(-1713811767)))
                    {
                        float[] lab = new[] {first * 100 / 255f, (sbyte) second, (sbyte) third};
                        byte[] labRgb = TransformWithProfile(context[ResourceStrings.GetString(-1713811767)], lab, false);
                        red = labRgb[0];
                        green = labRgb[1];
                        blue = labRgb[2];
                    }
                    else
                    {
                        // With no profile in the context, the built-in arithmetic in LabToRgb is
                        // used.
                        byte[] labRgb = LabToRgb(new[] {first, second, third});
                        red = labRgb[0];
                        green = labRgb[1];
                        blue = labRgb[2];
                    }

                    break;
                case CdrColorModel.LabX12:

                    if (context.ContainsKey(ResourceStrings.GetString(-1713811767)))
                    {
                        // This model stores a and b with 128 as the zero point. Subtracting 128
                        // and reading the result as signed turns 200 into 72 and 0 into -128.
                        float[] shiftedLab = new[]
                        {
                            first * 100 / 255f, (sbyte) (second - 128),
                            (sbyte) (third - 128)
                        };
                        byte[] shiftedLabRgb = TransformWithProfile(context[ResourceStrings.GetString(-1713811767)], shiftedLab, false);
                        red = shiftedLabRgb[0];
                        green = shiftedLabRgb[1];
                        blue = shiftedLabRgb[2];
                    }
                    else
                    {
                        // The byte cast keeps the shifted bits, and LabToPelvilia reads them back
                        // as signed, which gives the same a and b as the profile path.
                        byte[] shiftedLabRgb = LabToRgb(new[] {first, (byte) (second - 128), (byte) (third - 128)});
                        red = shiftedLabRgb[0];
                        green = shiftedLabRgb[1];
                        blue = shiftedLabRgb[2];
                    }

                    break;
                case CdrColorModel.Rgb255:

                    red = first;
                    green = second;
                    blue = third;
                    break;
                default:
                    break;
            }

            // Opacity is stored inverted: opacity 0 gives alpha 255 and opacity 255 gives alpha 0.
            argb = (255 - opacity) << 24 | red << 16 | green << 8 | blue;
        }

        return argb;
    }

    /// <summary>
    /// Looks a model up by name without regard to case. Names it does not know give Model0x00. A
    /// null name throws on ToUpper.
    /// </summary>
    internal static CdrColorModel ParseColorModel(string name)
    {
        name = name.ToUpper();
        return ColorModelNames.ContainsKey(name) ? ColorModelNames[name] : CdrColorModel.Model0x00;
    }

    /// <summary>
    /// Builds a CdrColor from comma-separated text. The model name is in field 0, field 1 is
    /// skipped, and the channel values and a percentage follow, each passed to HexParser.ParseInt
    /// with 0 as the second argument. Callers must handle three kinds of short input: a colour with
    /// Opacity 100, an empty CdrColor, or null, depending on the model.
    /// </summary>
    internal static CdrColor ParseColor(string text)
    {
        string[] parts = text.Split(',');
        // Text with fewer than two fields gets a colour whose model is left unset and whose
        // Opacity is 100.
        if (parts.Length < 2) return new CdrColor {Opacity = 100};
        CdrColor color = new CdrColor {Opacity = 100};
        byte[] values = new byte[5];
        color.ColorModel = ParseColorModel(parts[0]);
        switch (color.ColorModel)
        {
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk255X03:

                // The CMYK models need at least 8 fields. Four channels come from fields 2 to 5
                // and the percentage from field 6.
                if (parts.Length < 8) return new CdrColor();
                values[0] = (byte) HexParser.ParseInt(parts[2], 0);
                values[1] = (byte) HexParser.ParseInt(parts[3], 0);
                values[2] = (byte) HexParser.ParseInt(parts[4], 0);
                values[3] = (byte) HexParser.ParseInt(parts[5], 0);
                values[4] = (byte) HexParser.ParseInt(parts[6], 0);
                break;
            case CdrColorModel.Cmy:
            case CdrColorModel.Rgb100:
            case CdrColorModel.Hsb:
            case CdrColorModel.Hls:
            case CdrColorModel.Yiq255:
            case CdrColorModel.LabX0C:
            case CdrColorModel.Rgb255:

                // The three-channel models need at least 7 fields. Channels come from fields 2 to
                // 4 and the percentage from field 5, and the fourth channel stays 0.
                if (parts.Length < 7) return null;
                values[0] = (byte) HexParser.ParseInt(parts[2], 0);
                values[1] = (byte) HexParser.ParseInt(parts[3], 0);
                values[2] = (byte) HexParser.ParseInt(parts[4], 0);
                values[4] = (byte) HexParser.ParseInt(parts[5], 0);
                break;
            case CdrColorModel.Bw:
            case CdrColorModel.Grayscale:

                // Only one channel is read, from field 2, and the percentage comes from field 3.
                if (parts.Length < 7) return null;
                values[0] = (byte) HexParser.ParseInt(parts[2], 0);
                values[4] = (byte) HexParser.ParseInt(parts[3], 0);
                break;
        }

        // The bytes are packed from low to high in the same order that ColorToArgb unpacks them.
        // Models with no case above leave every value 0, so ColorValue is 0.
        color.ColorValue = values[0] | (values[1] << 8) | (values[2] << 16) | (values[3] << 24);
        // The percentage is turned into the stored inverted opacity. 100 gives 0, which
        // ColorToArgb then turns into alpha 255, and 0 gives 255.
        color.Opacity = (byte) (255 - (values[4] / 100f) * 255);
        return color;
    }

    /// <summary>
    /// Transforms CMYK pixels held in source into RGB in destination through a profile transform.
    /// Source is read as contiguous 4-byte pixels from offset 0, and bytesPerLine is not used. Work
    /// goes chunk by chunk through one reused pair of pinned buffers.
    /// </summary>
    private static unsafe void TransformCmykPixels(IPixelBuffer source, IPixelBuffer destination, int width, int height, int bytesPerLine,
        IConversionContext context, byte scale, byte alpha, int offset)
    {
        ColorContext colorContext = new ColorContext();
        colorContext.Alpha = alpha;
        colorContext.Transform = new CdrImageDecoder();
        // The context's CMYK profile is preferred. When there is none, the ProfileProvider default
        // is used and then disposed once the transform is set up.
        bool hasProfile = context.ContainsKey(ResourceStrings.GetString(-1713811754));
        SelneNo.StreamContainer inputProfile = hasProfile
            ? context[ResourceStrings.GetString(-1713811754)]
            : ProfileProvider.GetCmykProfile().GetStreamContainer();
        // The RGB output profile is only needed to set up the transform, so it is disposed right
        // after.
        using (var outputProfile = ProfileProvider.GetRgbProfile().GetStreamContainer())
        {
            colorContext.Transform.InitializeTransform(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }

        // A profile taken from the context is not disposed here, and stays open for later use of
        // the context.
        if (!hasProfile)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }

        long pixelCount = (long) width * height;
        // 4,194,304 bytes is already a multiple of 4, so one chunk holds up to 1,048,576 pixels.
        int bufferSize = 4194304;
        bufferSize -= bufferSize % 4;
        long totalBytes = pixelCount * 4;
        // Small images get buffers that match their size. For example, 1000 x 500 pixels is
        // 2,000,000 bytes, so there is one chunk of 500,000 pixels. A 2000 x 1000 image runs as
        // chunks of 1,048,576 and 951,424 pixels.
        int chunkBytes = (int) System.Math.Min((long) bufferSize, totalBytes);
        chunkBytes -= chunkBytes % 4;
        int chunkPixels = chunkBytes / 4;
        byte[] inputBuffer = new byte[chunkBytes];
        byte[] outputBuffer = new byte[chunkPixels * 4];
        // The scale maps channel bytes into 0 to 1: 1/100 for percentage data and 1/255 for
        // full-byte data.
        colorContext.Scale = 1f / scale;
        long processed = 0;
        // Each partition's cache gets at most 256 entries, and fewer for images narrower than
        // that.
        colorContext.CacheSize = System.Math.Min(width, 256);
        while (processed < pixelCount)
        {
            ChunkInfo chunk = new ChunkInfo();
            chunk.Context = colorContext;
            // The last chunk takes only the pixels that are left.
            chunk.PixelCount = (int) System.Math.Min((long) chunkPixels, pixelCount - processed);
            int readCount = chunk.PixelCount * 4;
            int writeCount = chunk.PixelCount * 4;
            // Source and destination move forward in step by 4 bytes per pixel, and the
            // destination is shifted by the caller's offset.
            int readOffset = (int) processed * 4;
            int writeOffset = (int) (offset + processed * 4);

            source.ReadBytes(readOffset, inputBuffer, 0, readCount);

            // Pinning keeps the managed buffers in place while the worker partitions write through
            // raw pointers. They are released before the chunk is written out.
            using (var pinnedInput = new PinnedBuffer<byte>(inputBuffer))
            using (var pinnedOutput = new PinnedBuffer<byte>(outputBuffer))
            {
                ColorTransformWorker worker = new ColorTransformWorker();
                worker.Chunk = chunk;
                worker.Source = pinnedInput.GetPointer();
                worker.Destination = pinnedOutput.GetPointer();

                // The chunk is split into 256 contiguous slices that run in parallel. Each slice
                // writes only its own pixels in the output buffer.
                Parallel.For(0, 256, worker.TransformChunk);
            }

            // Only the bytes of this chunk are copied. On the last chunk, the rest of the output
            // buffer is ignored.
            destination.WriteBytes(writeOffset, outputBuffer, 0, writeCount);
            processed += chunk.PixelCount;
        }
    }

    /// <summary>
    /// Does the same as TransformCmykPixels but reads the pixels from a stream, with 128 parallel
    /// slices per chunk. Both buffers stay at their full 4,194,304 bytes whatever the image size.
    /// </summary>
    private static unsafe void TransformCmykStream(Stream source, IPixelBuffer destination, int width, int height, int bytesPerLine,
        IConversionContext context, byte scale, byte alpha, int offset)
    {
        StreamConversionContext conversion = new StreamConversionContext();
        conversion.Alpha = alpha;
        conversion.Transform = new CdrImageDecoder();
        bool hasProfile = context.ContainsKey(ResourceStrings.GetString(-1713811754));
        SelneNo.StreamContainer inputProfile = hasProfile
            ? context[ResourceStrings.GetString(-1713811754)]
            : ProfileProvider.GetCmykProfile().GetStreamContainer();
        using (var outputProfile = ProfileProvider.GetRgbProfile().GetStreamContainer())
        {
            conversion.Transform.InitializeTransform(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }

        if (!hasProfile)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }

        int bufferSize = 4194304;
        bufferSize -= bufferSize % 4;
        byte[] inputBuffer = new byte[bufferSize];
        byte[] outputBuffer = new byte[bufferSize];
        conversion.Scale = 1f / scale;
        long processed = 0;
        long pixelCount = (long) width * height;
        conversion.CacheSize = System.Math.Min(width, 256);
        while (processed < pixelCount)
        {
            StreamChunkInfo chunk = new StreamChunkInfo();
            chunk.Context = conversion;
            // Each chunk takes up to 1,048,576 pixels, and the last one takes only what is left.
            chunk.PixelCount = (int)System.Math.Min(inputBuffer.Length / 4, pixelCount - processed);
            int byteCount = chunk.PixelCount * 4;
            // ReadFully throws if the stream ends before the chunk is complete.
            ReadFully(source, inputBuffer, byteCount);

            using (var pinnedInput = new PinnedBuffer<byte>(inputBuffer))
            using (var pinnedOutput = new PinnedBuffer<byte>(outputBuffer))
            {
                StreamColorTransformWorker worker = new StreamColorTransformWorker();
                worker.Chunk = chunk;
                worker.Source = pinnedInput.GetPointer();
                worker.Destination = pinnedOutput.GetPointer();
                Parallel.For(0, 128, worker.TransformStreamChunk);
            }

            // The write position is computed in long and then cast to int for WriteBytes.
            long writeOffset = offset + processed * 4;
            destination.WriteBytes((int) writeOffset, outputBuffer, 0, byteCount);
            processed += chunk.PixelCount;
        }
    }

    /// <summary>
    /// Fills buffer from index 0 with exactly count bytes. A single Stream.Read call may return
    /// fewer bytes than asked for. A count of 0 reads nothing.
    /// </summary>
    private static void ReadFully(Stream stream, byte[] buffer, int count)
    {
        int bytesRead = 0;
        while (bytesRead < count)
        {
            int read = stream.Read(buffer, bytesRead, count - bytesRead);
            // A read of 0 bytes means the stream has ended, so a short stream throws
            // EndOfStreamException rather than leaving a partly filled buffer.
            if (read == 0) throw new EndOfStreamException();
            bytesRead += read;
        }
    }

    /// <summary>
    /// Converts one colour through a new transform from profile to the default RGB profile and
    /// returns the resulting bytes, of which callers use indices 0 to 2. When disposeProfile is
    /// set, the input profile is disposed once the transform is initialized.
    /// </summary>
    private static byte[] TransformWithProfile(SelneNo.StreamContainer profile, float[] values, bool disposeProfile)
    {
        CdrImageDecoder converter = new CdrImageDecoder();
        using (var outputProfile = ProfileProvider.GetRgbProfile().GetStreamContainer())
        {
            converter.InitializeTransform(profile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }

        if (disposeProfile)
        {
            profile.Stream.Dispose();
            profile.Dispose();
        }

        // The transform is called only after both profiles have been used to set it up and the
        // owned ones have been disposed.
        return converter.TransformToBytes(values);
    }

    /// <summary>
    /// Converts Lab bytes to RGB with no profile. LabToPelvilia returns the reference values Y, X
    /// and Z first and the f values second, and each pair is multiplied below.
    /// </summary>
    private static byte[] LabToRgb(byte[] lab)
    {
        double[] values = new double[6];
        LabToPelvilia(lab[0], lab[1], lab[2], out values[0], out values[1], out values[2], out values[3], out values[4],
            out values[5]);
        // values[0] is 100 and values[3] is fy, so L = 100 gives fy = 1 and y = 100.
        double y = values[0] * values[3];
        double x = values[1] * values[4];
        double z = values[2] * values[5];
        int[] rgb = new int[3];
        PelviliaToRgb(x, y, z, out rgb[0], out rgb[1], out rgb[2]);
        return new byte[] {(byte) rgb[0], (byte) rgb[1], (byte) rgb[2]};
    }

    /// <summary>
    /// Divides each input by 100, applies the 3x3 matrix, and then maps each channel through the
    /// sRGB transfer curve. The result is scaled by 255, truncated, and clamped to 0 to 255. Inputs
    /// 95.047, 100 and 108.883 give channels close to 1.0, so the bytes are at or just under 255.
    /// </summary>
    private static void PelviliaToRgb(double x, double y, double z, out int red, out int green, out int blue)
    {
        double linearRed, linearGreen, linearBlue;
        double scaledX = x / 100.0;
        double scaledY = y / 100.0;
        double scaledZ = z / 100.0;
        linearRed = scaledX * 3.2406 + scaledY * -1.5372 + scaledZ * -0.4986;
        linearGreen = scaledX * -0.9689 + scaledY * 1.8758 + scaledZ * 0.0415;
        linearBlue = scaledX * 0.0557 + scaledY * -0.2040 + scaledZ * 1.0570;
        // Above 0.0031308 the power curve is used, and at or below it the linear 12.92 segment.
        if (linearRed > 0.0031308)
            linearRed = 1.055 * System.Math.Pow(linearRed, 1 / 2.4) - 0.055;
        else
            linearRed = 12.92 * linearRed;
        if (linearGreen > 0.0031308)
            linearGreen = 1.055 * System.Math.Pow(linearGreen, 1 / 2.4) - 0.055;
        else
            linearGreen = 12.92 * linearGreen;
        if (linearBlue > 0.0031308)
            linearBlue = 1.055 * System.Math.Pow(linearBlue, 1 / 2.4) - 0.055;
        else
            linearBlue = 12.92 * linearBlue;
        // The int cast truncates and does not round, and the clamps catch results outside the
        // matrix's 0 to 1 range.
        red = (int) (linearRed * 255.0);
        green = (int) (linearGreen * 255.0);
        blue = (int) (linearBlue * 255.0);
        if (red < 0) red = 0;
        else if (red > 255) red = 255;
        if (green < 0) green = 0;
        else if (green > 255) green = 255;
        if (blue < 0) blue = 0;
        else if (blue > 255) blue = 255;
    }

    /// <summary>
    /// Returns the reference values 95.047, 100 and 108.883 together with the three f values for
    /// the Lab input. Each f is cubed when its cube is above 0.008856, and otherwise goes through
    /// the linear segment.
    /// </summary>
    private static void LabToPelvilia(byte lightness, byte a, byte b, out double referenceY, out double referenceX, out double referenceZ,
        out double fy, out double fx, out double fz)
    {
        referenceX = 95.047;
        referenceY = 100d;
        referenceZ = 108.883;
        // L is scaled from 0 to 255 down to 0 to 100 and truncated. 255 gives 100 and 128 gives
        // 50.
        int scaledLightness = (int) (lightness * 100.0 / 255.0);
        // a and b are read as signed bytes, so 200 becomes -56.
        int signedA = (sbyte) a;
        int signedB = (sbyte) b;
        // fx and fz are worked out from fy before fy is changed below, so all three use the
        // unchanged value.
        fy = (scaledLightness + 16.0) / 116.0;
        fx = signedA / 500.0 + fy;
        fz = fy - signedB / 200.0;
        if (System.Math.Pow(fy, 3) > 0.008856)
            fy = System.Math.Pow(fy, 3);
        else
            fy = (fy - 0.13793103396892548) / 7.787;
        if (System.Math.Pow(fx, 3) > 0.008856)
            fx = System.Math.Pow(fx, 3);
        else
            fx = (fx - 0.13793103396892548) / 7.787;
        if (System.Math.Pow(fz, 3) > 0.008856)
            fz = System.Math.Pow(fz, 3);
        else
            fz = (fz - 0.13793103396892548) / 7.787;
    }

    private sealed partial class PixelRowBuffer
    {
        /// <summary>
        /// Copies BytesPerPixel bytes for each of Settings.Width pixels into 4-byte output pixels
        /// and puts the alpha in byte 3. Padding past the last pixel of the source row is not read.
        /// </summary>
        internal unsafe void CopyPaddedRows(byte* source, byte* destination)
        {
            // OutputOffset goes back to 0 on each call, so it indexes within one output row and
            // not within the destination bitmap.
            OutputOffset = 0;
            int column = 0;
            int sourceIndex = 0;
            while (column < Settings.Width)
            {
                int channel = 0;
                while (channel < BytesPerPixel)
                {
                    destination[OutputOffset + channel] = source[sourceIndex + channel];
                    channel++;
                }

                destination[OutputOffset + 3] = Settings.Alpha;
                column++;
                OutputOffset += 4;
                sourceIndex += BytesPerPixel;
            }
        }

        /// <summary>
        /// Tints one row of one-byte gray pixels with the Red, Green and Blue fields and their
        /// scales, writing blue, green, red and then alpha for each pixel.
        /// </summary>
        internal unsafe void ConvertGrayRows(byte* source, byte* destination)
        {
            OutputOffset = 0;
            int column = 0;
            while (column < Settings.Width)
            {
                int gray = source[column];
                // As in ConvertBitmap, gray 0 gives the tint value and gray 255 gives 255.
                destination[OutputOffset] = (byte) (gray * BlueScale + Blue);
                destination[OutputOffset + 1] = (byte) (gray * GreenScale + Green);
                destination[OutputOffset + 2] = (byte) (gray * RedScale + Red);
                destination[OutputOffset + 3] = Settings.Alpha;
                column++;
                OutputOffset += 4;
            }
        }
    }

    private sealed partial class ColorTransformWorker
    {
        /// <summary>
        /// Handles one of 256 contiguous slices of the chunk. It converts each 4-byte CMYK pixel
        /// through the shared transform and reuses results for repeated pixel values.
        /// </summary>
        internal unsafe void TransformChunk(int partition)
        {
            // The cache is created per call, so parallel partitions never share a cache.
            PaletteCache cache = new PaletteCache(Chunk.Context.CacheSize, 3);
            // The slice bounds split the chunk evenly. With 1000 pixels, partition 0 gets 0 to 3
            // and partition 1 gets 3 to 7. At 1,048,576 pixels the product is at most about 268
            // million, which fits in int.
            int start = Chunk.PixelCount * partition / 256;
            int end = Chunk.PixelCount * (partition + 1) / 256;
            int sourceOffset = start * 4;
            int destinationOffset = start * 4;
            float[] input = new float[4];
            float[] output = new float[4];
            byte* sourcePixel = Source + sourceOffset;
            byte* destinationPixel = Destination + destinationOffset;
            for (int index = start; index < end; index++)
            {
                // All 4 source bytes form the cache key, so pixels match only when every channel
                // is equal.
                int key = *sourcePixel | (sourcePixel[1] << 8) | (sourcePixel[2] << 16) | (sourcePixel[3] << 24);
                int slot = cache.GetSlot(key);
                // TryGet is given the destination pixel. Only when it reports a miss is the colour
                // transformed and its 3 output bytes stored in the cache.
                if (!cache.TryGet(key, slot, destinationPixel))
                {
                    // The bytes are scaled to 0 to 1 by the chunk's Scale before they go to the
                    // transform.
                    input[0] = *sourcePixel * Chunk.Context.Scale;
                    input[1] = sourcePixel[1] * Chunk.Context.Scale;
                    input[2] = sourcePixel[2] * Chunk.Context.Scale;
                    input[3] = sourcePixel[3] * Chunk.Context.Scale;
                    // Each output float is multiplied by 255 and truncated into a byte.
                    Chunk.Context.Transform.TransformFloats(input, output);
                    *destinationPixel = (byte) (output[0] * 255);
                    destinationPixel[1] = (byte) (output[1] * 255);
                    destinationPixel[2] = (byte) (output[2] * 255);
                    cache.Set(key, slot, destinationPixel);
                }

                // Alpha is written for every pixel, whether it was a cache hit or a miss, because
                // the cache holds only 3 bytes.
                destinationPixel[3] = Chunk.Context.Alpha;
                sourcePixel += 4;
                destinationPixel += 4;
            }
        }
    }

    private sealed partial class StreamColorTransformWorker
    {
        /// <summary>
        /// Works the same way as ColorTransformWorker.TransformChunk but over 128 slices of a
        /// stream chunk.
        /// </summary>
        internal unsafe void TransformStreamChunk(int partition)
        {
            PaletteCache cache = new PaletteCache(Chunk.Context.CacheSize, 3);
            // The slices are split as in TransformChunk, using 128 instead of 256.
            int start = Chunk.PixelCount * partition / 128;
            int end = Chunk.PixelCount * (partition + 1) / 128;
            int sourceOffset = start * 4;
            int destinationOffset = start * 4;
            float[] input = new float[4];
            float[] output = new float[4];
            byte* sourcePixel = Source + sourceOffset;
            byte* destinationPixel = Destination + destinationOffset;
            for (int index = start; index < end; index++)
            {
                // All 4 bytes make the key, and on a miss the colour is transformed and the result
                // stored as in TransformChunk.
                int key = *sourcePixel | (sourcePixel[1] << 8) | (sourcePixel[2] << 16) | (sourcePixel[3] << 24);
                int slot = cache.GetSlot(key);
                if (!cache.TryGet(key, slot, destinationPixel))
                {
                    input[0] = *sourcePixel * Chunk.Context.Scale;
                    input[1] = sourcePixel[1] * Chunk.Context.Scale;
                    input[2] = sourcePixel[2] * Chunk.Context.Scale;
                    input[3] = sourcePixel[3] * Chunk.Context.Scale;
                    Chunk.Context.Transform.TransformFloats(input, output);
                    *destinationPixel = (byte) (output[0] * 255);
                    destinationPixel[1] = (byte) (output[1] * 255);
                    destinationPixel[2] = (byte) (output[2] * 255);
                    cache.Set(key, slot, destinationPixel);
                }

                // Alpha goes into byte 3 of every pixel, since the cached value covers only the
                // first 3 bytes.
                destinationPixel[3] = Chunk.Context.Alpha;
                sourcePixel += 4;
                destinationPixel += 4;
            }
        }
    }
}
