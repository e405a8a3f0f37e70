/*
 * Fills a section's PageSetup from a property bag. ApplyLayout does nothing, and the work happens
 * in ApplyLayoutWithValues: ParsePageSize turns one looked-up property into a hor value that sets
 * orientation and page size. Numbering style, chapter separator, heading level, starting number
 * and header and footer distances come next. ApplyExtras then updates the section's text direction
 * and an extra flag from the context.
 */
using ZenbeMex;
#nullable disable

internal sealed class SectionPageSetupApplier : SectionLayoutApplier
{
    internal SectionPageSetupApplier(Document d, ConversionOptions2 e) : base(d, e)
    {
    }

    internal override void ApplyLayout(Section d)
    {
    }

    protected override void ApplyLayoutWithValues(Section d, PropertyBag5 e)
    {
        PropertyItem2 item = e[StringTable2.Lookup(-2076726193)];
        if (item == null)
            return;
        // With no property or no parsable size, the method returns here, so numbering and header
        // or footer distances are left unchanged as well.
        hor table = ParsePageSize(item.dosx());
        if (table == null)
            return;
        double width = FontSizeCalculator.bkhp((ValueKind3)table.bqxy());
        double height = FontSizeCalculator.bkhp((ValueKind3)table.bqxz());
        // A size is used only when both dimensions pass the efpt check.
        bool hasSize = !MathUtil.efpt(width) && !MathUtil.efpt(height);
        PageSetup pageSetup = d.PageSetup;
        switch (table.bqxx())
        {
            case (ggv)1:
                pageSetup.Orientation = Orientation.Landscape;
                break;
            case (ggv)0:
            case (ggv)2:
                // For kinds 0 and 2 the size decides: 842 by 595 gives Landscape, while 595 by
                // 842, or no usable size, gives Portrait.
                pageSetup.Orientation = !(hasSize && width > height) ? Orientation.Portrait : Orientation.Landscape;
                break;
        }

        if (hasSize)
        {
            if (table.bqxx() == (ggv)2 || table.bqxx() == (ggv)0)
            {
                pageSetup.PageWidth = width;
                pageSetup.PageHeight = height;
            }
            else
            {
                // Kind 1 swaps the two values. For example, 595 and 842 become PageWidth 842 and
                // PageHeight 595.
                pageSetup.PageWidth = height;
                pageSetup.PageHeight = width;
            }
        }

        string pageNumStyle = e.fbeb(StringTable2.Lookup(-2076191206));
        pageSetup.PageNumberStyle = EnumStringConverter.ParseNumberStyle(pageNumStyle);
        string chapterPageSeparator1 = e.fbeb(StringTable2.Lookup(-2076191227));
        pageSetup.ChapterPageSeparator = DocumentEnumMapper.ParseChapterPageSeparator(chapterPageSeparator1);
        double headingLevel = e.fbed(StringTable2.Lookup(-2076191140));
        // Passed through efpg with bounds 0 and 9, then truncated to int.
        pageSetup.HeadingLevelForChapter = (int)MathUtil.efpg(headingLevel, 0.0, 9.0);
        double pageStart = e.fbed(StringTable2.Lookup(-2076191113));
        // When the start value fails the efpt check, numbering is not restarted and
        // PageStartingNumber keeps its old value.
        if (MathUtil.efpt(pageStart))
        {
            pageSetup.RestartPageNumbering = false;
        }
        else
        {
            pageSetup.PageStartingNumber = (int)MathUtil.efpg(pageStart, 1.0, int.MaxValue);
            pageSetup.RestartPageNumbering = true;
        }

        double headerDistance = e.fbdz(StringTable2.Lookup(-2076191086));
        // Each distance is set only when present, using bounds 0 and 1584 through efpg.
        if (!MathUtil.efpt(headerDistance))
            pageSetup.HeaderDistance = MathUtil.efpg(headerDistance, 0.0, 1584.0);
        double footerDistance = e.fbdz(StringTable2.Lookup(-2076191048));
        if (MathUtil.efpt(footerDistance))
            return;
        pageSetup.FooterDistance = MathUtil.efpg(footerDistance, 0.0, 1584.0);
    }

    protected override void ApplyExtras(Section d)
    {
        TextDirection textDirection = FontSizeCalculator.bkhp(this.GetContext().euof());
        // Text direction is written only when it differs from the current one.
        if (d.fifw().ehot() != textDirection)
            d.fifw().ehmt(textDirection);
        // ehmx(true) is set only when this context check holds. It is never set to false here.
        if (!this.GetContext().euox().fbdz(StringTable2.Lookup(-2076940242), StringTable2.Lookup(-2076849680)))
            return;
        d.fifw().ehmx(true);
    }

    private static hor ParsePageSize(EvalResult d)
    {
        // One value may be the cjdf keyword, a string kind (0) or a number. Two values must share
        // a kind, either both numbers (4) or both strings (0). Any other count or mix returns
        // null.
        switch (d.abbg())
        {
            case 1:
                ValueKind3 value = d[0];
                if (value.cjki(ValueKind3.cjdf))
                    return hor.bqxt();
                if (value.cjkm() == (ElementKind)0)
                    return hor.bqxt((StringArgument)(object)value);
                CssNumber number = value.cjkj(true);
                if (number != null)
                    return hor.bqxt(number);
                break;
            case 2:
                ValueKind3 first = d[0];
                ValueKind3 second = d[1];
                if (first.cjkm() == second.cjkm())
                {
                    if (first.cjkm() == (ElementKind)4)
                        return hor.bqxt((CssNumber)(object)first, (CssNumber)(object)second);
                    if (first.cjkm() == (ElementKind)0)
                        return hor.bqxt((StringArgument)(object)first, (StringArgument)(object)second);
                    break;
                }
                break;
        }
        return (hor)null;
    }
}
