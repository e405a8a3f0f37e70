/*
 * Holds one chart element's fill settings and turns them into GDI+ brushes. When bcgx() is false
 * the brush is a solid brush in a resolved color; when it is true, a lazily created ValueSource
 * painter builds the brush. On the first brush request with the Automatic style, ResolveFillColor
 * picks the color from the element kind and the chart area's adde() value, then marks it resolved
 * so later requests reuse it. Every FillPath overload ends in one method that creates a brush,
 * fills through the chart area's Handler() and releases the brush by the route that made it.
 * Data-point brushes switch to the selection color while IsActiveSelection holds.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal sealed class BrushSet : CellFormat5
{
    /// <summary>
    /// Chart area whose adeg().bskr() supplies the resolved colors and whose Handler() receives
    /// every fill; CopyFrom overwrites it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartArea chartArea;

    /// <summary>
    /// Element kind: it selects the branch in ResolveFillColor, and only DataPoint lets
    /// IsActiveSelection return true.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellKind4 kind;

    /// <summary>
    /// For the DataPoint kind this must be a ShapeNode3, because IsActiveSelection casts it without
    /// a check.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private object owner;

    /// <summary>
    /// Set by Dispose6 so that a second Dispose does not dispose the painter again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    /// <summary>
    /// Stays true until ResolveFillColor has run through its switch once; CopyFrom carries it over,
    /// so a copy of a resolved set is not recomputed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool colorPending = true;

    /// <summary>
    /// Starts both colors Empty and the style Automatic, so the first brush request resolves the
    /// color from the chart area.
    /// </summary>
    internal BrushSet(ChartArea area, object elementOwner, CellKind4 elementKind)
    {
        chartArea = area;
        owner = elementOwner;
        kind = elementKind;
        bcgb = Color.Empty;
        bcfz = Color.Empty;
        bcgc = FillStyle4.Automatic;
    }

    internal ChartArea GetElement()
    {
        return chartArea;
    }

    internal CellKind4 GetFillKind()
    {
        return kind;
    }

    /// <summary>
    /// Creates the painter on first use and returns the same instance after that; Painter below
    /// does the same, so either may be called first.
    /// </summary>
    internal ValueSource EnsurePainter()
    {
        if (bcga == null)
            bcga = new ValueSource(this);
        return bcga;
    }

    [SpecialName]
    public override jsb Painter()
    {
        if (bcga == null)
            bcga = new ValueSource(this);
        return bcga;
    }

    /// <summary>
    /// When neither side uses the painter, equality means equal bcgp, bcgn and bcgo. Otherwise both
    /// sides must agree on bcgx() and their painters must match through mvx. other must not be
    /// null, and the comparison creates painters on both sides if they are missing.
    /// </summary>
    public bool SameAppearance(BrushSet other)
    {
        if (!bcgx() && !other.bcgx())
        {
            if (bcgp() != other.bcgp())
                return false;
            if (!bcgn().Equals(other.bcgn()))
                return false;
            if (!bcgo().Equals(other.bcgo()))
                return false;
        }
        else
        {
            if (bcgx() != other.bcgx())
                return false;
            if (!EnsurePainter().mvx(other.EnsurePainter()))
                return false;
        }
        return true;
    }

    /// <summary>
    /// The Automatic style takes the color directly through bcgl; any other style takes it only
    /// while bcgs() is false.
    /// </summary>
    internal void ApplyColor(Color color)
    {
        if (bcgc == FillStyle4.Automatic)
        {
            bcgl(color);
            return;
        }
        if (!bcgs())
            ApplyColorToFill(color);
    }

    /// <summary>
    /// Returns true only for the Automatic style, not for Solid.
    /// </summary>
    internal bool IsSolid()
    {
        return bcgc == FillStyle4.Automatic;
    }

    /// <summary>
    /// Solid replaces the color only when bcgr() is set and anir() holds. Pattern and Gradient
    /// instead blend the color into each part whose own descriptor reports anir(), using
    /// ChartGeometry.ResolveBlendedColor with the area's adfm().
    /// </summary>
    private void ApplyColorToFill(Color color)
    {
        if (bcgc == FillStyle4.Solid && bcgr() != null && bcgr().anir())
            bcgl(color);
        else if (bcgc == FillStyle4.Pattern)
        {
            // Back and fore colors start from the painter's current mvx() values, so a part
            // without a blend descriptor keeps its color; flag records whether either one changed.
            Color backColor = EnsurePainter().mvx().bdjn();
            bool flag = false;
            if (EnsurePainter().mvy() != null && EnsurePainter().mvy().anir())
            {
                backColor = ChartGeometry.ResolveBlendedColor(GetElement().adfm(), color, EnsurePainter().mvy());
                flag = true;
            }
            Color foreColor = EnsurePainter().mvx().bdjm();
            if (EnsurePainter().mwa() != null && EnsurePainter().mwa().anir())
            {
                foreColor = ChartGeometry.ResolveBlendedColor(GetElement().adfm(), color, EnsurePainter().mwa());
                flag = true;
            }
            // When adfm().bwph() is set, the style falls back to Solid and the blended colors are
            // dropped. Otherwise mvz rewrites the pattern only if a color changed, keeping
            // mvx().bdjl().
            if (GetElement().adfm().bwph() == null)
            {
                if (flag)
                    EnsurePainter().mvz(foreColor, backColor, EnsurePainter().mvx().bdjl());
            }
            else
                bcgc = FillStyle4.Solid;
        }
        else if (bcgc == FillStyle4.Gradient)
        {
            GradientStopCollection stops = EnsurePainter().mwc().bynp();
            // Each gradient stop is blended on its own; a stop whose Outline() is null or fails
            // anir() keeps its color.
            for (int i = 0; i < stops.Count; i++)
            {
                TextStyle2 stop = stops.GetStop(i);
                if (stop.Outline() != null && stop.Outline().anir())
                    stop.TextColor(ChartGeometry.ResolveBlendedColor(GetElement().adfm(), color, stop.Outline()));
            }
        }
    }

    /// <summary>
    /// Runs only for the Automatic style, and only once: colorPending is cleared at the end even
    /// when no branch assigned a color, as for DataPoint or an adde() above 48 on bars. A PlotArea
    /// can switch the style to None here.
    /// </summary>
    internal void ResolveFillColor()
    {
        if (bcgc != FillStyle4.Automatic)
            return;
        if (!colorPending)
            return;
        // Base color that several branches below reuse.
        Color baseColor = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720669));
        switch (kind)
        {
            // adde() up to 32, from 33 to 40, and above 40 each get their own color; every branch
            // here and below forces alpha 255.
            case CellKind4.ChartArea:
                if (chartArea.adde() <= 32)
                {
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187972108));
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 40)
                {
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187701076));
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                bcgb = baseColor;
                bcgb = Color.FromArgb(255, bcgb);
                break;
            case CellKind4.PlotArea:
                bool flag = false;
                // Any pie or doughnut chart type, or adei() being true, sets the plot area's style
                // to None instead of giving it a color.
                if (chartArea.addw() == ChartType2.Pie || chartArea.addw() == ChartType2.Pie3D || (chartArea.addw() == ChartType2.Pie3DExploded || chartArea.addw() == ChartType2.PieBar) || (chartArea.addw() == ChartType2.PieExploded || chartArea.addw() == ChartType2.PiePie || (chartArea.addw() == ChartType2.Doughnut || chartArea.addw() == ChartType2.DoughnutExploded)))
                    flag = true;
                if (chartArea.adei() | flag)
                    bcgc = FillStyle4.None;
                else
                    ResolveAreaColor(true);
                break;
            // Walls and floor pass false, so for adde() up to 32 they keep whatever color they
            // already had.
            case CellKind4.Walls:
            case CellKind4.Floor:
                ResolveAreaColor(false);
                break;
            // For down bars, adde() 1, 9, 17, 25 and 41 pass the base color to aeoh with 0.25, and
            // 2, 10, 18 and 26 pass it with 0.05. Values 3 to 8, 11 to 16, 19 to 24, 27 to 32 and
            // 43 to 48 append a suffix from 1 to 6 to a pooled key and pass that color to aeoh
            // with 0.25. Example: adde() 12 misses both lists and reaches the up-to-16 range, so
            // num is 2 and the key ends in "2".
            case CellKind4.DownBars:
                if (chartArea.adde() == 1 || chartArea.adde() == 9 || (chartArea.adde() == 17 || chartArea.adde() == 25) || chartArea.adde() == 41)
                {
                    bcgb = chartArea.adeg().bskr().aeoh(baseColor, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() == 2 || chartArea.adde() == 10 || (chartArea.adde() == 18 || chartArea.adde() == 26))
                {
                    bcgb = chartArea.adeg().bskr().aeoh(baseColor, 0.05);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 8)
                {
                    int num = chartArea.adde() - 2;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 16)
                {
                    int num = chartArea.adde() - 10;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 24)
                {
                    int num = chartArea.adde() - 18;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 32)
                {
                    int num = chartArea.adde() - 26;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                // Values 33 to 40, and also 42, share one fixed key with no adjustment.
                if (chartArea.adde() <= 40 || chartArea.adde() == 42)
                {
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187701076));
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                // Any adde() above 48 leaves bcgb as it was.
                if (chartArea.adde() > 48)
                    break;
                int num1 = chartArea.adde() - 42;
                bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num1.ToString());
                bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.25);
                bcgb = Color.FromArgb(255, bcgb);
                break;
            // Up bars follow the down-bar layout, with these differences: the first two lists also
            // hold 33 and 34 and use factors 0.85 and 0.95. The numbered colors go through the
            // two-argument aeoi instead of aeoh. Values 35 to 40 use suffixes 1 to 6, and 42 takes
            // the base color unchanged.
            case CellKind4.UpBars:
                if (chartArea.adde() == 1 || chartArea.adde() == 9 || (chartArea.adde() == 17 || chartArea.adde() == 25) || (chartArea.adde() == 33 || chartArea.adde() == 41))
                {
                    bcgb = chartArea.adeg().bskr().aeoh(baseColor, 0.85);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() == 2 || chartArea.adde() == 10 || (chartArea.adde() == 18 || chartArea.adde() == 26) || chartArea.adde() == 34)
                {
                    bcgb = chartArea.adeg().bskr().aeoh(baseColor, 0.95);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 8)
                {
                    int num = chartArea.adde() - 2;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 16)
                {
                    int num = chartArea.adde() - 10;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 24)
                {
                    int num = chartArea.adde() - 18;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 32)
                {
                    int num = chartArea.adde() - 26;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 40)
                {
                    int num = chartArea.adde() - 34;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() == 42)
                {
                    bcgb = baseColor;
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                if (chartArea.adde() <= 48)
                {
                    int num = chartArea.adde() - 42;
                    bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
                    bcgb = chartArea.adeg().bskr().aeoi(bcgb, 0.25);
                    bcgb = Color.FromArgb(255, bcgb);
                    break;
                }
                break;
        }
        // Only CopyFrom from a still-pending source sets this back to true, so a later return to
        // Automatic reuses the color computed here.
        colorPending = false;
    }

    /// <summary>
    /// fillLowStyles decides whether adde() up to 32 assigns any color. Values 33 and 34 take the
    /// base key with aeoh 0.2, and 35 to 40 take a numbered key with suffix adde() minus 34 (37
    /// gives 3) and aeoh 0.2. Anything above 40 takes the base key with aeoh 0.95.
    /// </summary>
    private void ResolveAreaColor(bool fillLowStyles)
    {
        if (chartArea.adde() <= 32)
        {
            if (!fillLowStyles)
                return;
            bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187972108));
            bcgb = Color.FromArgb(255, bcgb);
        }
        else if (chartArea.adde() <= 34)
        {
            bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720669));
            bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.2);
            bcgb = Color.FromArgb(255, bcgb);
        }
        else if (chartArea.adde() <= 40)
        {
            int num = chartArea.adde() - 34;
            bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + num.ToString());
            bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.2);
            bcgb = Color.FromArgb(255, bcgb);
        }
        else
        {
            bcgb = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187720669));
            bcgb = chartArea.adeg().bskr().aeoh(bcgb, 0.95);
            bcgb = Color.FromArgb(255, bcgb);
        }
    }

    /// <summary>
    /// Copies every setting, including the resolved-color flag. The painter is copied through mwc
    /// into this instance's own painter only when the source has one; otherwise an existing painter
    /// here is kept unchanged.
    /// </summary>
    internal void CopyFrom(BrushSet source)
    {
        chartArea = source.chartArea;
        kind = source.kind;
        bcfz = source.bcfz;
        if (source.bcga != null)
            EnsurePainter().mwc(source.bcga);
        bcgb = source.bcgb;
        bcgc = source.bcgc;
        bcge = source.bcge;
        bcgd = source.bcgd;
        owner = source.owner;
        bcgg = source.bcgg;
        bcgf = source.bcgf;
        colorPending = source.colorPending;
    }

    /// <summary>
    /// Converts to float coordinates and fills through a temporary rectangle path.
    /// </summary>
    internal void FillRectangle(Rectangle bounds)
    {
        RectangleF rect = new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        FillRectangle(rect);
    }

    internal void FillRectangle(RectangleF bounds)
    {
        // The temporary path is disposed after the fill; it also serves as the brush geometry,
        // with factor 1.
        using (GraphicsPath path = new GraphicsPath())
        {
            path.AddRectangle(bounds);
            FillPath(path, 1f);
        }
    }

    internal void FillPath(GraphicsPath path)
    {
        FillPath(path, 1f);
    }

    /// <summary>
    /// The fill path doubles as the brush geometry.
    /// </summary>
    internal void FillPath(GraphicsPath path, float factor)
    {
        FillPath(path, factor, path);
    }

    internal void FillPath(Rectangle bounds, GraphicsPath brushPath)
    {
        RectangleF rect = new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        FillPath(rect, brushPath);
    }

    /// <summary>
    /// The rectangle is filled while the caller's brushPath shapes the brush, so the brush geometry
    /// can differ from the filled area.
    /// </summary>
    internal void FillPath(RectangleF bounds, GraphicsPath brushPath)
    {
        using (GraphicsPath path = new GraphicsPath())
        {
            path.AddRectangle(bounds);
            FillPath(path, 1f, brushPath);
        }
    }

    internal void FillPath(GraphicsPath path, GraphicsPath brushPath)
    {
        FillPath(path, 1f, brushPath);
    }

    /// <summary>
    /// Does nothing when bcgp() is jbx.None or either path is null. The brush is built from
    /// brushPath and painted over path by Handler().lpn, then released through ReleaseBrush, which
    /// must see the same bcgx() that CreateBrush saw.
    /// </summary>
    internal void FillPath(GraphicsPath path, float factor, GraphicsPath brushPath)
    {
        if (bcgp() == jbx.None || path == null || brushPath == null)
            return;
        System.Drawing.Brush brush = CreateBrush(brushPath, factor);
        chartArea.Handler().lpn(brush, path);
        ReleaseBrush(brush);
    }

    internal System.Drawing.Brush CreateBrush(Rectangle bounds)
    {
        return CreateBrush(new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height));
    }

    internal System.Drawing.Brush CreateBrush(RectangleF bounds)
    {
        GraphicsPath path = new GraphicsPath();
        path.AddRectangle(bounds);
        return CreateBrush(path, 1f);
    }

    internal System.Drawing.Brush CreateBrush(GraphicsPath path)
    {
        return CreateBrush(path, 1f);
    }

    /// <summary>
    /// Resolves the automatic color first. If the painter is in use, bcga builds the brush from the
    /// path, the selection state and factor. Otherwise a SolidBrush uses bcgb, or bcfz while
    /// selected, keeping alpha and multiplying each RGB channel by factor with truncation. Example:
    /// R 200 with factor 0.7 gives 140. A factor above 1 can push a channel past 255, which
    /// Color.FromArgb rejects with ArgumentException.
    /// </summary>
    internal System.Drawing.Brush CreateBrush(GraphicsPath path, float factor)
    {
        ResolveFillColor();
        bool isSelected = IsActiveSelection();
        System.Drawing.Brush brush = null;
        if (bcgx())
        {
            brush = bcga.mvx(path, isSelected, factor);
        }
        else
        {
            Color color = bcgb;
            if (isSelected)
                color = bcfz;
            brush = new SolidBrush(Color.FromArgb(color.A, (int)((double)color.R * (double)factor), (int)((double)color.G * (double)factor), (int)((double)color.B * (double)factor)));
        }
        return brush;
    }

    /// <summary>
    /// Painter brushes go back to the painter through mvx, and solid brushes are disposed directly.
    /// </summary>
    private void ReleaseBrush(System.Drawing.Brush brush)
    {
        if (bcgx())
            bcga.mvx(brush);
        else
            brush.Dispose();
    }

    /// <summary>
    /// True only for a data point whose chart type passes IsSelectableChartType, whose node reports
    /// IsOutOfView(), and whose bcgl() flag is set. That flag is read from the owner's kmz() when
    /// bcgd is true, otherwise from this set.
    /// </summary>
    internal bool IsActiveSelection()
    {
        bool flag = false;
        if (kind == CellKind4.DataPoint)
        {
            ShapeNode3 node = (ShapeNode3)owner;
            if (bcgd)
            {
                if (IsSelectableChartType(node.GetOwner().aqjd().knr()) && node.GetOwner().aqjd().kmz().bcgl() && node.IsOutOfView())
                    flag = true;
            }
            else if (IsSelectableChartType(node.GetOwner().aqjd().knr()) && bcgl() && node.IsOutOfView())
                flag = true;
        }
        return flag;
    }

    /// <summary>
    /// The bar, column, cone, cylinder and pyramid families, in flat, stacked, 100 percent and 3-D
    /// forms, return true; every other chart type returns false.
    /// </summary>
    private bool IsSelectableChartType(ChartType2 chartType)
    {
        switch (chartType)
        {
            case ChartType2.Bar:
            case ChartType2.BarStacked:
            case ChartType2.Bar100PercentStacked:
            case ChartType2.Bar3DClustered:
            case ChartType2.Bar3DStacked:
            case ChartType2.Bar3D100PercentStacked:
            case ChartType2.Column:
            case ChartType2.ColumnStacked:
            case ChartType2.Column100PercentStacked:
            case ChartType2.Column3DClustered:
            case ChartType2.Column3DStacked:
            case ChartType2.Column3D100PercentStacked:
            case ChartType2.Column3D:
            case ChartType2.Cone:
            case ChartType2.ConeStacked:
            case ChartType2.Cone100PercentStacked:
            case ChartType2.ConicalBar:
            case ChartType2.ConicalBarStacked:
            case ChartType2.ConicalBar100PercentStacked:
            case ChartType2.ConicalColumn3D:
            case ChartType2.Cylinder:
            case ChartType2.CylinderStacked:
            case ChartType2.Cylinder100PercentStacked:
            case ChartType2.CylindricalBar:
            case ChartType2.CylindricalBarStacked:
            case ChartType2.CylindricalBar100PercentStacked:
            case ChartType2.CylindricalColumn3D:
            case ChartType2.Pyramid:
            case ChartType2.PyramidStacked:
            case ChartType2.Pyramid100PercentStacked:
            case ChartType2.PyramidBar:
            case ChartType2.PyramidBarStacked:
            case ChartType2.PyramidBar100PercentStacked:
            case ChartType2.PyramidColumn3D:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Disposes the painter through Dispose6 and suppresses finalization; repeated calls do nothing
    /// more.
    /// </summary>
    public override void Dispose()
    {
        Dispose6(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// With disposing false, this only marks the set as disposed and leaves the painter untouched.
    /// </summary>
    protected void Dispose6(bool disposing)
    {
        if (disposed)
            return;
        if (disposing && bcga != null)
            bcga.Dispose();
        disposed = true;
    }
}
