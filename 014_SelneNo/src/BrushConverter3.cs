/*
 * Converts brush descriptor objects (SolidFill, HatchPattern, TextureBrushModel,
 * LinearGradientFill, PathGradientBrushData) into the library's native brushes, and converts
 * native brushes back into descriptors. ToGdiBrush picks a private Convert overload from the
 * descriptor's reported FillType, while ToBrushDefinition picks the reverse overload by runtime
 * type checks. Gradient conversions share helpers: ToColorBlend and ToGradientStops turn gradient
 * stops into a ColorBlend and back, and CopyBlend and ToBlend move factor blends. Every member is
 * static and no state is shared between calls; the validation and default-blend factories stand on
 * their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Brushes;
using SelneNo.Extensions;

internal static class BrushConverter3
{
    /// <summary>
    /// A one-entry blend, factor 1 at position 1; ValidateBlend accepts it because its endpoint
    /// checks apply only to two or more entries.
    /// </summary>
    internal static Blend CreateDefaultBlend()
    {
        return new Blend
        {
            Factors = new float[] { 1.0f },
            Positions = new float[] { 1.0f }
        };
    }

    /// <summary>
    /// Black at 0 to white at 1, the smallest blend ValidateColorBlend accepts.
    /// </summary>
    internal static ColorBlend CreateDefaultColorBlend()
    {
        return new ColorBlend
        {
            Colors = new SelneNo.Color[] { SelneNo.Color.Black, SelneNo.Color.White },
            Positions = new float[] { 0, 1 }
        };
    }

    /// <summary>
    /// Checks run in a fixed order: name null, blend null, empty arrays, length mismatch, then
    /// endpoints. The thrown parameter names are fixed strings, and b is only tested for null.
    /// </summary>
    internal static void ValidateBlend(Blend a, string b)
    {
        if (b == null)
        {
            throw new ArgumentNullException("blendName");
        }

        if (a == null)
        {
            throw new ArgumentNullException("blend");
        }

        if (a.Factors.Length == 0)
        {
            throw new ArgumentException("The factors array is empty.");
        }

        if (a.Positions.Length == 0)
        {
            throw new ArgumentException("The positions array is empty.");
        }

        if (a.Factors.Length != a.Positions.Length)
        {
            throw new ArgumentException("The number of factors and number of positions do not match.");
        }

        // Single-entry blends skip the endpoint rule. For example, Positions {0, 0.5, 0.9} fails
        // with the ending message, while Positions {1} with one factor passes.
        if (a.Positions.Length >= 2)
        {
            if (a.Positions[0] != 0)
            {
                throw new ArgumentException("The starting position is not 0.");
            }

            if (a.Positions[a.Positions.Length - 1] != 1)
            {
                throw new ArgumentException("The ending position is not 1.");
            }
        }
    }

    /// <summary>
    /// Stricter than ValidateBlend: at least two colors and two positions, equal counts, and
    /// endpoints always exactly 0 and 1. For example, two colors at {0, 1} pass.
    /// </summary>
    internal static void ValidateColorBlend(ColorBlend a, string b)
    {
        if (b == null)
        {
            throw new ArgumentNullException("blendName");
        }

        if (a == null)
        {
            throw new ArgumentNullException("blend");
        }

        if (a.Colors.Length < 2)
        {
            throw new ArgumentException("The number of colors is less than two.");
        }

        if (a.Positions.Length < 2)
        {
            throw new ArgumentException("The number of positions is less than two.");
        }

        if (a.Positions.Length != a.Colors.Length)
        {
            throw new ArgumentException("The number of colors and number of positions do not match.");
        }

        if (a.Positions[0] != 0)
        {
            throw new ArgumentException("The starting position is not 0.");
        }

        if (a.Positions[a.Positions.Length - 1] != 1)
        {
            throw new ArgumentException("The ending position is not 1.");
        }
    }

    /// <summary>
    /// Rounds each field to five decimals through double, so 0.000004 becomes 0 and 1.0000004
    /// becomes 1. The struct arrives as a copy, so only the returned value carries the change.
    /// </summary>
    public static System.Drawing.RectangleF RoundRectangle(System.Drawing.RectangleF a)
    {
        a.X = (float)Math.Round(a.X, 5);
        a.Y = (float)Math.Round(a.Y, 5);
        a.Width = (float)Math.Round(a.Width, 5);
        a.Height = (float)Math.Round(a.Height, 5);

        return a;
    }

    public static System.Drawing.PointF RoundPoint(System.Drawing.PointF a)
    {
        a.X = (float)Math.Round(a.X, 5);
        a.Y = (float)Math.Round(a.Y, 5);

        return a;
    }

    /// <summary>
    /// The cast in each case relies on GetBrushType matching the object's runtime class; a mismatch
    /// raises InvalidCastException. Unlisted FillType values throw.
    /// </summary>
    public static Brush ToGdiBrush(BrushDescriptor a)
    {
        switch (a.GetBrushType())
        {
        case FillType.Solid: return ConvertSolid((SolidFill)a);
        case FillType.Hatch: return ConvertHatch((HatchPattern)a);
        case FillType.Texture: return ConvertTexture((TextureBrushModel)a);
        case FillType.LinearGradient: return ConvertLinearGradient((LinearGradientFill)a);
        case FillType.PathGradient: return ConvertPathGradient((PathGradientBrushData)a);
        default: throw new InvalidOperationException("The FillMode enumeration type has been updated in GDI+ without adding GetNativeBrush and factory methods in this class.");
        }
    }

    /// <summary>
    /// The runtime type checks decide the conversion; a brush matching none of them throws instead
    /// of returning null.
    /// </summary>
    public static BrushDescriptor ToBrushDefinition(Brush a)
    {
        if (a is SolidBrush)
        {
            return new SolidFill(ImagingConverter.ToSystemColor(((SolidBrush)a).Color));
        }

        if (a is HatchBrush)
        {
            return ConvertHatch((HatchBrush)a);
        }

        if (a is TextureBrush)
        {
            return ConvertTexture((TextureBrush)a);
        }

        if (a is LinearGradientBrushBase)
        {
            return ConvertLinearGradient((LinearGradientBrushBase)a);
        }

        if (a is PathGradientBrushBase)
        {
            return ConvertPathGradient((PathGradientBrushBase)a);
        }

        throw new InvalidOperationException("The FillMode enumeration type has been updated in GDI+ without adding GetNativeBrush and factory methods in this class.");
    }

    /// <summary>
    /// Builds the brush's path by letting a.Path visit a PathBuilder2. With gradient stops it makes
    /// a multicolor brush from padded stops; otherwise it uses the center and surround colors plus
    /// an optional factor blend.
    /// </summary>
    private static Brush ConvertPathGradient(PathGradientBrushData a)
    {
        var path = new PathBuilder2();
        a.Path.Accept(path);

        PathGradientBrushBase nativeBrush;
        if (a.GetGradientStops() != null)
        {
            nativeBrush = new PathMulticolorGradientBrush(path.GetGraphicsPath())
            {
                InterpolationColors = ToColorBlend(a, true)
            };
        }
        else
        {
            // Each surround color is converted one by one into a new array of the same length.
            var col = new SelneNo.Color[a.SurroundColors.Length];
            for (int i = 0; i < col.Length; i++)
            {
                col[i] = ImagingConverter.ToImagingColor(a.SurroundColors[i]);
            }

            nativeBrush = new PathGradientBrush(path.GetGraphicsPath())
            {
                CenterColor = ImagingConverter.ToImagingColor(a.CenterColor),
                SurroundColors = col
            };

            // The factor blend is set only when factors exist; ToBlend pairs them with the
            // descriptor's positions as returned.
            if (a.GetBlendFactors() != null)
            {
                ((PathGradientBrush)nativeBrush).Blend = ToBlend(a);
            }
        }

        // Applied after either branch so both brush kinds get the same transform, wrap mode and
        // center point.
        nativeBrush.MultiplyTransform(ImagingConverter.ToImagingMatrix(a.GetTransform()));
        nativeBrush.WrapMode = a.GetWrapMode();
        nativeBrush.CenterPoint = new PointF(a.CenterPoint.X, a.CenterPoint.Y);
        return nativeBrush;
    }

    /// <summary>
    /// A null GraphicsPath becomes an empty CompositeShape. Focus scales, transform and wrap mode
    /// are copied for any subtype. PathGradientBrush adds blend and colors;
    /// PathMulticolorGradientBrush adds stops.
    /// </summary>
    private static PathGradientBrushData ConvertPathGradient(PathGradientBrushBase a)
    {
        var blend = a;
        PathGradientBrushData pg = null;
        if (blend.GraphicsPath != null)
        {
            pg = new PathGradientBrushData(GdiConverter.ToGdiPath(blend.GraphicsPath), a.CenterPoint.ToGdiPoint());
        }
        else
        {
            pg = new PathGradientBrushData(new CompositeShape(), a.CenterPoint.ToGdiPoint());
        }

        pg.FocusScales = blend.FocusScales.ToGdiPoint();
        pg.SetTransform(ImagingConverter.ToSystemMatrix(blend.Transform));
        pg.SetWrapMode(blend.WrapMode);

        if (a is PathGradientBrush)
        {
            var natPG = a as PathGradientBrush;
            CopyBlend(natPG.Blend, pg);
            pg.CenterColor = GdiConverter.ToGdiColor(natPG.CenterColor);
            pg.SurroundColors = GdiConverter.ToGdiColors(natPG.SurroundColors);
        }
        else if (a is PathMulticolorGradientBrush)
        {
            var mgb = a as PathMulticolorGradientBrush;
            pg.SetGradientStops(ToGradientStops(mgb.InterpolationColors));
        }

        return pg;
    }

    /// <summary>
    /// Allocates new arrays on b and copies into them, so b never holds a's own arrays; both of a's
    /// arrays must be non-null.
    /// </summary>
    private static void CopyBlend(Blend a, Brush2 b)
    {
        b.SetBlendFactors(new float[a.Factors.Length]);
        b.SetBlendPositions(new float[a.Positions.Length]);
        Array.Copy(a.Factors, b.GetBlendFactors(), a.Factors.Length);
        Array.Copy(a.Positions, b.GetBlendPositions(), a.Positions.Length);
    }

    /// <summary>
    /// Points are tried first, then the rectangle, then the parameterless brush. For example, start
    /// (0, 0) and end (100, 0) count as an empty start point, so the rectangle with angle and
    /// scaling is used. Rounding first turns near-zero values such as 0.000001 into 0.
    /// </summary>
    private static Brush ConvertLinearGradient(LinearGradientFill a)
    {
        var rectangle = RoundRectangle(a.GetRectangle());
        var startingPoint = RoundPoint(a.GetStartPoint());
        var endingPoint = RoundPoint(a.GetEndPoint());

        LinearMulticolorGradientBrush nativeBrush;
        if (!startingPoint.IsEmpty && !endingPoint.IsEmpty)
        {
            nativeBrush = new LinearMulticolorGradientBrush(ImagingConverter.ToImagingPointF(startingPoint), ImagingConverter.ToImagingPointF(endingPoint));
        }
        else if (!rectangle.IsEmpty)
        {
            nativeBrush = new LinearMulticolorGradientBrush(ImagingConverter.ToImagingRectangleF(rectangle), (float)a.GetAngle(), a.GetIsScaled());
        }
        else
        {
            nativeBrush = new LinearMulticolorGradientBrush();
        }

        nativeBrush.MultiplyTransform(ImagingConverter.ToImagingMatrix(a.GetTransform()));
        nativeBrush.WrapMode = a.GetWrapMode();

        // Interpolation colors come only from gradient stops, padded by ToColorBlend to span 0 to
        // 1.
        if (a.GetGradientStops() != null)
        {
            nativeBrush.InterpolationColors = ToColorBlend(a, false);
        }

        return nativeBrush;
    }

    /// <summary>
    /// Handles LinearGradientBrush and LinearMulticolorGradientBrush; any other subclass returns
    /// null, which ToBrushDefinition passes on unchanged.
    /// </summary>
    private static LinearGradientFill ConvertLinearGradient(LinearGradientBrushBase a)
    {
        LinearGradientBrush br;
        if (a is LinearGradientBrush)
        {
            br = a as LinearGradientBrush;
            var rect = br.Rectangle.ToGdiRectangle();
            // A zero width or height is raised to 1, so a 0 x 50 rectangle becomes 1 x 50.
            if (rect.Width == 0)
            {
                rect.Width = 1;
            }

            if (rect.Height == 0)
            {
                rect.Height = 1;
            }

            var gb = new LinearGradientFill(rect, ImagingConverter.ToSystemColor(br.StartColor), ImagingConverter.ToSystemColor(br.EndColor));
            Blend blend = br.Blend;
            if (blend != null)
            {
                CopyBlend(blend, gb);
            }

            gb.SetTransform(ImagingConverter.ToSystemMatrix(br.Transform));
            gb.SetWrapMode(br.WrapMode);
            gb.SetAngle(br.Angle);
            gb.SetIsScaled(br.IsAngleScalable);
            return gb;
        }

        if (a is LinearMulticolorGradientBrush)
        {
            var mgb = a as LinearMulticolorGradientBrush;
            // The two black colors are placeholders; the gradient stops set below carry the real
            // colors.
            var gb = new LinearGradientFill(mgb.Rectangle.ToGdiRectangle(), ArgbColor.Black, ArgbColor.Black);
            gb.SetAngle(mgb.Angle);
            gb.SetIsScaled(mgb.IsAngleScalable);
            gb.SetGradientStops(ToGradientStops(mgb.InterpolationColors));
            return gb;
        }

        return null;
    }

    /// <summary>
    /// Pairs Colors[i] with Positions[i], so Positions must be at least as long as Colors.
    /// </summary>
    private static GradientStop2[] ToGradientStops(ColorBlend a)
    {
        var length = a.Colors.Length;
        var interpolationColors = new GradientStop2[length];
        for (int i = 0; i < length; i++)
        {
            interpolationColors[i] = new GradientStop2(ImagingConverter.ToSystemColor(a.Colors[i]), a.Positions[i]);
        }

        return interpolationColors;
    }

    /// <summary>
    /// Copies each stop's color and position, then pads the ends. For example, stops red at 0.2 and
    /// blue at 0.8 become positions {0, 0.2, 0.8, 1} with colors {red, red, blue, blue}.
    /// </summary>
    private static ColorBlend ToColorBlend(Brush2 a, bool b)
    {
        List<SelneNo.Color> colors = new List<SelneNo.Color>();
        List<float> positions = new List<float>();

        for (int i = 0; i < a.GetGradientStops().Length; i++)
        {
            colors.Add(ImagingConverter.ToImagingColor(a.GetGradientStops()[i].GetColor()));
            positions.Add(a.GetGradientStops()[i].GetPosition());
        }

        // Repeats the first color at 0 so the result meets the same start rule that
        // ValidateColorBlend enforces.
        if (positions[0] != 0)
        {
            positions.Insert(0, 0);
            colors.Insert(0, colors[0]);
        }

        // Repeats the last color at 1 to meet the matching end rule.
        if (positions[positions.Count - 1] != 1)
        {
            positions.Add(1);
            colors.Add(colors[colors.Count - 1]);
        }

        return new ColorBlend() { Colors = colors.ToArray(), Positions = positions.ToArray() };
    }

    /// <summary>
    /// Uses the factor and position arrays exactly as the getters return them.
    /// </summary>
    private static Blend ToBlend(Brush2 a) => new Blend() { Factors = a.GetBlendFactors(), Positions = a.GetBlendPositions() };

    /// <summary>
    /// Builds image attributes from the color map and opacity, loads the image from the stored
    /// bytes, and crops the image to the area from GetImageArea.
    /// </summary>
    private static Brush ConvertTexture(TextureBrushModel a)
    {
        var matrix = new ImageAttributes();
        ApplyColorMap(a, matrix);
        ApplyOpacity(a, matrix);

        var ms = new MemoryStream(a.GetImageBytes());
        var options = new LoadOptions();
        options.SetInternalLoading(true);
        options.DisposeStream = true;
        var image = Image.Load(ms, options);
        var rect = GetImageArea(a, image);
        var tb = new TextureBrush(image, rect, matrix)
        {
            Transform = ImagingConverter.ToImagingMatrix(a.GetTransform()),
            WrapMode = a.GetWrapMode()
        };

        return tb;
    }

    /// <summary>
    /// Serializes the brush image through a memory stream, then copies the image rectangle, wrap
    /// mode and transform into the model.
    /// </summary>
    private static TextureBrushModel ConvertTexture(TextureBrush a)
    {
        byte[] imageBytes;
        using (var ms = new MemoryStream())
        {
            a.Image.Save(ms);
            imageBytes = ms.ToArray();
        }

        var feImage = new TextureBrushModel(imageBytes, a.WrapMode);
        feImage.SetImageAreaOffsets(a.ImageRectangle.ToGdiRectangle());
        feImage.SetTransform(ImagingConverter.ToSystemMatrix(a.Transform));
        a.ImageAttributes.ToGdiImageAttributes();
        return feImage;
    }

    /// <summary>
    /// The map is a flat list of pairs: even indexes hold old colors and odd indexes hold new ones.
    /// Five entries give two maps, because integer division drops the last entry. A null map leaves
    /// the attributes untouched.
    /// </summary>
    private static void ApplyColorMap(TextureBrushModel a, ImageAttributes b)
    {
        if (a.GetColorMap() == null)
        {
            return;
        }

        var colorMaps = new ColorMap[a.GetColorMap().Length / 2];
        for (var i = 0; i < colorMaps.Length; i++)
        {
            colorMaps[i] = new ColorMap { OldColor = ImagingConverter.ToImagingColor(a.GetColorMap()[i * 2]), NewColor = ImagingConverter.ToImagingColor(a.GetColorMap()[(i * 2) + 1]) };
        }

        b.SetRemapTable(colorMaps);
    }

    /// <summary>
    /// float.MinValue marks that no opacity is set. Otherwise the opacity goes into entry [3,3] and
    /// applies to bitmaps only, so 0.5 scales that channel by half.
    /// </summary>
    private static void ApplyOpacity(TextureBrushModel a, ImageAttributes b)
    {
        if (a.GetOpacity() == float.MinValue)
        {
            return;
        }

        var mat = new ColorMatrix();
        mat[3, 3] = a.GetOpacity();
        b.SetColorMatrix(mat, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
    }

    /// <summary>
    /// An empty area falls back to the whole image; a 200 x 100 image gives (0, 0, 200, 100).
    /// </summary>
    private static RectangleF GetImageArea(TextureBrushModel a, Image b)
    {
        return ImagingConverter.ToImagingRectangleF(a.GetImageAreaOffsets()) == RectangleF.Empty
            ? new RectangleF(0f, 0f, (float)b.Width, (float)b.Height)
            : ImagingConverter.ToImagingRectangleF(a.GetImageAreaOffsets());
    }

    /// <summary>
    /// Copies the hatch style and converts both colors.
    /// </summary>
    private static Brush ConvertHatch(HatchPattern a)
    {
        return new HatchBrush
        {
            HatchStyle = a.GetHatchStyle(),
            ForegroundColor = ImagingConverter.ToImagingColor(a.GetForegroundColor()),
            BackgroundColor = ImagingConverter.ToImagingColor(a.GetBackgroundColor())
        };
    }

    /// <summary>
    /// Builds the descriptor from the style and both converted colors.
    /// </summary>
    private static HatchPattern ConvertHatch(HatchBrush a)
    {
        var hs = a.HatchStyle;
        var hc = ImagingConverter.ToSystemColor(a.ForegroundColor);
        var bc = ImagingConverter.ToSystemColor(a.BackgroundColor);
        return new HatchPattern(hs, hc, bc);
    }

    /// <summary>
    /// Wraps the converted color in a new solid brush.
    /// </summary>
    private static Brush ConvertSolid(SolidFill a)
    {
        var sb = new SelneNo.Brushes.SolidBrush(ImagingConverter.ToImagingColor(a.GetColor()));
        return sb;
    }
}
