/*
 * Writes every series of a chart, using the list fetched from chart.V3().B((A1)13), and picks one
 * writer per chart kind from chart.I1iFk(). Each writer runs the same loop for each series: open
 * an element with writer.jpiFv, write shared properties through WriteCommonProperties, write
 * kind-specific parts through XUN helpers, then close with WriteExtensionsAndEnd. All element
 * names go through GetElementName, which hands isChartEx to XUN.e3. Only the ChartExChart path
 * passes true, and it also uses a different opening name. The order of calls inside each loop is
 * the order the parts are emitted, so moving a call changes the output.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal static class ChartSeriesWriter
{
    internal static void Write(I1 chart, tUR context)
    {
        // The direct cast throws if the stored object is not an IList<ChartSeries>, while a null
        // result passes through it and is caught by the check below.
        IList<ChartSeries> seriesList = (IList<ChartSeries>)chart.V3().B((A1)13);
        // A null or empty list writes nothing at all, not even an enclosing element, and the chart
        // kind is never checked.
        if (seriesList == null || seriesList.Count == 0)
        {
            return;
        }
        // Several kinds share one writer, for example StockChart and Line3DChart go through
        // WriteLineSeries. A kind not listed here throws instead of being skipped.
        switch (chart.I1iFk())
        {
        case C1.AreaChart:
        case C1.Area3DChart:
            WriteAreaSeries(seriesList, context);
            return;
        case C1.LineChart:
        case C1.Line3DChart:
        case C1.StockChart:
            WriteLineSeries(seriesList, context);
            return;
        case C1.RadarChart:
            WriteRadarSeries(seriesList, context);
            return;
        case C1.ScatterChart:
            WriteScatterSeries(seriesList, context);
            return;
        case C1.PieChart:
        case C1.Pie3DChart:
        case C1.DoughnutChart:
        case C1.OfPieChart:
            WritePieSeries(seriesList, context);
            return;
        case C1.BarChart:
        case C1.Bar3DChart:
            WriteBarSeries(seriesList, context);
            return;
        case C1.SurfaceChart:
        case C1.Surface3DChart:
            WriteSurfaceSeries(seriesList, context);
            return;
        case C1.BubbleChart:
            WriteBubbleSeries(seriesList, context);
            return;
        case C1.ChartExChart:
            WriteChartExSeries(seriesList, context);
            return;
        default:
            throw new ArgumentException(YFP.O(-746337300));
        }
    }

    /// <summary>
    /// Bubble series follow the scatter layout but add InvertIfNegative after the common properties
    /// and a third XUN.m value from x3() before Bubble3D. They write no marker and no Smooth flag.
    /// </summary>
    private static void WriteBubbleSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            writer.p(GetElementName(YFP.O(-746347630), isChartEx: false), YFP.O(-746004502), series.d3().InvertIfNegative);
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.j(series.D3(), context, false);
            XUN.F(series.E3(), context, false);
            XUN.F(series.q3(), context, false);
            XUN.m(GetElementName(YFP.O(-746346298), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746346295), isChartEx: false), series.l3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746346308), isChartEx: false), series.x3().T(), context, false);
            writer.p(GetElementName(YFP.O(-746347597), isChartEx: false), YFP.O(-746004502), series.d3().Bubble3D);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    private static void WriteLineSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            // The marker is written only when d3().I() is true, whereas the scatter and radar
            // writers always write it.
            if (series.d3().I())
            {
                XUN.X(series.d3().Marker, context, false);
            }
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.j(series.D3(), context, false);
            XUN.F(series.E3(), context, false);
            XUN.F(series.q3(), context, false);
            // Line, pie, surface, radar, area and bar series use these two element names for the
            // z3() and l3() values. Scatter and bubble series use a different pair.
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            writer.p(GetElementName(YFP.O(-746351611), isChartEx: false), YFP.O(-746004502), series.Smooth);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    private static void WritePieSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            // Explosion uses -1 to mean "not set": a value of 25 is written, while -1 leaves the
            // element out.
            if (series.d3().Explosion != -1)
            {
                writer.p(GetElementName(YFP.O(-746347614), isChartEx: false), YFP.O(-746004502), series.d3().Explosion);
            }
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    /// <summary>
    /// Surface series write only the common properties and the two data values. They make no XUN.U
    /// call, write no data labels and make no j or F calls.
    /// </summary>
    private static void WriteSurfaceSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    private static void WriteScatterSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            // Unlike the line writer, the marker is written here with no check on d3().I().
            XUN.X(series.d3().Marker, context, false);
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.j(series.D3(), context, false);
            XUN.F(series.E3(), context, false);
            XUN.F(series.q3(), context, false);
            XUN.m(GetElementName(YFP.O(-746346298), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746346295), isChartEx: false), series.l3().T(), context, false);
            writer.p(GetElementName(YFP.O(-746351611), isChartEx: false), YFP.O(-746004502), series.Smooth);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    private static void WriteRadarSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            XUN.X(series.d3().Marker, context, false);
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    /// <summary>
    /// Area series add the XUN.N output right after the common properties. XUN.N is given the
    /// writer directly rather than the context.
    /// </summary>
    private static void WriteAreaSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            XUN.N(series.d3().L(), writer, false);
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.j(series.D3(), context, false);
            XUN.F(series.E3(), context, false);
            XUN.F(series.q3(), context, false);
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    private static void WriteBarSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345907), isChartEx: false));
            WriteCommonProperties(series, context, isChartEx: false);
            // InvertIfNegative and the XUN.N output must come before XUN.U, which matches the
            // order the bubble and area writers use for these parts.
            writer.p(GetElementName(YFP.O(-746347630), isChartEx: false), YFP.O(-746004502), series.d3().InvertIfNegative);
            XUN.N(series.d3().L(), writer, false);
            XUN.U(series, context, false);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, false);
            }
            XUN.j(series.D3(), context, false);
            XUN.F(series.E3(), context, false);
            XUN.F(series.q3(), context, false);
            XUN.m(GetElementName(YFP.O(-746349827), isChartEx: false), series.z3().T(), context, false);
            XUN.m(GetElementName(YFP.O(-746004502), isChartEx: false), series.l3().T(), context, false);
            // f3() is written only when it is neither gU3.None nor equal to the chart-level value
            // read through series.J3().V3().n((A1)16). A series that repeats the chart's own value
            // therefore writes nothing here. The value goes through fUG.Q3 before writing.
            if (series.f3() != gU3.None && series.f3() != (gU3)series.J3().V3().n((A1)16))
            {
                writer.p(GetElementName(YFP.O(-746026861), isChartEx: false), YFP.O(-746004502), fUG.Q3(series.f3()));
            }
            WriteExtensionsAndEnd(series, context, isChartEx: false);
        }
    }

    /// <summary>
    /// ChartEx series open a different element and write several plain values before the common
    /// properties, which are called with isChartEx true. That skips the v3()/c3() pair.
    /// </summary>
    private static void WriteChartExSeries(IList<ChartSeries> seriesList, tUR context)
    {
        VCk writer = context.a3();
        foreach (ChartSeries series in seriesList)
        {
            writer.jpiFv(GetElementName(YFP.O(-746345836), isChartEx: true));
            writer.O(YFP.O(-746345689), fUG.vK(series.dK()));
            // The e3() flag is written only when true, so false leaves it absent.
            if (series.e3())
            {
                writer.kURiFX(YFP.O(-745916085), series.e3());
            }
            if (series.C() != null)
            {
                // The owner series from C() is written as its position in this same list. An owner
                // at the third entry gives 2. An owner not in the list gives -1 from IndexOf and
                // writes nothing.
                int ownerIndex = seriesList.IndexOf(series.C());
                if (ownerIndex >= 0)
                {
                    writer.Y(YFP.O(-746345706), ownerIndex);
                }
            }
            writer.O(YFP.O(-746347921), series.V3());
            // B3(), b3() and m3() all treat a negative value as absent, so only zero or above is
            // written.
            if (series.B3() >= 0)
            {
                writer.Y(YFP.O(-746345723), series.B3());
            }
            WriteCommonProperties(series, context, isChartEx: true);
            XUN.n3(series.G3(), context);
            XUN.U(series, context, true);
            if (series.HasDataLabels)
            {
                XUN.K(series.DataLabels, context, true);
            }
            if (series.b3() >= 0)
            {
                writer.p(GetElementName(YFP.O(-746346260), isChartEx: true), YFP.O(-746004502), series.b3());
            }
            XUN.b3(series.tK(), context);
            if (series.m3() >= 0)
            {
                writer.p(GetElementName(YFP.O(-746346287), isChartEx: true), YFP.O(-746004502), series.m3());
            }
            WriteExtensionsAndEnd(series, context, isChartEx: true);
        }
    }

    /// <summary>
    /// Holds the parts every writer shares. v3() and c3() are written only outside ChartEx, while
    /// the XUN.n output for h3() and the XUN.d output for d3().r() are written in both modes.
    /// </summary>
    private static void WriteCommonProperties(ChartSeries series, tUR context, bool isChartEx)
    {
        VCk writer = context.a3();
        if (!isChartEx)
        {
            writer.p(GetElementName(YFP.O(-746348660), isChartEx), YFP.O(-746004502), series.v3());
            writer.p(GetElementName(YFP.O(-746346778), isChartEx), YFP.O(-746004502), series.c3());
        }
        XUN.n(series.h3(), context, isChartEx);
        XUN.d(series.d3().r(), context, isChartEx);
    }

    private static void WriteExtensionsAndEnd(ChartSeries series, tUR context, bool isChartEx)
    {
        // The cast to DX throws if a series is not one. A null extension list skips the extension
        // block but still closes the element.
        og<QU4> extensions = ((DX)series).DXiFd();
        if (extensions != null)
        {
            kUN.v(GetExtensionListName(isChartEx), extensions, context);
        }
        // The closing name is chosen by the same isChartEx test the callers use when opening. The
        // ChartEx writer opens with the other name, so the two must stay paired or the open and
        // close will not match.
        context.a3().jpiFc(GetElementName(isChartEx ? YFP.O(-746345836) : YFP.O(-746345907), isChartEx));
    }

    /// <summary>
    /// All element names in this class pass through here, so XUN.e3 alone decides how isChartEx
    /// changes a name.
    /// </summary>
    private static string GetElementName(string name, bool isChartEx)
    {
        return XUN.e3(name, isChartEx);
    }

    private static string GetExtensionListName(bool isChartEx)
    {
        return XUN.Y3(isChartEx);
    }
}
