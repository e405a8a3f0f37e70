/*
 * Builds a chart shape for a document builder. bUZiFd creates a DML Shape, gets its h1 from
 * bUZiFv, sets position and wrap, may attach a default color style, settles the size and inserts
 * the node. bUZiFv first prepares document state for ChartEx types, then builds h1 through CUO.v
 * using the document's Version property, then applies per-type grouping through v.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Settings;
using ZenbeMex.Themes;

/// <summary>
/// Creates a chart.
/// </summary>
internal sealed class UUC : bUZ
{
    public UUC()
    {
    }

    public ZenbeMex.Drawing.Shape bUZiFd(ZenbeMex.Drawing.Charts.ChartType d, ZenbeMex.Drawing.Charts.ChartStyle v, ZenbeMex.Drawing.RelativeHorizontalPosition c, double t, ZenbeMex.Drawing.RelativeVerticalPosition n, double B, double b, double m, ZenbeMex.Drawing.WrapType O, ZenbeMex.DocumentBuilder u)
    {
        Document br = u.Document;
        Shape cr = new Shape(br, ShapeMarkupLanguage.Dml);
        // bUZiFv runs before any position is set, so for ChartEx types the document's KK value
        // already exists or is reused at this point.
        h1 dr = bUZiFv(d, br);
        cr.pm(dr);
        cr.a(u.I3());
        cr.RelativeHorizontalPosition = c;
        cr.Left = t;
        cr.RelativeVerticalPosition = n;
        cr.Top = B;
        cr.WrapType = O;
        CompatibilityOptions er = br.CompatibilityOptions;
        // The color style and dr.L run when the type is ChartEx, a nonzero ChartStyle is given, or
        // er.j() is 15 or more. The last argument tells L whether a style was chosen. A Column
        // chart with style 0 at level 14 skips this block.
        if (IsChartEx(d) || v != 0 || ((int)er.j() >= 15))
        {
            dr.j3(CreateDefaultColorStyle());
            dr.L(v, d, v != 0);

            // This is reached below level 15 only through a ChartEx type or a nonzero style.
            // Unless er.N() holds, the document is raised to Word 2013 and a MinorFormattingLoss
            // warning is recorded. For example, a Funnel at level 14 triggers both.
            if (!er.N() && (int)er.j() < 15)
            {
                er.OptimizeFor(MsWordVersion.Word2013);
                br.c3(WarningType.MinorFormattingLoss, WarningSource.Unknown, "Chart is converted so that it will look like in Microsoft Word");
            }
        }

        // When YJ.z flags either b or m against 0, both are overwritten. The new values come from
        // AUy.O, which starts from a zero LUy and the LUy that AUy.n derives from the shape and
        // the builder's current paragraph.
        if (YJ.z(b, 0d) || YJ.z(m, 0d))
        {
            LUy fr = AUy.n(cr, u.CurrentParagraph);
            LUy gr = AUy.O(new LUy(0d, 0d), fr, 0d);
            b = gr.n();
            m = gr.B();
        }

        cr.Dr(b);
        cr.hr(m);
        u.InsertNode(cr);

        return cr;
    }

    public h1 bUZiFv(ZenbeMex.Drawing.Charts.ChartType d, ZenbeMex.Document v)
    {
        bool dr = IsChartEx(d);

        if (dr)
        {
            // The rUb is created only when KK() is null, so later ChartEx charts in the same
            // document call n on the same instance.
            if (v.KK() == null)
                v.IK(new rUb());

            v.KK().n();
        }

        h1 br = new h1(dr);
        bUZiFc(br, d, v.BuiltInDocumentProperties.Version);

        I1 cr = br.E();
        UUC.v(d, cr);

        return br;
    }

    public void bUZiFc(h1 d, ZenbeMex.Drawing.Charts.ChartType v, int c)
    {
        CUO.v(d, v, c);
    }

    /// <summary>
    /// Builds the default V6 from two name strings and the six accent theme colors in order. It
    /// then adds nine U6 entries: the first has no modifiers, and the rest have aUK values, some
    /// paired with an HUK so the two sum to 1.0 (0.8 with 0.2, 0.6 with 0.4).
    /// </summary>
    private static V6 CreateDefaultColorStyle()
    {
        V6 br = new V6();
        br.Y("Office 2013 - 2022 Theme");
        br.N("Style 2");

        br.m(new gH[] { new BUK(ThemeColor.Accent1),
            new BUK(ThemeColor.Accent2),
            new BUK(ThemeColor.Accent3),
            new BUK(ThemeColor.Accent4),
            new BUK(ThemeColor.Accent5),
            new BUK(ThemeColor.Accent6)
        });

        br.u(new U6[] {
            new U6(),
            new U6(new mUK[] { new aUK(0.6) }),
            new U6(new mUK[] { new aUK(0.8),
                new HUK(0.2) }),
            new U6(new mUK[] { new aUK(0.8) }),
            new U6(new mUK[] { new aUK(0.6),
                new HUK(0.4) }),
            new U6(new mUK[] { new aUK(0.5) }),
            new U6(new mUK[] { new aUK(0.7),
                new HUK(0.3) }),
            new U6(new mUK[] { new aUK(0.7) }),
            new U6(new mUK[] { new aUK(0.5),
                new HUK(0.5) })
        });

        return br;
    }

    /// <summary>
    /// Adjusts the R1 from v.V3() for the chart type. Stacked types get UU3.Stacked,
    /// percent-stacked types get PercentStacked, and pie-of types get the matching yU3 value. Every
    /// other type leaves it unchanged.
    /// </summary>
    private static void v(ZenbeMex.Drawing.Charts.ChartType d, I1 v)
    {
        R1 br = v.V3();

        switch (d)
        {
            case ZenbeMex.Drawing.Charts.ChartType.AreaStacked:
            case ZenbeMex.Drawing.Charts.ChartType.Area3DStacked:
                br.e(UU3.Stacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.AreaPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartType.Area3DPercentStacked:
                br.e(UU3.PercentStacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.BarStacked:
                br.e(UU3.Stacked);
                // Only the 2D bar and column stacked types also pass (A1)17 with 100. Their 3D,
                // area and line counterparts skip it.
                br.b((A1)17, (object)100);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.BarPercentStacked:
                br.e(UU3.PercentStacked);
                br.b((A1)17, (object)100);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.Bar3DStacked:
                br.e(UU3.Stacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.Bar3DPercentStacked:
                br.e(UU3.PercentStacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.Bubble3D:
                // Bubble3D is set on the chart via B and on each series that exists after bUZiFc.
                v.B(true);
                foreach (ChartSeries dr in v.M3())
                    dr.Bubble3D = true;
                break;
            case ZenbeMex.Drawing.Charts.ChartType.ColumnStacked:
                br.e(UU3.Stacked);
                br.b((A1)17, (object)100);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.ColumnPercentStacked:
                br.e(UU3.PercentStacked);
                br.b((A1)17, (object)100);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.Column3DStacked:
                br.e(UU3.Stacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.Column3DPercentStacked:
                br.e(UU3.PercentStacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.LineStacked:
                br.e(UU3.Stacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.LinePercentStacked:
                br.e(UU3.PercentStacked);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.PieOfBar:
                br.Y(yU3.Bar);
                break;
            case ZenbeMex.Drawing.Charts.ChartType.PieOfPie:
                br.Y(yU3.Pie);
                break;
            default:
                break; // do nothing
        }
    }

    /// <summary>
    /// Returns true for exactly seven types, Treemap through Funnel, and false for all others.
    /// </summary>
    private static bool IsChartEx(ZenbeMex.Drawing.Charts.ChartType d)
    {
        switch (d)
        {
            case ZenbeMex.Drawing.Charts.ChartType.Treemap:
            case ZenbeMex.Drawing.Charts.ChartType.Sunburst:
            case ZenbeMex.Drawing.Charts.ChartType.Histogram:
            case ZenbeMex.Drawing.Charts.ChartType.Pareto:
            case ZenbeMex.Drawing.Charts.ChartType.BoxAndWhisker:
            case ZenbeMex.Drawing.Charts.ChartType.Waterfall:
            case ZenbeMex.Drawing.Charts.ChartType.Funnel:
                return true;
        }

        return false;
    }
}
