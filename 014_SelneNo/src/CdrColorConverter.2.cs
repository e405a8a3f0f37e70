/*
 * Turns CDR color descriptions and bitmap pixel rows into 32-bit color. ParseCdrColor and
 * ParseColorModel read a comma-separated text form into a CdrColor. ToArgbColor then packs any
 * CdrColor into an ARGB int, choosing a formula by color model; CMYK and Lab colors may go through
 * a profile-based transform built by TransformColor. ConvertBitmap and ConvertBitmapToStream walk
 * a bitmap row by row, reading rows from the bitmap's own buffer or from a stream. They write rows
 * of Width * 4 bytes in blue, green, red, alpha order, through converter objects whose fields hold
 * the per-bitmap settings that their row methods read.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Instances are created here only as color transforms: each is set up with the inherited
/// __n634096d3be4f3d64649a6c01 call, then cfxa is used to map component arrays to RGB.
/// </summary>
internal sealed class CdrColorConverter : kjl
{
    #region Fields

    /// <summary>
    /// Maps color model names to models; ParseColorModel upper-cases its input before the lookup.
    /// Two keys map to Cmyk100X01, so the table is not one-to-one.
    /// </summary>
    private static readonly Dictionary<string, CdrColorModel> ColorModelLookup = new Dictionary<string, CdrColorModel>
    {
        { ibq.brxb(873955787), CdrColorModel.Cmyk100X01 },
        { ibq.brxb(873955774), CdrColorModel.Cmyk100X01 },
        { ibq.brxb(873955744), CdrColorModel.Cmyk255X03 },
        { ibq.brxb(873955730), CdrColorModel.Cmy },
        { ibq.brxb(873955719), CdrColorModel.Rgb100 },
        { ibq.brxb(873955720), CdrColorModel.Hsb },
        { ibq.brxb(873987710), CdrColorModel.Hls },
        { ibq.brxb(873987684), CdrColorModel.Bw },
        { ibq.brxb(873987693), CdrColorModel.Grayscale },
        { ibq.brxb(873987677), CdrColorModel.Yiq255 },
        { ibq.brxb(873987662), CdrColorModel.LabX0C },
        { ibq.brxb(873987636), CdrColorModel.Rgb255 },
    };

    #endregion

    #region Public Methods

    /// <summary>
    /// Converts every row of the bitmap into destination, starting at byte offset. Source rows are
    /// bytesPerLine apart, so any row padding is skipped, while output rows are packed Width * 4
    /// bytes apart. Which path runs depends only on the bitmap's color model.
    /// </summary>
    public static unsafe void ConvertBitmap(CdrBmp bitmap, PixelRows destination, byte alpha, int offset, ResourceMap resources)
    {
        BitmapState state = new BitmapState();
        state.Alpha = alpha;
        state.Width = bitmap.Width;
        int height = bitmap.Height;
        CdrColorModel colorModel = (CdrColorModel)bitmap.ColorModel;
        int bpp = bitmap.Bpp;
        PixelRows source = bitmap.Data;
        int bytesPerLine = bitmap.BytesPerLine;
        // Four output bytes per pixel (blue, green, red, alpha), whatever the source depth; for
        // example, Width 100 gives 400-byte output rows.
        int rowSize = state.Width * 4;
        int position = offset;
        BitmapRowConverter converter = new BitmapRowConverter();
        converter.State = state;
        int sourceOffset;
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:
                // For 24 bpp this is 3, so CopyWithAlpha copies three bytes per pixel and adds
                // alpha as the fourth.
                converter.BytesPerPixel = bpp / 8;
                // Throws before any row is read if Width * BytesPerPixel does not fit in
                // bytesPerLine, so the row copy below never reads past a source row.
                CheckRowSize(state.Width, converter.BytesPerPixel, bytesPerLine);
                converter.Position = offset;
                sourceOffset = 0;
                for (int row = 0; row < height; row++)
                {
                    // Takes one source row of bytesPerLine bytes at sourceOffset; only the first
                    // Width * BytesPerPixel bytes are used by the handler.
                    byte[] input = (byte[])source.Buffer.yeb().Invoke(sourceOffset, bytesPerLine);
                    byte[] output = new byte[rowSize];
                    // The delegate is created on the first row and reused for the rest, so it
                    // stays bound to this converter and its State.
                    if (converter.CopyHandler == null)
                    {
                        converter.CopyHandler = new kn.ConversionDelegate(converter.CopyWithAlpha);
                    }

                    kn.qdf(input, output, converter.CopyHandler);
                    destination.Buffer.ydz().Invoke(output, position, output.Length);
                    // Source and output offsets advance by different strides: the source by the
                    // stored line length, the output by the packed row size.
                    sourceOffset += bytesPerLine;
                    position += rowSize;
                }

                break;
            // These three models hold CMYK bytes on a 0..100 scale, so ConvertCmyk divides each
            // byte by 100.
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                ConvertCmyk(source, destination, converter.State.Width, height, bytesPerLine, resources, 100, converter.State.Alpha, offset);
                break;
            // These models hold CMYK bytes on a 0..255 scale.
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                ConvertCmyk(source, destination, converter.State.Width, height, bytesPerLine, resources, 255, converter.State.Alpha, offset);
                break;
            case CdrColorModel.Rgb100:
                sourceOffset = 0;
                // Black is used as the tint unless the bitmap carries exactly one color; with zero
                // or several colors the tint stays black.
                int color = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1)
                {
                    color = bitmap.Colors[0].RgbColorValue;
                }

                // The color is read as 0xAARRGGBB: bits 16 to 23 are red, 8 to 15 green and 0 to 7
                // blue.
                converter.Red = (byte)(color >> 16);
                converter.Green = (byte)(color >> 8);
                converter.Blue = (byte)color;
                // Each scale is the distance from the tint to white, so level 0 yields the tint
                // and level 255 yields white. For red 200 the scale is 55/255, and level 255 gives
                // 55 + 200 = 255.
                converter.RedScale = (255 - converter.Red) / 255f;
                converter.GreenScale = (255 - converter.Green) / 255f;
                converter.BlueScale = (255 - converter.Blue) / 255f;
                PixelRows grayRows = bitmap.Data;
                // Source pixels are one byte each here, so a row needs at least Width bytes.
                CheckRowSize(state.Width, 1, bytesPerLine);
                for (int row = 0; row < height; row++)
                {
                    byte[] input = (byte[])grayRows.Buffer.yeb().Invoke(sourceOffset, bytesPerLine);
                    byte[] output = new byte[rowSize];
                    if (converter.GrayscaleHandler == null)
                    {
                        converter.GrayscaleHandler = new kn.ConversionDelegate(converter.ExpandGrayscale);
                    }

                    kn.qdf(input, output, converter.GrayscaleHandler);
                    destination.Buffer.ydz().Invoke(output, position, output.Length);
                    sourceOffset += bytesPerLine;
                    position += rowSize;
                }

                break;
            case CdrColorModel.Cmy:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads rows from stream instead of from the bitmap and writes the results into bitmap.Data
    /// starting at offset. The input and output arrays are allocated once and reused for every row,
    /// so each row overwrites the last one.
    /// </summary>
    public static unsafe void ConvertBitmapToStream(System.IO.Stream stream, CdrBmp bitmap, byte alpha, int offset, ResourceMap resources)
    {
        StreamBitmapState state = new StreamBitmapState();
        state.Alpha = alpha;
        state.Width = bitmap.Width;
        int height = bitmap.Height;
        CdrColorModel colorModel = (CdrColorModel)bitmap.ColorModel;
        int bpp = bitmap.Bpp;
        int bytesPerLine = bitmap.BytesPerLine;
        int rowSize = state.Width * 4;
        int position = offset;
        // Sized to the stored line length so ReadRow consumes any padding and the next read starts
        // on the next row.
        byte[] input = new byte[bytesPerLine];
        byte[] output = new byte[rowSize];
        BitmapStreamRowConverter converter = new BitmapStreamRowConverter();
        converter.State = state;
        switch (colorModel)
        {
            case CdrColorModel.Cmyk100X01:
                converter.BytesPerPixel = bpp / 8;
                CheckRowSize(state.Width, converter.BytesPerPixel, bytesPerLine);
                converter.Position = offset;
                // The target is the bitmap's own buffer, not a separate destination.
                PixelRows target = bitmap.Data;
                for (int row = 0; row < height; row++)
                {
                    // A stream that ends early leaves the rest of input zero-filled rather than
                    // throwing, so later rows convert as zero bytes.
                    ReadRow(stream, input, bytesPerLine);
                    if (converter.CopyHandler == null)
                    {
                        converter.CopyHandler = new kn.ConversionDelegate(converter.CopyWithAlpha);
                    }

                    kn.qdf(input, output, converter.CopyHandler);
                    target.Buffer.ydz().Invoke(output, position, output.Length);
                    position += rowSize;
                }

                break;
            case CdrColorModel.Cmyk100X02:
            case CdrColorModel.Cmyk100X14:
            case CdrColorModel.Cmyk100X15:
                // Uses the stream overload of ConvertCmyk, with the bitmap's own buffer as
                // destination.
                ConvertCmyk(stream, bitmap.Data, converter.State.Width, height, bytesPerLine, resources, 100, converter.State.Alpha, offset);
                break;
            case CdrColorModel.Cmyk255X03:
            case CdrColorModel.Cmyk255X11:
                ConvertCmyk(stream, bitmap.Data, converter.State.Width, height, bytesPerLine, resources, 255, converter.State.Alpha, offset);
                break;
            case CdrColorModel.Rgb100:
                int color = Color.Black.ToArgb();
                if (bitmap.Colors != null && bitmap.Colors.Count == 1)
                {
                    color = bitmap.Colors[0].RgbColorValue;
                }

                converter.Red = (byte)(color >> 16);
                converter.Green = (byte)(color >> 8);
                converter.Blue = (byte)color;
                converter.RedScale = (255 - converter.Red) / 255f;
                converter.GreenScale = (255 - converter.Green) / 255f;
                converter.BlueScale = (255 - converter.Blue) / 255f;
                PixelRows grayRows = bitmap.Data;
                // Gray source rows need one byte per pixel; the tint and scales are set up as in
                // ConvertBitmap.
                CheckRowSize(state.Width, 1, bytesPerLine);
                for (int row = 0; row < height; row++)
                {
                    ReadRow(stream, input, bytesPerLine);
                    if (converter.GrayscaleHandler == null)
                    {
                        converter.GrayscaleHandler = new kn.ConversionDelegate(converter.ExpandGrayscale);
                    }

                    kn.qdf(input, output, converter.GrayscaleHandler);
                    grayRows.Buffer.ydz().Invoke(output, position, output.Length);
                    position += rowSize;
                }

                break;
            case CdrColorModel.Cmy:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Packs the color as (255 - Opacity) &lt;&lt; 24 | red &lt;&lt; 16 | green &lt;&lt; 8 | blue.
    /// A null color gives 0, and models not listed give black with the color's alpha.
    /// </summary>
    internal static int ToArgbColor(CdrColor color, ResourceMap resources)
    {
        int result;
        if (color == null)
        {
            result = 0;
        }
        else
        {
            byte red = 0;
            byte green = 0;
            byte blue = 0;
            CdrColorModel colorModel = color.ColorModel;
            int value = color.ColorValue;
            // ColorValue is split into four bytes, lowest first; ParseCdrColor packs its
            // components in the same order.
            byte first = (byte)value;
            byte second = (byte)((value & 0xff00) >> 8);
            byte third = (byte)((value & 0xff0000) >> 0x10);
            byte fourth = (byte)((value & 0xff000000) >> 0x18);
            byte opacity = color.Opacity;
            switch (colorModel)
            {
                // Model value 0, also what ParseColorModel returns for unknown names: the low 16
                // bits index the palette tables and the high 16 bits are a tint in hundredths.
                case 0:
                    {
                        int index = second << 8 | first;
                        // For example, third 50 and fourth 0 give tint 0.5, halfway between white
                        // and the palette color.
                        double tint = (fourth << 8 | third) / 100d;
                        ColorVector paletteColor = default(ColorVector);
                        // The palette color is filled in only when the index is in range in all
                        // three tables; otherwise its default value is blended.
                        if (index < fcg.baww().Length && index < fcg.bawv().Length && index < fcg.bawu().Length)
                        {
                            paletteColor.xdr(fcg.baww()[index]);
                            paletteColor.xdt(fcg.bawv()[index]);
                            paletteColor.xdv(fcg.bawu()[index]);
                        }

                        // Blends from white toward the palette color. With tint 0.5 and a palette
                        // component of 0, 127.5 rounds to 128, since Math.Round rounds halves to
                        // even by default.
                        int redValue = (int)Math.Round(255d * (1d - tint) + paletteColor.xdq() * tint);
                        int greenValue = (int)Math.Round(255d * (1d - tint) + paletteColor.xds() * tint);
                        int blueValue = (int)Math.Round(255d * (1d - tint) + paletteColor.xdu() * tint);
                        // Only the upper bound is clamped before the byte cast.
                        red = redValue < 255 ? (byte)redValue : (byte)255;
                        green = greenValue < 255 ? (byte)greenValue : (byte)255;
                        blue = blueValue < 255 ? (byte)blueValue : (byte)255;
                    }

                    break;
                case CdrColorModel.Cmyk100X01:
                case CdrColorModel.Cmyk100X02:
                case CdrColorModel.Cmyk100X14:
                case CdrColorModel.Cmyk100X15:
                    {
                        // Bytes on a 0..100 scale become fractions, so 50 becomes 0.5.
                        float[] cmyk = new float[] { first / 100f, second / 100f, third / 100f, fourth / 100f };
                        bool hasProfile = resources.ContainsKey(ibq.brxb(873987641));
                        // A resource profile is used when present; otherwise a container is
                        // obtained from dfw.amwv(), and TransformColor disposes it because
                        // disposeProfile is then true.
                        StreamContainer profile = hasProfile ? resources[ibq.brxb(873987641)] : dfw.amwv().GetStreamContainer();
                        // TransformColor builds a new transform on every call, so each CMYK color
                        // converted here pays that setup cost.
                        byte[] rgb = TransformColor(profile, cmyk, !hasProfile);
                        red = rgb[0];
                        green = rgb[1];
                        blue = rgb[2];
                    }

                    break;
                case CdrColorModel.Cmyk255X03:
                case CdrColorModel.Cmyk255X11:
                    {
                        float[] cmyk = new float[] { first / 255f, second / 255f, third / 255f, fourth / 255f };
                        bool hasProfile = resources.ContainsKey(ibq.brxb(873987641));
                        StreamContainer profile = hasProfile ? resources[ibq.brxb(873987641)] : dfw.amwv().GetStreamContainer();
                        byte[] rgb = TransformColor(profile, cmyk, !hasProfile);
                        red = rgb[0];
                        green = rgb[1];
                        blue = rgb[2];
                    }

                    break;
                // Each channel is the complement of its byte, so first 255 gives red 0.
                case CdrColorModel.Cmy:
                    red = (byte)(255 - first);
                    green = (byte)(255 - second);
                    blue = (byte)(255 - third);
                    break;
                // The low byte is blue and the third byte is red, the reverse of Rgb255.
                case CdrColorModel.Rgb100:
                    red = third;
                    green = second;
                    blue = first;
                    break;
                case CdrColorModel.Hsb:
                    {
                        // Hue comes from the low 16 bits, and values above 360 are brought down by
                        // repeated subtraction.
                        short hue = (short)(second << 8 | first);
                        double saturation = third / 255d;
                        double brightness = fourth / 255d;
                        while (hue > 360)
                        {
                            hue -= 360;
                        }

                        double redPart, greenPart, bluePart;
                        // Each third of the hue circle ramps two channels. For example, hue 60
                        // gives redPart 1 and greenPart 1, which is yellow; hue 0 gives redPart 2,
                        // which is capped to 1 below.
                        if (hue < 120)
                        {
                            redPart = (120 - hue) / 60d;
                            greenPart = hue / 60d;
                            bluePart = 0d;
                        }
                        else if (hue < 240)
                        {
                            redPart = 0d;
                            greenPart = (240 - hue) / 60d;
                            bluePart = (hue - 120) / 60d;
                        }
                        else
                        {
                            redPart = (hue - 240) / 60d;
                            greenPart = 0d;
                            bluePart = (360 - hue) / 60d;
                        }

                        // Each channel is mixed toward white by (1 - saturation) and then scaled
                        // by brightness. With saturation 1, brightness 1 and hue 60 the result is
                        // 255, 255, 0.
                        red = (byte)Math.Round(255d * (1d - saturation + saturation * (redPart > 1d ? 1d : redPart)) * brightness);
                        green = (byte)Math.Round(255d * (1d - saturation + saturation * (greenPart > 1d ? 1d : greenPart)) * brightness);
                        blue = (byte)Math.Round(255d * (1d - saturation + saturation * (bluePart > 1d ? 1d : bluePart)) * brightness);
                    }

                    break;
                case CdrColorModel.Hls:
                    {
                        short hue = (short)(second << 8 | first);
                        // For this model the third byte is lightness and the fourth is saturation,
                        // the reverse of the HSB layout.
                        double lightness = third / 255d;
                        double saturation = fourth / 255d;
                        while (hue > 360)
                        {
                            hue -= 360;
                        }

                        double redPart, greenPart, bluePart;
                        if (hue < 120)
                        {
                            redPart = (120 - hue) / 60d;
                            greenPart = hue / 60d;
                            bluePart = 0d;
                        }
                        else if (hue < 240)
                        {
                            redPart = 0d;
                            greenPart = (240 - hue) / 60d;
                            bluePart = (hue - 120) / 60d;
                        }
                        else
                        {
                            redPart = (hue - 240) / 60d;
                            greenPart = 0d;
                            bluePart = (360 - hue) / 60d;
                        }

                        // Each level runs from 1 - saturation up to 1 + saturation, so full
                        // saturation gives 0 to 2 and zero saturation gives 1.
                        double redLevel = 2d * saturation * (redPart > 1d ? 1d : redPart) + 1d - saturation;
                        double greenLevel = 2d * saturation * (greenPart > 1d ? 1d : greenPart) + 1d - saturation;
                        double blueLevel = 2d * saturation * (bluePart > 1d ? 1d : bluePart) + 1d - saturation;
                        // The two branches meet at lightness 0.5. Below it, levels are scaled by
                        // lightness; above it, they are blended toward white.
                        if (lightness < 0.5)
                        {
                            red = (byte)Math.Round(255d * lightness * redLevel);
                            green = (byte)Math.Round(255d * lightness * greenLevel);
                            blue = (byte)Math.Round(255d * lightness * blueLevel);
                        }
                        else
                        {
                            // At lightness 1 (third byte 255) the level term drops out and every
                            // channel becomes 255, whatever the hue.
                            red = (byte)Math.Round(255d * ((1d - lightness) * redLevel + 2d * lightness - 1d));
                            green = (byte)Math.Round(255d * ((1d - lightness) * greenLevel + 2d * lightness - 1d));
                            blue = (byte)Math.Round(255d * ((1d - lightness) * blueLevel + 2d * lightness - 1d));
                        }
                    }

                    break;
                // Any non-zero low byte gives white; only 0 gives black.
                case CdrColorModel.Bw:
                    red = (byte)((first == 0) ? 0 : 255);
                    green = (byte)((first == 0) ? 0 : 255);
                    blue = (byte)((first == 0) ? 0 : 255);
                    break;
                case CdrColorModel.Grayscale:
                    red = first;
                    green = first;
                    blue = first;
                    break;
                case CdrColorModel.Yiq255:
                    {
                        // Each byte is mapped so that 100 is the midpoint: values below 100 are
                        // divided by 100 and values above by 155, giving -1..1.
                        double luma = first;
                        double inPhase = second;
                        double quadrature = third;
                        luma -= 100.0;
                        if (luma < 0)
                        {
                            luma /= 100.0;
                        }
                        else
                        {
                            luma /= 155.0;
                        }

                        // Luma is moved from -1..1 into 0..1. The byte 100 gives 0.5, so 100, 100,
                        // 100 yields gray 128 after rounding.
                        luma *= 0.5;
                        luma += 0.5;
                        inPhase -= 100.0;
                        if (inPhase <= 0)
                        {
                            inPhase /= 100.0;
                        }
                        else
                        {
                            inPhase /= 155.0;
                        }

                        inPhase *= 0.5957;
                        quadrature -= 100.0;
                        if (quadrature <= 0)
                        {
                            quadrature /= 100.0;
                        }
                        else
                        {
                            quadrature /= 155.0;
                        }

                        quadrature *= 0.5226;
                        double redLevel = luma + (0.9563 * inPhase) + (0.621 * quadrature);
                        double greenLevel = luma - (0.2127 * inPhase) - (0.6474 * quadrature);
                        double blueLevel = luma - (1.107 * inPhase) + (1.7046 * quadrature);
                        // Each level is clamped to 0..1 so the byte conversion below cannot wrap.
                        if (redLevel > 1)
                        {
                            redLevel = 1;
                        }

                        if (redLevel < 0)
                        {
                            redLevel = 0;
                        }

                        if (greenLevel > 1)
                        {
                            greenLevel = 1;
                        }

                        if (greenLevel < 0)
                        {
                            greenLevel = 0;
                        }

                        if (blueLevel > 1)
                        {
                            blueLevel = 1;
                        }

                        if (blueLevel < 0)
                        {
                            blueLevel = 0;
                        }

                        red = (byte)Math.Round(255 * redLevel);
                        green = (byte)Math.Round(255 * greenLevel);
                        blue = (byte)Math.Round(255 * blueLevel);
                    }

                    break;
                case CdrColorModel.LabX0C:
                    {
                        byte[] rgb;
                        // With a profile, L is rescaled from 0..255 to 0..100 (255 becomes 100)
                        // while a and b are passed as signed values. Without a profile, LabToRgb
                        // reads a and b as signed bytes.
                        if (resources.ContainsKey(ibq.brxb(873987628)))
                        {
                            float[] lab = new float[] { first * 100f / 255f, (sbyte)second, (sbyte)third };
                            StreamContainer profile = resources[ibq.brxb(873987628)];
                            rgb = TransformColor(profile, lab, false);
                        }
                        else
                        {
                            rgb = LabToRgb(new byte[] { first, second, third });
                        }

                        red = rgb[0];
                        green = rgb[1];
                        blue = rgb[2];
                    }

                    break;
                case CdrColorModel.LabX12:
                    {
                        byte[] rgb;
                        // Unlike LabX0C, a and b are stored here with 128 as zero, so 128 is
                        // subtracted before they are passed on.
                        if (resources.ContainsKey(ibq.brxb(873987628)))
                        {
                            float[] lab = new float[]
                            {
                                first * 100f / 255f,
                                second - 128,
                                third - 128
                            };
                            StreamContainer profile = resources[ibq.brxb(873987628)];
                            rgb = TransformColor(profile, lab, false);
                        }
                        else
                        {
                            // second - 128 wraps within a byte, and LabToPelvilia reads it back as
                            // signed. For example, 100 becomes 228, which is read as -28; 200
                            // becomes 72.
                            rgb = LabToRgb(new byte[]
                            {
                                first,
                                (byte)(second - 128),
                                (byte)(third - 128)
                            });
                        }

                        red = rgb[0];
                        green = rgb[1];
                        blue = rgb[2];
                    }

                    break;
                // The low byte is red, the reverse of Rgb100.
                case CdrColorModel.Rgb255:
                    red = first;
                    green = second;
                    blue = third;
                    break;
                default:
                    break;
            }

            // Opacity is inverted into alpha, so an Opacity of 0 gives alpha 255 and
            // ParseCdrColor's default of 100 gives alpha 155. Because 255 << 24 sets the top bit,
            // opaque colors come out as negative ints.
            result = (255 - opacity) << 24 | red << 16 | green << 8 | blue;
        }

        return result;
    }

    /// <summary>
    /// Unknown names return model value 0, which ToArgbColor treats as a palette index with a tint.
    /// </summary>
    internal static CdrColorModel ParseColorModel(string name)
    {
        name = name.ToUpper();
        CdrColorModel result;
        if (ColorModelLookup.ContainsKey(name))
        {
            result = ColorModelLookup[name];
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Reads a comma-separated color: parts[0] names the model, parts[1] is skipped, and the
    /// component values start at parts[2]. The last value read is stored in components[4] and
    /// becomes Opacity.
    /// </summary>
    internal static CdrColor ParseCdrColor(string value)
    {
        string[] parts = value.Split(new char[1] { ',' });
        CdrColor result;
        // With fewer than two parts the result has Opacity 100 and the default model and value.
        if (parts.Length < 2)
        {
            result = new CdrColor() { Opacity = 100 };
        }
        else
        {
            CdrColor color = new CdrColor();
            color.Opacity = 100;
            color.ColorModel = ParseColorModel(parts[0]);
            byte[] components = new byte[5];
            switch (color.ColorModel)
            {
                case CdrColorModel.Cmyk100X01:
                case CdrColorModel.Cmyk255X03:
                    // CMYK entries need at least eight parts but read only parts 2 to 6: four inks
                    // plus the fifth value. A short entry gives a new CdrColor with no Opacity
                    // set, not null.
                    if (parts.Length < 8)
                    {
                        return new CdrColor();
                    }

                    components[0] = (byte)exg.aznx(parts[2], 0);
                    components[1] = (byte)exg.aznx(parts[3], 0);
                    components[2] = (byte)exg.aznx(parts[4], 0);
                    components[3] = (byte)exg.aznx(parts[5], 0);
                    components[4] = (byte)exg.aznx(parts[6], 0);
                    break;
                case CdrColorModel.Cmy:
                case CdrColorModel.Rgb100:
                case CdrColorModel.Hsb:
                case CdrColorModel.Hls:
                case CdrColorModel.Yiq255:
                case CdrColorModel.LabX0C:
                case CdrColorModel.Rgb255:
                    // A short entry returns null here, unlike the CMYK case above.
                    if (parts.Length < 7)
                    {
                        return null;
                    }

                    components[0] = (byte)exg.aznx(parts[2], 0);
                    components[1] = (byte)exg.aznx(parts[3], 0);
                    components[2] = (byte)exg.aznx(parts[4], 0);
                    // The fifth value goes to components[4], so components[3] stays 0 and the
                    // fourth byte of ColorValue is 0.
                    components[4] = (byte)exg.aznx(parts[5], 0);
                    break;
                case CdrColorModel.Bw:
                case CdrColorModel.Grayscale:
                    // Eight parts are not needed, but seven are still required even though only
                    // parts 2 and 3 are read.
                    if (parts.Length < 7)
                    {
                        return null;
                    }

                    components[0] = (byte)exg.aznx(parts[2], 0);
                    components[4] = (byte)exg.aznx(parts[3], 0);
                    break;
                default:
                    break;
            }

            // components[0] lands in the low byte. For example, values 10, 20 and 30 give
            // ColorValue 0x001E140A.
            color.ColorValue = components[0] | (components[1] << 8) | (components[2] << 0x10) | (components[3] << 0x18);
            // The fifth value is turned into Opacity by 255 - v / 100 * 255 and truncated, so 100
            // gives 0, 50 gives 127 (127.5 truncated) and 0 gives 255. Unknown models leave it 0,
            // so Opacity becomes 255.
            color.Opacity = (byte)(255f - ((components[4] / 100f) * 255f));
            result = color;
        }

        return result;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Converts four-byte CMYK rows from a buffer through one transform that is built before the
    /// first row and shared by every pixel. maxValue is the byte value that means a full ink.
    /// </summary>
    private static unsafe void ConvertCmyk(PixelRows source, PixelRows destination, int width, int height, int bytesPerLine, ResourceMap resources, byte maxValue, byte alpha, int offset)
    {
        CheckRowSize(width, 4, bytesPerLine);
        BufferRowConverter converter = new BufferRowConverter();
        converter.Alpha = alpha;
        converter.Width = width;
        // A fresh converter instance is set up with the profile; ConvertPixels then calls its cfxa
        // for each pixel.
        converter.Transform = new CdrColorConverter();
        converter.Components = new float[4];
        bool hasProfile = resources.ContainsKey(ibq.brxb(873987641));
        StreamContainer profile = hasProfile ? resources[ibq.brxb(873987641)] : dfw.amwv().GetStreamContainer();
        // The target container and its stream are only needed during setup and are disposed as
        // soon as setup returns.
        using (StreamContainer target = dfw.amww().GetStreamContainer())
        {
            converter.Transform.__n634096d3be4f3d64649a6c01(profile, target, false, false);
            target.Stream.Dispose();
        }

        // Only the container from dfw.amwv() is disposed here; a profile taken from resources is
        // left for its owner.
        if (!hasProfile)
        {
            profile.Stream.Dispose();
            profile.Dispose();
        }

        converter.OutputIndex = offset;
        int sourceOffset = 0;
        int position = offset;
        int rowSize = converter.Width * 4;
        // For maxValue 100, a byte of 50 becomes 0.5; for 255, a byte of 255 becomes 1.
        converter.Scale = 1f / maxValue;
        for (int row = 0; row < height; row++)
        {
            byte[] input = (byte[])source.Buffer.yeb().Invoke(sourceOffset, bytesPerLine);
            byte[] output = new byte[rowSize];
            // The handler is created on the first row and reused, keeping the same converter and
            // Components array for all rows.
            kn.qdf(input, output, converter.Handler ?? (converter.Handler = new kn.ConversionDelegate(converter.ConvertPixels)));
            destination.Buffer.ydz().Invoke(output, position, output.Length);
            sourceOffset += bytesPerLine;
            position += rowSize;
        }
    }

    /// <summary>
    /// Stream counterpart of the overload above: rows come from ReadRow, and the input and output
    /// arrays are reused across rows.
    /// </summary>
    private static unsafe void ConvertCmyk(System.IO.Stream source, PixelRows destination, int width, int height, int bytesPerLine, ResourceMap resources, byte maxValue, byte alpha, int offset)
    {
        CheckRowSize(width, 4, bytesPerLine);
        StreamRowConverter converter = new StreamRowConverter();
        converter.Alpha = alpha;
        converter.Width = width;
        converter.Transform = new CdrColorConverter();
        converter.Components = new float[4];
        bool hasProfile = resources.ContainsKey(ibq.brxb(873987641));
        StreamContainer profile = hasProfile ? resources[ibq.brxb(873987641)] : dfw.amwv().GetStreamContainer();
        using (StreamContainer target = dfw.amww().GetStreamContainer())
        {
            converter.Transform.__n634096d3be4f3d64649a6c01(profile, target, false, false);
            target.Stream.Dispose();
        }

        if (!hasProfile)
        {
            profile.Stream.Dispose();
            profile.Dispose();
        }

        converter.OutputIndex = offset;
        int position = offset;
        int rowSize = converter.Width * 4;
        converter.Scale = 1f / maxValue;
        byte[] input = new byte[bytesPerLine];
        byte[] output = new byte[rowSize];
        for (int row = 0; row < height; row++)
        {
            ReadRow(source, input, bytesPerLine);
            kn.qdf(input, output, converter.Handler ?? (converter.Handler = new kn.ConversionDelegate(converter.ConvertPixels)));
            destination.Buffer.ydz().Invoke(output, position, output.Length);
            position += rowSize;
        }
    }

    /// <summary>
    /// Guards the row loops: the packed output row (width * 4) must fit in an int, and a source row
    /// must hold width * bytesPerPixel bytes. For example, width 10 at 3 bytes per pixel passes
    /// with a 32-byte line and fails with a 28-byte one.
    /// </summary>
    private static void CheckRowSize(int width, int bytesPerPixel, int bytesPerLine)
    {
        // The widths are multiplied as long so a huge width is rejected instead of wrapping to a
        // small or negative size.
        if (width < 0 || bytesPerPixel < 0 || bytesPerPixel > 4 || bytesPerLine < 0
            || (long)width * 4 > int.MaxValue || (long)width * bytesPerPixel > bytesPerLine)
        {
            throw new ArgumentException("Bitmap row size does not match its width and pixel format.");
        }
    }

    /// <summary>
    /// Fills buffer with exactly count bytes, looping because Stream.Read may return fewer bytes
    /// than asked for.
    /// </summary>
    private static void ReadRow(System.IO.Stream stream, byte[] buffer, int count)
    {
        int total = 0;
        while (total < count)
        {
            int read = stream.Read(buffer, total, count - total);
            if (read <= 0)
            {
                // At end of stream the unread tail is zeroed, so a short stream gives zero bytes
                // rather than stale data from the previous row.
                Array.Clear(buffer, total, count - total);
                break;
            }

            total += read;
        }
    }

    /// <summary>
    /// Converts one set of components with a new transform. Set disposeProfile only when the caller
    /// obtained the profile just for this call, since it is disposed after setup.
    /// </summary>
    private static byte[] TransformColor(StreamContainer profile, float[] components, bool disposeProfile)
    {
        CdrColorConverter transform = new CdrColorConverter();
        using (StreamContainer target = dfw.amww().GetStreamContainer())
        {
            transform.__n634096d3be4f3d64649a6c01(profile, target, false, false);
            target.Stream.Dispose();
        }

        if (disposeProfile)
        {
            profile.Stream.Dispose();
            profile.Dispose();
        }

        // cfxa returns an array whose first three entries the callers read as red, green and blue.
        return transform.cfxa(components);
    }

    /// <summary>
    /// LabToPelvilia returns its outputs in the order referenceY, referenceX, referenceZ, y, x, z. So
    /// pelvilia[0] * pelvilia[3] is Y, pelvilia[1] * pelvilia[4] is X and pelvilia[2] * pelvilia[5] is Z, and reordering the out
    /// arguments swaps the axes.
    /// </summary>
    private static byte[] LabToRgb(byte[] lab)
    {
        double[] pelvilia = new double[6];
        LabToPelvilia(lab[0], lab[1], lab[2], out pelvilia[0], out pelvilia[1], out pelvilia[2], out pelvilia[3], out pelvilia[4], out pelvilia[5]);
        double y = pelvilia[0] * pelvilia[3];
        double x = pelvilia[1] * pelvilia[4];
        double z = pelvilia[2] * pelvilia[5];
        int[] rgb = new int[3];
        // x and y are passed in the order PelviliaToRgb expects, undoing the swapped order of the
        // outputs above.
        PelviliaToRgb(x, y, z, out rgb[0], out rgb[1], out rgb[2]);
        return new byte[] { (byte)rgb[0], (byte)rgb[1], (byte)rgb[2] };
    }

    /// <summary>
    /// Applies the sRGB matrix and transfer curve to values on a 0..100 scale. For L 255 with a and
    /// b 0, the inputs are the reference white, and each linear value comes out at about 1.0, which
    /// is white.
    /// </summary>
    private static void PelviliaToRgb(double x, double y, double z, out int red, out int green, out int blue)
    {
        double scaledX = x / 100d;
        double scaledY = y / 100d;
        double scaledZ = z / 100d;
        // Dividing by 100 first puts the reference white's Y at 1.0, the scale the matrix expects.
        double redLinear = scaledX * 3.2406 + scaledY * -1.5372 + scaledZ * -0.4986;
        double greenLinear = scaledX * -0.9689 + scaledY * 1.8758 + scaledZ * 0.0415;
        double blueLinear = scaledX * 0.0557 + scaledY * -0.204 + scaledZ * 1.057;
        // Above 0.0031308 the sRGB power curve with exponent 1/2.4 is used; at or below it, a
        // linear segment with slope 12.92.
        if (redLinear > 0.0031308)
        {
            redLinear = 1.055 * Math.Pow(redLinear, 0.4166666666666667) - 0.055;
        }
        else
        {
            redLinear = 12.92 * redLinear;
        }

        if (greenLinear > 0.0031308)
        {
            greenLinear = 1.055 * Math.Pow(greenLinear, 0.4166666666666667) - 0.055;
        }
        else
        {
            greenLinear = 12.92 * greenLinear;
        }

        if (blueLinear > 0.0031308)
        {
            blueLinear = 1.055 * Math.Pow(blueLinear, 0.4166666666666667) - 0.055;
        }
        else
        {
            blueLinear = 12.92 * blueLinear;
        }

        // The cast truncates rather than rounds, so 254.9 becomes 254; the clamps below then catch
        // values outside 0..255 from out-of-gamut colors.
        red = (int)(redLinear * 255d);
        green = (int)(greenLinear * 255d);
        blue = (int)(blueLinear * 255d);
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
    /// Converts byte Lab to the reference white and to ratios relative to it; LabToRgb multiplies
    /// each pair to get absolute values.
    /// </summary>
    private static void LabToPelvilia(byte lightness, byte a, byte b, out double referenceY, out double referenceX, out double referenceZ, out double y, out double x, out double z)
    {
        // These are the D65 reference white values, with Y at 100.
        referenceX = 95.047;
        referenceY = 100d;
        referenceZ = 108.883;
        // L is rescaled from 0..255 to 0..100 and truncated, so 255 gives 100 and 128 gives 50.
        int scaledLightness = (int)(lightness * 100d / 255d);
        // a and b are read as signed bytes, so 200 becomes -56.
        int signedA = (sbyte)a;
        int signedB = (sbyte)b;
        // This is the standard Lab inverse: y = (L + 16) / 116, with x and z offset from it by a /
        // 500 and b / 200. For L 100 and a and b 0, all three are 1.
        y = (scaledLightness + 16d) / 116d;
        x = signedA / 500d + y;
        z = y - signedB / 200d;
        // 0.008856 is the usual Lab cube threshold. Above it the cube is used; below it the linear
        // segment.
        if (Math.Pow(y, 3d) > 0.008856)
        {
            y = Math.Pow(y, 3d);
        }
        else
        {
            // 0.137931... is 16 / 116, the offset of the linear segment, which is divided by its
            // slope 7.787.
            y = (y - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(x, 3d) > 0.008856)
        {
            x = Math.Pow(x, 3d);
        }
        else
        {
            x = (x - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(z, 3d) > 0.008856)
        {
            z = Math.Pow(z, 3d);
        }
        else
        {
            z = (z - 0.13793103396892548) / 7.787;
        }
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Holds the settings for the stream path of ConvertCmyk, so the delegate bound to
    /// ConvertPixels can read them. Its indices are fields, so they are reset at the start of every
    /// row.
    /// </summary>
    private sealed class StreamRowConverter
    {
        internal int InputIndex;
        internal int OutputIndex;
        internal int PixelIndex;
        internal int ComponentIndex;
        internal float[] Components;
        internal float Scale;
        internal byte[] Rgb;
        internal CdrColorConverter Transform;
        internal byte Alpha;
        internal int Width;
        internal kn.ConversionDelegate Handler;

        internal unsafe void ConvertPixels(byte* source, byte* target)
        {
            InputIndex = 0;
            OutputIndex = 0;
            for (PixelIndex = 0; PixelIndex < Width; PixelIndex++)
            {
                for (ComponentIndex = 0; ComponentIndex < 4; ComponentIndex++)
                {
                    // Reads four bytes per pixel, scaled by Scale into the shared Components array
                    // that is passed to the transform.
                    Components[ComponentIndex] = source[InputIndex++] * Scale;
                }

                Rgb = Transform.cfxa(Components);
                // The transform's red, green, blue come back in that order and are written
                // reversed, giving blue, green, red, alpha in memory.
                target[OutputIndex++] = Rgb[2];
                target[OutputIndex++] = Rgb[1];
                target[OutputIndex++] = Rgb[0];
                target[OutputIndex++] = Alpha;
            }
        }
    }

    /// <summary>
    /// Holds the alpha and width that BitmapRowConverter's row methods read through State.
    /// </summary>
    private sealed class BitmapState
    {
        internal byte Alpha;
        internal int Width;
    }

    /// <summary>
    /// Holds the per-bitmap settings for ConvertBitmap's row delegates. Position restarts at 0 on
    /// each call because output is one row.
    /// </summary>
    private sealed class BitmapRowConverter
    {
        internal int Position;
        internal int BytesPerPixel;
        internal float BlueScale;
        internal byte Blue;
        internal float GreenScale;
        internal byte Green;
        internal float RedScale;
        internal byte Red;
        internal BitmapState State;
        internal kn.ConversionDelegate CopyHandler;
        internal kn.ConversionDelegate GrayscaleHandler;

        /// <summary>
        /// Copies BytesPerPixel bytes of each pixel into a four-byte slot and then writes alpha at
        /// offset 3.
        /// </summary>
        internal unsafe void CopyWithAlpha(byte* source, byte* target)
        {
            Position = 0;
            int sourceIndex = 0;
            for (int pixel = 0; pixel < State.Width; pixel++)
            {
                for (int i = 0; i < BytesPerPixel; i++)
                {
                    target[Position + i] = source[sourceIndex + i];
                }

                target[Position + 3] = State.Alpha;
                Position += 4;
                sourceIndex += BytesPerPixel;
            }
        }

        /// <summary>
        /// Expands one gray byte per pixel into four bytes: blue, green, red, then alpha.
        /// </summary>
        internal unsafe void ExpandGrayscale(byte* source, byte* target)
        {
            Position = 0;
            for (int pixel = 0; pixel < State.Width; pixel++)
            {
                int level = source[pixel];
                // Computed as level * scale + tint, so level 0 gives the tint and level 255 gives
                // 255. The float result is truncated by the byte cast.
                target[Position] = (byte)(level * BlueScale + Blue);
                target[Position + 1] = (byte)(level * GreenScale + Green);
                target[Position + 2] = (byte)(level * RedScale + Red);
                target[Position + 3] = State.Alpha;
                Position += 4;
            }
        }
    }

    /// <summary>
    /// Same row logic as BitmapRowConverter, reading its alpha and width from a StreamBitmapState;
    /// used by ConvertBitmapToStream.
    /// </summary>
    private sealed class BitmapStreamRowConverter
    {
        internal int Position;
        internal int BytesPerPixel;
        internal float BlueScale;
        internal byte Blue;
        internal float GreenScale;
        internal byte Green;
        internal float RedScale;
        internal byte Red;
        internal StreamBitmapState State;
        internal kn.ConversionDelegate CopyHandler;
        internal kn.ConversionDelegate GrayscaleHandler;

        internal unsafe void CopyWithAlpha(byte* source, byte* target)
        {
            Position = 0;
            int sourceIndex = 0;
            for (int pixel = 0; pixel < State.Width; pixel++)
            {
                for (int i = 0; i < BytesPerPixel; i++)
                {
                    target[Position + i] = source[sourceIndex + i];
                }

                target[Position + 3] = State.Alpha;
                Position += 4;
                sourceIndex += BytesPerPixel;
            }
        }

        internal unsafe void ExpandGrayscale(byte* source, byte* target)
        {
            Position = 0;
            for (int pixel = 0; pixel < State.Width; pixel++)
            {
                int level = source[pixel];
                target[Position] = (byte)(level * BlueScale + Blue);
                target[Position + 1] = (byte)(level * GreenScale + Green);
                target[Position + 2] = (byte)(level * RedScale + Red);
                target[Position + 3] = State.Alpha;
                Position += 4;
            }
        }
    }

    /// <summary>
    /// Holds the alpha and width for BitmapStreamRowConverter.
    /// </summary>
    private sealed class StreamBitmapState
    {
        internal byte Alpha;
        internal int Width;
    }

    /// <summary>
    /// Holds the settings for the buffer path of ConvertCmyk; its ConvertPixels does the same
    /// per-pixel work as StreamRowConverter's.
    /// </summary>
    private sealed class BufferRowConverter
    {
        internal int InputIndex;
        internal int OutputIndex;
        internal int PixelIndex;
        internal int ComponentIndex;
        internal float[] Components;
        internal float Scale;
        internal byte[] Rgb;
        internal CdrColorConverter Transform;
        internal byte Alpha;
        internal int Width;
        internal kn.ConversionDelegate Handler;

        /// <summary>
        /// Converts one row of Width four-byte CMYK pixels into blue, green, red, alpha; bytes past
        /// Width * 4 in the source row are not read.
        /// </summary>
        internal unsafe void ConvertPixels(byte* source, byte* target)
        {
            InputIndex = 0;
            OutputIndex = 0;
            for (PixelIndex = 0; PixelIndex < Width; PixelIndex++)
            {
                for (ComponentIndex = 0; ComponentIndex < 4; ComponentIndex++)
                {
                    Components[ComponentIndex] = source[InputIndex++] * Scale;
                }

                Rgb = Transform.cfxa(Components);
                target[OutputIndex++] = Rgb[2];
                target[OutputIndex++] = Rgb[1];
                target[OutputIndex++] = Rgb[0];
                target[OutputIndex++] = Alpha;
            }
        }
    }

    #endregion
}
