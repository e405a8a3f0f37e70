/*
 * Maps a source binding's settings onto a section's page setup through overrides of iC4 hooks.
 * iC4iFc resets the section's FCb properties, keeping a section start other than NewPage and
 * assigning defaults to a fixed key list. iC4iFB reads flags, three bounded numbers, paper size,
 * orientation and text columns from the zU9 binding. iC4iFn sets one flag from settings reached
 * via u().Y3(). The private readers signal a missing or mistyped entry with int.MinValue,
 * double.MinValue or an empty string, and the caller then stops or skips that setting.
 */
using System;
using ZenbeMex;

internal sealed class QC4 : iC4
{
    internal QC4(Document doc, KC3 settings)
        : base(doc, settings)
    {
    }

    internal override void iC4iFc(Section srcSect)
    {
        FCb ps = srcSect.m();

        // Runs before ps.u() and the key resets, so the section start it captures is the one
        // present on entry.
        ResetSectionStart(ps);
        ps.u();
        if (srcSect.n())
            ps[0x87a] = 360;
        int[] keysToClear = new int[]
        {
            0x91a, 0x910, 0x908, 0x942, 0x8fc, 0x8f2, 0x906, 0x8e8
        };
        // Each key gets the value FCb.jK returns for it, replacing whatever the section had.
        foreach (int key in keysToClear)
            ps[key] = FCb.jK(key);
    }

    protected override void iC4iFB(Section srcSect, zU9 srcBinding)
    {
        FCb ps = srcSect.m();

        bool isFlagSet = srcBinding.M(YFP.O(-746480800), YFP.O(-746485430));
        if (isFlagSet)
            ps.a(true);

        // Each of the three numbers is skipped when YJ.M flags it; otherwise YJ.T bounds it to
        // 0..1080 and Ru.E converts it before storage.
        double firstValue = srcBinding.b(YFP.O(-746480803));
        if (!YJ.M(firstValue))
            ps.i3(Ru.E(YJ.T(firstValue, 0d, 1080d)));

        double secondValue = srcBinding.b(YFP.O(-746480843));
        if (!YJ.M(secondValue))
            ps.f3(Ru.E(YJ.T(secondValue, 0d, 1080d)));

        double thirdValue = srcBinding.b(YFP.O(-746480851));
        if (!YJ.M(thirdValue))
            ps.L3(Ru.E(YJ.T(thirdValue, 0d, 1080d)));

        srcSect.PageSetup.OddAndEvenPagesHeaderFooter =
            srcBinding.M(
                YFP.O(-746480891),
                YFP.O(-746485430));

        // A one-entry paper value is either a size, used for both dimensions, or a keyword. A
        // two-entry value gives width then height and is applied only when both come out positive.
        pU9 paperBinding = srcBinding[YFP.O(-745995442)];
        if (paperBinding != null)
        {
            if (paperBinding.B().t() == 1)
            {
                VU9 element = paperBinding.B().I();
                int result = GetPageDimension(element);
                if (result > 0)
                {
                    ps.p3(result);
                    ps.j3(result);
                }
                else if (element.@or(new QUX(YFP.O(-746351492))))
                {
                    ps.o3(Orientation.Landscape);
                    // Z's value is saved before j3 takes d3's value and is then handed to p3, so
                    // the two readings trade places.
                    int ph = ps.Z();
                    ps.j3(ps.d3());
                    ps.p3(ph);
                }
            }
            else if (paperBinding.B().t() == 2)
            {
                int pageWidth = GetPageDimension(paperBinding.B()[0]);
                int pageHeight = GetPageDimension(paperBinding.B()[1]);
                if (pageWidth > 0 && pageHeight > 0)
                {
                    ps.j3(pageWidth);
                    ps.p3(pageHeight);
                }
            }
        }

        // Checked after the paper entry, so this can set landscape even when no paper entry
        // exists.
        if (srcBinding.M(
            YFP.O(-746481412), YFP.O(-746351492)))
        {
            ps.o3(Orientation.Landscape);
        }

        QC4.SetColumns(srcSect.PageSetup.TextColumns, srcBinding);
    }

