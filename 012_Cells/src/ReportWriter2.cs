/*
 * Emits styling markup through a MarkupWriter. WriteReport wraps WriteSections in one outer
 * element, and WriteSections writes one page-layout element per worksheet, then one graphic-style
 * element per builder.relations entry. Each layout holds a properties element built from the
 * sheet's PageSetup, followed by header and footer elements. Every thj call is matched by a later
 * argumentless thh call, with the nested writes in between, so calls must stay balanced. The
 * writer lives in a field that WriteReport and WriteSections set, and the private helpers read it,
 * so they must only run after one of those two methods.
 */
using System;
using System.Text;

internal sealed class ReportWriter2
{
    private MarkupWriter writer;
    private ReportDataBuilder builder;

    /// <summary>
    /// builder supplies the workbook sheets, the relations list and the format options that every
    /// write method reads.
    /// </summary>
    public ReportWriter2(ReportDataBuilder builder)
    {
        this.builder = builder;
    }

    [ToggleAttribute(true)]
    internal void WriteReport(MarkupWriter writer)
    {
        this.writer = writer;
        writer.thj(StringPool.Lookup(-187956475));
        WriteSections(this.writer);
        writer.thh();
    }

    internal void WriteSections(MarkupWriter writer)
    {
        this.writer = writer;
        // One layout is written per sheet, in the order apnn() returns them.
        for (int i = 0; i < builder.workbook.apnn().Count; i++)
        {
            Worksheet3 sheet = builder.workbook.apnn()[i];
            WritePageLayout(sheet);
        }
        if (builder.relations.Count > 0)
        {
            // Graphic styles are numbered from 1, so relation 0 produces index 1. Each entry is
            // cast to FontSpec, so an entry of any other type throws InvalidCastException.
            for (int i = 0; i < builder.relations.Count; i++)
            {
                FontSpec spec = ((FontSpec)(builder.relations[i]));
                WriteGraphicStyle(i + 1, spec);
            }
        }
    }

