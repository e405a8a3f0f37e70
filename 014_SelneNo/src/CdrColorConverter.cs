/*
 * Turns CDR color records and bitmap pixel rows into 32-bit color. ConvertCdrColorToArgb unpacks a
 * color's four value bytes according to its model and packs them as ARGB; CMYK and Lab colors may
 * go through ConvertWithProfile, which builds a one-off converter from a CMYK or Lab profile to
 * the default RGB profile. ParseCdrColor builds such colors from comma-separated text, using
 * ParseColorModel and the name table filled by the static constructor. WriteBitmapRows and
 * WriteBitmapRowsFromStream expand bitmap rows into 4-byte pixels with a caller-given alpha,
 * sending CMYK rows to the ConvertCmykRows overloads and copying or tinting other supported models
 * row by row.
 */
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class CdrColorConverter : CachedColorTransform
{
    /// <summary>
    /// Fills the name-to-model table that ParseColorModel searches. Two different keys both map to
    /// Cmyk100X01. The collection initializer calls Add, so two equal key strings would throw
    /// during type initialization. ParseColorModel upper-cases its argument before the lookup, so a
    /// key can only match if its stored text is upper-case.
    /// </summary>
    static CdrColorConverter()
    {
        colorModelsByName = new Dictionary<string, CdrColorModel>()
        {
            { ResourceStrings.GetString(37577393), CdrColorModel.Cmyk100X01 },
            { ResourceStrings.GetString(37577386), CdrColorModel.Cmyk100X01 },
            { ResourceStrings.GetString(37577560), CdrColorModel.Cmyk255X03 },
            { ResourceStrings.GetString(37577550), CdrColorModel.Cmy },
            { ResourceStrings.GetString(37577597), CdrColorModel.Rgb100 },
            { ResourceStrings.GetString(37577584), CdrColorModel.Hsb },
            { ResourceStrings.GetString(37577578), CdrColorModel.Hls },
            { ResourceStrings.GetString(37577500), CdrColorModel.Bw },
            { ResourceStrings.GetString(37577495), CdrColorModel.Grayscale },
            { ResourceStrings.GetString(37577479), CdrColorModel.Yiq255 },
            { ResourceStrings.GetString(37577530), CdrColorModel.LabX0C },
            { ResourceStrings.GetString(37577516), CdrColorModel.Rgb255 },
        };
    }

    /// <summary>
    /// Reads bmp.Data one source row (BytesPerLine bytes) at a time and writes width*4 bytes per
    /// row into destination, starting at bptr. Output rows are packed with no padding, so row r
    /// lands at bptr + r*width*4; for example, width 10 and bptr 0 put the rows at 0, 40, 80 and so
    /// on. The opacity byte is stored in the fourth byte of every pixel the chosen branch writes.
    /// </summary>
    public static void WriteBitmapRows(CdrBmp bmp, DataBuffer destination, byte opacity, int bptr, StreamContainerMap colorMap)
    {
        int width = bmp.Width;
        byte[] srcLine;
        int height = bmp.Height;
        byte[] destLine;
        int color;
        var model = (CdrColorModel)bmp.ColorModel;
        int bpl, dstW;
        DataBuffer srcData;
        int ridx;
        int srcBpp = bmp.Bpp;
        srcData = bmp.Data;
        int dptr;
        bpl = bmp.BytesPerLine;
        // Each output pixel takes exactly four bytes, whatever the source bit depth is.
        dstW = width * 4;
        dptr = bptr;
        // Models that only break here, and any value outside the listed cases, write nothing, so
        // the destination keeps its previous bytes.
        switch (model)
        {
            default:
                break;
            // Copies the first Bpp/8 bytes of each source pixel unchanged and then sets byte 3 to
            // opacity. For example, Bpp 24 gives bpp 3, so source bytes 0..2 fill slots 0..2 and
            // slot 3 gets opacity. With Bpp 32, the fourth source byte is overwritten by opacity.
            // Unlike the stream version, this branch does not check bpp against 4 or the row
            // length against bpl.
            case CdrColorModel.Cmyk100X01:
                {
                    int bpp;
                    bpp = srcBpp / 8;
                    ridx = 0;
                    srcLine = new byte[bpl];
                    destLine = new byte[dstW];
                    for (int row = 0; row < height; row++)
                    {
                        // Rows are fetched at ridx, which moves forward by bpl, so any padding at
                        // the end of a source row is skipped.
                        srcData.ReadBytes(ridx, srcLine, 0, bpl);
                        int dst = 0;
                        int column = 0;
                        int src = 0;
                        while (column < width)
                        {
                            for (int k = 0; k < bpp; k++)
                            {
                                destLine[dst + k] = srcLine[src + k];
                            }
                            destLine[dst + 3] = opacity;
                            column++;
                            dst += 4;
                            src += bpp;
                        }
                        destination.WriteBytes(dptr, destLine, 0, destLine.Length);
                        ridx += bpl;
                        dptr += dstW;
                    }

                    break;
                }
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                {
                    // Channel bytes in these models are percentages (0..100), so ConvertCmykRows
                    // divides them by 100.
                    ConvertCmykRows(srcData, destination, width, height, bpl, colorMap, 100, opacity, bptr);
                    break;
                }
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                {
                    // Channel bytes in these models run 0..255, so ConvertCmykRows divides them by
                    // 255.
                    ConvertCmykRows(srcData, destination, width, height, bpl, colorMap, 255, opacity, bptr);
                    break;
                }
            case CdrColorModel.Cmy:
                break;
            // Treats each source byte as a single-channel sample (the source index is the column,
            // so one byte per pixel). The sample is mapped linearly from a tint color at 0 up to
            // white at 255. The tint is the bitmap's only palette color when it has exactly one,
            // otherwise black. Example: with tint red 200, the scale is 55/255 ≈ 0.2157, and a
            // sample of 128 gives 128*0.2157+200 ≈ 227.6, which the cast truncates to 227. A black
            // tint gives scale 1 and offset 0, so the output equals the sample.
            case CdrColorModel.Rgb100:
                {
                    ridx = 0;
                    color = SelneNo.Color.Black.ToArgb();
                    if (bmp.Colors != null && bmp.Colors.Count == 1)
                    {
                        color = bmp.Colors[0].RgbColorValue;
                    }
                    // The byte casts keep only the low 8 bits, which pulls red from bits 16..23,
                    // green from 8..15 and blue from 0..7 of the packed color.
                    byte red = (byte)(color >> 16);
                    byte green = (byte)(color >> 8);
                    byte blue = (byte)color;
                    float redScale = (255 - red) / 255f;
                    float greenScale = (255 - green) / 255f;
                    float blueScale = (255 - blue) / 255f;

                    srcLine = new byte[bpl];
                    destLine = new byte[dstW];
                    for (int row = 0; row < height; row++)
                    {
                        srcData.ReadBytes(ridx, srcLine, 0, bpl);
                        int dst = 0;
                        int column = 0;
                        while (column < width)
                        {
                            int value = srcLine[column];
                            // Bytes are written in blue, green, red, alpha order within each
                            // 4-byte pixel.
                            destLine[dst] = (byte)(value * blueScale + blue);
                            destLine[dst + 1] = (byte)(value * greenScale + green);
                            destLine[dst + 2] = (byte)(value * redScale + red);
                            destLine[dst + 3] = opacity;
                            column++;
                            dst += 4;
                        }

                        destination.WriteBytes(dptr, destLine, 0, destLine.Length);
                        ridx += bpl;
                        dptr += dstW;
                    }

                    break;
                }
            case CdrColorModel.Hsb:
                break;
            case CdrColorModel.Hls:
                break;
            case CdrColorModel.Bw:
                break;
            case CdrColorModel.Grayscale:
                break;
            case CdrColorModel.Yiq255:
                break;
            case CdrColorModel.LabX0C:
                break;
            case CdrColorModel.LabX12:
                break;
        }
    }

    /// <summary>
    /// Performs the same per-model conversions as WriteBitmapRows, but reads source rows one after
    /// another from bmpStream, starting at the stream's current position. It writes the 4-byte
    /// pixel rows into bmp.Data itself, starting at bptr. The copy and tint branches keep their
    /// per-call constants on a RowFiller and run its methods through
    /// TiffPaletteSorter.ApplyRowTransform on the two row buffers.
    /// </summary>
    public static unsafe void WriteBitmapRowsFromStream(System.IO.Stream bmpStream, CdrBmp bmp, byte opacity, int bptr, StreamContainerMap colorMap)
    {
        // konst always carries Alpha and Width; the copy and tint branches add their own fields
        // before their row loops use them.
        var konst = new RowFiller()
        {
            Alpha = opacity,
            Width = bmp.Width
        };
        int bpl, dptr;
        byte[] bmpLine;
        int height = bmp.Height;
        byte[] destLine;
        int index;

        CdrColorModel model = (CdrColorModel)bmp.ColorModel;
        int srcW, dstW;
        int srcBpp = bmp.Bpp;
        bpl = bmp.BytesPerLine;
        dstW = konst.Width * 4;
        dptr = bptr;

        bmpLine = new byte[bpl];
        destLine = new byte[dstW];
        switch (model)
        {
            default:
                break;
            case CdrColorModel.Cmyk100X01:
                {
                    int bpp;
                    bpp = srcBpp / 8;
                    // Rejects pixels wider than the 4-byte output slot, and rows whose pixel bytes
                    // would run past bpl. The long cast keeps Width*bpp from overflowing int.
                    // Example: width 100 with Bpp 32 needs 400 bytes, so a bpl of 398 throws.
                    if (bpp > 4 || (long)konst.Width * bpp > bpl)
                    {
                        throw new InvalidDataException();
                    }

                    // CopyRowsWithAlpha resets OutputOffset to 0 on every call, so the value
                    // stored here does not decide where bytes land in destLine.
                    konst.BytesPerPixel = bpp;
                    konst.OutputOffset = bptr;
                    srcW = konst.Width * 4;
                    var dptr1 = bmp.Data;
                    System.IO.Stream stream = bmpStream;
                    for (int i = 0; i < height; i += 1)
                    {
                        // ReadFully stops quietly at the end of the stream. A short read leaves
                        // the tail of bmpLine holding the previous row's bytes, or zeros on the
                        // first row.
                        ReadFully(stream, bmpLine, bpl);
                        byte[] param0 = bmpLine;
                        byte[] param1 = destLine;
                        // The delegate is created on first use and cached on konst, so later rows
                        // reuse the same instance.
                        TiffPaletteSorter.RowTransform action = konst.CopyRowTransform;
                        if (action == null)
                        {
                            konst.CopyRowTransform = new TiffPaletteSorter.RowTransform(konst.CopyRowsWithAlpha);
                            action = konst.CopyRowTransform;
                        }

                        TiffPaletteSorter.ApplyRowTransform(param0, param1, action);
                        // The result goes into bmp.Data at dptr, which moves forward by Width*4
                        // per row.
                        dptr1.WriteBytes(dptr, destLine, 0, destLine.Length);
                        dptr += srcW;
                    }

                    break;
                }
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                {
                    // This is the stream overload, so CMYK rows are read sequentially from
                    // bmpStream and not at computed offsets.
                    ConvertCmykRows(bmpStream, bmp.Data, konst.Width, height, bpl, colorMap, 100, konst.Alpha, bptr);
                    break;
                }
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                {
                    ConvertCmykRows(bmpStream, bmp.Data, konst.Width, height, bpl, colorMap, 255, konst.Alpha, bptr);
                    break;
                }
            case CdrColorModel.Cmy:
                break;
            // Uses the same tint mapping as the Rgb100 branch of WriteBitmapRows. The offsets and
            // scales are stored on konst for ConvertGrayRowsWithAlpha.
            case CdrColorModel.Rgb100:
                {
                    index = SelneNo.Color.Black.ToArgb();
                    if (bmp.Colors != null && bmp.Colors.Count == 1)
                    {
                        index = bmp.Colors[0].RgbColorValue;
                    }

                    konst.RedOffset = (byte)(index >> 16);
                    konst.GreenOffset = (byte)(index >> 8);
                    konst.BlueOffset = (byte)index;
                    konst.RedScale = (255 - konst.RedOffset) / 255f;
                    konst.GreenScale = (255 - konst.GreenOffset) / 255f;
                    konst.BlueScale = (255 - konst.BlueOffset) / 255f;

                    // Each pixel is one source byte, so a source row must hold at least Width
                    // bytes.
                    if (konst.Width > bpl)
                    {
                        throw new InvalidDataException();
                    }

                    var bmpStream1 = bmpStream;
                    int row = 0;
                    while (row < height)
                    {
                        ReadFully(bmpStream1, bmpLine, bpl);
                        byte[] param0 = bmpLine;
                        byte[] param1 = destLine;
                        TiffPaletteSorter.RowTransform action = konst.GrayRowTransform;
                        if (action == null)
                        {
                            konst.GrayRowTransform = new TiffPaletteSorter.RowTransform(konst.ConvertGrayRowsWithAlpha);
                            action = konst.GrayRowTransform;
                        }

                        TiffPaletteSorter.ApplyRowTransform(param0, param1, action);
                        bmp.Data.WriteBytes(dptr, destLine, 0, destLine.Length);
                        row++;
                        dptr += dstW;
                    }
                    break;
                }
            case CdrColorModel.Hsb:
                break;
            case CdrColorModel.Hls:
                break;
            case CdrColorModel.Bw:
                break;
            case CdrColorModel.Grayscale:
                break;
            case CdrColorModel.Yiq255:
                break;
            case CdrColorModel.LabX0C:
                break;
            case CdrColorModel.LabX12:
                break;
        }
    }

    /// <summary>
    /// Converts CDR color from its color model into ARGB color.
    /// </summary>
    /// <param name="color">Source CDR color</param>
    /// <param name="colorMap">Color Profiles</param>
    /// <returns>Converted ARGB color</returns>
    internal static int ConvertCdrColorToArgb(CdrColor color, StreamContainerMap colorMap)
    {
        // A null color yields 0, that is, fully transparent black.
        if (color == null)
        {
            return 0;
        }

        byte p1 = 0;
        byte p2 = 0;
        byte p3 = 0;
        double r,
            g,
            b;
        short h,
            s;
        CdrColorModel model = color.ColorModel;
        // byte0 is the lowest byte of ColorValue and byte3 the highest; each model below reads its
        // channels from these four bytes.
        int val0 = color.ColorValue;
        byte byte0 = (byte)(val0 & 0x000000ff);
        byte byte1 = (byte)((val0 & 0x0000ff00) >> 8);
        byte byte2 = (byte)((val0 & 0x00ff0000) >> 16);
        // The long mask widens val0, so the masked and shifted result is 0..255 before the byte
        // cast.
        byte byte3 = (byte)((val0 & (long)0xff000000) >> 24);
        double l, v;
        byte opacity = color.Opacity;
        switch (model)
        {
            // p1, p2 and p3 become the red, green and blue bytes of the result, so Rgb255 keeps
            // red in byte0, while Rgb100 below keeps it in byte2.
            case CdrColorModel.Rgb255:
                p1 = byte0;
                p2 = byte1;
                p3 = byte2;
                break;
            // Model0x00 is also what ParseColorModel returns for unknown names. The low 16 bits
            // index the spot color tables and the high 16 bits give a tint percentage. Each
            // channel blends from white (ratio 0) to the spot color (ratio 1). Example: ratio 0.5
            // with a spot red of 200 gives 127.5+100 = 227.5, which Math.Round turns into 228. The
            // spot components are only set when the index fits all three tables. Results above 255
            // are clamped to 255.
            case CdrColorModel.Model0x00:
                {
                    var index = byte1 << 8 | byte0;
                    double ratio = (byte3 << 8 | byte2) / 100.0;

                    var spot = default(ColorComponents);
                    if (index < ColorTables.SpotRed().Length
                        && index < ColorTables.SpotGreen().Length
                        && index < ColorTables.SpotBlue().Length)
                    {
                        spot.SetRed(ColorTables.SpotRed()[index]);
                        spot.SetGreen(ColorTables.SpotGreen()[index]);
                        spot.SetBlue(ColorTables.SpotBlue()[index]);
                    }

                    var param1 = (int)System.Math.Round((255 * (1 - ratio)) + (spot.GetRed() * ratio));
                    var param2 = (int)System.Math.Round((255 * (1 - ratio)) + (spot.GetGreen() * ratio));
                    var param3 = (int)System.Math.Round((255 * (1 - ratio)) + (spot.GetBlue() * ratio));
                    p1 = param1 < 255 ? (byte)param1 : (byte)255;
                    p2 = param2 < 255 ? (byte)param2 : (byte)255;
                    p3 = param3 < 255 ? (byte)param3 : (byte)255;
                    break;
                }
            // Each byte is a percentage scaled to 0..1. The colors are converted through the
            // profile stored in colorMap under the key if one exists, otherwise through the
            // default CMYK profile. Only the default container is disposed by ConvertWithProfile;
            // a container from colorMap stays open for later use.
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                {
                    var color0 = new float[]
                    {
                        byte0 / 100f,
                        byte1 / 100f,
                        byte2 / 100f,
                        byte3 / 100f,
                    };
                    bool hasEmbeddedProfile = colorMap.ContainsKey(ResourceStrings.GetString(37577507));

                    var data = ConvertWithProfile(
                        hasEmbeddedProfile
                            ? colorMap[ResourceStrings.GetString(37577507)]
                            : ProfileLoader.GetDefaultCmykProfile().GetStreamContainer(),
                        color0,
                        !hasEmbeddedProfile);

                    // The first three bytes of the converted result are taken in order as the red,
                    // green and blue parts of the ARGB value.
                    p1 = data[0];
                    p2 = data[1];
                    p3 = data[2];
                    break;
                }

            // Same as the percentage case, except that the channel bytes run 0..255 and are
            // divided by 255.
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                {
                    var color0 = new float[]
                    {
                        byte0 / 255f,
                        byte1 / 255f,
                        byte2 / 255f,
                        byte3 / 255f,
                    };
                    bool hasEmbeddedProfile = colorMap.ContainsKey(ResourceStrings.GetString(37577507));

                    var data = ConvertWithProfile(
                        hasEmbeddedProfile
                            ? colorMap[ResourceStrings.GetString(37577507)]
                            : ProfileLoader.GetDefaultCmykProfile().GetStreamContainer(),
                        color0,
                        !hasEmbeddedProfile);

                    p1 = data[0];
                    p2 = data[1];
                    p3 = data[2];
                    break;
                }

            // CMY is inverted channel by channel, so 0 gives 255 and 255 gives 0.
            case CdrColorModel.Cmy:
                p1 = (byte)(255 - byte0);
                p2 = (byte)(255 - byte1);
                p3 = (byte)(255 - byte2);
                break;
            case CdrColorModel.Rgb100:
                p1 = byte2;
                p2 = byte1;
                p3 = byte0;
                break;
            // Hue is a 16-bit value from byte0 and byte1, and saturation and value are byte2 and
            // byte3 divided by 255. Each channel gets a triangular weight from the hue, capped at
            // 1, and the result is V*((1-S)+S*weight). Example: h=0, S=1, V=1 gives r=2, which is
            // capped to 1, and g=b=0, so the result is pure red. At h=60, r and g are both 1,
            // giving yellow.
            case CdrColorModel.Hsb:
                {
                    h = (short)(byte1 << 8 | byte0);
                    double S = byte2 / 255.0;
                    double V = byte3 / 255.0;

                    // Subtracts 360 while the hue is above 360, so 400 becomes 40. A hue of
                    // exactly 360 is kept; it falls into the last branch with r capped at 1, which
                    // matches hue 0.
                    for (; h > 360; h -= 360)
                    {
                    }

                    if (h < 120)
                    {
                        r = (120 - h) / 60.0;
                        g = h / 60.0;
                        b = 0;
                    }
                    else if (h < 240)
                    {
                        r = 0;
                        g = (240 - h) / 60.0;
                        b = (h - 120) / 60.0;
                    }
                    else
                    {
                        r = (h - 240) / 60.0;
                        g = 0;
                        b = (360 - h) / 60.0;
                    }

                    p1 = (byte)(Math.Round(255 * ((1 - S) + S *
                                                 ((r > 1) ? 1 : r)) * V));
                    p2 = (byte)(Math.Round(255 * ((1 - S) + S *
                                                  ((g > 1) ? 1 : g)) * V));
                    p3 = (byte)(Math.Round(255 * ((1 - S) + S *
                                                  ((b > 1) ? 1 : b)) * V));
                    break;
                }

            // The 16-bit hue is kept in s, byte2 is used as lightness l and byte3 as the
            // saturation-like factor v. Each channel weight w, capped at 1, becomes c = 2*v*w + 1
            // - v. The result is then 255*l*c below l = 0.5, and 255*((1-l)*c + 2l - 1) from 0.5
            // up. Example: hue 0, v=1, l=0.5 gives cr=2 and cg=cb=0, which is pure red. With
            // l=0.25, p1 = 255*0.25*2 = 127.5, which rounds to 128.
            case CdrColorModel.Hls:
                {
                    s = (short)(byte1 << 8 | byte0);
                    l = byte2 / 255.0;
                    v = byte3 / 255.0;

                    for (; s > 360; s -= 360)
                    {
                    }

                    if (s < 120)
                    {
                        r = (120 - s) / 60.0;
                        g = s / 60.0;
                        b = 0;
                    }
                    else if (s < 240)
                    {
                        r = 0;
                        g = (240 - s) / 60.0;
                        b = (s - 120) / 60.0;
                    }
                    else
                    {
                        r = (s - 240) / 60.0;
                        g = 0;
                        b = (360 - s) / 60.0;
                    }

                    double cr = (2 * v * ((r > 1) ? 1 : r)) + 1 - v;
                    double cg = (2 * v * ((g > 1) ? 1 : g)) + 1 - v;
                    double cb = (2 * v * ((b > 1) ? 1 : b)) + 1 - v;

                    if (l < 0.5)
                    {
                        p1 = (byte)Math.Round(255 * l * cr);
                        p2 = (byte)Math.Round(255 * l * cg);
                        p3 = (byte)Math.Round(255 * l * cb);
                    }
                    else
                    {
                        p1 = (byte)Math.Round(255 * (((1 - l) * cr) + (2 * l) - 1));
                        p2 = (byte)Math.Round(255 * (((1 - l) * cg) + (2 * l) - 1));
                        p3 = (byte)Math.Round(255 * (((1 - l) * cb) + (2 * l) - 1));
                    }

                    break;
                }

            // Any nonzero byte0 gives white; zero gives black.
            case CdrColorModel.Bw:
                p1 = (byte)((byte0 == 0) ? 0 : 255);
                p2 = (byte)((byte0 == 0) ? 0 : 255);
                p3 = (byte)((byte0 == 0) ? 0 : 255);
                break;
            case CdrColorModel.Grayscale:
                p1 = byte0;
                p2 = byte0;
                p3 = byte0;
                break;
            case CdrColorModel.Yiq255:
                r = byte0;
                g = byte1;
                b = byte2;

                r -= 100;
                r = r < 0 ? r / 100.0 : r / 155.0;
                r *= 0.5;
                r += 0.5;

                g -= 100;
                g = g <= 0 ? g / 100.0 : g / 155.0;
                g *= 0.5957;

                b -= 100;
                b = b <= 0 ? b / 100.0 : b / 155.0;
                b *= 0.5226;

                double d1 = r + 0.9563 * g + 0.6210 * b;
                double d2 = r - 0.2127 * g - 0.6474 * b;
                double d3 = r - 1.1070 * g + 1.7046 * b;

                if (d1 > 1)
                {
                    d1 = 1;
                }

                if (d1 < 0)
                {
                    d1 = 0;
                }

                if (d2 > 1)
                {
                    d2 = 1;
                }

                if (d2 < 0)
                {
                    d2 = 0;
                }

                if (d3 > 1)
                {
                    d3 = 1;
                }

                if (d3 < 0)
                {
                    d3 = 0;
                }

                p1 = (byte)Math.Round(255 * d1);
                p2 = (byte)Math.Round(255 * d2);
                p3 = (byte)Math.Round(255 * d3);
                break;
            // When colorMap holds a Lab profile under the key, L is rescaled from 0..255 to 0..100
            // and a and b are read as signed bytes (200 becomes -56); the profile container is not
            // disposed, because colorMap keeps it. Otherwise ConvertLabToRgb converts the bytes
            // without any profile.
            case CdrColorModel.LabX0C:
                {
                    byte[] data1;
                    if (colorMap.ContainsKey(ResourceStrings.GetString(37577684)))
                    {
                        var color1 = new float[]
                        {
                            byte0 * 100f / 255f,
                            (sbyte)byte1,
                            (sbyte)byte2
                        };
                        data1 = ConvertWithProfile(colorMap[ResourceStrings.GetString(37577684)], color1, false);
                    }
                    else
                    {
                        data1 = ConvertLabToRgb(new[]
                            { byte0, byte1, byte2 });
                    }

                    p1 = data1[0];
                    p2 = data1[1];
                    p3 = data1[2];
                    break;
                }
            // Here a and b are stored with an offset of 128, so 128 means 0. The profile path
            // subtracts 128 directly. The fallback subtracts in byte arithmetic and pelvilia_lab
            // reads the result back as sbyte, so 200 becomes 72 and 0 becomes -128.
            case CdrColorModel.LabX12:
                {
                    byte[] data2;
                    if (colorMap.ContainsKey(ResourceStrings.GetString(37577684)))
                    {
                        var color2 = new float[]
                        {
                            byte0 * 100f / 255f,
                            byte1 - 128,
                            byte2 - 128
                        };
                        data2 = ConvertWithProfile(colorMap[ResourceStrings.GetString(37577684)], color2, false);
                    }
                    else
                    {
                        data2 = ConvertLabToRgb(new[]
                            { byte0, (byte)(byte1 - 128), (byte)(byte2 - 128) });
                    }

                    p1 = data2[0];
                    p2 = data2[1];
                    p3 = data2[2];
                    break;
                }
            default:
                break;
        }

        // Alpha is 255 minus Opacity. ParseCdrColor stores Opacity as 255 minus the parsed
        // percentage scaled to 255, so a percentage of 100 gives Opacity 0 and alpha 255. The
        // default Opacity of 100 gives alpha 155.
        return (255 - opacity) << 24 | p1 << 16 | p2 << 8 | p3;
    }

    /// <summary>
    /// Upper-cases with the current culture before the lookup. Names missing from the table map to
    /// Model0x00, so they decode as spot tints.
    /// </summary>
    internal static CdrColorModel ParseColorModel(string name)
    {
        name = name.ToUpper();
        if (colorModelsByName.ContainsKey(name))
        {
            return colorModelsByName[name];
        }

        return CdrColorModel.Model0x00;
    }

    /// <summary>
    /// Splits the text on commas: parts[0] is the model name, parts[1] is not read, and channel
    /// values start at parts[2], each parsed by HexParser.ParseInt with 0 as its second argument
    /// and cast to a byte. With fewer than two parts, a color with Opacity 100 and no model set is
    /// returned. Models not listed in the switch keep all-zero bytes.
    /// </summary>
    internal static CdrColor ParseCdrColor(string text)
    {
        var parts = text.Split(',');
        if (parts.Length < 2)
        {
            return new CdrColor
            {
                Opacity = 100
            };
        }

        CdrColor result;
        var created = new CdrColor
        {
            Opacity = 100
        };
        result = created;
        result.ColorModel = ParseColorModel(parts[0]);
        var colorbytes = new byte[5];
        var model = result.ColorModel;
        switch (model)
        {
            case CdrColorModel.Cmyk100X01:
            case CdrColorModel.Cmyk255X03:
                // CMYK needs eight parts, although only parts[2] to parts[6] are read: four
                // channels, then the percentage for Opacity. Too few parts give an empty CdrColor
                // instead of null.
                if (parts.Length < 8)
                {
                    return new CdrColor();
                }

                colorbytes[0] = (byte)HexParser.ParseInt(parts[2], 0);
                colorbytes[1] = (byte)HexParser.ParseInt(parts[3], 0);
                colorbytes[2] = (byte)HexParser.ParseInt(parts[4], 0);
                colorbytes[3] = (byte)HexParser.ParseInt(parts[5], 0);
                colorbytes[4] = (byte)HexParser.ParseInt(parts[6], 0);
                break;
            case CdrColorModel.Rgb255:
            case CdrColorModel.Cmy:
            case CdrColorModel.Rgb100:
            case CdrColorModel.Hsb:
            case CdrColorModel.Hls:
            case CdrColorModel.Yiq255:
            case CdrColorModel.LabX0C:
                // Three channels are read from parts[2..4] and the percentage from parts[5]; byte
                // 3 stays 0. Too few parts give null.
                if (parts.Length < 7)
                {
                    return null;
                }

                colorbytes[0] = (byte)HexParser.ParseInt(parts[2], 0);
                colorbytes[1] = (byte)HexParser.ParseInt(parts[3], 0);
                colorbytes[2] = (byte)HexParser.ParseInt(parts[4], 0);
                colorbytes[4] = (byte)HexParser.ParseInt(parts[5], 0);
                break;
            case CdrColorModel.Bw:
            case CdrColorModel.Grayscale:
                if (parts.Length < 7)
                {
                    return null;
                }

                // A single channel is read from parts[2] and the percentage from parts[3],
                // although seven parts are still required.
                colorbytes[0] = (byte)HexParser.ParseInt(parts[2], 0);
                colorbytes[4] = (byte)HexParser.ParseInt(parts[3], 0);
                break;
        }

        // Packs bytes 0..3 from low to high. Example: channels 10, 20, 30 give ColorValue
        // 0x1E140A.
        result.ColorValue = colorbytes[0] | (colorbytes[1] << 8) | (colorbytes[2] << 16) | (colorbytes[3] << 24);
        // Turns a 0..100 percentage into a byte. Example: 40 gives 255 - 0.4*255 = 153.
        result.Opacity = (byte)(255f - ((colorbytes[4] / 100.0f) * 255));
        return result;
    }

    /// <summary>
    /// Builds one converter from the CMYK profile (colorMap's if present, else the default) to the
    /// default RGB profile, and reuses it for every pixel. Each source pixel is four consecutive
    /// bytes, scaled by 1/scale. Source rows are read at index and step by bpl; output rows step by
    /// width*4 from bptr. The default CMYK and RGB containers are disposed right after
    /// InitializeProfiles, so it must finish reading them before returning.
    /// </summary>
    private static void ConvertCmykRows(DataBuffer cmykData, DataBuffer bmpData, int width, int height, int bpl, StreamContainerMap colorMap,
        byte scale, byte opacity, int bptr)
    {
        var converter = new CdrColorConverter();
        var values = new float[4];

        SelneNo.StreamContainer source;
        bool embeddedProfileExists = colorMap.ContainsKey(ResourceStrings.GetString(37577507));
        source = embeddedProfileExists ? colorMap[ResourceStrings.GetString(37577507)] : ProfileLoader.GetDefaultCmykProfile().GetStreamContainer();
        // The using block disposes the container itself, and its Stream is disposed explicitly
        // inside the block.
        using (var result = ProfileLoader.GetDefaultRgbProfile().GetStreamContainer())
        {
            converter.InitializeProfiles(source, result, false, false);
            result.Stream.Dispose();
        }

        if (!embeddedProfileExists)
        {
            source.Stream.Dispose();
            source.Dispose();
        }

        int dptr, index = 0;
        dptr = bptr;
        int destLineWidth = width * 4;
        byte[] cmykLine;
        int ridx;
        // Example: a byte of 50 becomes 0.5 at scale 100 and about 0.196 at scale 255.
        float norm = 1f / scale;
        var cmykStream = cmykData;
        var bmpStream = bmpData;
        cmykLine = new byte[bpl];
        var destLine = new byte[destLineWidth];
        for (int i = 0; i < height; i += 1)
        {
            cmykStream.ReadBytes(index, cmykLine, 0, bpl);
            ridx = 0;
            int j;
            var dpt = 0;
            for (j = 0; j < width; j += 1)
            {
                for (int k = 0; k < 4; k++)
                {
                    values[k] = ((float)(cmykLine[ridx++])) * norm;
                }

                // The converter writes this pixel's color starting at dpt; byte 3 of the slot is
                // then set to opacity.
                converter.ConvertToBytesReversed(values, destLine, dpt);
                destLine[dpt + 3] = opacity;
                dpt += 4;
            }

            bmpStream.WriteBytes(dptr, destLine, 0, destLine.Length);

            index += bpl;
            dptr += destLineWidth;
        }
    }

    /// <summary>
    /// Works like the DataBuffer overload, but reads each row of bpl bytes sequentially from the
    /// current stream position. Here line indexes the source row and ridx indexes the output row.
    /// </summary>
    private static void ConvertCmykRows(System.IO.Stream cmykStream,
        DataBuffer bmpData, int width, int bmpH, int bpl, StreamContainerMap colorMap, byte scale,
        byte opacity, int bptr)
    {
        var converter = new CdrColorConverter();
        var values = new float[4];

        SelneNo.StreamContainer source;
        bool embeddedProfileExists = colorMap.ContainsKey(ResourceStrings.GetString(37577507));
        source = embeddedProfileExists ? colorMap[ResourceStrings.GetString(37577507)] : ProfileLoader.GetDefaultCmykProfile().GetStreamContainer();
        using (var result = ProfileLoader.GetDefaultRgbProfile().GetStreamContainer())
        {
            converter.InitializeProfiles(source, result, false, false);
            result.Stream.Dispose();
        }

        if (!embeddedProfileExists)
        {
            source.Stream.Dispose();
            source.Dispose();
        }

        int dptr;
        dptr = bptr;
        int destLineSize = width * 4;
        byte[] cmykLine;
        int line;
        int ridx;
        float norm = 1f / scale;
        var bmpStream = bmpData;
        cmykLine = new byte[bpl];
        var destLine = new byte[destLineSize];
        for (int i = 0; i < bmpH; i += 1)
        {
            ReadFully(cmykStream, cmykLine, bpl);
            line = 0;
            ridx = 0;
            int j;
            for (j = 0; j < width; j += 1)
            {
                for (int k = 0; k < 4; k++)
                {
                    values[k] = ((float)(cmykLine[line++])) * norm;
                }

                converter.ConvertToBytesReversed(values, destLine, ridx);
                destLine[ridx + 3] = opacity;
                ridx += 4;
            }

            bmpStream.WriteBytes(dptr, destLine, 0, destLine.Length);
            dptr += destLineSize;
        }
    }

    /// <summary>
    /// Stream.Read may return fewer bytes than asked for, so it is called until count bytes arrive.
    /// A return of 0 ends the loop without an error, leaving the rest of the buffer unchanged.
    /// </summary>
    private static void ReadFully(System.IO.Stream stream, byte[] buffer, int count)
    {
        int offset = 0;
        while (offset < count)
        {
            int read = stream.Read(buffer, offset, count - offset);
            if (read <= 0)
            {
                break;
            }

            offset += read;
        }
    }

    /// <summary>
    /// Creates a new converter and initializes its profiles on every call, so each single color
    /// conversion pays that cost. When closeContainer is true, the caller hands over ownership of
    /// container, and it is disposed before the conversion is run.
    /// </summary>
    private static byte[] ConvertWithProfile(SelneNo.StreamContainer container, float[] values, bool closeContainer)
    {
        CdrColorConverter instance = new CdrColorConverter();
        using (var stream = ProfileLoader.GetDefaultRgbProfile().GetStreamContainer())
        {
            instance.InitializeProfiles(container, stream, false, false);
            stream.Stream.Dispose();
        }

        if (closeContainer)
        {
            container.Stream.Dispose();
            container.Dispose();
        }

        return instance.ConvertToBytes(values);
    }

    /// <summary>
    /// Converts Lab to XYZ with pelvilia_lab and then XYZ to sRGB with ConvertPelviliaToRgb. The
    /// out values come back as reference Y, X, Z followed by fy, fx, fz, so the products pair refX
    /// with fx, refY with fy and refZ with fz.
    /// </summary>
    private static byte[] ConvertLabToRgb(byte[] lab)
    {
        double[] n = new double[6];
        byte[] result;
        double x, y, z;
        int[] rgb = new int[3];

        pelvilia_lab(lab[0], lab[1], lab[2],
            out n[0], out n[1], out n[2], out n[3], out n[4], out n[5]);

        x = n[1] * n[4];
        y = n[0] * n[3];
        z = n[2] * n[5];
        ConvertPelviliaToRgb(x, y, z, out rgb[0], out rgb[1], out rgb[2]);

        result = new[] { (byte)rgb[0], (byte)rgb[1], (byte)rgb[2] };
        return result;
    }

    /// <summary>
    /// Scales the XYZ values from 0..100 to 0..1 and applies the linear XYZ-to-sRGB matrix. It then
    /// applies the sRGB transfer curve (power 1/2.4 above 0.0031308, linear below), scales to 255
    /// with truncation and clamps to 0..255. Negative linear values take the linear branch and
    /// clamp to 0, so Math.Pow never sees a negative base.
    /// </summary>
    private static void ConvertPelviliaToRgb(double a, double b, double c, out int red, out int green, out int blue)
    {
        double r, g, bl, x, y, z;

        x = a / 100;
        y = b / 100;
        z = c / 100;

        r = (x * 3.2406) + (y * -1.5372) + (z * -0.4986);
        g = (x * -0.9689) + (y * 1.8758) + (z * 0.0415);
        bl = (x * 0.0557) + (y * -0.204) + (z * 1.0570);

        r = (r > 0.0031308)
            ? ((1.055 * Math.Pow(r, 0.4166666666666667)) - 0.055)
            : 12.92 * r;
        g = (g > 0.0031308)
            ? ((1.055 * Math.Pow(g, 0.4166666666666667)) - 0.055)
            : 12.92 * g;
        bl = (bl > 0.0031308)
            ? ((1.055 * Math.Pow(bl, 0.4166666666666667)) - 0.055)
            : 12.92 * bl;

        red = (int)(r * 255);
        green = (int)(g * 255);
        blue = (int)(bl * 255);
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
    /// Sets the D65 reference white. It truncates L from 0..255 to an integer 0..100, reads a and b
    /// as signed bytes, and inverts the CIE f function for each axis: it cubes the value when the
    /// cube is above 0.008856 and otherwise uses (f - 16/116)/7.787. Example: lightness 0 with
    /// a=b=0 gives fy = 16/116, whose cube is about 0.0026, so the linear branch gives about 0
    /// (black). Lightness 255 gives L=100, fy=1 and Y=100.
    /// </summary>
    private static void pelvilia_lab(byte lightness, byte labA, byte labB, out double refY,
        out double refX, out double refZ, out double fy,
        out double fx, out double fz)
    {
        refX = 95.047;
        refY = 100.000;
        refZ = 108.883;

        int L = (int)(lightness * 100.0 / 255.0);
        int a = (sbyte)labA;
        int b = (sbyte)labB;

        fy = (L + 16) / 116.0;
        fx = a / 500.0 + fy;
        fz = fy - b / 200.0;

        if (Math.Pow(fy, 3) > 0.008856)
        {
            fy = Math.Pow(fy, 3);
        }
        else
        {
            fy = (fy - 16f / 116f) / 7.787;
        }

        if (Math.Pow(fx, 3) > 0.008856)
        {
            fx = Math.Pow(fx, 3);
        }
        else
        {
            fx = (fx - 16f / 116f) / 7.787;
        }

        if (Math.Pow(fz, 3) > 0.008856)
        {
            fz = Math.Pow(fz, 3);
        }
        else
        {
            fz = (fz - 16f / 116f) / 7.787;
        }
    }

    private sealed partial class RowFiller
    {
        /// <summary>
        /// Pointer version of the Cmyk100X01 copy loop. OutputOffset is reset on every call and
        /// serves as the write cursor within the row. The pointers carry no length, so the caller's
        /// checks (bpp at most 4 and Width*bpp at most bpl) are what keep reads and writes within
        /// the row buffers.
        /// </summary>
        internal unsafe void CopyRowsWithAlpha(byte* source, byte* destination)
        {
            OutputOffset = 0;
            int j = 0;
            int src = 0;
            while (j < Width)
            {
                for (int k = 0; k < BytesPerPixel; ++k)
                {
                    destination[OutputOffset + k] = source[src + k];
                }

                destination[OutputOffset + 3] = Alpha;
                j++;
                OutputOffset += 4;
                src += BytesPerPixel;
            }
        }

        /// <summary>
        /// Applies the tint mapping to one source byte per pixel and writes the pixel as blue,
        /// green, red, alpha. It uses the scales and offsets set by the Rgb100 branch, and the
        /// caller's Width-at-most-bpl check keeps the reads within the source row.
        /// </summary>
        internal unsafe void ConvertGrayRowsWithAlpha(byte* source, byte* destination)
        {
            OutputOffset = 0;
            int j = 0;

            while (j < Width)
            {
                int b = source[j];
                destination[OutputOffset] = (byte)((b * BlueScale) + BlueOffset);
                destination[OutputOffset + 1] = (byte)((b * GreenScale) + GreenOffset);
                destination[OutputOffset + 2] = (byte)((b * RedScale) + RedOffset);
                destination[OutputOffset + 3] = Alpha;
                j++;
                OutputOffset += 4;
            }
        }
    }
}