    /// <summary>
    /// The columns entry holds the count at index 0, the layout method at index 1 and further
    /// numbers from index 2 on. The count is applied even if the method is later rejected.
    /// </summary>
    private static void SetColumns(TextColumnCollection dstCols, zU9 srcBinding)
    {
        pU9 columnsBinding = srcBinding[YFP.O(-746481449)];
        if (columnsBinding == null)
            return;
        int numberOfColumns = QC4.GetColumnCount(columnsBinding);
        if (numberOfColumns == int.MinValue)
            return;
        dstCols.SetCount(numberOfColumns);
        string layoutMethod = QC4.GetLayoutMethod(columnsBinding);
        if (!MN.t(layoutMethod))
            return;
        layoutMethod = layoutMethod.ToLowerInvariant();
        if (layoutMethod != YFP.O(-746425180) &&
            layoutMethod != YFP.O(-746481471))
        {
            return;
        }
        // Only the two accepted method names reach here; the first means evenly spaced, with one
        // spacing read at index 2.
        dstCols.EvenlySpaced = layoutMethod == YFP.O(-746425180);
        if (dstCols.EvenlySpaced)
        {
            double spacing = QC4.GetColumnSpacing(columnsBinding, 2);
            if (YJ.M(spacing))
                return;
            dstCols.Spacing = spacing;
        }
        else
        {
            // Widths and spacings alternate from index 2. With 3 columns and a count of 3, widths
            // sit at 2, 4 and 6 and spacings at 3 and 5, since no spacing is read once i reaches
            // numberOfColumns - 1. A missing entry returns at once and leaves the earlier columns
            // already set.
            int idx = 2;
            for (int i = 0; i < dstCols.Count; i++)
            {
                TextColumn curCol = dstCols[i];
                double colWidth = QC4.GetColumnWidth(columnsBinding, idx);
                if (YJ.M(colWidth))
                    return;
                curCol.Width = colWidth;
                ++idx;
                if (i < numberOfColumns - 1)
                {
                    double colSpacing = QC4.GetColumnSpacing(columnsBinding, idx);
                    if (YJ.M(colSpacing))
                        return;
                    curCol.SpaceAfter = colSpacing;
                    ++idx;
                }
            }
        }
        // Runs only if the layout step above finished without returning.
        for (int i = 0; i < dstCols.Count - 2; ++i)
            dstCols[i].b(-1);
        pU9 separatorBinding = srcBinding[YFP.O(-746481488)];
        if (separatorBinding == null)
            return;
        string separator = QC4.GetSeparator(separatorBinding);
        if (!MN.t(layoutMethod))
            return;
        separator = separator.ToLowerInvariant();
        if (separator != YFP.O(-745916025) &&
            separator != YFP.O(-746003855))
        {
            return;
        }
        // Of the two accepted separator values, only the second turns on the line between columns;
        // the first leaves LineBetween as it was.
        if (separator == YFP.O(-746003855))
            dstCols.LineBetween = true;
    }

    /// <summary>
    /// Does nothing unless Y3 has the first key; R(true) is then set only when the M check on the
    /// other two keys succeeds.
    /// </summary>
    protected override void iC4iFn(Section srcSect)
    {
        if (u().Y3()[YFP.O(-746005450)] == null)
            return;
        if (u().Y3().M(
            YFP.O(-745914543),
            YFP.O(-745827336)))
        {
            srcSect.m().R(true);
        }
    }

    private static void ResetSectionStart(FCb psp)
    {
        // Property 2030 is read before fXiFm runs. A null result or NewPage leaves it unset
        // afterwards; any other SectionStart is reapplied through j.
        object s = psp.fXiFd(2030);
        psp.fXiFm();
        if (s == null)
            return;
        SectionStart sectionStart = (SectionStart)s;
        if (sectionStart == SectionStart.NewPage)
            return;
        psp.j(sectionStart);
    }

    /// <summary>
    /// Returns 0 when v4 rejects the entry or YJ.M flags the number from SC3.B, and callers treat 0
    /// as no size. Otherwise the converted value passes through YJ.I with bounds 144 and 31680.
    /// </summary>
    private static int GetPageDimension(VU9 psu)
    {
        int num = 0;
        if (psu.v4(true))
        {
            double x = SC3.B(psu);
            if (!YJ.M(x))
                num = YJ.I(Ru.E(x), 144, 31680);
        }
        return num;
    }

    /// <summary>
    /// Needs at least one entry whose kind is (EC3)3; otherwise int.MinValue tells SetColumns to
    /// leave the columns untouched.
    /// </summary>
    private static int GetColumnCount(pU9 columns)
    {
        if (columns.B().t() < 1)
            return int.MinValue;
        VU9 vu9 = columns.B()[0];
        if (vu9.b4() != (EC3)3)
            return int.MinValue;
        KU1 ku1 = (KU1)vu9;
        if (YJ.M(ku1.VU9iFB4()))
            return int.MinValue;
        return YJ.F(ku1.VU9iFB4());
    }

    private static string GetLayoutMethod(pU9 columns)
    {
        if (columns.B().t() < 2)
            return string.Empty;
        VU9 vu9 = columns.B()[1];
        if (vu9.b4() != (EC3)0)
            return string.Empty;
        return ((QUX)vu9).c();
    }

    /// <summary>
    /// An index past the end, or an entry not of kind (EC3)4, yields double.MinValue.
    /// </summary>
    private static double GetColumnWidth(pU9 columns, int index)
    {
        if (columns.B().t() < index + 1)
            return double.MinValue;
        VU9 vu9 = columns.B()[index];
        return vu9.b4() != (EC3)4 ? double.MinValue : ((RUX)vu9).c((wC3)4);
    }

    private static double GetColumnSpacing(pU9 columns, int index)
    {
        if (columns.B().t() < index + 1)
            return double.MinValue;
        VU9 vu9 = columns.B()[index];
        return vu9.b4() != (EC3)4 ? double.MinValue : ((RUX)vu9).c((wC3)4);
    }

    /// <summary>
    /// Empty unless the separator entry passes the m check for kind (EC3)0.
    /// </summary>
    private static string GetSeparator(pU9 separator)
    {
        return !separator.m((EC3)0) ? string.Empty : ((QUX)separator.B().I()).c();
    }
}
