/*
 * Converts CorelDRAW-style color values and bitmap pixel rows into 32-bit output, with alpha kept
 * apart from the color channels. Single colors go through ConvertColorToArgb, which unpacks a
 * packed int by color model into red, green and blue. It hands CMYK and Lab values to a profile
 * converter when the profiles dictionary holds a matching table, and to fixed formulas otherwise.
 * Bitmaps go through the two WriteBitmap overloads, one reading rows from a buffer and one from a
 * stream, which check row sizes first. Each row is then filtered by a small writer object whose
 * cached delegate and index fields carry the per-bitmap settings. ParseColor and ParseColorModel
 * build CdrColor values from comma-separated text, using the name table filled in the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed partial class CdrColorConverter : ColorConversionBase
{
    /// <summary>
    /// Fills the name-to-model table once, before any member of the class is used; ParseColorModel
    /// is its only reader here.
    /// </summary>
    static CdrColorConverter()
    {
        // Two different keys map to Cmyk100X01. Models without an entry here, such as Cmyk100X02,
        // LabX12 and Custom, can never come out of a name lookup except through the Custom
        // fallback.
        CdrColorConverter.ColorModelByName = new Dictionary<string, CdrColorModel>
        {
            {
                ColorModelKeys.addk(645748408),
                CdrColorModel.Cmyk100X01
            },
            {
                ColorModelKeys.addk(645748405),
                CdrColorModel.Cmyk100X01
            },
            {
                ColorModelKeys.addk(645748387),
                CdrColorModel.Cmyk255X03
            },
            {
                ColorModelKeys.addk(645748305),
                CdrColorModel.Cmy
            },
            {
                ColorModelKeys.addk(645748300),
                CdrColorModel.Rgb100
            },
            {
                ColorModelKeys.addk(645748347),
                CdrColorModel.Hsb
            },
            {
                ColorModelKeys.addk(645748341),
                CdrColorModel.Hls
            },
            {
                ColorModelKeys.addk(645748335),
                CdrColorModel.Bw
            },
            {
                ColorModelKeys.addk(645748326),
                CdrColorModel.Grayscale
            },
            {
                ColorModelKeys.addk(645748246),
                CdrColorModel.Yiq255
            },
            {
                ColorModelKeys.addk(645748229),
                CdrColorModel.LabX0C
            },
            {
                ColorModelKeys.addk(645748287),
                CdrColorModel.Rgb255
            }
        };
    }

    /// <summary>
    /// Converts every row of an in-memory bitmap into 4-byte pixels and writes them into
    /// destination. It starts at destOffset and advances by Width * 4 bytes per row. The case is
    /// chosen by the bitmap's color model, and a model with no case writes nothing.
    /// </summary>
    public static unsafe void WriteBitmap(
    CdrBmp bitmap,
    BitmapBuffer destination,
    byte alpha,
    int destOffset,
    ColorProfiles profiles)
    {
        CdrColorConverter.AlphaRowWriter writer = new CdrColorConverter.AlphaRowWriter();
        writer.Alpha = alpha;
        writer.Width = bitmap.Width;
        int height = bitmap.Height;
        // Each output pixel takes 4 bytes, so a 10-pixel-wide bitmap yields 40-byte output rows,
        // whatever the source row length.
        int rowWidth = writer.Width * 4;

        int destPosition = destOffset;
        var colorModel = (CdrColorModel)bitmap.ColorModel;
        var bpp = bitmap.Bpp;
        var data = bitmap.Data;
        var bytesPerLine = bitmap.BytesPerLine;
        // Only the source is read with bytesPerLine as its stride. The destination is packed
        // tightly at rowWidth, so any padding at the end of a source row is dropped.
        switch (colorModel)
        {
            // Source channels are copied as they are, and only the alpha byte is supplied. For
            // example, at 24 bpp BytesPerPixel is 3, and each 3-byte source pixel becomes 3 copied
            // bytes plus the alpha in slot 3.
            case CdrColorModel.Cmyk100X01:
                writer.BytesPerPixel = bpp / 8;
                writer.Offset = destOffset;
                CdrColorConverter.CheckRowSizes(writer.Width, writer.BytesPerPixel, bytesPerLine);
                int offset = 0;
                for (int index = 0; index < height; ++index)
                {
                    // Each row is fetched fresh at the running source offset, which advances by
                    // the full stride, padding included.
                    var sourceBuf = (byte[])(object)data.Buffer.atqp()(offset, bytesPerLine);
                    var bytes = new byte[rowWidth];
                    // The filter delegate is created on the first row and reused for every later
                    // row. The writer's fields carry all per-bitmap settings between calls.
                    var action = writer.RowFilterCache ?? (writer.RowFilterCache = new RowTransforms.RowFilter(writer.CopyRowsWithAlpha));
                    RowTransforms.adqb(sourceBuf, bytes, action);
                    // The converted row lands at destPosition, so the rows are laid out back to
                    // back from destOffset.
                    destination.Buffer.atqn()(bytes, destPosition, bytes.Length);
                    offset += bytesPerLine;
                    destPosition += rowWidth;
                }
                break;
            // For these models the CMYK channels are stored as percentages, so 100 is passed as
            // the full-scale value that divides each byte.
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                CdrColorConverter.ConvertCmykRows(data, destination, writer.Width, height, bytesPerLine, profiles, (byte)100, writer.Alpha, destOffset);
                break;
            // For these models the CMYK channels span the full byte range, so 255 is the divisor.
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                CdrColorConverter.ConvertCmykRows(data, destination, writer.Width, height, bytesPerLine, profiles, byte.MaxValue, writer.Alpha, destOffset);
                break;
            // Rgb100 bitmaps are read as one byte per pixel. Each byte blends from the background
            // color at 0 to white at 255.
            case CdrColorModel.Rgb100:
                int grayOffset = 0;
                // The background defaults to black and is replaced only when the bitmap carries
                // exactly one palette color.
                int background = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1)
                    background = bitmap.Colors[0].RgbColorValue;
                writer.RedOffset = (byte)(background >> 16);
                writer.GreenOffset = (byte)(background >> 8);
                writer.BlueOffset = (byte)background;
                // Each scale spans the distance from the background channel to 255. For example, a
                // red background of 200 gives a scale of 55/255, so byte 0 maps to 200 and byte
                // 255 maps to 255.
                writer.RedScale = (byte.MaxValue - writer.RedOffset) / (float)byte.MaxValue;
                writer.GreenScale = (byte.MaxValue - writer.GreenOffset) / (float)byte.MaxValue;
                writer.BlueScale = (byte.MaxValue - writer.BlueOffset) / (float)byte.MaxValue;
                // Passing 1 as the bytes per pixel makes the check require only one source byte
                // per pixel in each row.
                CdrColorConverter.CheckRowSizes(writer.Width, 1, bytesPerLine);

                for (int index = 0; index < height; ++index)
                {
                    var sourceBuf = (byte[])(object)data.Buffer.atqp()(grayOffset, bytesPerLine);
                    var bytes = new byte[rowWidth];
                    var action = writer.GrayRowFilterCache ?? (writer.GrayRowFilterCache = new RowTransforms.RowFilter(writer.ExpandGrayRows));
                    RowTransforms.adqb(sourceBuf, bytes, action);
                    destination.Buffer.atqn()(bytes, destPosition, bytes.Length);
                    grayOffset += bytesPerLine;
                    destPosition += rowWidth;
                }
                break;
        }
    }

    /// <summary>
    /// Stream counterpart of the buffer overload. It reads exactly BytesPerLine bytes per row from
    /// source and writes the converted rows into the bitmap's own Data buffer from destOffset.
    /// </summary>
    public static unsafe void WriteBitmap(Stream source, CdrBmp bitmap, byte alpha, int destOffset, ColorProfiles profiles)
    {
        CdrColorConverter.AlphaStreamRowWriter writer = new CdrColorConverter.AlphaStreamRowWriter();
        writer.Alpha = alpha;
        writer.Width = bitmap.Width;
        int height = bitmap.Height;
        int rowWidth = writer.Width * 4;

        int destPosition = destOffset;
        var colorModel = (CdrColorModel)bitmap.ColorModel;
        var bpp = bitmap.Bpp;
        // In this overload the output goes into bitmap.Data, not into a separate destination
        // argument.
        var destination = bitmap.Data;
        int count = bitmap.BytesPerLine;
        // One source buffer and one output row are allocated once and overwritten for every row.
        // Each row is copied out before the next read, so the reuse holds.
        byte[] buffer = new byte[count];
        byte[] row = new byte[rowWidth];
        switch (colorModel)
        {
            // Same raw channel copy as the buffer overload. The only difference is that rows come
            // from the stream, with no running source offset.
            case CdrColorModel.Cmyk100X01:
                writer.BytesPerPixel = bpp / 8;
                writer.Offset = destOffset;
                CdrColorConverter.CheckRowSizes(writer.Width, writer.BytesPerPixel, count);
                for (int index = 0; index < height; ++index)
                {
                    // The whole row is read before conversion, and data that ends early throws.
                    CdrColorConverter.ReadRow(source, buffer, count);
                    // The delegate is cached on the writer exactly as in the buffer overload.
                    var action = writer.RowFilterCache ?? (writer.RowFilterCache = new RowTransforms.RowFilter(writer.CopyStreamRowsWithAlpha));
                    RowTransforms.adqb(buffer, row, action);
                    destination.Buffer.atqn()(row, destPosition, row.Length);
                    destPosition += rowWidth;
                }
                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                // The stream is handed on still positioned at the first row. The CMYK helper
                // consumes exactly height rows from it.
                CdrColorConverter.ConvertCmykRows(source, bitmap.Data, writer.Width, height, count, profiles, (byte)100, writer.Alpha, destOffset);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                CdrColorConverter.ConvertCmykRows(source, bitmap.Data, writer.Width, height, count, profiles, byte.MaxValue, writer.Alpha, destOffset);
                break;
            // Same blend from the background color to white as the buffer overload, with one byte
            // per pixel read from the stream.
            case CdrColorModel.Rgb100:
                int background = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1)
                    background = bitmap.Colors[0].RgbColorValue;
                writer.RedOffset = (byte)(background >> 16);
                writer.GreenOffset = (byte)(background >> 8);
                writer.BlueOffset = (byte)background;
                writer.RedScale = (byte.MaxValue - writer.RedOffset) / (float)byte.MaxValue;
                writer.GreenScale = (byte.MaxValue - writer.GreenOffset) / (float)byte.MaxValue;
                writer.BlueScale = (byte.MaxValue - writer.BlueOffset) / (float)byte.MaxValue;
                CdrColorConverter.CheckRowSizes(writer.Width, 1, count);
                for (int index = 0; index < height; ++index)
                {
                    CdrColorConverter.ReadRow(source, buffer, count);
                    var action = writer.GrayRowFilterCache ?? (writer.GrayRowFilterCache = new RowTransforms.RowFilter(writer.ExpandStreamGrayRows));
                    RowTransforms.adqb(buffer, row, action);
                    destination.Buffer.atqn()(row, destPosition, row.Length);
                    destPosition += rowWidth;
                }
                break;
        }
    }

    /// <summary>
    /// Returns a packed int with alpha in the top byte, followed by red, green and blue. A null
    /// color gives 0. Models with no case below leave all three channels at 0, so only the alpha is
    /// set.
    /// </summary>
    internal static int ConvertColorToArgb(CdrColor color, ColorProfiles profiles)
    {
        if (color == null)
        {
            return 0;
        }
        byte red = 0;
        byte green = 0;
        byte blue = 0;
        CdrColorModel colorModel = color.ColorModel;
        int colorValue = color.ColorValue;
        // The four bytes of ColorValue are split from least to most significant. Each case gives
        // them its own meaning.
        byte first = (byte)colorValue;
        byte second = (byte)((colorValue & 65280) >> 8);
        byte third = (byte)((colorValue & 16711680) >> 16);
        byte fourth = (byte)((colorValue & 4278190080L) >> 24);
        byte opacity = color.Opacity;
        switch (colorModel)
        {
            // A palette color is mixed with white according to a tint.
            case CdrColorModel.Custom:
                // The low 16 bits give the palette index, with second as the high byte. For
                // example, second = 1 and first = 4 give index 260.
                int paletteIndex = second << 8 | first;
                // The high 16 bits give a tint in hundredths. 100 gives 1.0, the pure palette
                // color, and 0 gives pure white.
                double tint = (fourth << 8 | third) / 100.0;
                RgbTriple paletteColor = default(RgbTriple);
                // The palette color is filled only when the index fits all three lookup tables.
                // Otherwise it stays at its default value.
                if (paletteIndex < ColorLookupTables.buta().Length && paletteIndex < ColorLookupTables.busz().Length && paletteIndex < ColorLookupTables.busy().Length)
                {
                    paletteColor.aada(ColorLookupTables.buta()[paletteIndex]);
                    paletteColor.aadc(ColorLookupTables.busz()[paletteIndex]);
                    paletteColor.aade(ColorLookupTables.busy()[paletteIndex]);
                }
                // This is a linear blend from white toward the palette color. For example, a tint
                // of 0.5 with a palette channel of 0 gives 127.5, which Math.Round rounds to even,
                // giving 128.
                int tintRed = (int)Math.Round(255.0 * (1.0 - tint) + paletteColor.aacz() * tint);
                int tintGreen = (int)Math.Round(255.0 * (1.0 - tint) + paletteColor.aadb() * tint);
                int tintBlue = (int)Math.Round(255.0 * (1.0 - tint) + paletteColor.aadd() * tint);
                // Results above 255 are capped at 255.
                red = tintRed < byte.MaxValue ? (byte)tintRed : byte.MaxValue;
                green = tintGreen < byte.MaxValue ? (byte)tintGreen : byte.MaxValue;
                blue = tintBlue < byte.MaxValue ? (byte)tintBlue : byte.MaxValue;
                break;
            // For percentage CMYK, each byte is divided by 100, so a stored 50 becomes 0.5.
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                float[] cmykPercent = new float[4]
                {
                    first / 100f,
                    second / 100f,
                    third / 100f,
                    fourth / 100f
                };
                // The profile table under this key is used when present and is left open for its
                // owner. Otherwise a default container is built and disposed inside
                // ConvertWithProfile.
                bool hasPercentTable = profiles.ContainsKey(ColorModelKeys.addk(645748266));
                // The converter returns red, green and blue at indices 0, 1 and 2.
                byte[] percentRgb = CdrColorConverter.ConvertWithProfile(hasPercentTable ? profiles[ColorModelKeys.addk(645748266)] : StreamContainerFactory.akei().GetStreamContainer(), cmykPercent, !hasPercentTable);
                red = percentRgb[0];
                green = percentRgb[1];
                blue = percentRgb[2];
                break;
            // Same profile route as percentage CMYK, but each byte is divided by 255, so 255
            // becomes 1.0.
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                float[] cmykBytes = new float[4]
                {
                    first / (float)byte.MaxValue,
                    second / (float)byte.MaxValue,
                    third / (float)byte.MaxValue,
                    fourth / (float)byte.MaxValue
                };
                bool hasByteTable = profiles.ContainsKey(ColorModelKeys.addk(645748266));
                byte[] byteRgb = CdrColorConverter.ConvertWithProfile(hasByteTable ? profiles[ColorModelKeys.addk(645748266)] : StreamContainerFactory.akei().GetStreamContainer(), cmykBytes, !hasByteTable);
                red = byteRgb[0];
                green = byteRgb[1];
                blue = byteRgb[2];
                break;
            // CMY is the complement of RGB: 0 becomes 255 and 255 becomes 0.
            case CdrColorModel.Cmy:
                red = (byte)(byte.MaxValue - first);
                green = (byte)(byte.MaxValue - second);
                blue = (byte)(byte.MaxValue - third);
                break;
            // The byte order is reversed here: the third byte is red and the first byte is blue.
            case CdrColorModel.Rgb100:
                red = third;
                green = second;
                blue = first;
                break;
            // The hue is a 16-bit value in degrees. Saturation and brightness are bytes scaled to
            // 0..1.
            case CdrColorModel.Hsb:
                short hsbHue = (short)(second << 8 | first);
                double hsbSaturation = third / (double)byte.MaxValue;
                double hsbBrightness = fourth / (double)byte.MaxValue;
                // Hues above 360 are reduced by whole turns. Exactly 360 stays as it is and falls
                // into the last branch.
                while (hsbHue > 360)
                    hsbHue -= 360;
                double hsbRed;
                double hsbGreen;
                double hsbBlue;
                // Each 120-degree band sets two channel weights that ramp by 1 per 60 degrees.
                // Weights above 1 are capped when used. For example, hue 0 gives a red weight of
                // 2, capped to 1, and a green weight of 0.
                if (hsbHue < 120)
                {
                    hsbRed = (120 - hsbHue) / 60.0;
                    hsbGreen = hsbHue / 60.0;
                    hsbBlue = 0.0;
                }
                else if (hsbHue < 240)
                {
                    hsbRed = 0.0;
                    hsbGreen = (240 - hsbHue) / 60.0;
                    hsbBlue = (hsbHue - 120) / 60.0;
                }
                else
                {
                    hsbRed = (hsbHue - 240) / 60.0;
                    hsbGreen = 0.0;
                    hsbBlue = (360 - hsbHue) / 60.0;
                }
                // Each weight is pulled toward 1 as saturation drops, then scaled by brightness.
                // For example, hue 0 with saturation and brightness both at 255 gives pure red,
                // 255, 0, 0.
                red = (byte)Math.Round(255.0 * (1.0 - hsbSaturation + hsbSaturation * (hsbRed > 1.0 ? 1.0 : hsbRed)) * hsbBrightness);
                green = (byte)Math.Round(255.0 * (1.0 - hsbSaturation + hsbSaturation * (hsbGreen > 1.0 ? 1.0 : hsbGreen)) * hsbBrightness);
                blue = (byte)Math.Round(255.0 * (1.0 - hsbSaturation + hsbSaturation * (hsbBlue > 1.0 ? 1.0 : hsbBlue)) * hsbBrightness);
                break;
            // Uses the same hue bands as HSB. Here the third byte is lightness and the fourth is
            // saturation.
            case CdrColorModel.Hls:
                short hlsHue = (short)(second << 8 | first);
                double hlsLightness = third / (double)byte.MaxValue;
                double hlsSaturation = fourth / (double)byte.MaxValue;
                while (hlsHue > 360)
                    hlsHue -= 360;
                double hlsRed;
                double hlsGreen;
                double hlsBlue;
                if (hlsHue < 120)
                {
                    hlsRed = (120 - hlsHue) / 60.0;
                    hlsGreen = hlsHue / 60.0;
                    hlsBlue = 0.0;
                }
                else if (hlsHue < 240)
                {
                    hlsRed = 0.0;
                    hlsGreen = (240 - hlsHue) / 60.0;
                    hlsBlue = (hlsHue - 120) / 60.0;
                }
                else
                {
                    hlsRed = (hlsHue - 240) / 60.0;
                    hlsGreen = 0.0;
                    hlsBlue = (360 - hlsHue) / 60.0;
                }
                // A weight of 1 at full saturation gives a factor of 2, and a weight of 0 gives 0.
                // At zero saturation every factor is 1.
                double redFactor = 2.0 * hlsSaturation * (hlsRed > 1.0 ? 1.0 : hlsRed) + 1.0 - hlsSaturation;
                double greenFactor = 2.0 * hlsSaturation * (hlsGreen > 1.0 ? 1.0 : hlsGreen) + 1.0 - hlsSaturation;
                double blueFactor = 2.0 * hlsSaturation * (hlsBlue > 1.0 ? 1.0 : hlsBlue) + 1.0 - hlsSaturation;
                // Below half lightness, the color is scaled up from black. At or above half, it is
                // blended toward white. With zero saturation both formulas reduce to 255 times
                // lightness, a plain gray.
                if (hlsLightness < 0.5)
                {
                    red = (byte)Math.Round(255.0 * hlsLightness * redFactor);
                    green = (byte)Math.Round(255.0 * hlsLightness * greenFactor);
                    blue = (byte)Math.Round(255.0 * hlsLightness * blueFactor);
                    break;
                }
                red = (byte)Math.Round(255.0 * ((1.0 - hlsLightness) * redFactor + 2.0 * hlsLightness - 1.0));
                green = (byte)Math.Round(255.0 * ((1.0 - hlsLightness) * greenFactor + 2.0 * hlsLightness - 1.0));
                blue = (byte)Math.Round(255.0 * ((1.0 - hlsLightness) * blueFactor + 2.0 * hlsLightness - 1.0));
                break;
            // Any nonzero first byte gives white, and 0 gives black.
            case CdrColorModel.Bw:
                red = first == 0 ? (byte)0 : byte.MaxValue;
                green = first == 0 ? (byte)0 : byte.MaxValue;
                blue = first == 0 ? (byte)0 : byte.MaxValue;
                break;
            // The first byte is copied to all three channels.
            case CdrColorModel.Grayscale:
                red = first;
                green = first;
                blue = first;
                break;
            // The stored YIQ bytes are centered on 100 rather than 128.
            case CdrColorModel.Yiq255:
                double luma = first;
                double inPhase = second;
                double quadrature = third;
                luma -= 100.0;
                // Values below 100 are scaled by 100 and values above by 155, so 0 maps to -1, 100
                // to 0 and 255 to 1. The next line then shifts luma into 0..1.
                luma = luma < 0.0 ? luma / 100.0 : luma / 155.0;
                luma = luma * 0.5 + 0.5;
                inPhase -= 100.0;
                inPhase = inPhase <= 0.0 ? inPhase / 100.0 : inPhase / 155.0;
                inPhase *= 0.5957;
                quadrature -= 100.0;
                quadrature = quadrature <= 0.0 ? quadrature / 100.0 : quadrature / 155.0;
                quadrature *= 0.5226;
                // A standard YIQ-to-RGB matrix. With all three bytes at 100, each channel comes
                // out as 0.5, which rounds to 128.
                double yiqRed = luma + 0.9563 * inPhase + 0.621 * quadrature;
                double yiqGreen = luma - 0.2127 * inPhase - 0.6474 * quadrature;
                double yiqBlue = luma - 1.107 * inPhase + 1.7046 * quadrature;
                // Each channel is clamped to 0..1 before scaling, so out-of-gamut mixes saturate
                // instead of wrapping.
                yiqRed = yiqRed > 1.0 ? 1.0 : yiqRed;
                yiqRed = yiqRed < 0.0 ? 0.0 : yiqRed;
                yiqGreen = yiqGreen > 1.0 ? 1.0 : yiqGreen;
                yiqGreen = yiqGreen < 0.0 ? 0.0 : yiqGreen;
                yiqBlue = yiqBlue > 1.0 ? 1.0 : yiqBlue;
                yiqBlue = yiqBlue < 0.0 ? 0.0 : yiqBlue;
                red = (byte)Math.Round(255.0 * yiqRed);
                green = (byte)Math.Round(255.0 * yiqGreen);
                blue = (byte)Math.Round(255.0 * yiqBlue);
                break;
            case CdrColorModel.LabX0C:
                byte[] labRgb;
                // With a Lab profile, L is rescaled from 0..255 to 0..100, and a and b are passed
                // as signed bytes. Without a profile, the built-in CIE conversion reads a and b
                // as signed bytes.
                if (profiles.ContainsKey(ColorModelKeys.addk(645748263)))
                {
                    float[] labValues = new float[3]
                    {
                        first * 100f / byte.MaxValue,
                        (sbyte)second,
                        (sbyte)third
                    };
                    labRgb = CdrColorConverter.ConvertWithProfile(profiles[ColorModelKeys.addk(645748263)], labValues, false);
                }
                else
                {
                    labRgb = CdrColorConverter.LabToRgb(new byte[3] { first, second, third });
                }
                red = labRgb[0];
                green = labRgb[1];
                blue = labRgb[2];
                break;
            // Same as LabX0C except that a and b are stored with an offset of 128, so a stored 128
            // means zero.
            case CdrColorModel.LabX12:
                byte[] shiftedLabRgb;
                if (profiles.ContainsKey(ColorModelKeys.addk(645748263)))
                {
                    // Subtracting 128 gives the signed a and b directly, so 0 becomes -128 and 255
                    // becomes 127.
                    float[] shiftedLabValues = new float[3]
                    {
                        first * 100f / byte.MaxValue,
                        second - 128,
                        third - 128
                    };
                    shiftedLabRgb = CdrColorConverter.ConvertWithProfile(profiles[ColorModelKeys.addk(645748263)], shiftedLabValues, false);
                }
                else
                {
                    // Wrapping to a byte after subtracting 128 gives the same signed value once
                    // LabToPelvilia reads it as sbyte. For example, 0 becomes byte 128 and then
                    // -128.
                    shiftedLabRgb = CdrColorConverter.LabToRgb(new byte[3] { first, (byte)(second - 128), (byte)(third - 128) });
                }
                red = shiftedLabRgb[0];
                green = shiftedLabRgb[1];
                blue = shiftedLabRgb[2];
                break;
            // Bytes are in red, green, blue order, the reverse of Rgb100.
            case CdrColorModel.Rgb255:
                red = first;
                green = second;
                blue = third;
                break;
        }

        // Subtraction binds tighter than the shift, so the alpha is 255 - Opacity. For example,
        // Opacity 0 with Rgb255 bytes 0x10, 0x20 and 0x30 gives 0xFF102030.
        return byte.MaxValue - opacity << 24 | red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// Maps a color model name to its enum value, falling back to Custom for any name not in the
    /// table.
    /// </summary>
    internal static CdrColorModel ParseColorModel(string name)
    {
        // The lookup uses the upper-cased name. A null name throws here.
        name = name.ToUpper();
        if (CdrColorConverter.ColorModelByName.ContainsKey(name))
            return CdrColorConverter.ColorModelByName[name];
        return CdrColorModel.Custom;
    }

    /// <summary>
    /// Parses a comma-separated color. The first field is the model name and the second is skipped.
    /// Channel values start at field 2, and the last value read is a transparency percentage.
    /// </summary>
    internal static CdrColor ParseColor(string text)
    {
        // Empty fields are kept by Split, so field positions stay fixed even when a value is
        // missing.
        string[] parts = text.Split(new char[1] { ',' });
        // Text with fewer than two fields yields a color with Opacity 100 and default model and
        // value.
        if (parts.Length < 2)
            return new CdrColor()
            {
                Opacity = 100
            };
        CdrColor color = new CdrColor();
        color.Opacity = 100;
        // A model with no case below, including the Custom fallback, leaves all values at 0. That
        // gives a ColorValue of 0 and an Opacity of 255.
        color.ColorModel = CdrColorConverter.ParseColorModel(parts[0]);
        byte[] values = new byte[5];
        switch (color.ColorModel)
        {
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk255X03:
                // CMYK needs at least eight fields. A shorter text returns an empty color, not
                // null.
                if (parts.Length < 8)
                    return new CdrColor();
                // Fields 2 to 5 become the four channel bytes, least significant first, and field
                // 6 is the transparency. Each parsed number is cast to byte, keeping only its low
                // 8 bits.
                values[0] = (byte)NumberParser.aoih(parts[2], 0);
                values[1] = (byte)NumberParser.aoih(parts[3], 0);
                values[2] = (byte)NumberParser.aoih(parts[4], 0);
                values[3] = (byte)NumberParser.aoih(parts[5], 0);
                values[4] = (byte)NumberParser.aoih(parts[6], 0);
                break;
            case CdrColorModel.Cmy:
            case CdrColorModel.Rgb100:
            case CdrColorModel.Hsb:
            case CdrColorModel.Hls:
            case CdrColorModel.Yiq255:
            case CdrColorModel.LabX0C:
            case CdrColorModel.Rgb255:
                // Three-channel models need at least seven fields and return null otherwise.
                if (parts.Length < 7)
                    return null;
                values[0] = (byte)NumberParser.aoih(parts[2], 0);
                values[1] = (byte)NumberParser.aoih(parts[3], 0);
                values[2] = (byte)NumberParser.aoih(parts[4], 0);
                // The fourth channel byte stays 0. Field 5 is taken as the transparency.
                values[4] = (byte)NumberParser.aoih(parts[5], 0);
                break;
            case CdrColorModel.Bw:
            case CdrColorModel.Grayscale:
                // Gray and black-and-white read one channel from field 2 and the transparency from
                // field 3.
                if (parts.Length < 7)
                    return null;
                values[0] = (byte)NumberParser.aoih(parts[2], 0);
                values[4] = (byte)NumberParser.aoih(parts[3], 0);
                break;
        }
        // Packs the values in the byte order ConvertColorToArgb unpacks: values[0] is the low byte
        // and values[3] the high byte.
        color.ColorValue = values[0] | values[1] << 8 | values[2] << 16 | values[3] << 24;
        // Transparency 0 gives Opacity 255 and 100 gives 0. A value of 50 gives 127.5, which the
        // cast truncates to 127.
        color.Opacity = (byte)(255f - values[4] / 100f * 255f);
        return color;
    }

    /// <summary>
    /// Converts a 4-byte-per-pixel CMYK buffer through one color converter that is set up once and
    /// reused for every pixel. maxValue, either 100 or 255, sets the input scale.
    /// </summary>
    private static unsafe void ConvertCmykRows(
      BitmapBuffer source,
      BitmapBuffer destination,
      int width,
      int height,
      int bytesPerLine,
      ColorProfiles profiles,
      byte maxValue,
      byte alpha,
      int destOffset)
    {
        // Requires four source bytes per pixel in every row before any pixel is read.
        CdrColorConverter.CheckRowSizes(width, 4, bytesPerLine);
        CdrColorConverter.RgbaRowWriter writer = new CdrColorConverter.RgbaRowWriter();
        writer.Alpha = alpha;
        writer.Width = width;
        writer.Converter = new CdrColorConverter();
        writer.ScratchFloats = new float[4];
        // Uses the same profile-table lookup as ConvertColorToArgb, so single colors and bitmaps
        // convert through the same table.
        bool hasTable = profiles.ContainsKey(ColorModelKeys.addk(645748266));
        StreamContainer inputProfile = hasTable ? profiles[ColorModelKeys.addk(645748266)] : StreamContainerFactory.akei().GetStreamContainer();
        // The output profile is disposed right after the converter is set up, so the setup call
        // must finish all use of it.
        using (StreamContainer outputProfile = StreamContainerFactory.akej().GetStreamContainer())
        {
            writer.Converter.__n31384221c3641b27ff6ee435(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }
        // Only the default input container is disposed here. A table taken from profiles is left
        // for its owner.
        if (!hasTable)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }
        writer.DestIndex = destOffset;
        int sourcePosition = 0;
        int destPosition = destOffset;
        int rowWidth = writer.Width * 4;
        // Turns bytes into 0..1 fractions. With maxValue 100, a byte of 50 becomes 0.5. With 255,
        // a byte of 255 becomes 1.0.
        writer.Scale = 1f / maxValue;

        // Every row gets a freshly allocated output array. The source position advances by the
        // full stride and the destination by the packed width.
        for (int index = 0; index < height; ++index)
        {
            var sourceBuf = (byte[])(object)source.Buffer.atqp()(sourcePosition, bytesPerLine);
            var bytes = new byte[rowWidth];
            var action = writer.RowFilterCache ?? (writer.RowFilterCache = new RowTransforms.RowFilter(writer.WriteRows));
            RowTransforms.adqb(sourceBuf, bytes, action);
            destination.Buffer.atqn()(bytes, destPosition, bytes.Length);
            sourcePosition += bytesPerLine;
            destPosition += rowWidth;
        }
    }

    /// <summary>
    /// Stream counterpart of the buffer CMYK conversion. It reads height rows of bytesPerLine bytes
    /// each and writes packed rows into destination from destOffset.
    /// </summary>
    private static unsafe void ConvertCmykRows(
      Stream source,
      BitmapBuffer destination,
      int width,
      int height,
      int bytesPerLine,
      ColorProfiles profiles,
      byte maxValue,
      byte alpha,
      int destOffset)
    {
        CdrColorConverter.CheckRowSizes(width, 4, bytesPerLine);
        CdrColorConverter.StreamRowWriter writer = new CdrColorConverter.StreamRowWriter();
        writer.Alpha = alpha;
        writer.Width = width;
        writer.Converter = new CdrColorConverter();
        writer.ScratchFloats = new float[4];
        bool hasTable = profiles.ContainsKey(ColorModelKeys.addk(645748266));
        StreamContainer inputProfile = hasTable ? profiles[ColorModelKeys.addk(645748266)] : StreamContainerFactory.akei().GetStreamContainer();
        using (StreamContainer outputProfile = StreamContainerFactory.akej().GetStreamContainer())
        {
            writer.Converter.__n31384221c3641b27ff6ee435(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }
        if (!hasTable)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }
        // WriteStreamRows resets DestOffset to 0 on every call, so destination placement is
        // tracked only by destPosition.
        writer.DestOffset = destOffset;
        int destPosition = destOffset;
        int rowWidth = writer.Width * 4;
        writer.Scale = 1f / maxValue;
        // Both arrays are allocated once and reused for every row, because each row is copied out
        // before the next read.
        var buffer = new byte[bytesPerLine];
        var bytes = new byte[rowWidth];

        for (int index = 0; index < height; ++index)
        {
            CdrColorConverter.ReadRow(source, buffer, bytesPerLine);
            var action = writer.RowFilterCache ?? (writer.RowFilterCache = new RowTransforms.RowFilter(writer.WriteStreamRows));
            RowTransforms.adqb(buffer, bytes, action);
            destination.Buffer.atqn()(bytes, destPosition, bytes.Length);
            destPosition += rowWidth;
        }
    }

    /// <summary>
    /// Rejects negative sizes, pixel sizes over 4 bytes, and output rows whose Width * 4 would
    /// overflow an int. It also rejects widths whose pixels would not fit in one source row. For
    /// example, width 100 at 3 bytes per pixel needs bytesPerLine of at least 300.
    /// </summary>
    private static void CheckRowSizes(int width, int bytesPerPixel, int bytesPerLine)
    {
        // The products are computed in long so that a huge width cannot wrap around and slip past
        // the comparison.
        if (width < 0 || bytesPerPixel < 0 || bytesPerPixel > 4 || bytesPerLine < 0
            || (long)width * 4 > int.MaxValue
            || (long)width * bytesPerPixel > bytesPerLine)
            throw new InvalidDataException("Bitmap row size does not match its width and bit depth.");
    }

    /// <summary>
    /// Fills buffer with exactly count bytes, looping because Stream.Read may return fewer bytes
    /// than requested.
    /// </summary>
    private static void ReadRow(Stream source, byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = source.Read(buffer, read, count - read);
            // A return of 0 means the stream ended. A negative return is treated the same way, so
            // the loop cannot spin without progress.
            if (n <= 0)
                throw new EndOfStreamException("Bitmap data ended before the last row.");
            read += n;
        }
    }

    /// <summary>
    /// Runs a single value through a freshly set-up converter and returns red, green and blue.
    /// disposeInput is true only for the default container created by the caller.
    /// </summary>
    private static byte[] ConvertWithProfile(StreamContainer inputProfile, float[] values, bool disposeInput)
    {
        CdrColorConverter converter = new CdrColorConverter();
        using (StreamContainer outputProfile = StreamContainerFactory.akej().GetStreamContainer())
        {
            converter.__n31384221c3641b27ff6ee435(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }
        if (disposeInput)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }
        // The converter is used after both profiles are disposed, so its setup must not depend on
        // their streams staying open.
        return converter.bshm(values);
    }

    /// <summary>
    /// Converts a 3-byte Lab value, where a and b are read as signed bytes, to RGB through the
    /// fixed Lab formula and PelviliaToRgb.
    /// </summary>
    private static byte[] LabToRgb(byte[] lab)
    {
        double[] values = new double[6];
        CdrColorConverter.LabToPelvilia(lab[0], lab[1], lab[2], out values[0], out values[1], out values[2], out values[3], out values[4], out values[5]);
        // The reference white is multiplied by the ratios. Note that LabToPelvilia returns Y first and
        // X second, and this unpacks them in that order.
        double y = values[0] * values[3];
        double x = values[1] * values[4];
        double z = values[2] * values[5];
        int[] rgb = new int[3];
        CdrColorConverter.PelviliaToRgb(x, y, z, out rgb[0], out rgb[1], out rgb[2]);
        return new byte[3]
        {
            (byte)rgb[0],
            (byte)rgb[1],
            (byte)rgb[2]
        };
    }

    /// <summary>
    /// Turns X, Y and Z on a 0..100 scale into 0..255 RGB bytes. It applies a linear matrix, then
    /// the piecewise sRGB gamma curve, then clamping.
    /// </summary>
    private static void PelviliaToRgb(double x, double y, double z, out int red, out int green, out int blue)
    {
        double scaledX = x / 100.0;
        double scaledY = y / 100.0;
        double scaledZ = z / 100.0;
        // Each channel is a weighted sum of the scaled X, Y and Z. The negative weights can push a
        // channel below 0 for colors outside the RGB gamut.
        double linearRed = scaledX * 3.2406 + scaledY * -1.5372 + scaledZ * -0.4986;
        double linearGreen = scaledX * -0.9689 + scaledY * 1.8758 + scaledZ * 0.0415;
        double linearBlue = scaledX * 0.0557 + scaledY * -0.204 + scaledZ * 1.057;
        // Above the small threshold, a power curve with exponent 1/2.4 is used. Below it, a
        // straight line with slope 12.92 is used, so a linear value of 0 stays 0.
        double gammaRed = linearRed > 0.0031308 ? 1.055 * Math.Pow(linearRed, 0.4166666666666667) - 0.055 : 12.92 * linearRed;
        double gammaGreen = linearGreen > 0.0031308 ? 1.055 * Math.Pow(linearGreen, 0.4166666666666667) - 0.055 : 12.92 * linearGreen;
        double gammaBlue = linearBlue > 0.0031308 ? 1.055 * Math.Pow(linearBlue, 0.4166666666666667) - 0.055 : 12.92 * linearBlue;
        // Scaling truncates instead of rounding, so a gamma value just under 1 gives 254.
        red = (int)(gammaRed * byte.MaxValue);
        green = (int)(gammaGreen * byte.MaxValue);
        blue = (int)(gammaBlue * byte.MaxValue);
        // The clamps keep out-of-gamut channels in 0..255 before the caller casts them to bytes.
        if (red < 0)
            red = 0;
        else if (red > byte.MaxValue)
            red = byte.MaxValue;
        if (green < 0)
            green = 0;
        else if (green > byte.MaxValue)
            green = byte.MaxValue;
        if (blue < 0)
            blue = 0;
        else if (blue > byte.MaxValue)
            blue = byte.MaxValue;
    }

    /// <summary>
    /// Returns the fixed reference white and the three Lab ratios apart from each other. The caller
    /// multiplies matching pairs to get X, Y and Z.
    /// </summary>
    private static void LabToPelvilia(
      byte lightness,
      byte aComponent,
      byte bComponent,
      out double referenceY,
      out double referenceX,
      out double referenceZ,
      out double yRatio,
      out double xRatio,
      out double zRatio)
    {
        referenceX = 95.047;
        referenceY = 100.0;
        referenceZ = 108.883;
        // Lightness is rescaled from 0..255 to 0..100 and truncated. For example, 255 gives 100
        // and 128 gives 50.
        int scaledLightness = (int)(lightness * 100.0 / byte.MaxValue);
        // a and b are read as two's-complement bytes, so a stored 200 means -56.
        int signedA = (sbyte)aComponent;
        int signedB = (sbyte)bComponent;
        // At full lightness with a and b at 0, all three ratios are 1. The products then equal the
        // reference white.
        yRatio = (scaledLightness + 16.0) / 116.0;
        xRatio = signedA / 500.0 + yRatio;
        zRatio = yRatio - signedB / 200.0;
        // Ratios whose cube is above the small threshold are cubed. Lower ones use a linear
        // segment, so very dark values stay smooth instead of collapsing to zero.
        if (Math.Pow(yRatio, 3.0) > 0.008856)
            yRatio = Math.Pow(yRatio, 3.0);
        else
            yRatio = (yRatio - 0.13793103396892548) / 7.787;
        if (Math.Pow(xRatio, 3.0) > 0.008856)
            xRatio = Math.Pow(xRatio, 3.0);
        else
            xRatio = (xRatio - 0.13793103396892548) / 7.787;
        if (Math.Pow(zRatio, 3.0) > 0.008856)
            zRatio = Math.Pow(zRatio, 3.0);
        else
            zRatio = (zRatio - 0.13793103396892548) / 7.787;
    }

    private sealed partial class RgbaRowWriter
    {
        /// <summary>
        /// Converts one row of 4-byte CMYK pixels to blue, green, red and alpha using the shared
        /// converter. SourceIndex and DestIndex restart at 0 on each call because both pointers
        /// refer to the current row only.
        /// </summary>
        internal unsafe void WriteRows(byte* source, byte* destination)
        {
            this.SourceIndex = 0;
            this.DestIndex = 0;
            // RowIndex counts pixels within the row, not rows.
            for (this.RowIndex = 0; this.RowIndex < this.Width; ++this.RowIndex)
            {
                for (this.ChannelIndex = 0; this.ChannelIndex < 4; ++this.ChannelIndex)
                {
                    // ScratchFloats is filled in place for every pixel. The converter result
                    // therefore has to be read before the next pixel overwrites it.
                    this.ScratchFloats[this.ChannelIndex] = source[this.SourceIndex++] * this.Scale;
                }
                // Converted holds red, green and blue at indices 0 to 2, as ConvertColorToArgb
                // reads them.
                this.Converted = this.Converter.bshm(this.ScratchFloats);
                // The channels are written in reverse, blue first, so the output pixel order is
                // blue, green, red, alpha.
                destination[this.DestIndex++] = this.Converted[2];
                destination[this.DestIndex++] = this.Converted[1];
                destination[this.DestIndex++] = this.Converted[0];
                destination[this.DestIndex++] = this.Alpha;
            }
        }
    }

    private sealed partial class AlphaRowWriter
    {
        /// <summary>
        /// Copies BytesPerPixel source bytes into each 4-byte output slot, then writes the alpha
        /// into byte 3 of the slot.
        /// </summary>
        internal unsafe void CopyRowsWithAlpha(byte* source, byte* destination)
        {
            // Offset restarts at 0 on every call because destination points at the current output
            // row.
            this.Offset = 0;
            int pixel = 0;
            int sourceIndex = 0;
            while (pixel < this.Width)
            {
                // At 4 bytes per pixel, the fourth copied byte is written and then replaced by the
                // alpha on the next line.
                for (int channel = 0; channel < this.BytesPerPixel; ++channel)
                    destination[this.Offset + channel] = source[sourceIndex + channel];
                destination[this.Offset + 3] = this.Alpha;
                ++pixel;
                this.Offset += 4;
                sourceIndex += this.BytesPerPixel;
            }
        }

        /// <summary>
        /// Turns each gray byte into a 4-byte pixel that blends from the background color at 0 to
        /// white at 255, with the alpha in the last byte.
        /// </summary>
        internal unsafe void ExpandGrayRows(byte* source, byte* destination)
        {
            this.Offset = 0;
            for (int index = 0; index < this.Width; ++index)
            {
                // The source holds one byte per pixel, so the pixel index is also the source
                // index.
                int value = source[index];
                // Blue is written first, giving the same blue, green, red, alpha order as the CMYK
                // writers. The float result is truncated by the cast.
                destination[this.Offset] = (byte)(value * this.BlueScale + this.BlueOffset);
                destination[this.Offset + 1] = (byte)(value * this.GreenScale + this.GreenOffset);
                destination[this.Offset + 2] = (byte)(value * this.RedScale + this.RedOffset);
                destination[this.Offset + 3] = this.Alpha;
                this.Offset += 4;
            }
        }
    }

    private sealed partial class AlphaStreamRowWriter
    {
        /// <summary>
        /// Stream-side copy of CopyRowsWithAlpha. It copies BytesPerPixel bytes into each 4-byte
        /// slot and sets byte 3 to the alpha.
        /// </summary>
        internal unsafe void CopyStreamRowsWithAlpha(byte* source, byte* destination)
        {
            this.Offset = 0;
            int pixel = 0;
            int sourceIndex = 0;
            while (pixel < this.Width)
            {
                for (int channel = 0; channel < this.BytesPerPixel; ++channel)
                    destination[this.Offset + channel] = source[sourceIndex + channel];
                destination[this.Offset + 3] = this.Alpha;
                ++pixel;
                this.Offset += 4;
                sourceIndex += this.BytesPerPixel;
            }
        }

        /// <summary>
        /// Stream-side copy of ExpandGrayRows, using the same background-to-white blend and the
        /// same blue-first output order.
        /// </summary>
        internal unsafe void ExpandStreamGrayRows(byte* source, byte* destination)
        {
            this.Offset = 0;
            for (int index = 0; index < this.Width; ++index)
            {
                int value = source[index];
                destination[this.Offset] = (byte)(value * this.BlueScale + this.BlueOffset);
                destination[this.Offset + 1] = (byte)(value * this.GreenScale + this.GreenOffset);
                destination[this.Offset + 2] = (byte)(value * this.RedScale + this.RedOffset);
                destination[this.Offset + 3] = this.Alpha;
                this.Offset += 4;
            }
        }
    }

    private sealed partial class StreamRowWriter
    {
        /// <summary>
        /// Stream-side copy of WriteRows. It converts each 4-byte CMYK pixel through the shared
        /// converter and writes blue, green, red, alpha, restarting both offsets for each row.
        /// </summary>
        internal unsafe void WriteStreamRows(byte* source, byte* destination)
        {
            this.SourceOffset = 0;
            this.DestOffset = 0;
            for (this.RowIndex = 0; this.RowIndex < this.Width; ++this.RowIndex)
            {
                for (this.ChannelIndex = 0; this.ChannelIndex < 4; ++this.ChannelIndex)
                {
                    this.ScratchFloats[this.ChannelIndex] = source[this.SourceOffset++] * this.Scale;
                }
                // As in WriteRows, the scratch array is refilled for each pixel, so the result is
                // consumed before the next pixel is converted.
                this.Converted = this.Converter.bshm(this.ScratchFloats);
                destination[this.DestOffset++] = this.Converted[2];
                destination[this.DestOffset++] = this.Converted[1];
                destination[this.DestOffset++] = this.Converted[0];
                destination[this.DestOffset++] = this.Alpha;
            }
        }
    }
}
