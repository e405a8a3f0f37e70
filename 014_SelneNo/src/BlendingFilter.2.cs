/*
 * Composites the image held in the filter options onto the filter's own pixel rows, using one of
 * sixteen blend modes. ProcessRows picks a BlendFunction for the configured mode and intersects
 * the image's placement with the filter bounds. For each row it loads the overlapping strip of the
 * image and copies pixels outside the overlap through unchanged. Overlapping pixels are unpacked
 * from 32-bit ARGB into premultiplied floats, combined, divided by the union alpha, clamped and
 * repacked. The Hue, Saturation, Color and Luminosity modes share the Lum, Sat, SetLum, SetSat and
 * ClipColor helpers.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed partial class BlendingFilter : RegionCachingFilter
{
    private readonly ImageBlendingFilterOptions _blendingFilterOptions;

    public BlendingFilter(FilterOptionsBase options)
        : base(options)
    {
        // The as-cast leaves the field null for any other options type, and ProcessRows then
        // throws a NullReferenceException on first access.
        _blendingFilterOptions = options as ImageBlendingFilterOptions;
    }

    /// <summary>
    /// source and result are row-major arrays the size of GetBounds(), indexed y * width + x, and
    /// every result entry is written. Rows run in parallel, and each iteration touches only its own
    /// row's indices.
    /// </summary>
    protected override void ProcessRows(IList<int> source, IList<int> result)
    {
        var clipRect = GetBounds();

        // Bounds of intersection between int bitmap and image on which we should draw
        var sourceRect = new Rectangle(_blendingFilterOptions.Position,
            new Size(_blendingFilterOptions.Image.Width, _blendingFilterOptions.Image.Height));
        // fromX, toX, fromY and toY give the overlap relative to the clip, and offsetX and offsetY
        // give where it starts inside the image. Example: clip (10,20,100,50) with the image at
        // (30,40) sized 200x10 overlaps at (30,40,80,10), so fromX is 20, toX 100, fromY 20 and
        // toY 30.
        var correctRect = Rectangle.Intersect(clipRect, sourceRect);
        var fromY = correctRect.Y - clipRect.Y;
        var fromX = correctRect.X - clipRect.X;
        var toY = fromY + correctRect.Height;
        var toX = fromX + correctRect.Width;
        // These are non-zero only when the image starts left of or above the clip. Example: the
        // image at (0,0) sized 50x50 with clip (10,20,100,50) gives offsetX 10 and offsetY 20, so
        // clip row 0 reads image row 20.
        var offsetX = correctRect.X - sourceRect.X;
        var offsetY = correctRect.Y - sourceRect.Y;

        var inHeight = clipRect.Height;
        var clipWidth = clipRect.Width;

        BlendFunction blend;
        // The mode is resolved once before the parallel loop, so an unlisted value throws before
        // any pixel is written.
        var mode = _blendingFilterOptions.BlendingMode;
        switch (mode)
        {
            case BlendingMode.Normal:
                blend = BlendingFunctionNormal;
                break;
            case BlendingMode.Multiply:
                blend = BlendingFunctionMultiply;
                break;
            case BlendingMode.Screen:
                blend = BlendingFunctionScreen;
                break;
            case BlendingMode.Overlay:
                blend = BlendingFunctionOverlay;
                break;
            case BlendingMode.Darken:
                blend = BlendingFunctionDarken;
                break;
            case BlendingMode.Lighten:
                blend = BlendingFunctionLighten;
                break;
            case BlendingMode.ColorDodge:
                blend = BlendingFunctionColorDodge;
                break;
            case BlendingMode.ColorBurn:
                blend = BlendingFunctionColorBurn;
                break;
            case BlendingMode.HardLight:
                blend = BlendingFunctionHardLight;
                break;
            case BlendingMode.SoftLight:
                blend = BlendSoftLight;
                break;
            case BlendingMode.Difference:
                blend = BlendingFunctionDifference;
                break;
            case BlendingMode.Exclusion:
                blend = BlendExclusion;
                break;
            case BlendingMode.Hue:
                blend = BlendHue;
                break;
            case BlendingMode.Saturation:
                blend = BlendSaturation;
                break;
            case BlendingMode.Color:
                blend = BlendColor;
                break;
            case BlendingMode.Luminosity:
                blend = BlendLuminosity;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        ParallelRunner.ParallelForRange(0, inHeight, new Action1<int>((y) =>
        {
            // The image row is offsetY + (y - fromY). Only rows in [fromY, toY) load a strip one
            // pixel high; other rows leave bitArray null and are copied through. A zero-height
            // overlap makes fromY equal toY, so no row loads.
            var yy = offsetY + y - fromY;
            int[] bitArray = null;
            if (y >= fromY && y < toY)
                bitArray = _blendingFilterOptions.Image.LoadArgb32Pixels(
                    new Rectangle(offsetX, yy, correctRect.Width, 1));

            var i = y * clipRect.Width;
            for (var x = 0; x < clipWidth; x++)
            {
                // Alpha is in the top byte. source1 is the filter's pixel; source2 is the image
                // pixel at x - fromX in the loaded strip.
                var source1 = source[i + x];
                if (bitArray != null && x >= fromX && x < toX)
                {
                    var source2 = bitArray[x - fromX];
                    // An all-zero pixel on either side passes the other pixel through and skips
                    // the float work.
                    if (source1 == 0)
                        result[i + x] = source2;
                    else if (source2 == 0)
                        result[i + x] = source1;
                    else
                    {
                        // Channels are scaled to 0..1 and premultiplied by their own alpha.
                        // Example: alpha byte 128 with red 255 gives Alpha 0.502 and Red 0.502.
                        var ca = (source1 >> 24 & 0xff) / 255f;
                        var ba = (source2 >> 24 & 0xff) / 255f;
                        var a = new ColorValue();
                        a.Alpha = ca;
                        a.Red = (source1 >> 16 & 0xff) / 255f * ca;
                        a.Green = (source1 >> 8 & 0xff) / 255f * ca;
                        a.Blue = (source1 & 0xff) / 255f * ca;
                        var b = new ColorValue();
                        b.Alpha = ba;
                        b.Red = (source2 >> 16 & 0xff) / 255f * ba;
                        b.Green = (source2 >> 8 & 0xff) / 255f * ba;
                        b.Blue = (source2 & 0xff) / 255f * ba;
                        // Union coverage: two alphas of 0.5 give 1 - 0.5 * 0.5 = 0.75. It is zero
                        // only when both alpha bytes are zero.
                        var alpha = 1 - (1 - ca) * (1 - ba);
                        // A side whose alpha byte is zero but whose colour bytes are not
                        // premultiplies to all zeros, so the branches after this one pass the
                        // other pixel through.
                        if (alpha == 0f)
                        {
                            result[i + x] = 0;
                        }
                        else if (a.Alpha == 0f && a.Red == 0f && a.Green == 0f && a.Blue == 0f)
                            result[i + x] = source2;
                        else if (b.Alpha == 0f && b.Red == 0f && b.Green == 0f && b.Blue == 0f)
                            result[i + x] = source1;
                        else
                        {
                            // Calculate blending colors based on source and target colors. Only when the color is not transparent.
                            var colorInfo = blend(a, b);
                            // a, the filter pixel, is the first (top) argument, and b is the
                            // second. Dividing by the union alpha turns premultiplied colour back
                            // into straight colour. Example for Normal with both pixels at Alpha
                            // 0.5 and Red 0.5: 0.5 * 0.5 + 0.5 = 0.75, and 0.75 / 0.75 = 1.
                            var finalR = colorInfo.Red / alpha;
                            var finalG = colorInfo.Green / alpha;
                            var finalB = colorInfo.Blue / alpha;
                            // Adding 0.5 rounds on the byte cast: 0.6 gives 153.5, which is stored
                            // as 153.
                            var fa = (byte) (Cut(alpha) * 255 + 0.5f);
                            var fr = (byte) (Cut(finalR) * 255 + 0.5f);
                            var fg = (byte) (Cut(finalG) * 255 + 0.5f);
                            var fb = (byte) (Cut(finalB) * 255 + 0.5f);
                            result[i + x] = fa << 24 | fr << 16 | fg << 8 | fb;
                        }
                    }
                }
                else
                    result[i + x] = source1;
            }
        }));
    }

    /// <summary>
    /// Both arguments and the result are premultiplied. ProcessRows reads only the returned RGB and
    /// uses its own union alpha.
    /// </summary>
    public delegate ColorValue BlendFunction(ColorValue topColor, ColorValue bottomColor);

    /// <summary>
    /// Each side's colour shows where the other is transparent, plus the product where both cover.
    /// With both opaque this reduces to top * bottom, for example 0.5 * 0.4 = 0.2.
    /// </summary>
    private static ColorValue BlendingFunctionMultiply(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (1 - top.Alpha) * bottom.Red + (1 - bottom.Alpha) * top.Red + top.Red * bottom.Red;
        newC.Green = (1 - top.Alpha) * bottom.Green + (1 - bottom.Alpha) * top.Green + top.Green * bottom.Green;
        newC.Blue = (1 - top.Alpha) * bottom.Blue + (1 - bottom.Alpha) * top.Blue + top.Blue * bottom.Blue;
        return newC;
    }

    /// <summary>
    /// Source-over with the first argument on top; an opaque top gives the top colour alone.
    /// </summary>
    private static ColorValue BlendingFunctionNormal(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (1 - top.Alpha) * bottom.Red + top.Red;
        newC.Green = (1 - top.Alpha) * bottom.Green + top.Green;
        newC.Blue = (1 - top.Alpha) * bottom.Blue + top.Blue;
        return newC;
    }

    /// <summary>
    /// Ignores alpha: 0.5 and 0.4 give 0.9 - 0.2 = 0.7.
    /// </summary>
    private static ColorValue BlendingFunctionScreen(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = bottom.Red + top.Red - top.Red * bottom.Red;
        newC.Green = bottom.Green + top.Green - top.Green * bottom.Green;
        newC.Blue = bottom.Blue + top.Blue - top.Blue * bottom.Blue;
        return newC;
    }

    /// <summary>
    /// Takes the smaller of the two source-over orders for each channel. With both pixels opaque
    /// this is min(top, bottom).
    /// </summary>
    private static ColorValue BlendingFunctionDarken(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = Math.Min((1 - top.Alpha) * bottom.Red + top.Red, (1 - bottom.Alpha) * top.Red + bottom.Red);
        newC.Green = Math.Min((1 - top.Alpha) * bottom.Green + top.Green, (1 - bottom.Alpha) * top.Green + bottom.Green);
        newC.Blue = Math.Min((1 - top.Alpha) * bottom.Blue + top.Blue, (1 - bottom.Alpha) * top.Blue + bottom.Blue);
        return newC;
    }

    /// <summary>
    /// Uses the same two source-over terms as Darken and keeps the larger.
    /// </summary>
    private static ColorValue BlendingFunctionLighten(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = Math.Max((1 - top.Alpha) * bottom.Red + top.Red, (1 - bottom.Alpha) * top.Red + bottom.Red);
        newC.Green = Math.Max((1 - top.Alpha) * bottom.Green + top.Green, (1 - bottom.Alpha) * top.Green + bottom.Green);
        newC.Blue = Math.Max((1 - top.Alpha) * bottom.Blue + top.Blue, (1 - bottom.Alpha) * top.Blue + bottom.Blue);
        return newC;
    }

    /// <summary>
    /// 2 * bottom &lt; bottom.Alpha is the premultiplied test for a bottom below one half. With
    /// both pixels opaque, bottom 0.4 and top 0.5 take the first branch and give 2 * 0.5 * 0.4 =
    /// 0.4.
    /// </summary>
    private static ColorValue BlendingFunctionOverlay(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (2 * bottom.Red < bottom.Alpha)
            ? (1 - top.Alpha) * bottom.Red + (1 - bottom.Alpha) * top.Red + 2 * top.Red * bottom.Red
            : ((1 - top.Alpha) * bottom.Red + (1 - bottom.Alpha) * top.Red + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Red) * (top.Alpha - top.Red));
        newC.Green = (2 * bottom.Green < bottom.Alpha)
            ? (1 - top.Alpha) * bottom.Green + (1 - bottom.Alpha) * top.Green + 2 * top.Green * bottom.Green
            : ((1 - top.Alpha) * bottom.Green + (1 - bottom.Alpha) * top.Green + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Green) * (top.Alpha - top.Green));
        newC.Blue = (2 * bottom.Blue < bottom.Alpha)
            ? (1 - top.Alpha) * bottom.Blue + (1 - bottom.Alpha) * top.Blue + 2 * top.Blue * bottom.Blue
            : ((1 - top.Alpha) * bottom.Blue + (1 - bottom.Alpha) * top.Blue + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Blue) * (top.Alpha - top.Blue));
        return newC;
    }

    /// <summary>
    /// Uses Overlay's formula, but the branch is chosen by the top colour instead of the bottom.
    /// </summary>
    private static ColorValue BlendingFunctionHardLight(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (2 * top.Red < top.Alpha)
            ? (1 - bottom.Alpha) * top.Red + (1 - top.Alpha) * bottom.Red + 2 * bottom.Red * top.Red
            : ((1 - bottom.Alpha) * top.Red + (1 - top.Alpha) * bottom.Red + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Red) * (top.Alpha - top.Red));
        newC.Green = (2 * top.Green < top.Alpha)
            ? (1 - bottom.Alpha) * top.Green + (1 - top.Alpha) * bottom.Green + 2 * bottom.Green * top.Green
            : ((1 - bottom.Alpha) * top.Green + (1 - top.Alpha) * bottom.Green + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Green) * (top.Alpha - top.Green));
        newC.Blue = (2 * top.Blue < top.Alpha)
            ? (1 - bottom.Alpha) * top.Blue + (1 - top.Alpha) * bottom.Blue + 2 * bottom.Blue * top.Blue
            : ((1 - bottom.Alpha) * top.Blue + (1 - top.Alpha) * bottom.Blue + top.Alpha * bottom.Alpha - 2 * (bottom.Alpha - bottom.Blue) * (top.Alpha - top.Blue));
        return newC;
    }

    /// <summary>
    /// With both pixels opaque, 0.7 and 0.2 give 0.9 - 2 * 0.2 = 0.5.
    /// </summary>
    private static ColorValue BlendingFunctionDifference(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = top.Red + bottom.Red - 2 * Math.Min(top.Red * bottom.Alpha, bottom.Red * top.Alpha);
        newC.Green = top.Green + bottom.Green - 2 * Math.Min(top.Green * bottom.Alpha, bottom.Green * top.Alpha);
        newC.Blue = top.Blue + bottom.Blue - 2 * Math.Min(top.Blue * bottom.Alpha, bottom.Blue * top.Alpha);
        return newC;
    }

    /// <summary>
    /// No alpha terms. top == 1 is caught before dividing by 1 - top, and the ratio is capped at 1.
    /// Example: bottom 0.3 and top 0.5 give 0.6.
    /// </summary>
    private static ColorValue BlendingFunctionColorDodge(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (top.Red == 1) ? 1 : Math.Min(bottom.Red / (1 - top.Red), 1);
        newC.Green = (top.Green == 1) ? 1 : Math.Min(bottom.Green / (1 - top.Green), 1);
        newC.Blue = (top.Blue == 1) ? 1 : Math.Min(bottom.Blue / (1 - top.Blue), 1);
        return newC;
    }

    private static ColorValue BlendingFunctionColorBurn(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        // Bottom equal to 1 is tested first, then top equal to 0 to avoid dividing by zero. The
        // ratio is capped at 1.
        newC.Red = (bottom.Red == 1) ? 1 : (top.Red == 0) ? 0 : 1 - Math.Min((1 - bottom.Red) / top.Red, 1);
        newC.Green = (bottom.Green == 1) ? 1 : (top.Green == 0) ? 0 : 1 - Math.Min((1 - bottom.Green) / top.Green, 1);
        newC.Blue = (bottom.Blue == 1) ? 1 : (top.Blue == 0) ? 0 : 1 - Math.Min((1 - bottom.Blue) / top.Blue, 1);
        return newC;
    }

    /// <summary>
    /// Ignores alpha and branches at top 0.5. A top of exactly 0.5 leaves bottom unchanged, because
    /// 2 * 0.5 - 1 is 0.
    /// </summary>
    public static ColorValue BlendSoftLight(ColorValue top, ColorValue bottom)
    {
        ColorValue newC = new ColorValue();
        newC.Red = (top.Red < 0.5f)
            ? bottom.Red - (1 - 2 * top.Red) * bottom.Red * (1 - bottom.Red)
            : bottom.Red + (2 * top.Red - 1) * ((float) Math.Sqrt(bottom.Red) - bottom.Red);
        newC.Green = (top.Green < 0.5f)
            ? bottom.Green - (1 - 2 * top.Green) * bottom.Green * (1 - bottom.Green)
            : bottom.Green + (2 * top.Green - 1) * ((float) Math.Sqrt(bottom.Green) - bottom.Green);
        newC.Blue = (top.Blue < 0.5f)
            ? bottom.Blue - (1 - 2 * top.Blue) * bottom.Blue * (1 - bottom.Blue)
            : bottom.Blue + (2 * top.Blue - 1) * ((float) Math.Sqrt(bottom.Blue) - bottom.Blue);
        return newC;
    }

    /// <summary>
    /// 0.7 and 0.2 give 0.9 - 0.28 = 0.62.
    /// </summary>
    public static ColorValue BlendExclusion(ColorValue topColor, ColorValue bottomColor)
    {
        ColorValue newColor = new ColorValue();
        newColor.Red = topColor.Red + bottomColor.Red - 2 * topColor.Red * bottomColor.Red;
        newColor.Green = topColor.Green + bottomColor.Green - 2 * topColor.Green * bottomColor.Green;
        newColor.Blue = topColor.Blue + bottomColor.Blue - 2 * topColor.Blue * bottomColor.Blue;
        return newColor;
    }

    /// <summary>
    /// The result keeps a's channel proportions but takes b's saturation and luminosity.
    /// </summary>
    public static ColorValue BlendHue(ColorValue a, ColorValue b)
    {
        return SetLum(SetSat(a, Sat(b)), Lum(b));
    }

    /// <summary>
    /// The result keeps b's channel proportions, rescaled to a's saturation, at b's luminosity.
    /// </summary>
    public static ColorValue BlendSaturation(ColorValue a, ColorValue b)
    {
        return SetLum(SetSat(b, Sat(a)), Lum(b));
    }

    /// <summary>
    /// Shifts a to b's luminosity.
    /// </summary>
    public static ColorValue BlendColor(ColorValue a, ColorValue b)
    {
        return SetLum(a, Lum(b));
    }

    /// <summary>
    /// Shifts b to a's luminosity.
    /// </summary>
    public static ColorValue BlendLuminosity(ColorValue a, ColorValue b)
    {
        return SetLum(b, Lum(a));
    }

    private static float Lum(ColorValue c)
    {
        // The weights sum to 1, so a grey (v, v, v) gives v.
        return 0.3f * c.Red + 0.59f * c.Green + 0.11f * c.Blue;
    }

    private static float Sat(ColorValue c)
    {
        // A grey gives 0.
        float max = (float) Math.Max(c.Red, Math.Max(c.Green, c.Blue));
        float min = (float) Math.Min(c.Red, Math.Min(c.Green, c.Blue));
        return max - min;
    }

    /// <summary>
    /// Pulls channels that leave 0..1 toward the luminance, keeping it, and carries Alpha over
    /// through the struct copy. Example: (-0.2, 0.5, 0.5) has lum 0.29 and t = 0.29 / 0.49, which
    /// moves red to 0.
    /// </summary>
    private static ColorValue ClipColor(ColorValue c)
    {
        float lum = Lum(c);
        ColorValue newC = c;
        float min = (float) Math.Min(c.Red, Math.Min(c.Green, c.Blue));
        float max = (float) Math.Max(c.Red, Math.Max(c.Green, c.Blue));
        if (min < 0)
        {
            float t = lum / (lum - min);
            newC.Red = lum + (newC.Red - lum) * t;
            newC.Green = lum + (newC.Green - lum) * t;
            newC.Blue = lum + (newC.Blue - lum) * t;
        }

        if (max > 1)
        {
            float t = (1 - lum) / (max - lum);
            newC.Red = lum + (newC.Red - lum) * t;
            newC.Green = lum + (newC.Green - lum) * t;
            newC.Blue = lum + (newC.Blue - lum) * t;
        }

        return newC;
    }

    /// <summary>
    /// Adds one offset to every channel so Lum reaches lum, then clips. Alpha is left at 0.
    /// </summary>
    private static ColorValue SetLum(ColorValue c, float lum)
    {
        var d = lum - Lum(c);
        var ds = new ColorValue {Red = c.Red + d, Green = c.Green + d, Blue = c.Blue + d};
        return ClipColor(ds);
    }

    /// <summary>
    /// Rescales so that max - min equals s, keeping mid's relative place: (0.2, 0.5, 0.8) with s
    /// 0.3 becomes (0, 0.15, 0.3). A grey input is returned unchanged.
    /// </summary>
    private static ColorValue SetSat(ColorValue c, float s)
    {
        ChannelSample[] arr =
        {
            new ChannelSample {PieceType = ColorChannel.R, Value = c.Red},
            new ChannelSample {PieceType = ColorChannel.G, Value = c.Green},
            new ChannelSample {PieceType = ColorChannel.B, Value = c.Blue}
        };
        // ChannelSample is a struct, so min, mid and max are copies. Edits to them leave arr
        // untouched, and the result is rebuilt from these copies by PieceType.
        ChannelSample min = arr[0], mid = arr[1], max = arr[2];
        foreach (var color in arr)
        {
            if (color.Value < min.Value) min = color;
            if (color.Value > max.Value) max = color;
        }

        foreach (var color in arr)
            if (color.PieceType != max.PieceType && color.PieceType != min.PieceType)
                mid = color;
        if (max.Value > min.Value)
        {
            mid.Value = (mid.Value - min.Value) * s / (max.Value - min.Value);
            max.Value = s;
            min.Value = 0;
        }
        else return c;

        ColorValue newC = new ColorValue();
        foreach (var color in new[] {min, mid, max})
        {
            if (color.PieceType == ColorChannel.R) newC.Red = color.Value;
            else if (color.PieceType == ColorChannel.G) newC.Green = color.Value;
            else if (color.PieceType == ColorChannel.B) newC.Blue = color.Value;
        }

        return newC;
    }

    /// <summary>
    /// Keeps blend results that leave 0..1 inside the byte range before the * 255 cast.
    /// </summary>
    private static float Cut(float value)
    {
        return value < 0 ? 0 : (value > 1 ? 1 : value);
    }

    #region Nested type: ChannelSample.

    /// <summary>
    /// Tags a value with its channel so SetSat can reorder values and write them back.
    /// </summary>
    internal struct ChannelSample
    {
        public ColorChannel PieceType;
        public float Value;
    }

    #endregion

    /// <summary>
    /// In ProcessRows, the colour fields are 0..1 values premultiplied by Alpha.
    /// </summary>
    internal struct ColorValue
    {
        public float Alpha;
        public float Red;
        public float Green;
        public float Blue;
    }
}
