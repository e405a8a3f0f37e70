/*
 * Holds page settings as integer-keyed attributes, with typed getters and setters over fixed keys
 * and Final variants that read through the revision view. The static constructor fills a template,
 * which is copied into one default set per locale; these sets are built on demand and cached by
 * locale id, and the margin, header/footer and line-spacing keys are added per locale. Each
 * instance uses such a locale set as its parent source, chosen by the locale recorded in
 * LoadLocaleDefaults, or else the calling thread's culture, or -1 when the thread is in
 * default-culture mode. ValidateSections makes the stored column collection agree with the stored
 * count and reports each correction through an optional warning callback.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using System;
using System.Drawing;
using System.Threading;

internal sealed class PageSetup2 : PropertyCollection, IRevisionAccessor
{
    /// <summary>
    /// Per-locale default sets keyed by locale id, -1 included; every read and write goes through
    /// syncRoot.
    /// </summary>
    internal static readonly NodeList2<PageSetup2> LocaleCache = new NodeList2<PageSetup2>();

    /// <summary>
    /// Keys of the four border attributes in the order left, top, right, bottom, matching the
    /// border accessors below.
    /// </summary>
    internal static readonly int[] BorderIds = new int[4] { 2130,
    2140,
    2150,
    2160
    };

    /// <summary>
    /// Guards LocaleCache; it is held only for a single read or write, never while a default set is
    /// being built.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Template filled once by the static constructor and copied entry by entry into each locale
    /// default set.
    /// </summary>
    private static readonly PageSetup2 defaults;

    /// <summary>
    /// Per-thread flag: each thread starts with false, and setting it on one thread makes only that
    /// thread's GetCurrentLocale return -1.
    /// </summary>
    [ThreadStatic]
    private static bool useDefaultCulture;

    /// <summary>
    /// Locale id captured by LoadLocaleDefaults; it stays zero until then, and while it is zero
    /// ResolveParentSource uses the current thread's locale.
    /// </summary>
    private int localeId;

    /// <summary>
    /// Margins used when the locale is -1, that is in default-culture mode, in place of a lookup by
    /// locale.
    /// </summary>
    private static readonly LocaleLayoutDefaults.MarginSet defaultMargins;

    /// <summary>
    /// defaultMargins is built first, ahead of the template. The template holds the shared defaults
    /// and leaves out the margin, header/footer distance and line-spacing keys, which
    /// InitializeDefaults adds per locale.
    /// </summary>
    static PageSetup2()
    {
        defaultMargins = new LocaleLayoutDefaults.MarginSet(1800, 1800, 1440, 1440);
        defaults = new PageSetup2();
        defaults.AddAttr(2030, SectionStart.NewPage);
        defaults.AddAttr(2040, false);
        defaults.AddAttr(2100, false);
        defaults.AddAttr(2340, PageVerticalAlignment.Top);
        defaults.AddAttr(2440, ShadingOptions.Horizontal);
        defaults.AddAttr(2450, false);
        defaults.AddAttr(2260, 12240);
        defaults.AddAttr(2270, 15840);
        defaults.AddAttr(2210, Orientation.Portrait);
        defaults.AddAttr(2090, 0);
        defaults.AddAttr(2312, 0);
        defaults.AddAttr(2070, 0);
        defaults.AddAttr(2080, 0);
        defaults.AddAttr(2020, ChapterPageSeparator.Hyphen);
        defaults.AddAttr(2190, 0);
        defaults.AddAttr(2010, NumberStyle.Arabic);
        defaults.AddAttr(2050, false);
        defaults.AddAttr(2200, 1);
        defaults.AddAttr(2110, LineNumberRestartMode.RestartPage);
        defaults.AddAttr(2120, 0);
        defaults.AddAttr(2400, 0);
        defaults.AddAttr(2180, 1);
        // The template stores 2360 as true and 2350 as 1, and ValidateSections returns at once
        // while the fetched 2360 is true.
        defaults.AddAttr(2360, true);
        defaults.AddAttr(2350, 1);
        defaults.AddAttr(2060, false);
        defaults.AddAttr(2380, new TextColumnCollection());
        defaults.AddAttr(2410, false);
        defaults.AddAttr(2390, false);
        defaults.AddAttr(2140, new Border());
        defaults.AddAttr(2160, new Border());
        defaults.AddAttr(2130, new Border());
        defaults.AddAttr(2150, new Border());
        defaults.AddAttr(2220, PageBorderAppliesTo.AllPages);
        defaults.AddAttr(2240, PageBorderDistanceFrom.Text);
        defaults.AddAttr(2230, true);
        defaults.AddAttr(2420, 0);
        defaults.AddAttr(2170, 0);
        defaults.AddAttr(2430, 0);
        defaults.AddAttr(2500, FootnotePosition.BottomOfPage);
        defaults.AddAttr(2530, NumberStyle.Arabic);
        defaults.AddAttr(2520, 1);
        defaults.AddAttr(2510, FootnoteNumberingRule.Continuous);
        defaults.AddAttr(2540, 0);
        defaults.AddAttr(2600, EndnotePosition.EndOfDocument);
        defaults.AddAttr(2630, NumberStyle.LowercaseRoman);
        defaults.AddAttr(2620, 1);
        defaults.AddAttr(2610, FootnoteNumberingRule.Continuous);
        defaults.AddAttr(2650, HeaderFooterFlags.None);
        defaults.AddAttr(2250, 0);
    }

    public PageSetup2()
    {
    }

    /// <summary>
    /// Makes the column collection under 2380 agree with the count under 2350, warning once per
    /// correction through callback, which may be null.
    /// </summary>
    internal void ValidateSections(IWarningCallback callback)
    {
        if (IsDefaultsApplied())
        {
            return;
        }
        // Trims from the end until the collection is no longer than the count; a count of zero or
        // less skips trimming. Example: a count of 3 with 5 entries removes two entries and warns
        // twice.
        while (GetSections().GetCount() > GetSectionCount() && GetSectionCount() > 0)
        {
            GetSections().RemoveColumnAt(GetSections().GetCount() - 1);
            Warn(callback, StringTable.GetString(1247366290));
        }
        // Runs over the collection after trimming, so only the kept columns are checked; each zero
        // width becomes 9690 twips, with one warning per column fixed.
        for (int i = 0; i < GetSections().GetCount(); i++)
        {
            if (GetSections()[i].GetWidthTwips() == 0)
            {
                GetSections()[i].SetWidthTwips(9690);
                Warn(callback, StringTable.GetString(1247366243));
            }
        }
        // An empty collection marks the defaults as applied, and a stored count above the actual
        // size is lowered to match, so after this call the count never exceeds the size.
        int num = GetSections().GetCount();
        if (num == 0)
        {
            SetDefaultsApplied(true);
        }
        if (GetSectionCount() > num)
        {
            SetSectionCount(num);
        }
    }

    /// <summary>
    /// Does nothing off Windows. Otherwise it records the current locale id, then takes that
    /// locale's defaults for the margin, header/footer and line-spacing keys, overwriting only the
    /// keys already set directly on this instance.
    /// </summary>
    internal void LoadLocaleDefaults()
    {
        if (!PlatformHelper.IsWindows())
        {
            return;
        }
        // Stored so that ResolveParentSource keeps using this locale even if the thread's culture
        // changes later.
        localeId = CultureCatalog.GetLocaleId();
        PageSetup2 localeDefaults = GetLocaleDefaults(localeId);
        SetIfPresent(2280, localeDefaults.FetchAttr(2280));
        SetIfPresent(2290, localeDefaults.FetchAttr(2290));
        SetIfPresent(2300, localeDefaults.FetchAttr(2300));
        SetIfPresent(2310, localeDefaults.FetchAttr(2310));
        SetIfPresent(2320, localeDefaults.FetchAttr(2320));
        SetIfPresent(2330, localeDefaults.FetchAttr(2330));
        SetIfPresent(2370, localeDefaults.FetchAttr(2370));
    }

    internal NumberStyle GetPageNumberStyle()
    {
        return (NumberStyle)FetchAttr(2010);
    }

    internal void SetPageNumberStyle(NumberStyle value)
    {
        SetAttr(2010, value);
    }

    /// <summary>
    /// Final variants such as this read through the revision view instead of the plain fetch.
    /// </summary>
    internal NumberStyle GetPageNumberStyleFinal()
    {
        return (NumberStyle)FetchAttrForView(2010, RevisionsView.Final);
    }

    internal ChapterPageSeparator GetChapterPageSeparator()
    {
        return (ChapterPageSeparator)FetchAttr(2020);
    }

    internal void SetChapterPageSeparator(ChapterPageSeparator value)
    {
        SetAttr(2020, value);
    }

    internal ChapterPageSeparator GetChapterPageSeparatorFinal()
    {
        return (ChapterPageSeparator)FetchAttrForView(2020, RevisionsView.Final);
    }

    internal SectionStart GetSectionStart()
    {
        return (SectionStart)FetchAttr(2030);
    }

    internal void SetSectionStart(SectionStart value)
    {
        SetAttr(2030, value);
    }

    internal bool GetDifferentFirstPage()
    {
        return (bool)FetchAttr(2040);
    }

    internal void SetDifferentFirstPage(bool value)
    {
        SetAttr(2040, value);
    }

    internal bool GetOddAndEvenPages()
    {
        return (bool)FetchAttr(2050);
    }

    internal void SetOddAndEvenPages(bool value)
    {
        SetAttr(2050, value);
    }

    internal bool GetSuppressEndnotes()
    {
        return (bool)FetchAttr(2060);
    }

    internal void SetSuppressEndnotes(bool value)
    {
        SetAttr(2060, value);
    }

    internal int GetLeftContentMargin()
    {
        return (int)FetchAttr(2070);
    }

    internal void SetLeftContentMargin(int value)
    {
        SetAttr(2070, value);
    }

    internal int GetRightContentMargin()
    {
        return (int)FetchAttr(2080);
    }

    internal void SetRightContentMargin(int value)
    {
        SetAttr(2080, value);
    }

    internal bool GetSuppressLineNumbers()
    {
        return (bool)FetchAttr(2100);
    }

    internal void SetSuppressLineNumbers(bool value)
    {
        SetAttr(2100, value);
    }

    internal LineNumberRestartMode GetLineNumberRestartMode()
    {
        return (LineNumberRestartMode)FetchAttr(2110);
    }

    internal void SetLineNumberRestartMode(LineNumberRestartMode value)
    {
        SetAttr(2110, value);
    }

    internal int GetLineNumberStep()
    {
        return (int)FetchAttr(2120);
    }

    internal void SetLineNumberStep(int value)
    {
        SetAttr(2120, value);
    }

    internal Border GetLeftBorder()
    {
        return (Border)FetchAttr(2130);
    }

    internal void SetLeftBorder(Border value)
    {
        SetAttr(2130, value);
    }

    internal Border GetTopBorder()
    {
        return (Border)FetchAttr(2140);
    }

    internal void SetTopBorder(Border value)
    {
        SetAttr(2140, value);
    }

    internal Border GetRightBorder()
    {
        return (Border)FetchAttr(2150);
    }

    internal void SetRightBorder(Border value)
    {
        SetAttr(2150, value);
    }

    internal Border GetBottomBorder()
    {
        return (Border)FetchAttr(2160);
    }

    internal void SetBottomBorder(Border value)
    {
        SetAttr(2160, value);
    }

    internal int GetFootnoteRestart()
    {
        return (int)FetchAttr(2420);
    }

    internal void SetFootnoteRestart(int value)
    {
        SetAttr(2420, value);
    }

    internal int GetHeaderDistance()
    {
        return (int)FetchAttr(2170);
    }

    internal void SetHeaderDistance(int value)
    {
        SetAttr(2170, value);
    }

    internal int GetStartPageNumber()
    {
        return (int)FetchAttr(2180);
    }

    internal void SetStartPageNumber(int value)
    {
        SetAttr(2180, value);
    }

    internal int GetGutter()
    {
        return (int)FetchAttr(2190);
    }

    internal void SetGutter(int value)
    {
        SetAttr(2190, value);
    }

    internal int GetGutterFinal()
    {
        return (int)FetchAttrForView(2190, RevisionsView.Final);
    }

    internal int GetColumns()
    {
        return (int)FetchAttr(2200);
    }

    internal void SetColumns(int value)
    {
        SetAttr(2200, value);
    }

    internal int GetColumnsFinal()
    {
        return (int)FetchAttrForView(2200, RevisionsView.Final);
    }

    internal Orientation GetOrientation()
    {
        return (Orientation)FetchAttr(2210);
    }

    internal void SetOrientation(Orientation value)
    {
        SetAttr(2210, value);
    }

    internal PageBorderAppliesTo GetPageBorderAppliesTo()
    {
        return (PageBorderAppliesTo)FetchAttr(2220);
    }

    internal void SetPageBorderAppliesTo(PageBorderAppliesTo value)
    {
        SetAttr(2220, value);
    }

    internal bool GetPageBorderSurrounds()
    {
        return (bool)FetchAttr(2230);
    }

    internal void SetPageBorderSurrounds(bool value)
    {
        SetAttr(2230, value);
    }

    internal PageBorderDistanceFrom GetPageBorderDistanceFrom()
    {
        return (PageBorderDistanceFrom)FetchAttr(2240);
    }

    internal void SetPageBorderDistanceFrom(PageBorderDistanceFrom value)
    {
        SetAttr(2240, value);
    }

    internal int GetPageWidth()
    {
        return (int)FetchAttr(2260);
    }

    internal void SetPageWidth(int value)
    {
        SetAttr(2260, value);
    }

    internal int GetPageHeight()
    {
        return (int)FetchAttr(2270);
    }

    internal void SetPageHeight(int value)
    {
        SetAttr(2270, value);
    }

    internal int GetTopMarginTwips()
    {
        return (int)FetchAttr(2280);
    }

    internal void SetTopMarginTwips(int value)
    {
        SetAttr(2280, value);
    }

    internal int GetBottomMarginTwips()
    {
        return (int)FetchAttr(2290);
    }

    internal void SetBottomMarginTwips(int value)
    {
        SetAttr(2290, value);
    }

    internal int GetLeftMarginTwips()
    {
        return (int)FetchAttr(2300);
    }

    internal void SetLeftMarginTwips(int value)
    {
        SetAttr(2300, value);
    }

    internal int GetRightMarginTwips()
    {
        return (int)FetchAttr(2310);
    }

    internal void SetRightMarginTwips(int value)
    {
        SetAttr(2310, value);
    }

    internal int GetFooterDistance()
    {
        return (int)FetchAttr(2312);
    }

    internal void SetFooterDistance(int value)
    {
        SetAttr(2312, value);
    }

    internal int GetHeaderTextWidth()
    {
        return (int)FetchAttr(2320);
    }

    internal void SetHeaderTextWidth(int value)
    {
        SetAttr(2320, value);
    }

    internal int GetFooterTextWidth()
    {
        return (int)FetchAttr(2330);
    }

    internal void SetFooterTextWidth(int value)
    {
        SetAttr(2330, value);
    }

    internal PageVerticalAlignment GetVerticalAlignment()
    {
        return (PageVerticalAlignment)FetchAttr(2340);
    }

    internal void SetVerticalAlignment(PageVerticalAlignment value)
    {
        SetAttr(2340, value);
    }

    /// <summary>
    /// ValidateSections compares this count with the collection size, and ComputeBodyHeight
    /// subtracts spacing once for each column after the first.
    /// </summary>
    internal int GetSectionCount()
    {
        return (int)FetchAttr(2350);
    }

    internal void SetSectionCount(int value)
    {
        SetAttr(2350, value);
    }

    internal bool IsDefaultsApplied()
    {
        return (bool)FetchAttr(2360);
    }

    internal void SetDefaultsApplied(bool value)
    {
        SetAttr(2360, value);
    }

    /// <summary>
    /// Takes the available height and subtracts the line-spacing value once per gap between
    /// columns. Example: available 9360, count 3 and spacing 720 give 9360 - 2 × 720 = 7920; a
    /// count of 0 or 1 subtracts nothing.
    /// </summary>
    internal int ComputeBodyHeight(bool includeFooter)
    {
        int num = ComputeAvailableHeight(includeFooter);
        int num2 = Math.Max(GetSectionCount() - 1, 0);
        return num - num2 * GetLineSpacing();
    }

    /// <summary>
    /// Subtracts the top and bottom margins, plus the footer distance when includeFooter is true,
    /// from the value under key 2260. Example: 12240 - 1440 - 1440 = 9360 without the footer.
    /// </summary>
    internal int ComputeAvailableHeight(bool includeFooter)
    {
        int num = (includeFooter ? GetFooterDistance() : 0);
        return GetPageWidth() - GetTopMarginTwips() - GetBottomMarginTwips() - num;
    }

    internal int GetLineSpacing()
    {
        return (int)FetchAttr(2370);
    }

    internal void SetLineSpacing(int value)
    {
        SetAttr(2370, value);
    }

    internal TextColumnCollection GetSections()
    {
        return (TextColumnCollection)FetchAttr(2380);
    }

    internal void SetSections(TextColumnCollection value)
    {
        SetAttr(2380, value);
    }

    internal bool GetUseSectionLayout()
    {
        return (bool)FetchAttr(2390);
    }

    internal void SetUseSectionLayout(bool value)
    {
        SetAttr(2390, value);
    }

    internal int GetNoteCount()
    {
        return (int)FetchAttr(2400);
    }

    internal void SetNoteCount(int value)
    {
        SetAttr(2400, value);
    }

    internal bool GetIsFirstSectionMirror()
    {
        return (bool)FetchAttr(2410);
    }

    internal void SetIsFirstSectionMirror(bool value)
    {
        SetAttr(2410, value);
    }

    internal SectionLayoutMode GetLayoutMode()
    {
        return (SectionLayoutMode)FetchAttr(2430);
    }

    internal void SetLayoutMode(SectionLayoutMode value)
    {
        SetAttr(2430, value);
    }

    internal ShadingOptions GetHorizontalAlignment()
    {
        return (ShadingOptions)FetchAttr(2440);
    }

    internal void SetHorizontalAlignment(ShadingOptions value)
    {
        SetAttr(2440, value);
    }

    internal bool GetIsRightToLeft()
    {
        return (bool)FetchAttr(2450);
    }

    internal void SetIsRightToLeft(bool value)
    {
        SetAttr(2450, value);
    }

    internal FootnotePosition GetFootnotePosition()
    {
        return (FootnotePosition)FetchAttr(2500);
    }

    internal void SetFootnotePosition(FootnotePosition value)
    {
        SetAttr(2500, value);
    }

    internal FootnoteNumberingRule GetFootnoteNumberingRule()
    {
        return (FootnoteNumberingRule)FetchAttr(2510);
    }

    internal void SetFootnoteNumberingRule(FootnoteNumberingRule value)
    {
        SetAttr(2510, value);
    }

    internal NumberStyle GetFootnoteNumberStyle()
    {
        return (NumberStyle)FetchAttr(2530);
    }

    internal void SetFootnoteNumberStyle(NumberStyle value)
    {
        SetAttr(2530, value);
    }

    internal int GetFootnoteStartNumber()
    {
        return (int)FetchAttr(2520);
    }

    internal void SetFootnoteStartNumber(int value)
    {
        SetAttr(2520, value);
    }

    internal int GetFootnoteRestartOffset()
    {
        return (int)FetchAttr(2540);
    }

    internal void SetFootnoteRestartOffset(int value)
    {
        SetAttr(2540, value);
    }

    internal EndnotePosition GetEndnotePosition()
    {
        return (EndnotePosition)FetchAttr(2600);
    }

    internal void SetEndnotePosition(EndnotePosition value)
    {
        SetAttr(2600, value);
    }

    internal FootnoteNumberingRule GetEndnoteNumberingRule()
    {
        return (FootnoteNumberingRule)FetchAttr(2610);
    }

    internal void SetEndnoteNumberingRule(FootnoteNumberingRule value)
    {
        SetAttr(2610, value);
    }

    internal NumberStyle GetEndnoteNumberStyle()
    {
        return (NumberStyle)FetchAttr(2630);
    }

    internal void SetEndnoteNumberStyle(NumberStyle value)
    {
        SetAttr(2630, value);
    }

    internal int GetEndnoteStartNumber()
    {
        return (int)FetchAttr(2620);
    }

    internal void SetEndnoteStartNumber(int value)
    {
        SetAttr(2620, value);
    }

    internal static bool IsDefaultCultureMode()
    {
        return useDefaultCulture;
    }

    internal static void SetDefaultCultureMode(bool value)
    {
        useDefaultCulture = value;
    }

    /// <summary>
    /// GetItem and GetItemForView read only values stored on this instance. GetNodeAt uses the
    /// inherited fetch, while GetNodeIndex and GetNodeAtForView use the ordinary fetch.
    /// </summary>
    public object GetItem(int key)
    {
        return GetDirectAttr(key);
    }

    public object GetItemForView(int key, RevisionsView view)
    {
        return GetDirectAttrForView(key, view);
    }

    public object GetNodeAt(int key)
    {
        return FetchInheritedAttr(key);
    }

    public object GetNodeIndex(int key)
    {
        return FetchAttr(key);
    }

    public object GetNodeAtForView(int key, RevisionsView view)
    {
        return FetchAttrForView(key, view);
    }

    /// <summary>
    /// Setting either page dimension key, 2260 or 2270, first drops key 2090 from this instance;
    /// other keys are written straight through.
    /// </summary>
    public void SetItem(int key, object value)
    {
        if (key == 2260 || key == 2270)
        {
            RemoveAttr(2090);
        }
        SetAttr(key, value);
    }

    /// <summary>
    /// Same rule as SetItem, applied to the given revision view.
    /// </summary>
    public void SetItemForView(int key, object value, RevisionsView view)
    {
        if (key == 2260 || key == 2270)
        {
            RemoveAttrForView(2090, view);
        }
        SetAttrForView(key, value, view);
    }

    public void Clear()
    {
        ClearAttrs();
    }

    /// <summary>
    /// Parent source for inherited lookups: the default set of the recorded locale, or of the
    /// current locale while no locale is recorded.
    /// </summary>
    protected override BorderStyleTarget ResolveParentSource()
    {
        return GetLocaleDefaults((localeId != 0) ? localeId : GetCurrentLocale());
    }

    /// <summary>
    /// Overwrites only keys that already hold a non-null direct value, so locale defaults never add
    /// keys the instance lacked.
    /// </summary>
    private void SetIfPresent(int key, object value)
    {
        if (GetDirectAttr(key) != null)
        {
            SetAttr(key, value);
        }
    }

    /// <summary>
    /// Reads only what the current locale's default set stores directly, and builds that set first
    /// if it is not cached yet.
    /// </summary>
    internal static object GetDefaultSetting(int key)
    {
        return GetLocaleDefaults(GetCurrentLocale()).GetDirectAttr(key);
    }

    /// <summary>
    /// The lookup and the store each take the lock, but the set is built outside it. Two threads
    /// that miss the same locale may therefore both build a set, and the later store replaces the
    /// earlier one. A null lookup counts as not cached.
    /// </summary>
    private static PageSetup2 GetLocaleDefaults(int lcid)
    {
        PageSetup2 localeDefaults;
        lock (syncRoot)
        {
            localeDefaults = LocaleCache[lcid];
        }
        if (localeDefaults != null)
        {
            return localeDefaults;
        }
        localeDefaults = new PageSetup2();
        InitializeDefaults(localeDefaults, lcid);
        lock (syncRoot)
        {
            LocaleCache[lcid] = localeDefaults;
        }

        return localeDefaults;
    }

    /// <summary>
    /// Copies every template entry, then adds the locale's margins, the same header/footer default
    /// for both 2320 and 2330, and line spacing. These use the values meant for default sets, which
    /// is 720 when the locale is -1.
    /// </summary>
    private static void InitializeDefaults(PageSetup2 target, int lcid)
    {
        for (int i = 0; i < defaults.GetAttrCount(); i++)
        {
            target.AddAttr(defaults.GetKeyAt(i), defaults.GetValueAt(i));
        }
        LocaleLayoutDefaults.MarginSet margins = GetLocaleMargins(lcid);
        target.AddAttr(2280, margins.GetTop());
        target.AddAttr(2290, margins.GetBottom());
        target.AddAttr(2300, margins.GetLeft());
        target.AddAttr(2310, margins.GetRight());
        target.AddAttr(2320, GetHeaderFooterDefault(lcid, false));
        target.AddAttr(2330, GetHeaderFooterDefault(lcid, false));
        // Any 2370 entry is removed first so that the line-spacing add starts with no entry for
        // that key.
        target.RemoveAttr(2370);
        target.AddAttr(2370, GetLineSpacingDefault(lcid, false));
    }

    /// <summary>
    /// A null callback drops the message; any other callback receives it as UnexpectedContent with
    /// an unknown source.
    /// </summary>
    private static void Warn(IWarningCallback callback, string message)
    {
        if (callback != null)
        {
            callback.Warning(new WarningInfo(WarningType.UnexpectedContent, WarningSource.Unknown, message));
        }
    }

    /// <summary>
    /// Re-reads the current locale's margins, header/footer distances and line spacing, replacing
    /// only keys this instance contains. With locale -1 the fallback for distances and spacing is
    /// 708, not the 720 used when building default sets.
    /// </summary>
    internal void ApplyLocaleDefaults()
    {
        int lcid = GetCurrentLocale();
        LocaleLayoutDefaults.MarginSet margins = GetLocaleMargins(lcid);
        if (ContainsAttr(2280))
        {
            SetAttr(2280, margins.GetTop());
        }
        if (ContainsAttr(2290))
        {
            SetAttr(2290, margins.GetBottom());
        }
        if (ContainsAttr(2300))
        {
            SetAttr(2300, margins.GetLeft());
        }
        if (ContainsAttr(2310))
        {
            SetAttr(2310, margins.GetRight());
        }
        if (ContainsAttr(2320))
        {
            SetAttr(2320, GetHeaderFooterDefault(lcid, true));
        }
        if (ContainsAttr(2330))
        {
            SetAttr(2330, GetHeaderFooterDefault(lcid, true));
        }
        if (ContainsAttr(2370))
        {
            SetAttr(2370, GetLineSpacingDefault(lcid, true));
        }
    }

    /// <summary>
    /// Writes the locale's page size through SetAttr, so unlike SetItem it leaves key 2090 in
    /// place.
    /// </summary>
    internal void ApplyPageSize()
    {
        Size size = LocaleLayoutDefaults.GetPageSize(GetCurrentLocale());
        SetAttr(2260, size.Width);
        SetAttr(2270, size.Height);
    }

    /// <summary>
    /// Locale -1 marks default-culture mode and takes the fixed margins; any other id is looked up.
    /// </summary>
    private static LocaleLayoutDefaults.MarginSet GetLocaleMargins(int lcid)
    {
        return (lcid != -1) ? LocaleLayoutDefaults.GetMargins(lcid) : defaultMargins;
    }

    /// <summary>
    /// Example: locale -1 gives 708 when forPageLayout is true and 720 otherwise; other ids ignore
    /// the flag.
    /// </summary>
    private static int GetHeaderFooterDefault(int lcid, bool forPageLayout)
    {
        return (lcid != -1) ? LocaleLayoutDefaults.GetHeaderFooterDistance(lcid) : (forPageLayout ? 708 : 720);
    }

    /// <summary>
    /// Same fallback as the header/footer default, except that a real locale supplies its line
    /// pitch.
    /// </summary>
    private static int GetLineSpacingDefault(int lcid, bool forPageLayout)
    {
        return (lcid != -1) ? LocaleLayoutDefaults.GetLinePitch(lcid) : (forPageLayout ? 708 : 720);
    }

    /// <summary>
    /// -1 stands for default-culture mode; otherwise the calling thread's culture LCID is used, so
    /// results can differ between threads.
    /// </summary>
    internal static int GetCurrentLocale()
    {
        return useDefaultCulture ? (-1) : Thread.CurrentThread.CurrentCulture.LCID;
    }
}
