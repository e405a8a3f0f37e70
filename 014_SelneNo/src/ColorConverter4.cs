/*
 * Turns CDR colour values and bitmap pixel data into 32-bit colours with an alpha byte, and parses
 * colour text into CdrColor objects. Bitmaps enter through CopyBitmapPixels, which reads a buffer,
 * or CopyBitmapPixelsFromStream, which reads a stream. Both switch on the bitmap's colour model:
 * one CMYK variant is copied byte for byte, the other CMYK variants go through DrawCmykBitmap and
 * the profile-based predictor inherited from ColorPredictor, and Rgb100 is treated as tinted gray.
 * ConvertColorToArgb handles a single colour with per-model formulas, falling back to embedded ICC
 * profiles where the profile map lacks one. The only shared state is the static name-to-model
 * table used by ParseColorModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class ColorConverter4 : ColorPredictor
{
    /// <summary>
    /// Upper bound on each chunk buffer used by DrawCmykBitmap. 4194304 bytes is 4 × 1024 × 1024,
    /// which is 1,048,576 four-byte pixels.
    /// </summary>
    private const int MaxChunkBytes = 4194304;

    /// <summary>
    /// Twelve colour-model names mapped to models; two names share Cmyk100X01. ParseColorModel
    /// upper-cases its input before the lookup, and the dictionary uses the default case-sensitive
    /// comparer.
    /// </summary>
    private static readonly Dictionary<string, CdrColorModel> colorModelByName = new Dictionary<string, CdrColorModel>
    {
        { StringTable.GetString(1522916957), CdrColorModel.Cmyk100X01 },
        { StringTable.GetString(1522916934), CdrColorModel.Cmyk100X01 },
        { StringTable.GetString(1522916916), CdrColorModel.Cmyk255X03 },
        { StringTable.GetString(1522916922), CdrColorModel.Cmy },
        { StringTable.GetString(1522916905), CdrColorModel.Rgb100 },
        { StringTable.GetString(1522916892), CdrColorModel.Hsb },
        { StringTable.GetString(1522916870), CdrColorModel.Hls },
        { StringTable.GetString(1522916872), CdrColorModel.Bw },
        { StringTable.GetString(1522917107), CdrColorModel.Grayscale },
        { StringTable.GetString(1522917091), CdrColorModel.Yiq255 },
        { StringTable.GetString(1522917078), CdrColorModel.LabX0C },
        { StringTable.GetString(1522917080), CdrColorModel.Rgb255 },
    };

    /// <summary>
    /// Expands each source row of the bitmap into a row of 4 bytes per pixel, written into data
    /// starting at byte offset baseLine. Models not handled by the switch leave data untouched.
    /// </summary>
    public static void CopyBitmapPixels(CdrBmp cdrDibObj, ByteBufferHolder data, byte opacity, int baseLine, StreamContainerMap options)
    {
        int width = cdrDibObj.Width;
        int height = cdrDibObj.Height;
        CdrColorModel colorModel = (CdrColorModel)cdrDibObj.ColorModel;
        int bpp = cdrDibObj.Bpp;
        ByteBufferHolder dataPixel = cdrDibObj.dqtf;
        int bytesPerLine = cdrDibObj.BytesPerLine;
        // Output rows have no padding, while source rows are bytesPerLine long and may be padded.
        // For example, a 3-pixel row at 24 bpp has 9 bytes of data in the source, and its output
        // row is 12 bytes.
        int newLineLen = width * 4;
        int pos = baseLine;
        ByteBufferHolder reader = cdrDibObj.dqtf;
        ByteBufferHolder wr = data;

        // Cmyk100X01 is copied as stored, the CMYK variants go through the profile converter, and
        // Rgb100 is one byte of gray per pixel.
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:
                {
                    // For example, 32 bpp gives 4 bytes per source pixel and 24 bpp gives 3.
                    int bytePP = bpp / 8;
                    int currentLine = 0;
                    byte[] originalImageLine = new byte[bytesPerLine];
                    byte[] newImageLine = new byte[newLineLen];

                    for (int i = 0; i < height; i++)
                    {
                        // Pulls the whole source row, padding included, into originalImageLine;
                        // currentLine is the row's byte offset in the source.
                        reader.WriteBlock(currentLine, originalImageLine, 0, bytesPerLine);

                        int j = 0, k = 0, origpos = 0;
                        while (j < width)
                        {
                            //copy color components from dib sl to buffer
                            for (int l = 0; l < bytePP; l++)
                            {
                                // Copies the pixel's stored component bytes unchanged. The byte at
                                // k + 3 is overwritten just below, so with 4 bytes per pixel the
                                // fourth source byte does not survive.
                                newImageLine[k + l] = originalImageLine[origpos + l];
                            }

                            //set opacity
                            newImageLine[k + 3] = opacity;

                            j++;
                            k = k + 4;
                            origpos = origpos + bytePP;
                        }

                        // Sends the finished output row to the target at pos. Each row then
                        // advances pos by newLineLen, so rows land back to back after baseLine.
                        wr.ReadBlock(pos, newImageLine, 0, newImageLine.Length);
                        currentLine = currentLine + bytesPerLine;
                        pos = pos + newLineLen;
                    }
                }

                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                // The 100 is the component maximum; DrawCmykBitmap divides by it to bring values
                // into 0..1.
                DrawCmykBitmap(dataPixel, wr, width, height, bytesPerLine, options, 100, opacity, baseLine);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                DrawCmykBitmap(dataPixel, wr, width, height, bytesPerLine, options, 255, opacity, baseLine);
                break;
            case CdrColorModel.Rgb100:
                {
                    int currentLine = 0;
                    int bgrColor = Color.Black.ToArgb();
                    // A colour from dqtg is used only when the list has exactly one entry. A null
                    // list, an empty list or several entries keep the black default.
                    if (cdrDibObj.dqtg != null && cdrDibObj.dqtg.Count == 1)
                    {
                        bgrColor = cdrDibObj.dqtg[0].RgbColorValue;
                    }

                    // Splits the colour by bit position: bgrB is bits 16–23, bgrG bits 8–15 and
                    // bgrR bits 0–7.
                    byte bgrB = (byte)(bgrColor >> 0x10);
                    byte bgrG = (byte)(bgrColor >> 0x08);
                    byte bgrR = (byte)(bgrColor);

                    // Each factor is the range left between a colour byte and 255, so each output
                    // channel maps gray 0..255 onto that byte..255. For example, with bgrR = 64,
                    // kB = 191/255 ≈ 0.749; gray 0 gives 64 and gray 255 gives 255.
                    float kR = ((float)(255 - bgrB)) / 0xFF;
                    float kG = ((float)(255 - bgrG)) / 0xFF;
                    float kB = ((float)(255 - bgrR)) / 0xFF;

                    byte[] originalImageLine = new byte[bytesPerLine];
                    byte[] newImageLine = new byte[newLineLen];

                    for (int i = 0; i < height; i++)
                    {
                        reader.WriteBlock(currentLine, originalImageLine, 0, bytesPerLine);
                        int j = 0, k = 0;

                        while (j < width)
                        {
                            // One byte of gray per pixel, so j indexes the source row directly.
                            int bwVal = originalImageLine[j];

                            // Output byte 0 uses the low colour byte with kB, and byte 2 uses bits
                            // 16–23 with kR, matching the order the factors were paired above.
                            newImageLine[k] = (byte)(bwVal * kB + bgrR);
                            newImageLine[k + 1] = (byte)(bwVal * kG + bgrG);
                            newImageLine[k + 2] = (byte)(bwVal * kR + bgrB);

                            //set opacity
                            newImageLine[k + 3] = opacity;

                            j++;
                            k = k + 4;
                        }

                        wr.ReadBlock(pos, newImageLine, 0, newImageLine.Length);
                        currentLine = currentLine + bytesPerLine;
                        pos = pos + newLineLen;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Does the same job as CopyBitmapPixels, but reads source rows sequentially from
    /// dataPixelStream and writes the output into cdrDibObj.dqtf at baseLine. Both row buffers are
    /// allocated once and reused for every row.
    /// </summary>
    public static unsafe void CopyBitmapPixelsFromStream(Stream dataPixelStream, CdrBmp cdrDibObj, byte opacity, int baseLine, StreamContainerMap options)
    {
        int width = cdrDibObj.Width;
        int height = cdrDibObj.Height;
        CdrColorModel colorModel = (CdrColorModel)cdrDibObj.ColorModel;
        int bpp = cdrDibObj.Bpp;
        int bytesPerLine = cdrDibObj.BytesPerLine;
        int newLineLen = width * 4;
        int pos = baseLine;

        byte[] originalImageLine = new byte[bytesPerLine];
        byte[] newImageLine = new byte[newLineLen];
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:
                {
                    int bytePP = bpp / 8;

                    // Guards the per-pixel loop. More than 4 bytes per pixel would spill into the
                    // next output pixel, and a row wider than bytesPerLine would read past the
                    // source buffer. The long cast keeps width × bytePP from overflowing.
                    if (bytePP > 4 || (long)width * bytePP > bytesPerLine)
                    {
                        throw new InvalidDataException();
                    }

                    byte[] imgPixLines = originalImageLine;
                    byte[] drawPixLines = newImageLine;
                    ByteBufferHolder wr = cdrDibObj.dqtf;

                    Stream bmpStrean = dataPixelStream;
                    int progress = 0;
                    while (progress < height)
                    {
                        // Blocks until exactly bytesPerLine bytes arrive, padding included, so the
                        // next row starts at the right place in the stream; a short stream throws
                        // EndOfStreamException.
                        ReadRow(bmpStrean, imgPixLines, bytesPerLine);
                        // The lambda works on byte pointers: source is indexed as the raw row and
                        // target as the 4-byte-per-pixel output row.
                        NativeMemory.cpqk(imgPixLines, drawPixLines, (byte* source, byte* target) =>
                        {
                            int j = 0, k = 0, origpos = 0;
                            while (j < width)
                            {
                                //copy color components from dib sl to buffer
                                for (int l = 0; l < bytePP; l++)
                                {
                                    target[k + l] = source[origpos + l];
                                }

                                //set opacity
                                target[k + 3] = opacity;

                                j++;
                                k = k + 4;
                                origpos = origpos + bytePP;
                            }
                        });
                        wr.ReadBlock(pos, drawPixLines, 0, drawPixLines.Length);

                        progress++;
                        pos = pos + newLineLen;
                    }
                }

                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                // The stream overload of DrawCmykBitmap reads the pixel data straight from the
                // stream, 4 bytes per pixel.
                DrawCmykBitmap(dataPixelStream, cdrDibObj.dqtf, width, height, bytesPerLine, options, 100, opacity, baseLine);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                DrawCmykBitmap(dataPixelStream, cdrDibObj.dqtf, width, height, bytesPerLine, options, 255, opacity, baseLine);
                break;
            case CdrColorModel.Rgb100:
                {
                    int bgrColor = Color.Black.ToArgb();
                    if (cdrDibObj.dqtg != null && cdrDibObj.dqtg.Count == 1)
                    {
                        bgrColor = cdrDibObj.dqtg[0].RgbColorValue;
                    }

                    byte bgrB = (byte)(bgrColor >> 0x10);
                    byte bgrG = (byte)(bgrColor >> 0x08);
                    byte bgrR = (byte)(bgrColor);

                    // Same factors as the buffer path: for a colour byte of 64 the factor is (255
                    // − 64) / 255 ≈ 0.749.
                    float kR = (0xFF - bgrB) / 255f;
                    float kG = (0xFF - bgrG) / 255f;
                    float kB = (0xFF - bgrR) / 255f;

                    // Each pixel takes one source byte, so a row must hold at least width bytes.
                    if (width > bytesPerLine)
                    {
                        throw new InvalidDataException();
                    }

                    int idx = 0;
                    byte[] imgPixLines = originalImageLine;
                    byte[] drawPixLines = newImageLine;

                    while (idx < height)
                    {
                        ReadRow(dataPixelStream, imgPixLines, bytesPerLine);
                        NativeMemory.cpqk(imgPixLines, drawPixLines, (byte* source, byte* target) =>
                        {
                            int j = 0, k = 0;
                            while (j < width)
                            {
                                int bwVal = source[j];

                                target[k] = (byte)(bwVal * kB + bgrR);
                                target[k + 1] = (byte)(bwVal * kG + bgrG);
                                target[k + 2] = (byte)(bwVal * kR + bgrB);

                                //set opacity
                                target[k + 3] = opacity;

                                j++;
                                k = k + 4;
                            }
                        });
                        cdrDibObj.dqtf.ReadBlock(pos, drawPixLines, 0, drawPixLines.Length);

                        idx++;
                        pos = pos + newLineLen;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Returns 0 for a null colour. Otherwise the result packs (255 − Opacity) into the top byte,
    /// then red, green and blue.
    /// </summary>
    internal static int ConvertColorToArgb(CdrColor color, StreamContainerMap profiles)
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
        // c0 is the lowest byte of ColorValue and c3 the highest; each model below reads these
        // four bytes in its own way.
        byte c0 = (byte)colorValue;
        byte c1 = (byte)((colorValue & 0xFF00) >> 8);
        byte c2 = (byte)((colorValue & 0xFF0000) >> 16);
        byte c3 = (byte)((colorValue & 0xFF000000L) >> 24);
        byte opacity = color.Opacity;

        switch (colorModel)
        {
            case CdrColorModel.Pantone:
                {
                    // The palette index is the low 16 bits, and the tint is the high 16 bits as a
                    // percentage. For example, c3:c2 = 0:50 gives a tint of 0.5.
                    int paletteIndex = c1 << 8 | c0;
                    double tint = (c3 << 8 | c2) / 100d;
                    Rgb2 paletteColor = default(Rgb2);
                    // Only an index that fits all three embedded channel tables is looked up;
                    // otherwise paletteColor keeps its default value.
                    if (paletteIndex < EmbeddedResources2.EmbeddedBlob96().Length
                        && paletteIndex < EmbeddedResources2.EmbeddedBlob95().Length
                        && paletteIndex < EmbeddedResources2.EmbeddedBlob94().Length)
                    {
                        paletteColor.SetRed(EmbeddedResources2.EmbeddedBlob96()[paletteIndex]);
                        paletteColor.SetGreen(EmbeddedResources2.EmbeddedBlob95()[paletteIndex]);
                        paletteColor.SetBlue(EmbeddedResources2.EmbeddedBlob94()[paletteIndex]);
                    }

                    // Blends from white toward the palette colour. Tint 0 gives 255, and tint 1
                    // gives the palette channel. With a tint of 0.5 and a channel of 0, 127.5
                    // rounds to 128 under Math.Round's round-half-to-even.
                    int r = (int)Math.Round(255d * (1d - tint) + paletteColor.GetRed() * tint);
                    int g = (int)Math.Round(255d * (1d - tint) + paletteColor.GetGreen() * tint);
                    int b = (int)Math.Round(255d * (1d - tint) + paletteColor.GetBlue() * tint);
                    // Only the upper bound is clamped here.
                    red = r < 255 ? (byte)r : (byte)255;
                    green = g < 255 ? (byte)g : (byte)255;
                    blue = b < 255 ? (byte)b : (byte)255;
                }

                break;
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                {
                    // Percent components become fractions, so 100 maps to 1.0.
                    float[] cmyk = new float[] { c0 / 100f, c1 / 100f, c2 / 100f, c3 / 100f };
                    // Uses the profile from the map when there is one, otherwise the embedded
                    // input profile. Only the embedded one is passed for disposal, so a caller's
                    // profile stays open for later calls.
                    bool hasProfile = profiles.ContainsKey(StringTable.GetString(1522917071));
                    byte[] rgb = PredictRgb(
                        hasProfile ? profiles[StringTable.GetString(1522917071)] : EmbeddedResources3.OpenInputProfileSource().GetStreamContainer(),
                        cmyk,
                        !hasProfile);
                    red = rgb[0];
                    green = rgb[1];
                    blue = rgb[2];
                }

                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                {
                    // Same as the CMYK branch above, but the components are stored on a 0..255
                    // scale.
                    float[] cmyk = new float[] { c0 / 255f, c1 / 255f, c2 / 255f, c3 / 255f };
                    bool hasProfile = profiles.ContainsKey(StringTable.GetString(1522917071));
                    byte[] rgb = PredictRgb(
                        hasProfile ? profiles[StringTable.GetString(1522917071)] : EmbeddedResources3.OpenInputProfileSource().GetStreamContainer(),
                        cmyk,
                        !hasProfile);
                    red = rgb[0];
                    green = rgb[1];
                    blue = rgb[2];
                }

                break;
            case CdrColorModel.Cmy:
                // CMY is inverted RGB, so a component of 0 gives a full channel of 255.
                red = (byte)(255 - c0);
                green = (byte)(255 - c1);
                blue = (byte)(255 - c2);
                break;
            case CdrColorModel.Rgb100:
                // Rgb100 stores blue in the low byte; Rgb255 below stores red there.
                red = c2;
                green = c1;
                blue = c0;
                break;
            case CdrColorModel.Hsb:
                {
                    // Hue is 16 bits from c1:c0, and saturation and brightness are bytes scaled to
                    // 0..1.
                    short hue = (short)(c1 << 8 | c0);
                    double saturation = c2 / 255d;
                    double brightness = c3 / 255d;
                    // Brings hue into 0..360; 360 itself is kept and falls into the last sector.
                    while (hue > 360)
                    {
                        hue -= 360;
                    }

                    double r, g, b;
                    // Each 120° sector ramps two channels; values above 1 are clamped when used.
                    if (hue < 120)
                    {
                        r = (120 - hue) / 60d;
                        g = hue / 60d;
                        b = 0d;
                    }
                    else if (hue < 240)
                    {
                        r = 0d;
                        g = (240 - hue) / 60d;
                        b = (hue - 120) / 60d;
                    }
                    else
                    {
                        r = (hue - 240) / 60d;
                        g = 0d;
                        b = (360 - hue) / 60d;
                    }

                    // Saturation pulls each channel from 1 toward its hue weight, and brightness
                    // scales the result. For example, hue 30, c2 = c3 = 255 gives r = 1.5 clamped
                    // to 1 and g = 0.5, so the colour is 255, 128, 0. Saturation 0 gives gray at
                    // 255 × brightness.
                    red = (byte)Math.Round(255d * (1d - saturation + saturation * (r > 1d ? 1d : r)) * brightness);
                    green = (byte)Math.Round(255d * (1d - saturation + saturation * (g > 1d ? 1d : g)) * brightness);
                    blue = (byte)Math.Round(255d * (1d - saturation + saturation * (b > 1d ? 1d : b)) * brightness);
                }

                break;
            case CdrColorModel.Hls:
                {
                    // Unlike HSB, c2 is lightness and c3 is saturation.
                    short hue = (short)(c1 << 8 | c0);
                    double lightness = c2 / 255d;
                    double saturation = c3 / 255d;
                    while (hue > 360)
                    {
                        hue -= 360;
                    }

                    double r, g, b;
                    if (hue < 120)
                    {
                        r = (120 - hue) / 60d;
                        g = hue / 60d;
                        b = 0d;
                    }
                    else if (hue < 240)
                    {
                        r = 0d;
                        g = (240 - hue) / 60d;
                        b = (hue - 120) / 60d;
                    }
                    else
                    {
                        r = (hue - 240) / 60d;
                        g = 0d;
                        b = (360 - hue) / 60d;
                    }

                    // The clamped hue weight is moved around 1 by saturation: a weight of 1 gives
                    // 1 + s, and a weight of 0 gives 1 − s.
                    double tempR = 2d * saturation * (r > 1d ? 1d : r) + 1d - saturation;
                    double tempG = 2d * saturation * (g > 1d ? 1d : g) + 1d - saturation;
                    double tempB = 2d * saturation * (b > 1d ? 1d : b) + 1d - saturation;
                    // The dark half scales toward black and the light half blends toward white.
                    // Lightness 1 gives 255 for every channel, and saturation 0 gives gray at 255
                    // × lightness.
                    if (lightness < 0.5)
                    {
                        red = (byte)Math.Round(255d * lightness * tempR);
                        green = (byte)Math.Round(255d * lightness * tempG);
                        blue = (byte)Math.Round(255d * lightness * tempB);
                    }
                    else
                    {
                        red = (byte)Math.Round(255d * ((1d - lightness) * tempR + 2d * lightness - 1d));
                        green = (byte)Math.Round(255d * ((1d - lightness) * tempG + 2d * lightness - 1d));
                        blue = (byte)Math.Round(255d * ((1d - lightness) * tempB + 2d * lightness - 1d));
                    }
                }

                break;
            case CdrColorModel.Bw:
                // Any nonzero c0 is white.
                red = (byte)(c0 == 0 ? 0 : 255);
                green = (byte)(c0 == 0 ? 0 : 255);
                blue = (byte)(c0 == 0 ? 0 : 255);
                break;
            case CdrColorModel.Grayscale:
                red = c0;
                green = c0;
                blue = c0;
                break;
            case CdrColorModel.Yiq255:
                {
                    double luma = c0;
                    double inPhase = c1;
                    double quadrature = c2;
                    // Each stored byte is centred on 100 and scaled to −1..1: below 100 it is
                    // divided by 100, above by 155, since 255 − 100 = 155. For example, c0 = 255
                    // gives a luma of 1.0, which maps to 1.0 after the halving below.
                    luma -= 100d;
                    if (luma < 0d)
                    {
                        luma /= 100d;
                    }
                    else
                    {
                        luma /= 155d;
                    }

                    // Moves luma from −1..1 into 0..1.
                    luma *= 0.5;
                    luma += 0.5;
                    inPhase -= 100d;
                    if (inPhase <= 0d)
                    {
                        inPhase /= 100d;
                    }
                    else
                    {
                        inPhase /= 155d;
                    }

                    inPhase *= 0.5957;
                    quadrature -= 100d;
                    if (quadrature <= 0d)
                    {
                        quadrature /= 100d;
                    }
                    else
                    {
                        quadrature /= 155d;
                    }

                    quadrature *= 0.5226;
                    // For neutral input (c0 = c1 = c2 = 100), luma is 0.5 and I = Q = 0, so every
                    // channel is 0.5 and rounds to 128.
                    double r = luma + 0.9563 * inPhase + 0.621 * quadrature;
                    double g = luma - 0.2127 * inPhase - 0.6474 * quadrature;
                    double b = luma - 1.107 * inPhase + 1.7046 * quadrature;
                    // Clamps each channel to 0..1 before scaling to bytes.
                    if (r > 1d)
                    {
                        r = 1d;
                    }

                    if (r < 0d)
                    {
                        r = 0d;
                    }

                    if (g > 1d)
                    {
                        g = 1d;
                    }

                    if (g < 0d)
                    {
                        g = 0d;
                    }

                    if (b > 1d)
                    {
                        b = 1d;
                    }

                    if (b < 0d)
                    {
                        b = 0d;
                    }

                    red = (byte)Math.Round(255d * r);
                    green = (byte)Math.Round(255d * g);
                    blue = (byte)Math.Round(255d * b);
                }

                break;
            case CdrColorModel.LabX0C:
                {
                    byte[] rgb;
                    if (profiles.ContainsKey(StringTable.GetString(1522917040)))
                    {
                        // Lightness is stored 0..255 and scaled to 0..100; a and b are read as
                        // signed bytes.
                        float[] lab = new float[] { c0 * 100f / 255f, (sbyte)c1, (sbyte)c2 };
                        rgb = PredictRgb(profiles[StringTable.GetString(1522917040)], lab, false);
                    }
                    else
                    {
                        // With no Lab profile in the map, the built-in D65 formula is used
                        // instead.
                        rgb = LabToRgb(new byte[] { c0, c1, c2 });
                    }

                    red = rgb[0];
                    green = rgb[1];
                    blue = rgb[2];
                }

                break;
            case CdrColorModel.LabX12:
                {
                    byte[] rgb;
                    if (profiles.ContainsKey(StringTable.GetString(1522917040)))
                    {
                        // In this variant a and b are stored offset by 128, so 200 means +72.
                        float[] lab = new float[] { c0 * 100f / 255f, c1 - 128, c2 - 128 };
                        rgb = PredictRgb(profiles[StringTable.GetString(1522917040)], lab, false);
                    }
                    else
                    {
                        // Removing the offset here makes the later sbyte cast give the signed
                        // value: (byte)(200 − 128) = 72.
                        rgb = LabToRgb(new byte[] { c0, (byte)(c1 - 128), (byte)(c2 - 128) });
                    }

                    red = rgb[0];
                    green = rgb[1];
                    blue = rgb[2];
                }

                break;
            case CdrColorModel.Rgb255:
                red = c0;
                green = c1;
                blue = c2;
                break;
        }

        // Opacity is inverted into the alpha byte: 0 gives 255 and 255 gives 0.
        return (255 - opacity) << 24 | red << 16 | green << 8 | blue;
    }

    internal static CdrColorModel ParseColorModel(string name)
    {
        // The lookup is case-sensitive, so the name is upper-cased first. Any name not found
        // yields Pantone.
        name = name.ToUpper();
        if (colorModelByName.ContainsKey(name))
        {
            return colorModelByName[name];
        }

        return CdrColorModel.Pantone;
    }

    /// <summary>
    /// Parses comma-separated text: field 0 names the model, field 1 is not read, and the component
    /// fields start at index 2.
    /// </summary>
    internal static CdrColor ParseColor(string value)
    {
        string[] parts = value.Split(new char[] { ',' });
        // Fewer than two fields gives a default colour with Opacity 100.
        if (parts.Length < 2)
        {
            return new CdrColor() { Opacity = 100 };
        }

        CdrColor color = new CdrColor() { Opacity = 100 };
        color.ColorModel = ParseColorModel(parts[0]);
        // Slots 0–3 become the ColorValue bytes and slot 4 feeds Opacity. Slots a model does not
        // fill stay 0; Pantone fills none.
        byte[] components = new byte[5];
        switch (color.ColorModel)
        {
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk255X03:
                // The CMYK models need at least 8 fields. A short line returns a CdrColor with
                // Opacity left unset, unlike the null returned by the other models.
                if (parts.Length < 8)
                {
                    return new CdrColor();
                }

                // The (byte) casts keep only the low 8 bits, so 300 becomes 44.
                components[0] = (byte)CdrConversion.ParseIntOrDefault(parts[2], 0);
                components[1] = (byte)CdrConversion.ParseIntOrDefault(parts[3], 0);
                components[2] = (byte)CdrConversion.ParseIntOrDefault(parts[4], 0);
                components[3] = (byte)CdrConversion.ParseIntOrDefault(parts[5], 0);
                components[4] = (byte)CdrConversion.ParseIntOrDefault(parts[6], 0);
                break;
            case CdrColorModel.Cmy:
            case CdrColorModel.Rgb100:
            case CdrColorModel.Hsb:
            case CdrColorModel.Hls:
            case CdrColorModel.Yiq255:
            case CdrColorModel.LabX0C:
            case CdrColorModel.Rgb255:
                if (parts.Length < 7)
                {
                    return null;
                }

                components[0] = (byte)CdrConversion.ParseIntOrDefault(parts[2], 0);
                components[1] = (byte)CdrConversion.ParseIntOrDefault(parts[3], 0);
                components[2] = (byte)CdrConversion.ParseIntOrDefault(parts[4], 0);
                // Field 5 goes to the opacity slot; slot 3 stays 0.
                components[4] = (byte)CdrConversion.ParseIntOrDefault(parts[5], 0);
                break;
            case CdrColorModel.Bw:
            case CdrColorModel.Grayscale:
                if (parts.Length < 7)
                {
                    return null;
                }

                // One component, then field 3 for the opacity slot.
                components[0] = (byte)CdrConversion.ParseIntOrDefault(parts[2], 0);
                components[4] = (byte)CdrConversion.ParseIntOrDefault(parts[3], 0);
                break;
        }

        // Packs the slots little-end first, the layout ConvertColorToArgb unpacks into c0..c3.
        color.ColorValue = components[0] | components[1] << 8 | components[2] << 16 | components[3] << 24;
        // Slot 4 is a percentage that counts down from 255. For example, 0 gives 255, 100 gives 0,
        // and 50 gives 127.5, truncated to 127.
        color.Opacity = (byte)(255f - components[4] / 100f * 255f);
        return color;
    }

    /// <summary>
    /// Converts 4-byte CMYK pixels from sourceData in chunks of at most MaxChunkBytes. Each chunk
    /// is converted in parallel and written to targetData at baseLine plus the pixel's byte offset.
    /// Source pixels are read as packed 4-byte values starting at offset 0.
    /// </summary>
    private static unsafe void DrawCmykBitmap(ByteBufferHolder sourceData, ByteBufferHolder targetData, int width, int height, int bytesPerLine, StreamContainerMap profiles, byte maxValue, byte opacity, int baseLine)
    {
        // One converter serves every chunk and every parallel part.
        ColorConverter4 converter = CreateProfileConverter(profiles);

        long pixelCount = (long)width * (long)height;
        long totalBytes = pixelCount * 4L;
        // For example, 2048 × 1024 pixels is 8,388,608 bytes, which caps at 4,194,304, or
        // 1,048,576 pixels per pass, so two passes are made. An empty image gives 0 and the loop
        // never runs.
        int chunkBytes = (int)Math.Min((long)MaxChunkBytes, totalBytes);
        // Keeps chunks a whole number of 4-byte pixels.
        chunkBytes = chunkBytes - chunkBytes % 4;
        int chunkPixels = chunkBytes / 4;
        byte[] sourceBuffer = new byte[chunkBytes];
        byte[] targetBuffer = new byte[chunkPixels * 4];
        // Maps stored components onto 0..1, for example 1/100 for the percent-based models.
        float scale = 1f / maxValue;
        // The per-part colour cache holds at most 256 entries and is never larger than one row.
        int cacheSize = Math.Min(width, 256);

        long done = 0L;
        while (done < pixelCount)
        {
            // The last chunk may be shorter than chunkPixels.
            int count = (int)Math.Min((long)chunkPixels, pixelCount - done);
            int byteCount = count * 4;
            int readOffset = (int)done * 4;
            int writeOffset = (int)(baseLine + done * 4L);
            sourceData.WriteBlock(readOffset, sourceBuffer, 0, byteCount);
            // Pins both buffers so their raw pointers stay valid while the parallel parts run.
            using (PinnedArray<byte> pinnedSource = new PinnedArray<byte>(sourceBuffer))
            using (PinnedArray<byte> pinnedTarget = new PinnedArray<byte>(targetBuffer))
            {
                byte* sourcePtr = pinnedSource.GetPointer();
                byte* targetPtr = pinnedTarget.GetPointer();
                // The chunk is split into 256 contiguous slices; each slice gets its own cache and
                // scratch arrays inside ConvertPixels.
                ParallelRunner.ParallelForRange(0, 256, new Action1<int>(part =>
                    ConvertPixels(converter, cacheSize, scale, opacity, sourcePtr, targetPtr, count, part, 256)));
            }

            // The output is written only after every part has finished.
            targetData.ReadBlock(writeOffset, targetBuffer, 0, byteCount);
            done += count;
        }
    }

    /// <summary>
    /// Stream version: each pass reads up to 4 MiB of packed 4-byte pixels from the stream,
    /// converts them across 128 parallel slices, and writes them into targetData at baseLine plus
    /// the pixel's byte offset.
    /// </summary>
    private static unsafe void DrawCmykBitmap(Stream sourceStream, ByteBufferHolder targetData, int width, int height, int bytesPerLine, StreamContainerMap profiles, byte maxValue, byte opacity, int baseLine)
    {
        ColorConverter4 converter = CreateProfileConverter(profiles);

        byte[] sourceBuffer = new byte[MaxChunkBytes];
        byte[] targetBuffer = new byte[MaxChunkBytes];
        float scale = 1f / maxValue;
        long done = 0L;
        long pixelCount = (long)width * (long)height;
        int cacheSize = Math.Min(width, 256);

        while (done < pixelCount)
        {
            // At most 1,048,576 pixels per pass; the last pass takes whatever remains.
            int count = (int)Math.Min((long)(sourceBuffer.Length / 4), pixelCount - done);
            int byteCount = count * 4;
            // Reads exactly the pass's bytes, or throws EndOfStreamException if the stream ends
            // early.
            ReadRow(sourceStream, sourceBuffer, byteCount);

            using (PinnedArray<byte> pinnedSource = new PinnedArray<byte>(sourceBuffer))
            using (PinnedArray<byte> pinnedTarget = new PinnedArray<byte>(targetBuffer))
            {
                byte* sourcePtr = pinnedSource.GetPointer();
                byte* targetPtr = pinnedTarget.GetPointer();
                ParallelRunner.ParallelForRange(0, 128, new Action1<int>(part =>
                    ConvertPixels(converter, cacheSize, scale, opacity, sourcePtr, targetPtr, count, part, 128)));
            }

            long writeOffset = baseLine + done * 4L;
            targetData.ReadBlock((int)writeOffset, targetBuffer, 0, byteCount);
            done += count;
        }
    }

    /// <summary>
    /// Fills buffer[0..count) completely. Stream.Read may return fewer bytes than asked, so it
    /// loops, and a return of 0 means the stream ended before count bytes arrived.
    /// </summary>
    private static void ReadRow(Stream stream, byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int readNow = stream.Read(buffer, read, count - read);
            if (readNow == 0)
            {
                throw new EndOfStreamException();
            }

            read += readNow;
        }
    }

    /// <summary>
    /// Builds a predictor from the map's CMYK profile, or the embedded one, to the embedded output
    /// profile. The embedded input is disposed after loading, while a profile from the map is left
    /// open for the caller.
    /// </summary>
    private static ColorConverter4 CreateProfileConverter(StreamContainerMap profiles)
    {
        ColorConverter4 converter = new ColorConverter4();
        bool hasProfile = profiles.ContainsKey(StringTable.GetString(1522917071));
        StreamContainer inputProfile = hasProfile
            ? profiles[StringTable.GetString(1522917071)]
            : EmbeddedResources3.OpenInputProfileSource().GetStreamContainer();
        using (StreamContainer outputProfile = EmbeddedResources3.OpenOutputProfileSource().GetStreamContainer())
        {
            converter.LoadModels(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }

        if (!hasProfile)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }

        return converter;
    }

    /// <summary>
    /// Converts pixels [start, end) of one slice, where the bounds come from integer division. For
    /// 1000 pixels in 256 parts, part 0 covers 0..3 and part 255 covers 996..1000, so slices never
    /// overlap and together cover every pixel. The largest product, 1,048,576 × 256, still fits in
    /// an int.
    /// </summary>
    private static unsafe void ConvertPixels(ColorConverter4 converter, int cacheSize, float scale, byte opacity, byte* source, byte* target, int pixelCount, int part, int partCount)
    {
        // A fresh cache per call keeps slices from sharing cache state.
        PixelCache cache = new PixelCache(cacheSize, 3);
        int start = pixelCount * part / partCount;
        int end = pixelCount * (part + 1) / partCount;
        float[] input = new float[4];
        float[] output = new float[4];
        byte* src = source + start * 4;
        byte* dst = target + start * 4;
        for (int i = start; i < end; i++)
        {
            // The four source bytes form the cache key, so identical CMYK pixels reuse one
            // conversion.
            int key = *src | src[1] << 8 | src[2] << 16 | src[3] << 24;
            int hash = cache.Hash(key);
            // On a hit the cached colour is written to dst; on a miss it is computed and then
            // stored.
            if (!cache.TryGet(key, hash, dst))
            {
                // Scales the components to 0..1 before prediction.
                input[0] = *src * scale;
                input[1] = src[1] * scale;
                input[2] = src[2] * scale;
                input[3] = src[3] * scale;
                // Outputs in 0..1 are turned into bytes by truncation, so 0.999 becomes 254.
                converter.PredictInto(input, output);
                *dst = (byte)(output[0] * 255f);
                dst[1] = (byte)(output[1] * 255f);
                dst[2] = (byte)(output[2] * 255f);
                cache.Store(key, hash, dst);
            }

            // Opacity is set on every pixel, hit or miss.
            dst[3] = opacity;
            src += 4;
            dst += 4;
        }
    }

    /// <summary>
    /// Builds a fresh converter for each call, loading both profiles each time, then predicts one
    /// colour. The input profile is disposed only when disposeInput is true.
    /// </summary>
    private static byte[] PredictRgb(StreamContainer inputProfile, float[] values, bool disposeInput)
    {
        ColorConverter4 converter = new ColorConverter4();
        using (StreamContainer outputProfile = EmbeddedResources3.OpenOutputProfileSource().GetStreamContainer())
        {
            converter.LoadModels(inputProfile, outputProfile, false, false);
            outputProfile.Stream.Dispose();
        }

        if (disposeInput)
        {
            inputProfile.Stream.Dispose();
            inputProfile.Dispose();
        }

        return converter.Predict(values);
    }

    /// <summary>
    /// Profile-free Lab-to-RGB conversion: Lab bytes are turned into reference-white values and
    /// ratios, multiplied pairwise into x, y and z, then passed to PelviliaToRgb.
    /// </summary>
    private static byte[] LabToRgb(byte[] lab)
    {
        double[] values = new double[6];
        // The out order is refY, refX, refZ, then yRatio, xRatio, zRatio, so values[0] pairs with
        // values[3], and so on.
        LabToPelvilia(lab[0], lab[1], lab[2], out values[0], out values[1], out values[2], out values[3], out values[4], out values[5]);
        double y = values[0] * values[3];
        double x = values[1] * values[4];
        double z = values[2] * values[5];
        int[] rgb = new int[3];
        PelviliaToRgb(x, y, z, out rgb[0], out rgb[1], out rgb[2]);
        return new byte[] { (byte)rgb[0], (byte)rgb[1], (byte)rgb[2] };
    }

    /// <summary>
    /// Applies the standard XYZ-to-linear-sRGB matrix to the inputs divided by 100, then the sRGB
    /// transfer curve. Each channel is truncated to an int and clamped to 0..255.
    /// </summary>
    private static void PelviliaToRgb(double x, double y, double z, out int red, out int green, out int blue)
    {
        double varX = x / 100d;
        double varY = y / 100d;
        double varZ = z / 100d;
        double r = varX * 3.2406 + varY * -1.5372 + varZ * -0.4986;
        double g = varX * -0.9689 + varY * 1.8758 + varZ * 0.0415;
        double b = varX * 0.0557 + varY * -0.204 + varZ * 1.057;
        // The sRGB curve: a linear segment at or below 0.0031308, otherwise a power of 1/2.4
        // (0.41666…).
        if (r > 0.0031308)
        {
            r = 1.055 * Math.Pow(r, 0.4166666666666667) - 0.055;
        }
        else
        {
            r = 12.92 * r;
        }

        if (g > 0.0031308)
        {
            g = 1.055 * Math.Pow(g, 0.4166666666666667) - 0.055;
        }
        else
        {
            g = 12.92 * g;
        }

        if (b > 0.0031308)
        {
            b = 1.055 * Math.Pow(b, 0.4166666666666667) - 0.055;
        }
        else
        {
            b = 12.92 * b;
        }

        // Truncates rather than rounds; the clamps below catch values outside 0..1.
        red = (int)(r * 255d);
        green = (int)(g * 255d);
        blue = (int)(b * 255d);
        if (red < 0)
        {
            red = 0;
        }
        else if (red > 255)
        {
            red = 255;
        }

        if (green < 0)
        {
            green = 0;
        }
        else if (green > 255)
        {
            green = 255;
        }

        if (blue < 0)
        {
            blue = 0;
        }
        else if (blue > 255)
        {
            blue = 255;
        }
    }

    /// <summary>
    /// Outputs the D65 reference white and the three cubed ratios whose products give y, x and z.
    /// </summary>
    private static void LabToPelvilia(byte l, byte a, byte b, out double refY, out double refX, out double refZ, out double yRatio, out double xRatio, out double zRatio)
    {
        refX = 95.047;
        refY = 100d;
        refZ = 108.883;
        // Lightness is truncated to an integer 0..100; for example, 128 gives 50.
        int lightness = (int)(l * 100d / 255d);
        // a and b are signed bytes, so 200 reads as −56.
        int aValue = (sbyte)a;
        int bValue = (sbyte)b;
        // The usual CIE f-inverse, with 16/116 written as 0.137931….
        yRatio = (lightness + 16d) / 116d;
        xRatio = aValue / 500d + yRatio;
        zRatio = yRatio - bValue / 200d;
        // Below the cube threshold the linear segment is used instead. For example, L = 0 gives
        // 16/116, whose cube 0.0026 is below 0.008856, so the ratio becomes 0 and the result is
        // black.
        if (Math.Pow(yRatio, 3d) > 0.008856)
        {
            yRatio = Math.Pow(yRatio, 3d);
        }
        else
        {
            yRatio = (yRatio - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(xRatio, 3d) > 0.008856)
        {
            xRatio = Math.Pow(xRatio, 3d);
        }
        else
        {
            xRatio = (xRatio - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(zRatio, 3d) > 0.008856)
        {
            zRatio = Math.Pow(zRatio, 3d);
        }
        else
        {
            zRatio = (zRatio - 0.13793103396892548) / 7.787;
        }
    }
}
