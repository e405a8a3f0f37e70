/*
 * Converts chart and shape data from the source model into the library's drawing and chart model,
 * with warnings tagged with the Odt source. Most methods map source enumerations (chart kinds,
 * marker types, legend and label positions, 3D bar shapes) to the library's enums, and each lossy
 * choice is reported through d. Fill and line formatting for a data point are read by key from the
 * point's attribute table in CreateFill and CreateLineFormat, and B applies both. Data-label
 * positions pass through two stages: Y maps the source position, then M keeps it only if the
 * target series family accepts it, with -1 meaning no position.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal static class ZCY
{
	/// <summary>
	/// A null callback drops the warning, so every caller may pass null.
	/// </summary>
	internal static void d(IWarningCallback callback, WarningType warningType, string message)
	{
		if (callback == null)
		{
			return;
		}
		callback.Warning(new WarningInfo(warningType, WarningSource.Odt, message));
	}

    /// <summary>
    /// Copies each attribute key/value pair of source into a new DML shape on the same document,
    /// then removes a fixed set of keys from the copy.
    /// </summary>
    internal static Shape v(Shape source)
	{
		Shape result = new Shape(source.Document, ShapeMarkupLanguage.Dml);
		// Walks the table by index: EgiFa(i) gives the i-th key, which then indexes the table for
		// its value.
		for (int i = 0; i < source.Om().EgiFI(); i++)
		{
			int key = source.Om().EgiFa(i);
			result.V3(key, source.Om()[key]);
		}
		// The removals run after the full copy, so these keys never remain on the result even when
		// source had them.
		mUy om = result.Om();
		om.EgiFM(4116);
		om.EgiFM(4119);
		om.EgiFM(826);
		om.EgiFM(4118);
		om.EgiFM(4117);
		om.EgiFM(4112);
		om.EgiFM(4113);
		om.EgiFM(4114);
		om.EgiFM(4115);
		om.EgiFM(267);
		om.EgiFM(4155);
		return result;
	}

    /// <summary>
    /// Returns null unless the shape holds an OLE object with one expected ProgId; otherwise one
    /// named entry is read from the OLE payload and handed to vCY.d along with the target document.
    /// </summary>
    internal static oCk c(Shape shape, Document doc)
	{
		if (shape.OleFormat == null)
		{
			return null;
		}
		if (shape.OleFormat.ProgId != YFP.O(-746579019))
		{
			return null;
		}
		ZG zg = new ZG(shape.OleFormat.N().L());
		return vCY.d(zg.s().b(YFP.O(-746057135)), null, doc);
	}

    /// <summary>
    /// n is called twice, once to test for a missing entry and once to cast it to the axis index; a
    /// missing entry yields null.
    /// </summary>
    internal static ChartAxis t(I1 fv, A1 axisId)
	{
		if (fv.V3().n(axisId) == null)
		{
			return null;
		}
		return fv.u3().F((int)fv.V3().n(axisId));
	}

    /// <summary>
    /// Copies stroke settings from sp onto lf and does nothing if either is null; lf gets a fresh
    /// VUE first, so earlier settings in that slot are replaced.
    /// </summary>
    internal static void n(qCF sp, wUE lf)
	{
		if (sp == null || lf == null)
		{
			return;
		}
		lf.y3(new VUE());
		lf.u().n(sp.mK());
		lf.x(sp.U3().m());
		lf.R(sp.X3().m());
		lf.Y3(sp.tK());
		// The colour is copied only when it differs from ue.kK.
		if (sp.e3() != ue.kK)
		{
			lf.p3(gH.t(sp.e3()));
		}
		// When vr() is true for the N3 colour, ue.m is used in its place.
		lf.K3(new qUm(gH.t((sp.N3().vr() ? ue.m : sp.N3()))));
		// c3() is scaled by 50, so 2 becomes 100.
		lf.m3(new CUK(sp.c3() * 50));
	}
    
    /// <summary>
    /// A null point leaves sf untouched. When suppressLineStyle is true, a line is built even if
    /// the point has none of the line attribute keys.
    /// </summary>
    internal static void B(WCY dPt, mH sf, bool suppressLineStyle)
	{
		if (dPt == null)
		{
			return;
		}
		sf.u(ZCY.CreateFill(dPt));
		sf.N(ZCY.CreateLineFormat(dPt, suppressLineStyle));
	}

    /// <summary>
    /// Same as B with suppressLineStyle false.
    /// </summary>
    internal static void b(WCY dPt, mH sf)
	{
		ZCY.B(dPt, sf, false);
	}

    /// <summary>
    /// Returns false for kinds 6, 7 and 9, which e maps to Line, Radar and Scatter, and true for
    /// every other value.
    /// </summary>
    internal static bool m(OCY t)
	{
		switch (t)
        {
            case (OCY)6:
            case (OCY)7:
            case (OCY)9:
                return false;
        }
        return true;
	}

    /// <summary>
    /// Unlisted values fall back to Box, the same result as Cuboid.
    /// </summary>
    internal static gU3 O(rCY f_type)
	{
		switch (f_type)
        {
            case rCY.Cuboid:
                return gU3.Box;
            case rCY.Cone:
                return gU3.Cone;
            case rCY.Cylinder:
                return gU3.Cylinder;
            case rCY.Pyramid:
                return gU3.Pyramid;
        }
        return gU3.Box;
	}

    /// <summary>
    /// When the F() flag is set, F().d() is called and a minor warning is raised, giving
    /// NextToAxis; otherwise labels get None.
    /// </summary>
    internal static AxisTickLabelPosition u(JCk cc, IWarningCallback callback)
	{
		if (!cc.F().u())
		{
			return AxisTickLabelPosition.None;
		}
		cc.F().d();
		ZCY.d(callback, WarningType.MinorFormattingLoss, YFP.O(-746562387));
		return AxisTickLabelPosition.NextToAxis;
	}

    /// <summary>
    /// Markers with no counterpart (arrows, bow-tie, hourglass, asterisk, vertical bar) become
    /// Default, HorizontalBar becomes Dash, and unlisted values become None.
    /// </summary>
    internal static MarkerSymbol g(LCY m_type)
	{
		switch (m_type)
        {
            case LCY.Square:
                return MarkerSymbol.Square;
            case LCY.Diamond:
                return MarkerSymbol.Diamond;
            case LCY.ArrowDown:
            case LCY.ArrowUp:
            case LCY.ArrowRight:
            case LCY.ArrowLeft:
            case LCY.BowTie:
            case LCY.Hourglass:
            case LCY.Asterisk:
            case LCY.VerticalBar:
                return MarkerSymbol.Default;
            case LCY.Circle:
                return MarkerSymbol.Circle;
            case LCY.Star:
                return MarkerSymbol.Star;
            case LCY.X:
                return MarkerSymbol.X;
            case LCY.Plus:
                return MarkerSymbol.Plus;
            case LCY.HorizontalBar:
                return MarkerSymbol.Dash;
        }
        return MarkerSymbol.None;
	}

    /// <summary>
    /// ct.T() picks the 3D variant and ct.K() picks horizontal bars over columns. For kind 1 with K
    /// false and T true, b() chooses Column3D when true and Column3DClustered when false. Kinds 4
    /// and 7 both become Radar. Kind 5 falls back to Column with a major warning, and values
    /// outside 0 to 11 throw ArgumentException.
    /// </summary>
    internal static ChartType e(OCY type, jCY ct, IWarningCallback callback)
	{
		switch (type)
        {
            case (OCY)0:
                if (!ct.T())
                {
                    return ChartType.Area;
                }
                return ChartType.Area3D;
            case (OCY)1:
                if (ct.K())
                {
                    if (!ct.T())
                    {
                        return ChartType.Bar;
                    }
                    return ChartType.Bar3D;
                }
                else
                {
                    if (!ct.T())
                    {
                        return ChartType.Column;
                    }
                    if (!ct.b())
                    {
                        return ChartType.Column3DClustered;
                    }
                    return ChartType.Column3D;
                }
            case (OCY)2:
                return ChartType.Bubble;
            case (OCY)3:
                if (!ct.T())
                {
                    return ChartType.Pie;
                }
                return ChartType.Pie3D;
            case (OCY)4:
            case (OCY)7:
                return ChartType.Radar;
            case (OCY)5:
                ZCY.d(callback, WarningType.MajorFormattingLoss, YFP.O(-746562434));
                return ChartType.Column;
            case (OCY)6:
                if (!ct.T())
                {
                    return ChartType.Line;
                }
                return ChartType.Line3D;
            case (OCY)8:
                return ChartType.Doughnut;
            case (OCY)9:
                return ChartType.Scatter;
            case (OCY)10:
                return ChartType.Stock;
            case (OCY)11:
                if (!ct.T())
                {
                    return ChartType.Surface;
                }
                return ChartType.Surface3D;
            default:
                throw new System.ArgumentException(YFP.O(-745974369));
        }
	}

	/// <summary>
	/// Kinds 0 and 6 both give Right, and 4 and 8 both give Top; any other value, for example 5,
	/// gives Bottom with a minor warning.
	/// </summary>
	internal static LegendPosition N(nCY l_pos, IWarningCallback callback)
	{
		switch (l_pos)
        {
            case (nCY)3:
                return LegendPosition.TopRight;
            case (nCY)4:
            case (nCY)8:
                return LegendPosition.Top;
            case (nCY)6:
                return LegendPosition.Right;
            case (nCY)7:
                return LegendPosition.Left;
            case (nCY)0:
                return LegendPosition.Right;
        }
        ZCY.d(callback, WarningType.MinorFormattingLoss, YFP.O(-746562516));
        return LegendPosition.Bottom;
	}

    /// <summary>
    /// Corner positions fold into Right or Below, and unlisted values become -1. Every result,
    /// including -1, still goes through M.
    /// </summary>
    internal static ChartDataLabelPosition Y(XCY pos, C1 ct, IWarningCallback callback)
	{
		ChartDataLabelPosition chartDataLabelPosition;
		switch (pos)
        {
            case XCY.AvoidOverlap:
                chartDataLabelPosition = ChartDataLabelPosition.BestFit;
                break;
            case XCY.Center:
                chartDataLabelPosition = ChartDataLabelPosition.Center;
                break;
            case XCY.Top:
                chartDataLabelPosition = ChartDataLabelPosition.Above;
                break;
            case XCY.Right:
            case XCY.TopRight:
            case XCY.TopLeft:
                chartDataLabelPosition = ChartDataLabelPosition.Right;
                break;
            case XCY.Left:
                chartDataLabelPosition = ChartDataLabelPosition.Left;
                break;
            case XCY.Inside:
                chartDataLabelPosition = ChartDataLabelPosition.InsideEnd;
                break;
            case XCY.Outside:
                chartDataLabelPosition = ChartDataLabelPosition.OutsideEnd;
                break;
            case XCY.NearOrigin:
                chartDataLabelPosition = ChartDataLabelPosition.InsideBase;
                break;
            case XCY.Bottom:
            case XCY.BottomRight:
            case XCY.BottomLeft:
                chartDataLabelPosition = ChartDataLabelPosition.Below;
                break;
            default:
                chartDataLabelPosition = (ChartDataLabelPosition)(-1);
                break;
        }
        return ZCY.M(chartDataLabelPosition, ct, callback);
	}

    /// <summary>
    /// The chart type picks the rule set: bar charts use the Bar rules, line, area, stock, scatter
    /// and bubble charts use the Scatter rules, and pie-like charts use the Pie rules. Any other
    /// chart type gives -1 and a minor warning, whatever pos was.
    /// </summary>
    internal static ChartDataLabelPosition M(ChartDataLabelPosition pos, C1 ct, IWarningCallback callback)
	{
		switch (ct)
        {
            case C1.BarChart:
            case C1.Bar3DChart:
                return ZCY.FilterBarLabelPosition(pos);
            case C1.LineChart:
            case C1.Line3DChart:
            case C1.AreaChart:
            case C1.Area3DChart:
            case C1.StockChart:
            case C1.ScatterChart:
            case C1.BubbleChart:
                return ZCY.FilterScatterLabelPosition(pos);
            case C1.PieChart:
            case C1.Pie3DChart:
            case C1.DoughnutChart:
            case C1.OfPieChart:
                return ZCY.FilterPieLabelPosition(pos);
        }
        ZCY.d(callback, WarningType.MinorFormattingLoss, YFP.O(-746562088));
        return (ChartDataLabelPosition)(-1);
	}

    /// <summary>
    /// Keeps pos only if W1.u accepts it for pie series, otherwise -1. The next two filters follow
    /// the same pattern.
    /// </summary>
    private static ChartDataLabelPosition FilterPieLabelPosition(ChartDataLabelPosition pos)
	{
		if (!W1.u(ChartSeriesType.Pie, pos))
		{
			return (ChartDataLabelPosition)(-1);
		}
		return pos;
	}

    private static ChartDataLabelPosition FilterScatterLabelPosition(ChartDataLabelPosition pos)
	{
		if (!W1.u(ChartSeriesType.Scatter, pos))
		{
			return (ChartDataLabelPosition)(-1);
		}
		return pos;
	}

    private static ChartDataLabelPosition FilterBarLabelPosition(ChartDataLabelPosition pos)
    {
        if (!W1.u(ChartSeriesType.Bar, pos))
        {
            return (ChartDataLabelPosition)(-1);
        }
        return pos;
    }

    /// <summary>
    /// Returns null when there is no attribute table or no colour at key 385. It returns a no-fill
    /// zUm when key 443 is false, and otherwise a solid fill of that colour.
    /// </summary>
    private static pUm CreateFill(WCY dPt)
	{
		if (dPt.B() == null)
		{
			return null;
		}
		if (!(bool)dPt.B().B(443))
		{
			return new zUm();
		}
		ue colour = (ue)dPt.B().n(385);
        if (colour == (ue)null)
        {
            return null;
        }
		return new qUm(gH.t(colour));
	}

    /// <summary>
    /// Returns a no-line format when there is no attribute table, when key 508 is false, or when
    /// the point has no line attributes and suppressLineStyle is false.
    /// </summary>
    private static eUu CreateLineFormat(WCY dPt, bool suppressLineStyle)
	{
		if (dPt.B() == null)
		{
			return ZCY.CreateNoLineFormat();
		}
		if (!(bool)dPt.B().B(508))
		{
			return ZCY.CreateNoLineFormat();
		}
		if (!ZCY.HasLineAttributes(dPt) && !suppressLineStyle)
		{
			return ZCY.CreateNoLineFormat();
		}
		gH colour = gH.t((ue)dPt.B().B(448));
		// The optional value at key 449 is converted by Ru.P3. gH.n changes the colour only when
		// YJ.w finds that value different from 1, so a converted 1.0 leaves the colour as read.
		object bubbles = dPt.B().n(449);
		if (bubbles != null)
		{
			double d = Ru.P3((int)bubbles);
			if (!YJ.w(d, 1d))
			{
				gH.n(colour, d);
			}
		}
		eUu lineFormat = new eUu();
		lineFormat.D(new qUm(colour));
		// Width comes from key 459 and dash style from key 461.
		lineFormat.a((int)dPt.B().B(459));
		lineFormat.gUuiFV((ShapeLineStyle)dPt.B().B(461));
		return lineFormat;
	}

    /// <summary>
    /// A line whose fill is zUm; used on every path that should draw no line.
    /// </summary>
    private static eUu CreateNoLineFormat()
	{
		eUu lineFormat = new eUu();
		lineFormat.D(new zUm());
		return lineFormat;
	}

    /// <summary>
    /// False when the table is missing; otherwise the result of EgiFL over keys 459, 448, 449, 462
    /// and 471.
    /// </summary>
    private static bool HasLineAttributes(WCY dPt)
	{
		mUy markAttrs = dPt.B();
		return markAttrs != null && markAttrs.EgiFL(new int[]
        {
            459,
            448,
            449,
            462,
            471
        });
	}
}