    [ToggleAttribute(true)]
    private void WritePageLayout(Worksheet3 sheet)
    {
        PageSetup pageSetup = sheet.oqm();
        // The element name depends on the output format: Sxc gets one pooled name and every other
        // format gets another. The same split recurs in the property writers.
        writer.thj(builder.options.basg() == DocumentFormat.Sxc ? StringPool.Lookup(-187956154) : StringPool.Lookup(-187956114));
        MarkupWriter target = writer;
        string prefix = StringPool.Lookup(-187747897);
        string localName = StringPool.Lookup(-187747854);
        string namespaceUri = null;
        string valuePrefix = StringPool.Lookup(-187954982);
        // The name value is a pooled prefix plus the 1-based sheet number, so orp() of 0 yields
        // the suffix 1.
        int number = sheet.orp() + 1;
        target.thg(prefix, localName, namespaceUri, valuePrefix + number.ToString());
        // Properties, header and footer go inside the layout element in that order, and the thh()
        // that follows closes it.
        WritePageLayoutProperties(pageSetup);
        WriteHeaderStyle(pageSetup);
        WriteFooterStyle(pageSetup);
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WritePageLayoutProperties(PageSetup pageSetup)
    {
        writer.thj(builder.options.basg() == DocumentFormat.Sxc ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187956130));
        // bmpc() cast to int picks one of two fixed values: zero selects the first and any other
        // value selects the second.
        if ((int)pageSetup.bmpc() == 0)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956642), null, StringPool.Lookup(-187847321));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956642), null, StringPool.Lookup(-187956522));
        }
        double width;
        double height;
        // zrw fills width and height through out parameters. Each is rounded to four decimals
        // before invariant formatting, so 21.00004 rounds to 21, and a pooled unit suffix is
        // appended.
        FontMeasure.zrw(pageSetup, out width, out height);
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187956352), null, FormatConverter.FormatDoubleInvariant(Math.Round(width, 4)) + StringPool.Lookup(-187799993));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187956660), null, FormatConverter.FormatDoubleInvariant(Math.Round(height, 4)) + StringPool.Lookup(-187799993));
        // When bmok() is true, one value is written: bmpf() followed by a pooled suffix. Otherwise
        // bmov() and bmou() are written as two plain integers under separate names.
        if (pageSetup.bmok())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956722), null, FormatConverter.FormatInt(pageSetup.bmpf()) + StringPool.Lookup(-187807336));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956638), null, FormatConverter.FormatInt(pageSetup.bmov()));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956611), null, FormatConverter.FormatInt(pageSetup.bmou()));
        }
        // Only Portrait and Landscape write this value; any other orientation leaves it out.
        if (pageSetup.bmow() == BorderStyle5.Portrait)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956487), null, StringPool.Lookup(-187844478));
        }
        else if (pageSetup.bmow() == BorderStyle5.Landscape)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956487), null, StringPool.Lookup(-187956208));
        }
        // bmoh(), bmoj(), bmoe() and bmoc() get the same rounding and suffix as the page size.
        // bmoe() and bmoc() are also subtracted in the header and footer heights.
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869935), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmoh(), 4)) + StringPool.Lookup(-187799993));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869910), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmoj(), 4)) + StringPool.Lookup(-187799993));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869861), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmoe(), 4)) + StringPool.Lookup(-187799993));
        writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870542), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmoc(), 4)) + StringPool.Lookup(-187799993));
        // A colour background is written as an RGBA hex string, and anything else, including null,
        // gets a fixed pooled value. An image background also gets its own element, written last
        // in this method.
        Cashflow background = pageSetup.bmma;
        if (background != null && background.aspq == CouponKind.Color)
        {
            string color = FormatConverter.ToRgbaHexString(background.aspr);
            writer.thh(StringPool.Lookup(-187956198), color);
        }
        else
        {
            writer.thh(StringPool.Lookup(-187956198), StringPool.Lookup(-187955854));
        }
        // When bmph() is true a fixed value is written; otherwise the integer from bmot() is
        // written.
        if (pageSetup.bmph())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956682), null, StringPool.Lookup(-187955972));
        }
        else
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956682), null, FormatConverter.FormatInt(pageSetup.bmot()));
        }
        // There are four cases over bmny() and bmnz(). Both true, only bmny() and only bmnz() each
        // write their own value, and both false writes nothing.
        if (pageSetup.bmny())
        {
            if (pageSetup.bmnz())
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956705), null, StringPool.Lookup(-187956569));
            }
            else
            {
                writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956705), null, StringPool.Lookup(-187747409));
            }
        }
        else if (pageSetup.bmnz())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956705), null, StringPool.Lookup(-187747436));
        }
        // A token is added for each enabled print item. If at least one was added, a closing token
        // is appended and the result is trimmed of outer whitespace before it is written. If none
        // was added, the value is left out.
        StringBuilder printContent = new StringBuilder();
        if (pageSetup.bmoq())
        {
            printContent.Append(StringPool.Lookup(-187956019));
        }
        if (pageSetup.bmos())
        {
            printContent.Append(StringPool.Lookup(-187956014));
        }
        if (pageSetup.bmoa())
        {
            printContent.Append(StringPool.Lookup(-187956058));
        }
        if (pageSetup.bmpd() != SheetKind.None)
        {
            printContent.Append(StringPool.Lookup(-187956089));
        }
        if (printContent.Length != 0)
        {
            printContent.Append(StringPool.Lookup(-187956080));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187956491), null, printContent.ToString().Trim());
        }
        if (background != null && background.aspq == CouponKind.Image)
        {
            WriteBackground(background);
        }
        writer.thh();
    }

    /// <summary>
    /// Three values are written straight from the background, then the repeat mode. Stretch writes
    /// one fixed value, and NoRepeat writes a position from GetPositionName plus a different fixed
    /// value. Tile, or any mode not listed, adds nothing.
    /// </summary>
    private void WriteBackground(Cashflow background)
    {
        writer.thj(StringPool.Lookup(-187955358));
        writer.thh(StringPool.Lookup(-187830173), background.aspy);
        writer.thh(StringPool.Lookup(-187955391), background.aspw);
        writer.thh(StringPool.Lookup(-187955376), background.aspx);
        switch (background.asps)
        {
        case LegKind.Stretch:
            writer.thh(StringPool.Lookup(-187955412), StringPool.Lookup(-187954008));
            break;
        case LegKind.NoRepeat:
            writer.thh(StringPool.Lookup(-187955399), GetPositionName(background.aspt));
            writer.thh(StringPool.Lookup(-187955412), StringPool.Lookup(-187953960));
            break;
        case LegKind.Tile:
            break;
        }
        writer.thh();
    }

    /// <summary>
    /// Maps the nine ModeKind positions to pooled names, and any other value falls back to the
    /// TopLeft name.
    /// </summary>
    private string GetPositionName(ModeKind position)
    {
        switch (position)
        {
        case ModeKind.TopLeft:
            return StringPool.Lookup(-187953986);
        case ModeKind.Top:
            return StringPool.Lookup(-187954033);
        case ModeKind.TopRight:
            return StringPool.Lookup(-187954018);
        case ModeKind.Left:
            return StringPool.Lookup(-187953298);
        case ModeKind.Center:
            return StringPool.Lookup(-187953334);
        case ModeKind.Right:
            return StringPool.Lookup(-187953358);
        case ModeKind.BottomLeft:
            return StringPool.Lookup(-187953288);
        case ModeKind.Bottom:
            return StringPool.Lookup(-187953370);
        case ModeKind.BottomRight:
            return StringPool.Lookup(-187953393);
        }
        return StringPool.Lookup(-187953986);
    }

    [ToggleAttribute(true)]
    private void WriteHeaderStyle(PageSetup pageSetup)
    {
        writer.thj(StringPool.Lookup(-187955436));
        WriteHeaderFooterProperties(pageSetup, true);
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteFooterStyle(PageSetup pageSetup)
    {
        writer.thj(StringPool.Lookup(-187955217));
        WriteHeaderFooterProperties(pageSetup, false);
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteHeaderFooterProperties(PageSetup pageSetup, bool isHeader)
    {
        // Sxc reuses the pooled name of the page-layout properties element, while other formats
        // use a different pooled entry.
        writer.thj(builder.options.basg() == DocumentFormat.Sxc ? StringPool.Lookup(-187956165) : StringPool.Lookup(-187955258));
        if (isHeader)
        {
            // The header height is bmon() minus bmoe(); for example, 1.5 and 1.0 give 0.5, rounded
            // to four decimals with the unit suffix. Three of the four names written in the layout
            // properties then get one fixed value each, and the name that carries bmoe() there is
            // left out.
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187955937), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmon() - pageSetup.bmoe(), 4)) + StringPool.Lookup(-187799993));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869935), null, StringPool.Lookup(-187955283));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869910), null, StringPool.Lookup(-187955283));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870542), null, StringPool.Lookup(-187955283));
        }
        else
        {
            // The footer works the same way with bmor() minus bmoc(), and leaves out the name that
            // carries bmoc() in the layout properties.
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187955937), null, FormatConverter.FormatDoubleInvariant(Math.Round(pageSetup.bmor() - pageSetup.bmoc(), 4)) + StringPool.Lookup(-187799993));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869935), null, StringPool.Lookup(-187955283));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869910), null, StringPool.Lookup(-187955283));
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869861), null, StringPool.Lookup(-187955283));
        }
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteGraphicStyle(int index, FontSpec spec)
    {
        // The style name is a pooled prefix plus the index from WriteSections, so the first
        // relation gets suffix 1. The second value is the same for every graphic style.
        writer.thj(StringPool.Lookup(-187955273));
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747854), null, StringPool.Lookup(-187808454) + index.ToString());
        writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187747385), null, StringPool.Lookup(-187815716));
        WriteGraphicProperties(new LegView(spec));
        writer.thh();
    }

    [ToggleAttribute(true)]
    private void WriteGraphicProperties(LegView view)
    {
        TextAlignment alignment = view.besb();
        writer.thj(StringPool.Lookup(-187955327));
        // A non-empty berz() is written twice, under two different names.
        if (!string.IsNullOrEmpty(view.berz()))
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955772), null, view.berz());
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955612), null, view.berz());
        }
        // beru() and berv() each write one fixed value under three names. One of them uses the
        // prefix of the page-size values, and the other two use the common prefix.
        if (view.beru())
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870310), null, StringPool.Lookup(-187747496));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955598), null, StringPool.Lookup(-187747496));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955638), null, StringPool.Lookup(-187747496));
        }
        if (view.berv())
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187870280), null, StringPool.Lookup(-187747539));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955668), null, StringPool.Lookup(-187747539));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955707), null, StringPool.Lookup(-187747539));
        }
        if (view.berw())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955756), null, StringPool.Lookup(-187748145));
        }
        // besa() is written only when it is non-zero, formatted with FormatDouble and followed by
        // a pooled suffix.
        if (view.besa() != 0d)
        {
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187869832), null, FormatConverter.FormatDouble(view.besa()) + StringPool.Lookup(-187822018));
        }
        // A colour is written only when bert() is not empty, as an RGBA hex string.
        if (!view.bert().IsEmpty)
        {
            string color = FormatConverter.ToRgbaHexString(view.bert());
            writer.thg(StringPool.Lookup(-187818209), StringPool.Lookup(-187747500), null, color);
        }
        // Vertical90 and VerticalStacked share the first value with Vertical and Vertical270, and
        // differ from them only in the second. Every other alignment writes neither value.
        if (alignment == TextAlignment.Vertical90 || alignment == TextAlignment.VerticalStacked)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187870626), null, StringPool.Lookup(-187748145));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955798), null, StringPool.Lookup(-187816304));
        }
        else if (alignment == TextAlignment.Vertical || alignment == TextAlignment.Vertical270)
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187870626), null, StringPool.Lookup(-187748145));
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955798), null, StringPool.Lookup(-187867513));
        }
        // bery() and berx() each write the same name, with different values.
        if (view.bery())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955828), null, StringPool.Lookup(-187955684));
        }
        if (view.berx())
        {
            writer.thg(StringPool.Lookup(-187747897), StringPool.Lookup(-187955828), null, StringPool.Lookup(-187955486));
        }
        writer.thh();
    }
}
