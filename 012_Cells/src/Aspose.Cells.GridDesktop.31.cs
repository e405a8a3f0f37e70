/*
 * Holds five unrelated internal types that share no state with one another. PresetGeometry fixes
 * all of its numeric parameters in its constructor, creates its own field elements and points, and
 * packs point coordinates into a flat ulong table. ScaledRectangle stores an integer rectangle
 * with separate X and Y scale factors and works out right, bottom and scaled sizes when asked.
 * ArrowGeometry turns a bounding rectangle and up to three adjust values into a twelve-point
 * polygon, a band rectangle and eight frame points, all from the same adj1/adj2/adj3 arithmetic.
 * LabelSet builds a fixed list of ObjectIdentifier values once, and OffsetCommand passes a stored
 * pair of ints to its reader under one of two status codes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// All parameters are set in the constructor, so instances differ only by identity. GetWidth,
/// GetAdjustCount, GetGuideCount and GetPathCount return the four base constructor arguments in
/// order, and FieldSize repeats the 283. Field elements are always WordFieldElement, which the
/// casts in CreateLookupTable rely on.
/// </summary>
internal sealed class PresetGeometry : BlockCipherBase
{
    /// <summary>
    /// Static, so this one-element array holding a WordFieldElement built from BigNumber2.ConstantA
    /// is shared by every instance.
    /// </summary>
    private static readonly FieldElement2[] DefaultZs = new FieldElement2[]
    {
        new WordFieldElement(BigNumber2.ConstantA)
    };

    /// <summary>
    /// Point with null x and y that Infinity hands out; the constructor builds it once per
    /// instance, so every Infinity read on one instance returns this same object.
    /// </summary>
    protected readonly CurvePoint ShapePath;

    public PresetGeometry()
        : base(283, 5, 7, 12)
    {
        ShapePath = new CurvePoint(this, null, null);
        // Both coefficients go through CreateFieldElement, so they use the same WordFieldElement
        // form as every point of this instance; B and Order are built from pooled strings decoded
        // to bytes.
        CoefficientA = CreateFieldElement(BigNumber2.ConstantA);
        CoefficientB = CreateFieldElement(
                    new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188319848))));
        Order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188320226)));
        Cofactor = BigNumber2.ConstantB;
        // 6 is the only value SupportsCoordinateSystem accepts, so this setting and that method
        // have to change together.
        CoordinateSystem = 6;
    }

    /// <summary>
    /// Returns a new instance rather than copying fields; this gives the same result because the
    /// constructor sets every parameter itself, and the clone gets its own ShapePath.
    /// </summary>
    protected override FieldContext CloneCurve()
    {
        return new PresetGeometry();
    }

    public override bool SupportsCoordinateSystem(int coordinateSystem)
    {
        // Only 6 returns true; any other value, including 0 or a negative, falls to the default
        // branch.
        switch (coordinateSystem)
        {
            case 6:
                return true;
            default:
                return false;
        }
    }

    public override IPoint Infinity
    {
        get { return ShapePath; }
    }

    public override int FieldSize
    {
        get { return 283; }
    }

    /// <summary>
    /// Whatever value holds, the result is a WordFieldElement; CreateLookupTable casts raw
    /// coordinates to this type.
    /// </summary>
    public override FieldElement2 CreateFieldElement(BigNumber2 value)
    {
        return new WordFieldElement(value);
    }

    protected internal override IPoint CreateRawPoint(FieldElement2 x, FieldElement2 y, bool compressed)
    {
        return new CurvePoint(this, x, y, compressed);
    }

    /// <summary>
    /// Like the overload above, but the zs array is passed through to the CurvePoint as given.
    /// </summary>
    protected internal override IPoint CreateRawPoint(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
    {
        return new CurvePoint(this, x, y, zs, compressed);
    }

    public override bool IsKoblitz
    {
        get { return false; }
    }

    /// <summary>
    /// GetWidth, GetAdjustCount, GetGuideCount and GetPathCount return 283, 5, 7 and 12, the same
    /// numbers passed to the base constructor; keep them in step if those change.
    /// </summary>
    public int GetWidth()
    {
        return 283;
    }

    public bool IsClosed()
    {
        return false;
    }

    public int GetAdjustCount()
    {
        return 5;
    }

    public int GetGuideCount()
    {
        return 7;
    }

    public int GetPathCount()
    {
        return 12;
    }

    /// <summary>
    /// Packs points[offset] through points[offset + length - 1] into one flat array, ten words per
    /// point: X in the first five, Y in the next five. For length 3 the table holds 30 words, and
    /// the third point's X sits at 20 to 24 and its Y at 25 to 29. offset + length must not pass
    /// the end of points, each raw coordinate must be a WordFieldElement or the cast throws, and
    /// length 0 gives an empty table.
    /// </summary>
    public override Buffers CreateLookupTable(IPoint[] points, int offset, int length)
    {
        ulong[] table = new ulong[length * (5) * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            IPoint point = points[offset + i];
            LongArrayHelper.Copy(((WordFieldElement)point.GetRawX()).Words, 0, table, position);
            // The stride of 5 here must match the 5 in the table size, or entries overlap or run
            // past the end of the array.
            position += 5;
            LongArrayHelper.Copy(((WordFieldElement)point.GetRawY()).Words, 0, table, position);
            position += 5;
        }

        // The array itself goes into the source together with the number of points, not the number
        // of words.
        return new PathDataSource(this, table, length);
    }

    /// <summary>
    /// Keeps the owning instance, the packed table and the point count exactly as CreateLookupTable
    /// passed them.
    /// </summary>
    private sealed class PathDataSource : DataSourceBase
    {
        private readonly PresetGeometry m_owner;
        private readonly ulong[] m_table;
        private readonly int m_size;

        internal PathDataSource(PresetGeometry owner, ulong[] table, int size)
        {
            m_owner = owner;
            m_table = table;
            m_size = size;
        }
    }
}

/// <summary>
/// Left, top, width and height are stored; right and bottom are derived from them. Changing the
/// width therefore moves the right edge while left stays put. The scale factors are independent of
/// the size fields and come into play only in the scaled, rounded and floor getters.
/// </summary>
internal sealed class ScaledRectangle
{
    internal ScaledRectangle(int left, int top, int width, int height, double scaleX, double scaleY)
    {
        m_left = left;
        m_top = top;
        m_width = width;
        m_height = height;
        m_scaleX = scaleX;
        m_scaleY = scaleY;
    }

    public static ScaledRectangle CreateDefault()
    {
        // Empty size at the origin, with 96.0 as both scale factors.
        return CreateScaled(0, 0, 96.0, 96.0);
    }

    public static ScaledRectangle CreateScaled(int width, int height, double scaleX, double scaleY)
    {
        return new ScaledRectangle(0, 0, width, height, scaleX, scaleY);
    }

    /// <summary>
    /// Converts edges to a size: left 10 and right 110 give width 100. A right edge left of the
    /// left edge gives a negative width, which is stored as it is.
    /// </summary>
    public static ScaledRectangle CreateFromEdges(int left, int top, int right, int bottom, double scaleX, double scaleY)
    {
        int width = right - left;
        int height = bottom - top;
        return new ScaledRectangle(left, top, width, height, scaleX, scaleY);
    }

    /// <summary>
    /// Unlike CreateFromEdges, the scale factors are not given but derived: the width is divided by
    /// UnitConverter2.DpiToScale(dpiX) and the height by DpiToScale(dpiY).
    /// </summary>
    public static ScaledRectangle CreateFromEdgesScaled(int left, int top, int right, int bottom, int dpiX, int dpiY)
    {
        int width = right - left;
        int height = bottom - top;
        double scaleX = width / UnitConverter2.DpiToScale(dpiX);
        double scaleY = height / UnitConverter2.DpiToScale(dpiY);
        return new ScaledRectangle(left, top, width, height, scaleX, scaleY);
    }

    public int GetLeft()
    {
        return m_left;
    }

    public void SetLeft(int value)
    {
        m_left = value;
    }

    public int GetTop()
    {
        return m_top;
    }

    public void SetTop(int value)
    {
        m_top = value;
    }

    /// <summary>
    /// Right and bottom are recomputed from the current fields on each call, so they always follow
    /// the setters; neither has a setter of its own.
    /// </summary>
    public int GetRight()
    {
        return GetLeft() + GetWidth();
    }

    public int GetBottom()
    {
        return GetTop() + GetHeight();
    }

    public int GetWidth()
    {
        return m_width;
    }

    public void SetWidth(int value)
    {
        m_width = value;
    }

    public int GetHeight()
    {
        return m_height;
    }

    public void SetHeight(int value)
    {
        m_height = value;
    }

    public double GetScaleX()
    {
        return m_scaleX;
    }

    public void SetScaleX(double value)
    {
        m_scaleX = value;
    }

    public double GetScaleY()
    {
        return m_scaleY;
    }

    public void SetScaleY(double value)
    {
        m_scaleY = value;
    }

    /// <summary>
    /// Width is always paired with ScaleX and height with ScaleY; the rounded and floor getters
    /// below use the same pairing and differ only in how the result becomes an int.
    /// </summary>
    public double GetScaledWidth()
    {
        return UnitConverter2.ApplyScale(m_width, m_scaleX);
    }

    public double GetScaledHeight()
    {
        return UnitConverter2.ApplyScale(m_height, m_scaleY);
    }

    /// <summary>
    /// The rounded getters pass the double result through RoundToInt, while the floor getters call
    /// ApplyScaleFloor directly, so pick the getter by the int conversion the caller needs.
    /// </summary>
    public int GetRoundedWidth()
    {
        return UnitConverter2.RoundToInt(UnitConverter2.ApplyScale(GetWidth(), GetScaleX()));
    }

    public int GetRoundedHeight()
    {
        return UnitConverter2.RoundToInt(UnitConverter2.ApplyScale(GetHeight(), GetScaleY()));
    }

    public int GetFloorWidth()
    {
        return UnitConverter2.ApplyScaleFloor(GetWidth(), GetScaleX());
    }

    public int GetFloorHeight()
    {
        return UnitConverter2.ApplyScaleFloor(GetHeight(), GetScaleY());
    }

    private int m_left;
    private int m_top;
    private int m_width;
    private int m_height;
    private double m_scaleX;
    private double m_scaleY;
}

/// <summary>
/// Three adjust lengths shape every method: adj1 is the shaft thickness, adj2 the distance from an
/// outer edge to a shaft's centre line (so each head is 2 * adj2 wide), and adj3 the head length
/// from tip to base. Each defaults to a quarter of the shorter side.
/// </summary>
internal sealed class ArrowGeometry : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        float adj1 = 0;
        float adj2 = 0;
        float adj3 = 0;
        // Adjust values are scaled against the shorter side, so a 200 by 100 box with the default
        // quarter gives adj1 = adj2 = adj3 = 25.
        float minSide = Math.Min(width, height);
        if (ShapeSettings.GetAdjustValues() != null)
        {
            // Indices 0, 1 and 2 are read only when all three values are present.
            if (ShapeSettings.GetAdjustValues().Values.Count > 2)
            {
                // Stored values are in 1/100000 of the shorter side: 50000 on a 100-unit side
                // gives 50.
                adj1 = minSide * (Convert.ToSingle(ShapeSettings.GetAdjustValues().Values[0]) / 100000.0f);
                adj2 = minSide * Convert.ToSingle(ShapeSettings.GetAdjustValues().Values[1]) / 100000.0f;
                adj3 = minSide * Convert.ToSingle(ShapeSettings.GetAdjustValues().Values[2]) / 100000.0f;
            }
            else
            {
                // With fewer than three values, all three fall back to the default; given and
                // default values are never mixed.
                adj1 = minSide * 0.25f;
                adj2 = minSide * 0.25f;
                adj3 = minSide * 0.25f;
            }
        }
        else
        {
            adj1 = minSide * 0.25f;
            adj2 = minSide * 0.25f;
            adj3 = minSide * 0.25f;
        }

        GraphicsPath gp = new GraphicsPath();
        // The gap between an outer edge and the near side of a shaft: the shaft centre is adj2
        // from the edge, and half the thickness is adj1 / 2. With adj1 = adj2 = 25 it is 12.5, so
        // in case 1 the vertical shaft runs from width - 37.5 to width - 12.5, centred under the
        // tip at width - 25.
        float offset = adj2 - (adj1 / 2);
        PointF[] points = new PointF[12];
        // Each case puts one head against one edge and a second head against a perpendicular edge,
        // joined by a bent shaft. Case 1 has heads at the top near the right and at the left near
        // the bottom. Case 2 mirrors it vertically, case 3 mirrors case 2 horizontally, and case 4
        // mirrors case 1 horizontally. Any other ShapeKind leaves all twelve points at (0,0).
        switch (ShapeSettings.ShapeKind)
        {
            case 1:
                // Points 0 to 2 form the first head (base corner, tip, base corner), 3 to 5 run
                // along the outer side of the shaft, 6 to 8 form the second head, and 9 to 11 run
                // back along the inner side.
                points[0] = new PointF(x + (width - 2 * adj2), y + adj3);
                points[1] = new PointF(x + (width - adj2), y);
                points[2] = new PointF(x + width, y + adj3);
                points[3] = new PointF(x + (width - offset), y + adj3);
                points[4] = new PointF(x + (width - offset), y + (height - offset));
                points[5] = new PointF(x + adj3, y + (height - offset));
                points[6] = new PointF(x + adj3, y + height);
                points[7] = new PointF(x, y + (height - adj2));
                points[8] = new PointF(x + adj3, y + (height - 2 * adj2));
                points[9] = new PointF(x + adj3, y + (height - 2 * adj2 + offset));
                points[10] = new PointF(x + (width - 2 * adj2 + offset), y + (height - 2 * adj2 + offset));
                points[11] = new PointF(x + (width - 2 * adj2 + offset), y + adj3);
                break;
            case 2:
                points[0] = new PointF(x + (width - 2 * adj2), y + height - adj3);
                points[1] = new PointF(x + (width - adj2), y + height);
                points[2] = new PointF(x + width, y + height - adj3);
                points[3] = new PointF(x + (width - offset), y + height - adj3);
                points[4] = new PointF(x + (width - offset), y + offset);
                points[5] = new PointF(x + adj3, y + offset);
                points[6] = new PointF(x + adj3, y);
                points[7] = new PointF(x, y + adj2);
                points[8] = new PointF(x + adj3, y + 2 * adj2);
                points[9] = new PointF(x + adj3, y + 2 * adj2 - offset);
                points[10] = new PointF(x + (width - 2 * adj2 + offset), y + 2 * adj2 - offset);
                points[11] = new PointF(x + (width - 2 * adj2 + offset), y + height - adj3);
                break;
            case 3:
                points[0] = new PointF(x + 2 * adj2, y + height - adj3);
                points[1] = new PointF(x + adj2, y + height);
                points[2] = new PointF(x, y + height - adj3);
                points[3] = new PointF(x + offset, y + height - adj3);
                points[4] = new PointF(x + offset, y + offset);
                points[5] = new PointF(x + width - adj3, y + offset);
                points[6] = new PointF(x + width - adj3, y);
                points[7] = new PointF(x + width, y + adj2);
                points[8] = new PointF(x + width - adj3, y + 2 * adj2);
                points[9] = new PointF(x + width - adj3, y + 2 * adj2 - offset);
                points[10] = new PointF(x + 2 * adj2 - offset, y + 2 * adj2 - offset);
                points[11] = new PointF(x + 2 * adj2 - offset, y + height - adj3);
                break;
            case 4:
                points[0] = new PointF(x + 2 * adj2, y + adj3);
                points[1] = new PointF(x + adj2, y);
                points[2] = new PointF(x, y + adj3);
                points[3] = new PointF(x + offset, y + adj3);
                points[4] = new PointF(x + offset, y + height - offset);
                points[5] = new PointF(x + width - adj3, y + height - offset);
                points[6] = new PointF(x + width - adj3, y + height);
                points[7] = new PointF(x + width, y + height - adj2);
                points[8] = new PointF(x + width - adj3, y + height - 2 * adj2);
                points[9] = new PointF(x + width - adj3, y + height - 2 * adj2 + offset);
                points[10] = new PointF(x + 2 * adj2 - offset, y + height - 2 * adj2 + offset);
                points[11] = new PointF(x + 2 * adj2 - offset, y + adj3);
                break;
        }

        // AddPolygon closes the figure from point 11 back to point 0.
        gp.AddPolygon(points);
        return gp;
    }

    /// <summary>
    /// Returns a band of height adj1 centred adj2 above the bottom edge, where case 1's horizontal
    /// shaft lies; ShapeKind is not read here. With bounds (0, 0, 200, 100) and default values,
    /// offset is 12.5, so X = 12.5, Y = 100 - 25 - 12.5 = 62.5 and Height = 25.
    /// </summary>
    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        // Defaults are set first and replaced only when three or more values exist, which matches
        // the choice CreatePath makes through its two fallback branches.
        float min = Math.Min(bounds.Width, bounds.Height);
        float adj1 = min * 0.25f;
        float adj2 = min * 0.25f;
        float adj3 = min * 0.25f;
        AdjustValues values = ShapeSettings.GetAdjustValues();
        if (values != null)
        {
            if (values.Values.Count > 2)
            {
                adj1 = min * Convert.ToSingle(values.Values[0]) / 100000.0f;
                adj2 = min * Convert.ToSingle(values.Values[1]) / 100000.0f;
                adj3 = min * Convert.ToSingle(values.Values[2]) / 100000.0f;
            }
        }

        float offset = adj2 - (adj1 / 2);
        return new RectangleF() { X = bounds.X + (adj3) - offset, Y = bounds.Bottom - (adj2) - adj1 / 2, Height = adj1, Width = bounds.Width + 4 * adj2 - adj3 - adj1 };
    }

    /// <summary>
    /// Static, so it works from rect and items alone, without ShapeSettings. The eight points
    /// follow case 1's layout: 0 is the upper tip, 1 and 2 the inner base corners of the two heads,
    /// 3 the left tip, 4 and 7 the outer base corners of the lower and upper heads, and 5 and 6 the
    /// midpoints of the outer edges of the horizontal and vertical shafts.
    /// </summary>
    internal static PointF[] GetFramePoints(RectangleF rect, CopyableItem items)
    {
        float x = rect.X;
        float y = rect.Y;
        float right = rect.X + rect.Width;
        float bottom = rect.Y + rect.Height;
        float width = rect.Width;
        float height = rect.Height;
        float minSide = Math.Min(width, height);
        float adj1 = minSide * 0.25f;
        float adj2 = minSide * 0.25f;
        float adj3 = minSide * 0.25f;
        // These item values are already fractions of the shorter side, unlike the 1/100000 values
        // CreatePath reads. As there, they are read only when all three are present.
        if (items != null)
        {
            if (items.GetOrCreateItems().Count > 2)
            {
                adj1 = minSide * (float)items.GetOrCreateItems()[0].GetValue();
                adj2 = minSide * (float)items.GetOrCreateItems()[1].GetValue();
                adj3 = minSide * (float)items.GetOrCreateItems()[2].GetValue();
            }
        }

        float offset = adj2 - (adj1 / 2);
        PointF[] points = new PointF[8];
        points[0] = new PointF(right - adj2, y);
        points[1] = new PointF(right - 2 * adj2, y + adj3);
        points[2] = new PointF(x + adj3, bottom - 2 * adj2);
        points[3] = new PointF(x, bottom - adj2);
        // Points 4 and 7 reuse coordinates of points 2 and 1, so they stay on the same lines if
        // those formulas change.
        points[4] = new PointF(points[2].X, bottom);
        // Midway between the head base at x + adj3 and the shaft corner at right - offset. For
        // rect (0, 0, 200, 100) with defaults: x = 25 + (200 - 25 - 12.5) / 2 = 106.25, y = 87.5.
        points[5] = new PointF(x + adj3 + (width - adj3 - offset) / 2, bottom - offset);
        points[6] = new PointF(right - offset, y + adj3 + (height - adj3 - offset) / 2);
        points[7] = new PointF(right, points[1].Y);
        return points;
    }
}

/// <summary>
/// Serves only as a holder for static identifiers; being abstract, it cannot be instantiated
/// directly.
/// </summary>
internal abstract class LabelSet
{
    public static readonly ObjectIdentifier Label01;

    public static readonly ObjectIdentifier Label02;

    public static readonly ObjectIdentifier Label03;

    public static readonly ObjectIdentifier Label04;

    public static readonly ObjectIdentifier Label05;

    public static readonly ObjectIdentifier Label06;

    public static readonly ObjectIdentifier Label07;

    public static readonly ObjectIdentifier Label08;

    public static readonly ObjectIdentifier Label09;

    public static readonly ObjectIdentifier Label10;

    public static readonly ObjectIdentifier Label11;

    public static readonly ObjectIdentifier Label12;

    public static readonly ObjectIdentifier Label13;

    public static readonly ObjectIdentifier Label14;

    public static readonly ObjectIdentifier Label15;

    public static readonly ObjectIdentifier Label16;

    public static readonly ObjectIdentifier Label17;

    public static readonly ObjectIdentifier Label18;

    public static readonly ObjectIdentifier Label19;

    public static readonly ObjectIdentifier Label20;

    public static readonly ObjectIdentifier Label21;

    public static readonly ObjectIdentifier Label22;

    public static readonly ObjectIdentifier Label23;

    public static readonly ObjectIdentifier Label24;

    public static readonly ObjectIdentifier Label25;

    public static readonly ObjectIdentifier Label26;

    public static readonly ObjectIdentifier Label27;

    public static readonly ObjectIdentifier Label28;

    public static readonly ObjectIdentifier Label29;

    public static readonly ObjectIdentifier Label30;

    public static readonly ObjectIdentifier Label31;

    public static readonly ObjectIdentifier Label32;

    public static readonly ObjectIdentifier Label33;

    public static readonly ObjectIdentifier Label34;

    /// <summary>
    /// Fields are assigned in order, and Label02 to Label32 each read Label01, so Label01 must stay
    /// first. Each of those is Label01's ToString() text followed by a pooled suffix string.
    /// Label01 is never null at that point, so the ?. always calls ToString. Label33 and Label34
    /// are taken from PropertyPathTable instead of being built here.
    /// </summary>
    static LabelSet()
    {
        LabelSet.Label01 = new ObjectIdentifier(StringPool.Lookup(-188334011));
        LabelSet.Label02 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188341521));
        LabelSet.Label03 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188341514));
        LabelSet.Label04 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188341549));
        LabelSet.Label05 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188341542));
        LabelSet.Label06 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188341587));
        LabelSet.Label07 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347424));
        LabelSet.Label08 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347413));
        LabelSet.Label09 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347406));
        LabelSet.Label10 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347451));
        LabelSet.Label11 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347444));
        LabelSet.Label12 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347458));
        LabelSet.Label13 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347067));
        LabelSet.Label14 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188347057));
        LabelSet.Label15 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350132));
        LabelSet.Label16 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350122));
        LabelSet.Label17 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350120));
        LabelSet.Label18 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350174));
        LabelSet.Label19 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350156));
        LabelSet.Label20 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188350146));
        LabelSet.Label21 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333995));
        LabelSet.Label22 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333985));
        LabelSet.Label23 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334047));
        LabelSet.Label24 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334037));
        LabelSet.Label25 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334019));
        LabelSet.Label26 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334073));
        LabelSet.Label27 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334071));
        LabelSet.Label28 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188334061));
        LabelSet.Label29 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333851));
        LabelSet.Label30 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333841));
        LabelSet.Label31 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333839));
        LabelSet.Label32 = new ObjectIdentifier(LabelSet.Label01?.ToString() + StringPool.Lookup(-188333829));
        LabelSet.Label33 = PropertyPathTable.PathRootFourTwoOne;
        LabelSet.Label34 = PropertyPathTable.PathRootFourTwoSeven;
    }
}

/// <summary>
/// Each of the four apply calls sets the reader's status and then hands both stored ints,
/// unchanged, to WriteAbsolute or WriteRelative. Primary calls use status 1 and secondary calls use
/// status 3; every call returns false.
/// </summary>
internal sealed class OffsetCommand : StatusReaderBase
{
    private readonly int m_first;

    private readonly int m_second;

    /// <summary>
    /// first and second are kept as passed, with no range checks, and reused on every apply call.
    /// </summary>
    internal OffsetCommand(BinaryReader2 reader, int first, int second)
        : base(reader)
    {
        m_first = first;
        m_second = second;
    }

    public override bool ApplyPrimary()
    {
        Reader.SetStatus(1);
        Reader.WriteAbsolute(m_first, m_second);
        return false;
    }

    public override bool ApplyPrimaryRelative()
    {
        Reader.SetStatus(1);
        Reader.WriteRelative(m_first, m_second);
        return false;
    }

    public override bool ApplySecondary()
    {
        Reader.SetStatus(3);
        Reader.WriteAbsolute(m_first, m_second);
        return false;
    }

    public override bool ApplySecondaryRelative()
    {
        Reader.SetStatus(3);
        Reader.WriteRelative(m_first, m_second);
        return false;
    }
}
