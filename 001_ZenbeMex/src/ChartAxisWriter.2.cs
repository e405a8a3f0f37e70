/*
 * Writes a chart axis as XML through the writer that the save context supplies. Two routes use
 * that writer. WriteContent picks one of four type-specific writers, and each calls
 * WriteCommonAxisContent with the flag false. WriteAxis writes with the flag true throughout. Each
 * writer brackets its children between a jpiFv and jpiFc call on the same tag, so the order of the
 * calls between them is the order of the output.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;
using System;

internal static class ChartAxisWriter
{
    // --- Body ---

    internal static void WriteContent(ChartAxis axis, tUR saveContext)
    {
        // Category axes split further on axis.i(), while series and value axes each map to one
        // writer.
        switch (axis.Type)
        {
            case ChartAxisType.Category:
                if (axis.i())
                    WriteNumCatAxisContent(axis, saveContext);
                else
                    WriteCatAxisContent(axis, saveContext);
                break;
            case ChartAxisType.Series:
                WriteSerAxisContent(axis, saveContext);
                break;
            case ChartAxisType.Value:
                WriteValAxisContent(axis, saveContext);
                break;
            default:
                // Any other axis type stops the save with an ArgumentException before anything is
                // written for this axis.
                throw new ArgumentException(YFP.O(-746348846));
        }
    }

    internal static void WriteAxis(ChartAxis axis, tUR saveContext)
    {
        // The axis is skipped entirely, with nothing written, when fK() reports that it matches
        // the axis id from m3().
        if (((l1)(object)axis.fK()).n(axis.m3()))
        {
            return;
        }

        VCk XmlWriter = saveContext.a3();

        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746348817), true));
        XmlWriter.Y(YFP.O(-745882630), axis.m3());

        // Hidden is emitted as an attribute only when true, so a visible axis carries no such
        // attribute.
        if (axis.Hidden)
        {
            XmlWriter.kURiFX(YFP.O(-745916085), axis.Hidden);
        }

        // Exactly one scaling block is written: the date form holds a single value, and the other
        // form holds the limits and units.
        if (axis.P())
        {
            WriteDateAxisContent(axis, XmlWriter);
        }
        else
        {
            WriteAxisContent(axis, XmlWriter);
        }

        // Display unit and common content are written after scaling and before the title, all with
        // the flag true.
        XUN.A(axis.DisplayUnit, saveContext, true);
        WriteCommonAxisContent(axis, saveContext, true);

        kUN.v(getAxisTitleNsStr(true), ((DX)axis).DXiFd(), saveContext);
        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746348817), true));
    }

    private static void WriteDateAxisContent(ChartAxis axis, VCk XmlWriter)
    {
        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746350346), true));
        XUN.O3(YFP.O(-746349471), axis.Scaling.e(), XmlWriter);
        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746350346), true));
    }

    private static void WriteAxisContent(ChartAxis axis, VCk XmlWriter)
    {
        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746350361), true));

        // Maximum and Minimum are each written only when the scaling's own check (g() or u())
        // allows it, so unset limits are omitted rather than written as zero.
        if (axis.Scaling.g())
        {
            XUN.u3(YFP.O(-745882432), axis.Scaling.Maximum, XmlWriter);
        }

        if (axis.Scaling.u())
        {
            XUN.u3(YFP.O(-745882422), axis.Scaling.Minimum, XmlWriter);
        }

        XUN.O3(YFP.O(-746350184), axis.A3(), XmlWriter);
        XUN.O3(YFP.O(-746350200), axis.r3(), XmlWriter);
        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746350361), true));
    }

    private static void WriteCatAxisContent(ChartAxis axis, tUR saveContext)
    {
        VCk XmlWriter = saveContext.a3();

        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746350333), isOpening: false));
        WriteCommonAxisContent(axis, saveContext, isClosing: false);
        // Common content comes first, then category-only children; the automatic flag is true
        // exactly when CategoryType is Automatic.
        XmlWriter.p(getChartTagWithNs(YFP.O(-745969139), isOpening: false), new object[] { YFP.O(-746004502), axis.CategoryType == AxisCategoryType.Automatic });

        // The M3 value is written only when it is nonzero as an int, so its zero value is left
        // out.
        if ((int)axis.M3() != 0)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350460), isOpening: false), new object[] { YFP.O(-746004502), fUG.u3(axis.M3()) });
        }

        XmlWriter.p(getChartTagWithNs(YFP.O(-746350232), isOpening: false), new object[] { YFP.O(-746004502), axis.TickLabels.Offset });

        // Label spacing and tick mark spacing appear only when not automatic (IsAutoSpacing false,
        // H() false).
        if (!axis.TickLabels.IsAutoSpacing)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350319), isOpening: false), new object[] { YFP.O(-746004502), axis.TickLabels.Spacing });
        }

        if (!axis.H())
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350261), isOpening: false), new object[] { YFP.O(-746004502), axis.TickMarkSpacing });
        }

        XmlWriter.p(getChartTagWithNs(YFP.O(-746350148), isOpening: false), new object[] { YFP.O(-746004502), axis.a() });
        kUN.v(getAxisTitleNsStr(isOpening: false), ((DX)axis).DXiFd(), saveContext);

        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746350333), isOpening: false));
    }

    private static void WriteNumCatAxisContent(ChartAxis axis, tUR saveContext)
    {
        VCk XmlWriter = saveContext.a3();

        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746349792), isOpening: false));
        WriteCommonAxisContent(axis, saveContext, isClosing: false);
        // Unlike the plain category writer, the automatic flag goes through XUN.u here instead of
        // a direct p call.
        XUN.u(getChartTagWithNs(YFP.O(-745969139), isOpening: false), axis.CategoryType == AxisCategoryType.Automatic, XmlWriter);
        XmlWriter.p(getChartTagWithNs(YFP.O(-746350232), isOpening: false), new object[] { YFP.O(-746004502), axis.TickLabels.Offset });
        XmlWriter.p(getChartTagWithNs(YFP.O(-746350298), isOpening: false), new object[] { YFP.O(-746004502), fUG.P3(axis.BaseTimeUnit) });

        // Each unit value is written only when its IsAuto flag is false, but its scale is written
        // either way, so an auto major unit still yields a major unit scale element.
        if (!axis.MajorUnitIsAuto)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350184), isOpening: false), new object[] { YFP.O(-746004502), bu.i3(axis.MajorUnit) });
        }

        XmlWriter.p(getChartTagWithNs(YFP.O(-746350088), isOpening: false), new object[] { YFP.O(-746004502), fUG.P3(axis.MajorUnitScale) });

        if (!axis.MinorUnitIsAuto)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350200), isOpening: false), new object[] { YFP.O(-746004502), bu.i3(axis.MinorUnit) });
        }

        XmlWriter.p(getChartTagWithNs(YFP.O(-746350144), isOpening: false), new object[] { YFP.O(-746004502), fUG.P3(axis.MinorUnitScale) });
        kUN.v(getAxisTitleNsStr(isOpening: false), ((DX)axis).DXiFd(), saveContext);

        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746349792), isOpening: false));
    }

    /// <summary>
    /// Series axes add only the two optional spacing children between the common content and the
    /// title.
    /// </summary>
    private static void WriteSerAxisContent(ChartAxis axis, tUR saveContext)
    {
        VCk XmlWriter = saveContext.a3();

        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746348809), isOpening: false));
        WriteCommonAxisContent(axis, saveContext, isClosing: false);

        if (!axis.TickLabels.IsAutoSpacing)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350319), isOpening: false), new object[] { YFP.O(-746004502), axis.TickLabels.Spacing });
        }

        if (!axis.H())
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350261), isOpening: false), new object[] { YFP.O(-746004502), axis.TickMarkSpacing });
        }

        kUN.v(getAxisTitleNsStr(isOpening: false), ((DX)axis).DXiFd(), saveContext);

        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746348809), isOpening: false));
    }

    private static void WriteValAxisContent(ChartAxis axis, tUR saveContext)
    {
        VCk XmlWriter = saveContext.a3();

        XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746348805), isOpening: false));
        WriteCommonAxisContent(axis, saveContext, isClosing: false);
        // The U3 value is always written, converted by fUG.W.
        XmlWriter.p(getChartTagWithNs(YFP.O(-746350248), isOpening: false), new object[] { YFP.O(-746004502), fUG.W(axis.U3()) });

        if (!axis.MajorUnitIsAuto)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350184), isOpening: false), new object[] { YFP.O(-746004502), bu.i3(axis.MajorUnit) });
        }

        if (!axis.MinorUnitIsAuto)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350200), isOpening: false), new object[] { YFP.O(-746004502), bu.i3(axis.MinorUnit) });
        }

        // Display unit is written with false here; WriteAxis writes it with true.
        XUN.A(axis.DisplayUnit, saveContext, false);
        kUN.v(getAxisTitleNsStr(isOpening: false), ((DX)axis).DXiFd(), saveContext);

        XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746348805), isOpening: false));
    }

    /// <summary>
    /// The isClosing flag chooses one of two layouts: with false it also writes id, scaling,
    /// Hidden, position, tick label position and crossing data; with true it adds an optional title
    /// block instead. The flag is also passed as the tag flag to every element and helper, so one
    /// call never mixes the two forms.
    /// </summary>
    private static void WriteCommonAxisContent(ChartAxis axis, tUR saveContext, bool isClosing)
    {
        VCk XmlWriter = saveContext.a3();

        if (!isClosing)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746349803), isClosing), new object[] { YFP.O(-746004502), axis.m3() });
            XUN.r(axis.Scaling, saveContext, isClosing);
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350454), isClosing), new object[] { YFP.O(-746004502), axis.Hidden });
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350484), isClosing), new object[] { YFP.O(-746004502), fUG.S(axis.K3()) });
        }

        XUN.I(YFP.O(-746350512), axis.F3(), saveContext, isClosing);
        XUN.I(YFP.O(-746350534), axis.j3(), saveContext, isClosing);
        XUN.t(axis.W3(), saveContext, ((qX)axis).qXiFb(), isClosing, true);
        XUN.T(axis.L3(), XmlWriter, isClosing);
        // Tick mark tag names are chosen by the flag, while the mark value and its x3()/k3()
        // companion are the same for both.
        XUN.t3(isClosing ? YFP.O(-746350515) : YFP.O(-746350580), axis.MajorTickMark, axis.x3(), saveContext, isClosing);
        XUN.t3(isClosing ? YFP.O(-746350569) : YFP.O(-746350124), axis.MinorTickMark, axis.k3(), saveContext, isClosing);

        if (isClosing)
        {
            // The title block is written only when w() is true or l3() exists with a positive Q()
            // count; a null or empty l3() with w() false writes nothing.
            if (axis.w() || (axis.l3() != null && axis.l3().Q() > 0))
            {
                XmlWriter.jpiFv(getChartTagWithNs(YFP.O(-746350384), isClosing));
                kUN.v(getAxisTitleNsStr(isClosing), axis.l3(), saveContext);
                XmlWriter.jpiFc(getChartTagWithNs(YFP.O(-746350384), isClosing));
            }
        }
        else
        {
            // The N3() lookup under key 24 may return null, and then no tick label position
            // element is written.
            object tickLabelPosition = axis.N3().m((r1)24);
            if (tickLabelPosition != null)
            {
                XmlWriter.p(getChartTagWithNs(YFP.O(-746350399), isClosing), new object[] { YFP.O(-746004502), fUG.x3((AxisTickLabelPosition)tickLabelPosition) });
            }
        }

        XUN.d(axis.s3(), saveContext, isClosing);
        // The result of the N3() lookup under key 31 is cast to jH before being written for either
        // flag.
        XUN.c((jH)axis.N3().b((r1)31), saveContext, isClosing);

        if (!isClosing)
        {
            XmlWriter.p(getChartTagWithNs(YFP.O(-746350432), isClosing), new object[] { YFP.O(-746004502), axis.O3() });

            // Crossing is written as one of two elements: the numeric CrossesAt value for Custom,
            // or the Crosses enum value otherwise, never both.
            if (axis.Crosses == AxisCrosses.Custom)
            {
                XmlWriter.p(getChartTagWithNs(YFP.O(-746350168), isClosing), new object[] { YFP.O(-746004502), bu.A3(axis.CrossesAt) });
            }
            else
            {
                XmlWriter.p(getChartTagWithNs(YFP.O(-746350442), isClosing), new object[] { YFP.O(-746004502), fUG.J(axis.Crosses) });
            }
        }
    }
    /// <summary>
    /// Every tag name passes through XUN.e3 with the flag, so the same base name yields the form
    /// matching the caller's flag.
    /// </summary>
    private static string getChartTagWithNs(string text, bool isOpening)
    {
        return XUN.e3(text, isOpening);
    }
    /// <summary>
    /// Title content uses the tag form from XUN.Y3 for the same flag, keeping it consistent with
    /// the surrounding axis element.
    /// </summary>
    private static string getAxisTitleNsStr(bool isOpening)
    {
        return XUN.Y3(isOpening);
    }
}
