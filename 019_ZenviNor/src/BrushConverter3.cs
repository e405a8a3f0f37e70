/*
 * Translates brush records into drawing brush objects, and builds and checks the blend tables
 * those brushes carry. ConvertBrush switches on the record's kind, casts the record to the
 * matching fill type and hands it to one Create method. The two gradient paths read the record's
 * segments through CreateColorBlend, which pads the positions out to 0 and 1. The texture path
 * first feeds color-map and opacity settings into a GraphicsRecorder, then loads the pixel data
 * into an image. The Validate methods stand apart from ConvertBrush, and the tables from both
 * CreateDefault methods pass them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor;

internal static class BrushConverter3 
{           
    /// <summary>
    /// Returns a one-element pair, {1.0f} and {1.0f}; ValidateBlend checks end positions only when
    /// there are two or more entries, so this pair passes it.
    /// </summary>
    internal static FloatArrayPair CreateDefaultBlend() 
    {
        FloatArrayPair colorBlend = new FloatArrayPair();
        colorBlend.SetPrimaryValues(new float[] { 1.0f });
        colorBlend.SetSecondaryValues(new float[] { 1.0f });
        return colorBlend;
    }

    /// <summary>
    /// Two stops, black at 0.0f and white at 1.0f, which is the smallest table ValidateColorBlend
    /// accepts.
    /// </summary>
    internal static ColorWeightTable CreateDefaultColorBlend() 
    {
        ColorWeightTable colorBlend = new ColorWeightTable();
        colorBlend.SetColors(new Color[] { Color.Black, Color.White });
        colorBlend.SetWeights(new float[] { 0.0f, 1.0f });
        return colorBlend;
    }

    /// <summary>
    /// The checks run in this order, so the first one that fails decides the exception: paramName,
    /// blend, empty primary, empty secondary, unequal lengths, then end positions.
    /// </summary>
    internal static void ValidateBlend(FloatArrayPair blend, string paramName) 
    {
        if (paramName == null)
        {
            throw new ArgumentNullException("paramName");
        }

        if (blend == null)
        {
            throw new ArgumentNullException("blend");
        }

        if (blend.GetPrimaryValues().Length == 0)
        {
            throw new ArgumentException("You must provide at least one factor for each of the colors, positions and alphas arrays.");
        }

        if (blend.GetSecondaryValues().Length == 0)
        {
            throw new ArgumentException("The array must not be empty.");
        }

        if (blend.GetPrimaryValues().Length != blend.GetSecondaryValues().Length)
        {
            throw new ArgumentException("The arrays must have the same lengths.");
        }

        // End positions are enforced only with two or more entries, so a single entry such as
        // {0.5f} passes, while {0.2f, 1.0f} fails on the first element.
        if (blend.GetSecondaryValues().Length >= 2)
        {
            if (blend.GetSecondaryValues()[0] != 0.0f)
            {
                throw new ArgumentException("The first element must be 0.0f.");
            }

            if (blend.GetSecondaryValues()[blend.GetSecondaryValues().Length - 1] != 1.0f)
            {
                throw new ArgumentException("The last element must be 1.0f.");
            }
        }
    }

    /// <summary>
    /// The end checks here are unconditional because at least two colors and two weights are
    /// required first; weights {0, 0.5, 1} with three colors pass, while {0, 0.5} with two colors
    /// fails on the last position.
    /// </summary>
    internal static void ValidateColorBlend(ColorWeightTable blend, string paramName) 
    {
        if (paramName == null)
        {
            throw new ArgumentNullException("paramName");
        }

        if (blend == null)
        {
            throw new ArgumentNullException("blend");
        }

        if (blend.GetColors().Length < 2)
        {
            throw new ArgumentException("You must provide at least two colors and two positions.");
        }

        if (blend.GetWeights().Length < 2)
        {
            throw new ArgumentException("The arrays must have at least two elements.");
        }

        if (blend.GetWeights().Length != blend.GetColors().Length)
        {
            throw new ArgumentException("The arrays must have the same lengths.");
        }

        if (blend.GetWeights()[0] != 0.0f)
        {
            throw new ArgumentException("The first position in the blend pattern must be 0.0f.");
        }

        if (blend.GetWeights()[blend.GetWeights().Length - 1] != 1.0f)
        {
            throw new ArgumentException("The last position in the blend pattern must be 1.0f.");
        }
    }

    /// <summary>
    /// Each cast relies on the kind matching the record's runtime type, and a mismatch raises
    /// InvalidCastException; a kind outside the five listed reaches the InvalidOperationException
    /// below.
    /// </summary>
    public static ScalarBase ConvertBrush(Brush3 iCADEDef) 
    {
        switch (iCADEDef.GetKind())
        {
            case BrushType3.Solid:
                return CreateSolidBrush((SolidFill)iCADEDef);
            case BrushType3.Hatch:
                return CreateHatchBrush((HatchEntityAdapter)iCADEDef);
            case BrushType3.Texture:
                return CreateTextureBrush((TextureData)iCADEDef);
            case BrushType3.LinearGradient:
                return CreateLinearGradientBrush((LinearGradientFill)iCADEDef);
            case BrushType3.PathGradient:
                return CreatePathGradientBrush((PathGradientFill)iCADEDef);
        }

        throw new InvalidOperationException("Brush type not handled");
    }

    private static ScalarBase CreatePathGradientBrush(PathGradientFill poFilled) 
    {
        // The path data is visited into a PathRecordHandler, and its target becomes the outline
        // for either brush form below.
        PathRecordHandler boundary = new PathRecordHandler();
        poFilled.GetPathData().Accept(boundary);

        PointCurveBase result;
        // A record with segments gets a multi-stop blend attached to the path form; without
        // segments, the center color and the surround colors are used instead.
        if (poFilled.GetSegments() != null)
        {
            PointPath3 brushToApply = new PointPath3(boundary.GetTarget());
            brushToApply.SetMetadata(CreateColorBlend(poFilled, true));
            result = brushToApply;
        }
        else
        {
            ArgbColor3[] surroundColors = poFilled.GetSurroundColors();
            // A null surround-color array gives an empty colors array rather than an exception.
            Color[] colors = new Color[surroundColors == null ? 0 : surroundColors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = GeometryConverters.ToColor(surroundColors[i]);
            }

            PolygonShape brushToApply = new PolygonShape(boundary.GetTarget());
            brushToApply.SetColor(GeometryConverters.ToColor(poFilled.GetCenterColor()));
            brushToApply.SetColors(colors);
            result = brushToApply;
        }

        // These settings apply to both branches: the transform, the owner value cast to WrapMode,
        // and the focus point copied into a PointF.
        result.AddSegment(GeometryConverters.ToTransform(poFilled.GetTransform()));
        result.SetBrush((WrapMode)poFilled.GetOwner());
        result.SetCenter(new PointF(poFilled.GetFocusPoint().GetX(), poFilled.GetFocusPoint().GetY()));
        return result;
    }

    /// <summary>
    /// Rounds each field to five decimal places on the given object and returns it; for example, a
    /// width of 10.0000012 becomes 10.0.
    /// </summary>
    public static FloatRect RoundMatrixValues(FloatRect gradientStops) 
    {
        gradientStops.SetX((float)Math.Round(gradientStops.GetX(), 5));
        gradientStops.SetY((float)Math.Round(gradientStops.GetY(), 5));
        gradientStops.SetWidth((float)Math.Round(gradientStops.GetWidth(), 5));
        // Height is set from the rounded stored height.
        gradientStops.SetHeight((float)Math.Round(gradientStops.GetHeight(), 5));
        return gradientStops;
    }

    public static Offset2D RoundPointValues(Offset2D point) 
    {
        point.SetX((float)Math.Round(point.GetX(), 5));
        point.SetY((float)Math.Round(point.GetY(), 5));
        return point;
    }

    private static ScalarBase CreateLinearGradientBrush(LinearGradientFill poFilled) 
    {
        // Rounding first means a coordinate such as 0.000001 becomes 0 and counts as zero in the
        // IsZero tests below.
        FloatRect emptyPoint = RoundMatrixValues(poFilled.GetBounds());
        Offset2D start = RoundPointValues(poFilled.GetStartPoint());
        Offset2D end = RoundPointValues(poFilled.GetEndPoint());

        AnnotatedRectangle gradientBrush;
        // Two non-zero endpoints select the point-to-point form. Otherwise the bounds, angle and
        // reversal flag are used when HasPositiveArea returns false. In the remaining case null is
        // returned, and ConvertBrush passes that null on.
        if (!start.IsZero() && !end.IsZero())
        {
            gradientBrush = new AnnotatedRectangle(GeometryConverters.ToPointF(start), GeometryConverters.ToPointF(end));
        }
        else if (!emptyPoint.HasPositiveArea())
        {
            gradientBrush = new AnnotatedRectangle(GeometryConverters.ToRectangleF(emptyPoint), (float)poFilled.GetAngle(), poFilled.IsReversed());
        }
        else
        {
            return null;
        }

        gradientBrush.AddSegment(GeometryConverters.ToTransform(poFilled.GetTransform()));
        gradientBrush.SetBrush((WrapMode)poFilled.GetOwner());
        // The multi-stop blend is attached only when the record has segments.
        if (poFilled.GetSegments() != null)
        {
            gradientBrush.SetCachedState(CreateColorBlend(poFilled, false));
        }

        return gradientBrush;
    }

    /// <summary>
    /// Copies each segment's color and position in order, then pads both ends by repeating the
    /// first or last color, so positions start at 0.0f and end at 1.0f. For example, positions
    /// {0.3, 0.7} with colors {A, B} become {0, 0.3, 0.7, 1} with {A, A, B, B}. An empty segment
    /// array makes positionsList[0] throw ArgumentOutOfRangeException.
    /// </summary>
    private static ColorWeightTable CreateColorBlend(SegmentCollectionBase poFilled, bool reverseArrays) 
    {
        List<Color> colorsList = new List<Color>();
        List<float> positionsList = new List<float>();

        for (int i = 0; i < poFilled.GetSegments().Length; i++)
        {
            colorsList.Add(GeometryConverters.ToColor(poFilled.GetSegments()[i].GetColor()));
            positionsList.Add(poFilled.GetSegments()[i].GetPosition());
        }

        if (positionsList[0] != 0.0f)
        {
            positionsList.Insert(0, 0.0f);
            colorsList.Insert(0, colorsList[0]);
        }

        if (positionsList[positionsList.Count - 1] != 1.0f)
        {
            positionsList.Add(1.0f);
            colorsList.Add(colorsList[colorsList.Count - 1]);
        }

        ColorWeightTable blend = new ColorWeightTable();
        blend.SetColors(colorsList.ToArray());
        blend.SetWeights(positionsList.ToArray());
        return blend;
    }

    private static ScalarBase CreateTextureBrush(TextureData poFilled) 
    {
        // Both Apply calls run on the recorder before it is handed to the ClippedRegion
        // constructor.
        GraphicsRecorder brsp = new GraphicsRecorder();
        ApplyColorMap(poFilled, brsp);
        ApplyOpacity(poFilled, brsp);
        MemoryStream ms = new MemoryStream(poFilled.GetPixelData());

        EntityAppearance objLoadOptions = new EntityAppearance();
        objLoadOptions.SetSelected(true);
        CadRasterImage2 image = CadRasterImage2.Load(ms, objLoadOptions);
        RectangleF boundaries = GetTextureBounds(poFilled, image);
        ClippedRegion textureBrush = new ClippedRegion(image, boundaries, brsp);
        textureBrush.SetPath(GeometryConverters.ToTransform(poFilled.GetTransform()));
        textureBrush.SetBrush((WrapMode)poFilled.GetOwner());

        return textureBrush;
    }

    private static void ApplyColorMap(TextureData poFilled, GraphicsRecorder textureBrush) 
    {
        if (poFilled.GetMipLevels() == null)
        {
            return;
        }

        // Entries are read in pairs, the even index as the secondary color and the odd index as
        // the primary; integer division drops a trailing odd entry, so five entries give two
        // pairs.
        ColorPair[] colorMap = new ColorPair[poFilled.GetMipLevels().Length / 2];
        for (int i = 0; i < colorMap.Length; i++)
        {
            ColorPair cm = new ColorPair();
            cm.SetSecondaryColor(GeometryConverters.ToColor(poFilled.GetMipLevels()[i * 2]));
            cm.SetPrimaryColor(GeometryConverters.ToColor(poFilled.GetMipLevels()[(i * 2) + 1]));
            colorMap[i] = cm;
        }

        textureBrush.DrawPath(colorMap);
    }

    private static void ApplyOpacity(TextureData poFilled, GraphicsRecorder textureBrush) 
    {
        // float.MinValue marks that no opacity value is present, so no matrix is drawn.
        if (poFilled.GetMinimumValue() == float.MinValue)
        {
            return;
        }

        ColorMatrix2 matrix = new ColorMatrix2();
        // Only element [3,3] of the newly created matrix is set, and it takes the stored value.
        matrix[3, 3] = poFilled.GetMinimumValue();
        textureBrush.Draw(matrix, Pen.Default, Layer2.Bitmap);
    }

    private static RectangleF GetTextureBounds(TextureData poFilled, CadRasterImage2 image) 
    {
        // A non-empty sample rectangle is used as is; otherwise the bounds start at the origin,
        // with the image's DPI values as width and height.
        if (GeometryConverters.ToRectangleF(poFilled.GetSampleFormat()) != RectangleF.Empty)
        {
            return GeometryConverters.ToRectangleF(poFilled.GetSampleFormat());
        }

        float x = 0.0f;
        float y = 0.0f;
        return new RectangleF(x, y, image.GetDpiX(), image.GetDpiY());
    }

    private static ScalarBase CreateHatchBrush(HatchEntityAdapter poHatch) 
    {
        MaterialStyle hatchBrush = new MaterialStyle();
        // The pattern is cast to ImageKind3, the secondary boundary color becomes the ambient
        // color and the primary boundary color the diffuse color.
        hatchBrush.SetTexture((ImageKind3)poHatch.GetPattern());
        hatchBrush.SetAmbientColor(GeometryConverters.ToColor(poHatch.GetSecondaryBoundary()));
        hatchBrush.SetDiffuseColor(GeometryConverters.ToColor(poHatch.GetPrimaryBoundary()));

        return hatchBrush;
    }

    private static ScalarBase CreateSolidBrush(SolidFill solidBrush) 
    {
        var result = new ColorWrapper(GeometryConverters.ToColor(solidBrush.GetShape()));

        return result;
    }
}
