/// <summary>
/// Tells a text fitter how wide a cell's text may run and which fonts to measure it with. The width
/// is computed once and cached: it is the column's own width, the span of a range found at the
/// cell, or, for center-across alignment, the columns up to the one aifr reports. Font setup
/// compares the cell format's font, or its parent format's font when it has none, with the font of
/// the default format from GetLastChart. When these fonts match, Secondary can be the same measure
/// as Primary or share its font object; otherwise two separate FontMeasure2 instances are built.
/// </summary>
internal sealed class CenterAcrossRange : TextFitter
{
    [TrackedAttribute]
    private Worksheet2 sheet;
    private int row;
    private int column;
    [TrackedAttribute]
    private CellFormat7 format;
    private bool useStandardFont;
    /// <summary>
    /// -1 marks the width as not yet computed; GetAvailable fills it on the first call and never
    /// recomputes it.
    /// </summary>
    private double availableWidth = -1;
    public CenterAcrossRange(Worksheet2 a, int b, int e, CellFormat7 g, bool r) : base(false)
    {
        sheet = a;
        row = b;
        column = e;
        format = g;
        useStandardFont = r;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override double GetAvailable()
    {
        if (availableWidth < 0)
        {
            CellRange6 a = sheet.aiff.auag(row, column);
            if (a.bhme())
            {
                if (format.bmkr() != Alignment8.CenterAcross)
                {
                    availableWidth = sheet.aifn(column);
                }
                else
                {
                    // aifr searches from the next column up to column 16383, and one less than its
                    // result is the last column the text may cover.
                    int b = sheet.aifr(row, column + 1, 16383) - 1;
                    // When that last column is the cell's own column, only that column's width
                    // counts.
                    if (b == column)
                    {
                        availableWidth = sheet.aifn(column);
                    }
                    else
                    {
                        SetRangeWidth(column, b);
                    }
                }
            }
            else
            {
                // Otherwise the width covers bhly through bhlz of the range found at the cell.
                SetRangeWidth(a.bhly, a.bhlz);
            }
        }
        return availableWidth;
    }
    private void SetRangeWidth(int a, int b)
    {
        availableWidth = sheet.aies.qtt(a, b);
    }
    protected override int ComputeFitCount(string a)
    {
        CenterAcrossRange b = this;
        // Formats whose bmle() is true always get 11, regardless of the text.
        if (b.format.bmle()) return 11;
        return base.ComputeFitCount(a);
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override bool UsesPrimary()
    {
        if (Primary == null)
        {
            // With the standard font both measures are identical, so no font objects are built.
            if (useStandardFont) return true;
            CellFormat7 a = sheet.aihd().bcwg().GetLastChart();
            FontSpec b = a.bmkp();
            CellFormat7 e = format;
            FontSpec g = e.bmko();
            if (g == null)
            {
                e = e.bmke();
                // With no parent format, or a parent that is the default format itself, the
                // default font applies.
                if (e == null || (object)e == (object)a) return true;
                g = e.bmko();
                if (g == null) return true;
            }
            // tjs and tjc are compared as style and family, as in InitPrimary. If only the size
            // differs, Secondary reuses the font object created for Primary, and false is
            // returned.
            if (g.tjs() == b.tjs() && g.tjc() == b.tjc())
            {
                if (g.tiz() == b.tiz()) return true;
                Primary = new FontMeasure2(b.tjc(), b.tiz(), b.tjs(), ImageTextHelper.CreateFont(b.tjc(), b.tjs()));
                UpdatePrimaryScale(); Secondary = new FontMeasure2(g.tjc(), g.tiz(), g.tjs(), Primary.GetFont()); UpdateSecondaryScale(); return false;
            }
            // When style or family differ, two independent measures are created.
            Primary = new FontMeasure2(b.tjc(), b.tiz(), b.tjs(), true, null); UpdatePrimaryScale(); Secondary = new FontMeasure2(g.tjc(), g.tiz(), g.tjs(), true, null); UpdateSecondaryScale(); return false;
        }
        if (Secondary == null)
        {
            if (useStandardFont) return true;
            InitSecondary();
        }
        // Once both measures exist, the answer comes from IsSameFont.
        return Primary.IsSameFont(Secondary);
    }
    protected override void InitPrimary()
    {
        FontSpec a = sheet.aihd().bcwg().GetLastChart().bmkp();
        if (Secondary != null)
        {
            if (Secondary.GetStyle() == a.tjs() && Secondary.GetFamily() == a.tjc())
            {
                // A Secondary that matches the default font in style, family and size becomes
                // Primary itself; if only the size differs, its font object is shared.
                if (Secondary.GetSize() == a.tiz()) { Primary = Secondary; UpdatePrimaryScale(); return; }
                if (Secondary.GetFont() != null) { Primary = new FontMeasure2(a.tjc(), a.tiz(), a.tjs(), Secondary.GetFont()); UpdatePrimaryScale(); return; }
            }
        }
        Primary = new FontMeasure2(a.tjc(), a.tiz(), a.tjs(), true, null); UpdatePrimaryScale();
    }
    protected override void InitSecondary()
    {
        if (useStandardFont)
        {
            // Secondary becomes the very same instance as Primary, which is created first if
            // needed.
            if (Primary == null) InitPrimary(); Secondary = Primary; UpdateSecondaryScale();
            return;
        }
        CellFormat7 a = sheet.aihd().bcwg().GetLastChart();
        FontSpec b = a.bmkp();
        CellFormat7 e = format;
        FontSpec g = e.bmko();
        if (g == null)
        {
            e = e.bmke();
            if (e == null || (object)e == (object)a || e.bmko() == null)
            {
                if (Primary == null) InitPrimary(); Secondary = Primary; UpdateSecondaryScale();
                return;
            }
            g = e.bmko();
        }
        if (g.tjs() == b.tjs() && g.tjc() == b.tjc())
        {
            if (g.tiz() == b.tiz()) { if (Primary == null) InitPrimary(); Secondary = Primary; UpdateSecondaryScale(); return; }
            // Primary is replaced even if it already existed, so that both measures share one new
            // font object.
            Primary = new FontMeasure2(b.tjc(), b.tiz(), b.tjs(), ImageTextHelper.CreateFont(b.tjc(), b.tjs())); UpdatePrimaryScale(); Secondary = new FontMeasure2(g.tjc(), g.tiz(), g.tjs(), Primary.GetFont()); UpdateSecondaryScale(); return;
        }
        // An existing Primary is kept when the fonts differ in style or family.
        if (Primary == null) { Primary = new FontMeasure2(b.tjc(), b.tiz(), b.tjs(), true, null); UpdatePrimaryScale(); }
        Secondary = new FontMeasure2(g.tjc(), g.tiz(), g.tjs(), true, null); UpdateSecondaryScale();
    }
}
