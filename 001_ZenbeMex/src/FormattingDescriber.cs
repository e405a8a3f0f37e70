/*
 * Builds a readable summary of a formatting property collection by turning character, paragraph
 * and, when present, section settings into strings from StringTable and joining them. Describe is
 * the entry point: it adds the style name, then the run text from FormatRunPrOptions, then the
 * paragraph text from FormatParagraphPrOptions, and the section text only when the collection is a
 * PageSetup2. Each formatter fills its own StringBuilder through AppendOption, which skips empty
 * pieces and places a separator only between pieces, so absent properties leave no trace. Nested
 * groups are gathered in a second builder and wrapped as one piece only when that builder is
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Themes;

internal static partial class FormattingDescriber
{
    /// <summary>
    /// Ten fixed RGB values keyed to table strings; Dictionary.Add throws on a repeated key, so
    /// every entry added in the static constructor must stay a distinct color.
    /// </summary>
    private static readonly Dictionary<ColorValue, string> mvColorDictionary;

    static FormattingDescriber()
    {
        mvColorDictionary = new Dictionary<ColorValue, string>();
        mvColorDictionary.Add(ColorValue.FromRgb(0xc0, 0, 0), StringTable.GetString(1246832395));
        mvColorDictionary.Add(ColorValue.FromRgb(0xff, 0xff, 0), StringTable.GetString(1247262069));
        mvColorDictionary.Add(ColorValue.FromRgb(0xff, 0, 0), StringTable.GetString(1247262045));
        mvColorDictionary.Add(ColorValue.FromRgb(0, 0xb0, 0x50), StringTable.GetString(1247262118));
        mvColorDictionary.Add(ColorValue.FromRgb(0x92, 0xd0, 0x50), StringTable.GetString(1246832388));
        mvColorDictionary.Add(ColorValue.FromRgb(0x70, 0x30, 0xa0), StringTable.GetString(1246832362));
        mvColorDictionary.Add(ColorValue.FromRgb(0, 0x20, 0x60), StringTable.GetString(1246832357));
        mvColorDictionary.Add(ColorValue.FromRgb(0, 0x70, 0xc0), StringTable.GetString(1247262094));
        mvColorDictionary.Add(ColorValue.FromRgb(0xff, 0xc0, 0), StringTable.GetString(1246832341));
        mvColorDictionary.Add(ColorValue.FromRgb(0, 0, 0), StringTable.GetString(1247148399));
    }

    /// <summary>
    /// Reads the properties from sectionNode once and hands the same collection to all three
    /// formatters, so the result lists one set of values in a fixed order: style, run, paragraph,
    /// section.
    /// </summary>
    internal static string Describe(ColumnBalance sectionNode, DocumentBase document)
    {
        StringBuilder sb;

        sb = new StringBuilder();
        PropertyCollection properties = sectionNode.GetProperties();
        if (properties.Contains(1000))
        {
            // A stored id that matches no style is replaced by the style with id 0, so a stale id
            // still yields a name.
            Style style = document.Styles.GetStyle((int)properties[1000], false);

            if (style == null)
                style = document.Styles.GetStyle(0, false);

            AppendOption(sb, style.Name);
        }

        AppendOption(sb, FormatRunPrOptions((BorderStyleTarget)properties, document));

        AppendOption(sb, FormatParagraphPrOptions((BorderStyleTarget)properties, document));

        // The as-cast yields null for collections that are not PageSetup2, so section text is
        // added only for those.
        PageSetup2 tSectionPr = properties as PageSetup2;

        if (tSectionPr != null)
            AppendOption(sb, FormatSectionPrOptions(tSectionPr));

        return sb.ToString();
    }

    /// <summary>
    /// Collects character-level settings; sb holds finished pieces while sb1 gathers two sub-groups
    /// in turn (ids 230, 190, 60, 70, then 270, 350, 250, 260), each wrapped by its own template
    /// only if it produced anything.
    /// </summary>
    private static string FormatRunPrOptions(BorderStyleTarget pr, DocumentBase document)
    {
        StringBuilder sb = new StringBuilder();
        StringBuilder sb1 = new StringBuilder();

        if (pr.Contains(230))
        {
            // The reference is resolved against the document theme; theme references are then
            // wrapped in one of two templates, chosen by whether the flag bits masked by TypeMask
            // equal ThemeType.
            ThemeFontReference color = (ThemeFontReference)pr[230];

            ZenbeMex.Themes.Theme theme = document.GetTheme();

            string colorValue = color.Resolve(theme);
            if (color.IsThemeReference())
            {
                colorValue = string.Format((color.GetFlags() & PropertyId.TypeMask) == PropertyId.ThemeType ? StringTable.GetString(1246832310) : StringTable.GetString(1246832320), colorValue);
            }

            string currentColor = FormatColor(pr, theme);
            string defaultColor = FormatColor((BorderStyleTarget)document.Styles.GetDefaultParagraphFormat(), theme);

            // The value gets an extra template when 270 is present or when the 240-based value
            // equals the default paragraph format's. FormatColor returns null when 240 is absent
            // and null == null is true for strings, so a property set and a default that both lack
            // 240 are marked too. The || stops at the first true test, so the CharEscaper map is
            // consulted only when both earlier tests fail.
            if (pr.Contains(270) ||
                currentColor == defaultColor ||
                CharEscaper.GetMap()[colorValue] == defaultColor)
            {
                colorValue = string.Format(StringTable.GetString(1246832280), colorValue);
            }
            AppendOption(sb1, colorValue);
        }

        // Integer division halves the stored value and drops the remainder: 23 shows as 11.
        if (pr.Contains(190))
            AppendOption(sb1, string.Format(StringTable.GetString(1246832268), (int)pr[190] / 2));

        FormatBooleanOption(sb1, pr, 60, StringTable.GetString(1247148379));
        FormatBooleanOption(sb1, pr, 70, StringTable.GetString(1246832255));

        if (sb1.Length > 0)
            AppendOption(sb, string.Format(StringTable.GetString(1246832234), sb1));

        if (pr.Contains(140))
            AppendOption(sb, FormatToString((Underline)pr[140]));

        // Both shading ids pass their raw stored values to the two-argument FormatShading
        // overload.
        if (pr.Contains(450))
            AppendOption(sb, string.Format(StringTable.GetString(1246832218), FormatShading(pr[450], pr[521])));

        if (pr.Contains(160))
            AppendOption(sb, string.Format(StringTable.GetString(1246832199), FormatShading(pr[160], pr[500])));

        // Reset so the second sub-group starts empty; without it the first group's text would be
        // repeated inside the second wrapper.
        sb1.Length = 0;
        if (pr.Contains(270))
        {
            // Same theme resolution and wrapping as the first group, but with no comparison
            // against the default format.
            ThemeFontReference highlight = (ThemeFontReference)pr[270];
            string str = highlight.Resolve(document.GetTheme());
            if (highlight.IsThemeReference())
            {
                str = string.Format((highlight.GetFlags() & PropertyId.TypeMask) == PropertyId.ThemeType ? StringTable.GetString(1246832310) : StringTable.GetString(1246832320), str);
            }
            AppendOption(sb1, str);
        }

        if (pr.Contains(350))
            AppendOption(sb1, string.Format(StringTable.GetString(1246832268), (int)pr[350] / 2));

        FormatBooleanOption(sb1, pr, 250, StringTable.GetString(1247148379));
        FormatBooleanOption(sb1, pr, 260, StringTable.GetString(1246832255));

        if (sb1.Length > 0)
            AppendOption(sb, string.Format(StringTable.GetString(1246832169), sb1));

        // These flags and the values below go straight into sb rather than into a sub-group.
        FormatBooleanOption(sb, pr, 80, StringTable.GetString(1246832138));
        FormatBooleanOption(sb, pr, 300, StringTable.GetString(1246832126));

        if (pr.Contains(210))
            AppendOption(sb, FormatToString((QyrKind)pr[210]));

        FormatBooleanOption(sb, pr, 110, StringTable.GetString(1246832091));

        if (pr.Contains(290))
            AppendOption(sb, string.Format(StringTable.GetString(1246832074), (int)pr[290]));

        if (pr.Contains(150))
        {
            int nHeight = (int)pr[150];

            // The sign of the stored value picks one of two labels and its magnitude divided by 20
            // is shown, so -60 and 60 both print 3 under different labels.
            AppendOption(sb, string.Format(StringTable.GetString(1246832054), nHeight > 0 ? StringTable.GetString(1246832010) : StringTable.GetString(1246832026), Math.Abs(nHeight / 20f)));
        }

        if (pr.Contains(200))
            AppendOption(sb, string.Format(StringTable.GetString(1246831995), (int)pr[200] / 2));

        if (pr.Contains(220))
            AppendOption(sb, string.Format(StringTable.GetString(1246831980), (int)pr[220] / 2));

        // Formatted with an empty side name, since only one border is stored under this id.
        if (pr.Contains(360))
            AppendOption(sb, string.Format(StringTable.GetString(1246831959), FormatToString(string.Empty, (Border)pr[360])));

        // Presence alone adds the label; the stored value is never read.
        AppendIfPresent(sb, pr, 20, StringTable.GetString(1246831941));

        // Five presence-only ids share one wrapper, which is added only if at least one of them is
        // set.
        StringBuilder sb2 = new StringBuilder();
        AppendIfPresent(sb2, pr, 825, StringTable.GetString(1246831925));
        AppendIfPresent(sb2, pr, 810, StringTable.GetString(1246831911));
        AppendIfPresent(sb2, pr, 820, StringTable.GetString(1246831900));
        AppendIfPresent(sb2, pr, 830, StringTable.GetString(1247204743));
        AppendIfPresent(sb2, pr, 840, StringTable.GetString(1247205781));

        if (sb2.Length > 0)
            AppendOption(sb, string.Format(StringTable.GetString(1246831875), sb2));

        if (pr.Contains(380))
        {
            // An unknown culture id gives null rather than an exception, so the entry is simply
            // left out.
            CultureInfo culture = FormatCultureInfo((int)pr[380]);
            if (culture != null)
                AppendOption(sb, culture.DisplayName);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Any exception from the CultureInfo constructor is swallowed and null returned; passing false
    /// asks for the culture's default settings rather than user overrides.
    /// </summary>
    private static CultureInfo FormatCultureInfo(int packedValue)
    {
        CultureInfo culture = null;
        try
        {
            culture = new CultureInfo(packedValue, false);
        }
        catch
        { }
        return culture;
    }

    /// <summary>
    /// Returns null when id 240 is absent; otherwise a non-theme reference gives its name and a
    /// theme reference its resolved value, which is what the equality test in FormatRunPrOptions
    /// compares.
    /// </summary>
    private static string FormatColor(BorderStyleTarget prOptions, ZenbeMex.Themes.Theme theme)
    {
        if (!prOptions.Contains(240))
            return null;

        ThemeFontReference color = (ThemeFontReference)prOptions[240];
        return !color.IsThemeReference() ? color.GetName() : color.Resolve(theme);
    }

    /// <summary>
    /// Collects paragraph settings in the document's chosen measurement unit, read once here and
    /// passed to the length formatters below. sb1 is reused for the tab list, the two spacing
    /// values and the borders, cleared before each.
    /// </summary>
    private static string FormatParagraphPrOptions(BorderStyleTarget prOptions, DocumentBase document)
    {
        StringBuilder sb;
        StringBuilder sb1;

        MeasurementUnits measurementUnits = document.GetDocument().LayoutOptions.RevisionOptions.MeasurementUnit;

        sb = new StringBuilder();

        if (prOptions.Contains(1020))
            AppendOption(sb, FormatToString((ParagraphAlignment)prOptions[1020]));

        // Indent text is built as its own separator-joined string and wrapped only if
        // StringHelper.HasValue accepts it.
        string leftIndent = FormatAsMeasurement(prOptions, measurementUnits);

        if (StringHelper.HasValue(leftIndent))
        {
            AppendOption(sb, string.Format(StringTable.GetString(1246831868), leftIndent));
        }

        if (prOptions.Contains(1120))
            AppendOption(sb, FormatListOverrideData(prOptions, document));

        sb1 = new StringBuilder();

        if (prOptions.Contains(1140))
        {
            TabStopCollection tabs = (TabStopCollection)prOptions[1140];

            // Every tab stop in the collection is listed, cleared ones with a different template;
            // an empty collection adds nothing.
            for (int i = 0; i < tabs.Count; ++i)
            {
                TabStop tabStop = tabs[i];

                AppendOption(sb1, FormatItem(tabStop, measurementUnits));
            }

            if (sb1.Length > 0)
                AppendOption(sb, string.Format(StringTable.GetString(1246831842), sb1));
        }

        sb1.Length = 0;

        // Integer division by 20 drops any remainder: 250 shows as 12.
        if (prOptions.Contains(1200))
            AppendOption(sb1, string.Format(StringTable.GetString(1246831829), (int)prOptions[1200] / 20));

        if (prOptions.Contains(1220))
            AppendOption(sb1, string.Format(StringTable.GetString(1246831800), (int)prOptions[1220] / 20));

        if (sb1.Length > 0)
            AppendOption(sb, string.Format(StringTable.GetString(1246831788), sb1));

        // The stored value must be a FieldInfo2; FormatLineSpacing chooses the text from its rule.
        if (prOptions.Contains(1650))
            AppendOption(sb, string.Format(StringTable.GetString(1246831772), FormatLineSpacing((FieldInfo2)prOptions[1650])));

        // Sixteen two-way flags: a present value shows its true or false label, an absent one adds
        // nothing. The value must be a boxed bool, since the five-argument FormatBooleanOption
        // unboxes it directly.
        FormatBooleanOption(sb, prOptions, 1270, StringTable.GetString(1246831748), StringTable.GetString(1246831687));
        FormatBooleanOption(sb, prOptions, 1022, StringTable.GetString(1246831620), StringTable.GetString(1246829505));
        FormatBooleanOption(sb, prOptions, 1470, StringTable.GetString(1246829460), StringTable.GetString(1246829425));
        FormatBooleanOption(sb, prOptions, 1060, StringTable.GetString(1246829395), StringTable.GetString(1246829371));
        FormatBooleanOption(sb, prOptions, 1050, StringTable.GetString(1246829344), StringTable.GetString(1246829323));
        FormatBooleanOption(sb, prOptions, 1040, StringTable.GetString(1246829296), StringTable.GetString(1246829278));
        FormatBooleanOption(sb, prOptions, 1130, StringTable.GetString(1246829246), StringTable.GetString(1246829210));
        FormatBooleanOption(sb, prOptions, 1410, StringTable.GetString(1246829176), StringTable.GetString(1246829154));
        FormatBooleanOption(sb, prOptions, 1070, StringTable.GetString(1246829138), StringTable.GetString(1246829080));
        FormatBooleanOption(sb, prOptions, 1080, StringTable.GetString(1246829016), StringTable.GetString(1246828961));
        FormatBooleanOption(sb, prOptions, 1090, StringTable.GetString(1246828912), StringTable.GetString(1246828880));
        FormatBooleanOption(sb, prOptions, 1240, StringTable.GetString(1246828842), StringTable.GetString(1246828794));
        FormatBooleanOption(sb, prOptions, 1250, StringTable.GetString(1246828748), StringTable.GetString(1246828690));
        FormatBooleanOption(sb, prOptions, 1260, StringTable.GetString(1246828634), StringTable.GetString(1246828623));
        FormatBooleanOption(sb, prOptions, 1145, StringTable.GetString(1246828598), StringTable.GetString(1246828557));
        FormatBooleanOption(sb, prOptions, 1100, StringTable.GetString(1246830552), StringTable.GetString(1246830525));

        sb1.Length = 0;

        // Any one of the six border ids is enough; FormatBorders then reads all six, so unset
        // sides come back null and are dropped.
        if (prOptions.Contains(1360) || prOptions.Contains(1380) || prOptions.Contains(1350) || prOptions.Contains(1400) || prOptions.Contains(1390) || prOptions.Contains(1370))
            AppendOption(sb1, FormatBorders(prOptions));

        // Same wrapper template as the run-level border under id 360.
        if (sb1.Length > 0)
            AppendOption(sb, string.Format(StringTable.GetString(1246831959), sb1));

        if (prOptions.Contains(1460))
            AppendOption(sb, FormatShading((Shading)prOptions[1460]));

        return sb.ToString();
    }

    /// <summary>
    /// Each id is only a presence test; the printed value comes from the matching PageSetup2
    /// getter. Lengths use the fixed FormatAsMeasurement(int) conversion, not the document's
    /// measurement unit.
    /// </summary>
    private static string FormatSectionPrOptions(PageSetup2 pr)
    {
        StringBuilder sb = new StringBuilder();

        if (pr.Contains(2280))
            AppendOption(sb, string.Format(StringTable.GetString(1246830484), FormatAsMeasurement(pr.GetTopMarginTwips())));

        if (pr.Contains(2290))
            AppendOption(sb, string.Format(StringTable.GetString(1246830457), FormatAsMeasurement(pr.GetBottomMarginTwips())));

        if (pr.Contains(2300))
            AppendOption(sb, string.Format(StringTable.GetString(1246830445), FormatAsMeasurement(pr.GetLeftMarginTwips())));

        if (pr.Contains(2310))
            AppendOption(sb, string.Format(StringTable.GetString(1246830419), FormatAsMeasurement(pr.GetRightMarginTwips())));

        if (pr.Contains(2260))
            AppendOption(sb, string.Format(StringTable.GetString(1246830406), FormatAsMeasurement(pr.GetPageWidth())));

        if (pr.Contains(2270))
            AppendOption(sb, string.Format(StringTable.GetString(1246830378), FormatAsMeasurement(pr.GetPageHeight())));

        if (pr.Contains(2350))
            AppendOption(sb, string.Format(StringTable.GetString(1246830365), pr.GetSectionCount()));

        // An unlisted SectionStart yields an empty string, but the wrapper template is still added
        // around it.
        if (pr.Contains(2030))
            AppendOption(sb, string.Format(StringTable.GetString(1246830328), FormatToString(pr.GetSectionStart())));

        return sb.ToString();
    }

    private static string FormatToString(SectionStart value)
    {
        switch (value)
        {
            case SectionStart.NewPage:
                return StringTable.GetString(1246830311);
            case SectionStart.Continuous:
                return StringTable.GetString(1246830288);
            case SectionStart.EvenPage:
                return StringTable.GetString(1246830279);
            case SectionStart.OddPage:
                return StringTable.GetString(1246830263);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Requires id 1120, which the caller checks. The level is the inherited value of 1110, used as
    /// a zero-based index into the list's levels and shown one-based.
    /// </summary>
    private static string FormatListOverrideData(BorderStyleTarget prOptions, DocumentBase document)
    {
        StringBuilder sb;

        int listId = (int)prOptions[1120];
        int level = (int)prOptions.GetInheritedValue(1110);
        // List id 0 returns a fixed string before any lookup, so GetListByListId is never called
        // with 0.
        if (listId == 0)
            return StringTable.GetString(1246830240);

        ListLevel numPropsLevel = document.Lists.GetListByListId(listId).ListLevels[level];

        MeasurementUnits measurementUnits = document.GetDocument().LayoutOptions.RevisionOptions.MeasurementUnit;

        // Sum of the level's inherited 1160 and 1170 values: 720 and -360 give 360.
        int parSize = (int)numPropsLevel.GetParaProperties().GetInheritedValue(1160) + (int)numPropsLevel.GetParaProperties().GetInheritedValue(1170);

        sb = new StringBuilder();
        sb.Append(String.Format(StringTable.GetString(1246830210), level + 1));
        sb.Append(String.Format(StringTable.GetString(1246830179), FormatToString(numPropsLevel.NumberStyle)));
        sb.Append(String.Format(StringTable.GetString(1246830157), FormatAsMeasurement(measurementUnits, parSize)));

        // A tab position is shown only when the level has exactly one tab stop, and it uses the
        // fixed FormatAsMeasurement(int) conversion rather than the chosen unit.
        if (numPropsLevel.GetParaProperties().GetTabStops() != null && numPropsLevel.GetParaProperties().GetTabStops().Count == 1)
            sb.Append(String.Format(StringTable.GetString(1246830132), FormatAsMeasurement(numPropsLevel.GetParaProperties().GetTabStops()[0].GetPositionTwips())));

        // 1160 alone, without the 1170 offset added above.
        int listIndent = (int)numPropsLevel.GetParaProperties().GetInheritedValue(1160);
        sb.Append(String.Format(StringTable.GetString(1246830097), FormatAsMeasurement(measurementUnits, listIndent)));

        return sb.ToString();
    }

    /// <summary>
    /// Only three number styles have text; any other style gives an empty string inside the
    /// caller's template.
    /// </summary>
    private static string FormatToString(NumberStyle value)
    {
        switch (value)
        {
            case NumberStyle.UppercaseRoman:
                return StringTable.GetString(1246830084);
            case NumberStyle.Arabic:
                return StringTable.GetString(1246830062);
            case NumberStyle.Bullet:
                return StringTable.GetString(1246830035);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// An absent value reads as null and adds nothing; a present one is cast to BoolValue, and a
    /// false one is wrapped in a template instead of shown as the bare label.
    /// </summary>
    private static void FormatBooleanOption(StringBuilder sb, BorderStyleTarget pr, int id, string trueValue)
    {
        object value = pr[id];
        if (value != null)
            AppendOption(sb, FormatToString((BoolValue)value, trueValue));
    }

    private static void AppendIfPresent(StringBuilder sb, BorderStyleTarget pr, int id, string name)
    {
        if (pr.Contains(id))
            AppendOption(sb, name);
    }

    private static void FormatBooleanOption(StringBuilder sb, BorderStyleTarget pr, int id, string trueValue, string falseValue)
    {
        object value = pr[id];
        if (value != null)
            AppendOption(sb, FormatToString((bool)value, trueValue, falseValue));
    }

    /// <summary>
    /// Builds up to three indent pieces. The first is 1160 plus the inherited 1170: 1440 and -360
    /// give 1080. The last shows 1170 by sign and magnitude and is skipped when zero.
    /// </summary>
    private static string FormatAsMeasurement(BorderStyleTarget prOptions, MeasurementUnits measurementUnit)
    {
        StringBuilder sb = new StringBuilder();

        if (prOptions.Contains(1160))
        {
            int leftIndent = (int)prOptions[1160] + (int)prOptions.GetInheritedValue(1170);
            AppendOption(sb, string.Format(StringTable.GetString(1246830030), FormatAsMeasurement(measurementUnit, leftIndent)));
        }

        if (prOptions.Contains(1150))
            AppendOption(sb, string.Format(StringTable.GetString(1246830014), FormatAsMeasurement(measurementUnit, (int)prOptions[1150])));

        if (prOptions.Contains(1170))
        {
            int firstLineIndent = (int)prOptions[1170];
            // The sign picks one of two labels and the magnitude uses the fixed
            // FormatAsMeasurement(int) conversion, unlike the two pieces above that use
            // measurementUnit.
            if (firstLineIndent != 0)
                AppendOption(sb, string.Format(StringTable.GetString(1246829997), firstLineIndent > 0 ? StringTable.GetString(1246829965) : StringTable.GetString(1246829971), FormatAsMeasurement(Math.Abs(firstLineIndent))));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Right and List have their own text; every other alignment shares the string used for
    /// ParagraphAlignment.Left.
    /// </summary>
    private static string FormatToString(TabAlignment value)
    {
        switch (value)
        {
            case TabAlignment.Right:
                return StringTable.GetString(1246829948);
            case TabAlignment.List:
                return StringTable.GetString(1247224653);
            default:
                return StringTable.GetString(1246829928);
        }
    }

    /// <summary>
    /// Cleared tab stops show only their position; others show position and alignment.
    /// </summary>
    private static string FormatItem(TabStop tabStop, MeasurementUnits measurementUnits)
    {
        if (!tabStop.IsClear)
            return string.Format(StringTable.GetString(1247143554), FormatAsMeasurement(measurementUnits, tabStop.GetPositionTwips()), FormatToString(tabStop.Alignment));

        return string.Format(StringTable.GetString(1246829925), FormatAsMeasurement(measurementUnits, tabStop.GetPositionTwips()));
    }

    /// <summary>
    /// Solid texture shows the foreground pair, texture value 0 the background pair, and every
    /// other texture both, each through the two-argument FormatShading overload.
    /// </summary>
    private static string FormatShading(Shading shading)
    {
        StringBuilder sb = new StringBuilder();

        if (shading.Texture == TextureIndex.TextureSolid)
        {
            AppendOption(sb, string.Format(StringTable.GetString(1246829908), FormatToString(shading.Texture), FormatShading(shading.GetForegroundColor(), shading.GetForegroundThemeColor())));
        }
        else if ((int)shading.Texture == 0)
        {
            AppendOption(sb, string.Format(StringTable.GetString(1246829908), FormatToString(shading.Texture), FormatShading(shading.GetBackgroundColor(), shading.GetBackgroundThemeColor())));
        }
        else
        {
            AppendOption(sb, string.Format(StringTable.GetString(1246829875), FormatToString(shading.Texture), FormatShading(shading.GetForegroundColor(), shading.GetForegroundThemeColor()), FormatShading(shading.GetBackgroundColor(), shading.GetBackgroundThemeColor())));
        }

        return sb.ToString();
    }

    private static string FormatToString(ParagraphAlignment value)
    {
        switch (value)
        {
            case ParagraphAlignment.Left:
                return StringTable.GetString(1246829928);
            case ParagraphAlignment.Center:
                return StringTable.GetString(1246829831);
            case ParagraphAlignment.Right:
                return StringTable.GetString(1246829948);
            case ParagraphAlignment.Justify:
                return StringTable.GetString(1246829808);
            default:
                return StringTable.GetString(1247271419);
        }
    }

    /// <summary>
    /// For the Multiple rule, 240 and 480 have their own strings and other values are divided by
    /// 240, so 360 shows 1.5. Other rules divide by 20 and pick one of two labels by whether the
    /// rule is Exactly: 300 shows 15.
    /// </summary>
    private static string FormatLineSpacing(FieldInfo2 lineSpacing)
    {
        if (lineSpacing.GetLineSpacingRule() == LineSpacingRule.Multiple)
        {
            if (lineSpacing.GetLineSpacing() == 240)
                return StringTable.GetString(1247195294);

            if (lineSpacing.GetLineSpacing() == 480)
                return StringTable.GetString(1246829794);

            return string.Format(StringTable.GetString(1246829789), lineSpacing.GetLineSpacing() / 240d);
        }

        return string.Format(StringTable.GetString(1246829773), lineSpacing.GetLineSpacingRule() == LineSpacingRule.Exactly ? StringTable.GetString(1246829741) : StringTable.GetString(1246829756), lineSpacing.GetLineSpacing() / 20d);
    }

    /// <summary>
    /// Three positions have text; any other value gives an empty string.
    /// </summary>
    private static string FormatToString(QyrKind value)
    {
        switch (value)
        {
            case QyrKind.Subscript:
                return StringTable.GetString(1246829727);
            case QyrKind.Superscript:
                return StringTable.GetString(1246829711);
            case QyrKind.Baseline:
                return StringTable.GetString(1246829693);
            default:
                return string.Empty;
        }
    }

    private static string FormatToString(BoolValue value, string name)
    {
        if (!value.IsTrue())
            return string.Format(StringTable.GetString(1246829678), name);

        return name;
    }

    private static string FormatToString(bool value, string trueValue, string falseValue)
    {
        if (!value)
            return falseValue;

        return trueValue;
    }

    /// <summary>
    /// Nine textures have text; any other texture leaves the name slot of the shading template
    /// empty.
    /// </summary>
    private static string FormatToString(TextureIndex value)
    {
        switch (value)
        {
            case TextureIndex.TextureSolid:
                return StringTable.GetString(1246829656);
            case TextureIndex.TextureNone:
                return StringTable.GetString(1246829645);
            case TextureIndex.Texture20Percent:
                return StringTable.GetString(1246829625);
            case TextureIndex.Texture62Pt5Percent:
                return StringTable.GetString(1246829623);
            case TextureIndex.Texture12Pt5Percent:
                return StringTable.GetString(1246829603);
            case TextureIndex.TextureDarkCross:
                return StringTable.GetString(1246829599);
            case TextureIndex.TextureCross:
                return StringTable.GetString(1246829577);
            case TextureIndex.TextureDarkHorizontal:
                return StringTable.GetString(1246827515);
            case TextureIndex.TextureDiagonalCross:
                return StringTable.GetString(1246827503);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Eight line styles have text; other styles leave the style slot of the border template empty.
    /// </summary>
    private static string FormatToString(LineStyle value)
    {
        switch (value)
        {
            case LineStyle.Single:
                return StringTable.GetString(1246827486);
            case LineStyle.DashLargeGap:
                return StringTable.GetString(1246827462);
            case LineStyle.Dot:
                return StringTable.GetString(1246827437);
            case LineStyle.DashSmallGap:
                return StringTable.GetString(1246827416);
            case LineStyle.Triple:
                return StringTable.GetString(1246827399);
            case LineStyle.DashDotStroker:
                return StringTable.GetString(1246827374);
            case LineStyle.DotDotDash:
                return StringTable.GetString(1246827349);
            case LineStyle.DoubleWave:
                return StringTable.GetString(1246827322);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Top and bottom are listed whenever set. Left, right and the 1350 and 1370 borders collapse
    /// into one entry only if left is set and equal to all three others; otherwise each is listed
    /// alone, and null sides vanish because FormatToString returns empty for them. Left and right
    /// reuse the strings of the Left and Right alignments.
    /// </summary>
    private static string FormatBorders(BorderStyleTarget pr)
    {
        StringBuilder sb = new StringBuilder();

        Border topBorder = (Border)pr[1390];
        Border bottomBorder = (Border)pr[1400];
        AppendOption(sb, FormatToString(StringTable.GetString(1246827304), topBorder));
        AppendOption(sb, FormatToString(StringTable.GetString(1246827290), bottomBorder));

        Border leftBorder = (Border)pr[1360];
        Border rightBorder = (Border)pr[1380];
        Border firstBorder = (Border)pr[1350];
        Border secondBorder = (Border)pr[1370];

        if (leftBorder != null && AreBordersEqual(leftBorder, rightBorder) && AreBordersEqual(leftBorder, firstBorder) && AreBordersEqual(leftBorder, secondBorder))
        {
            AppendOption(sb, FormatToString(StringTable.GetString(1246827280), leftBorder));
        }
        else
        {
            AppendOption(sb, FormatToString(StringTable.GetString(1246827278), firstBorder));
            AppendOption(sb, FormatToString(StringTable.GetString(1246827268), secondBorder));
            AppendOption(sb, FormatToString(StringTable.GetString(1246829928), leftBorder));
            AppendOption(sb, FormatToString(StringTable.GetString(1246829948), rightBorder));
        }

        return sb.ToString();
    }

    /// <summary>
    /// A null border gives an empty string, which AppendOption drops. Shadow adds a marker string,
    /// and the line width is printed as stored.
    /// </summary>
    private static string FormatToString(string name, Border border)
    {
        if (border == null)
            return string.Empty;

        return string.Format(StringTable.GetString(1246827255), name, border.Shadow ? StringTable.GetString(1246827203) : string.Empty, FormatToString(border.LineStyle), FormatShading(border.GetColorValue(), border.GetThemeColor()), border.LineWidth);
    }

    private static string FormatToString(Underline value)
    {
        switch (value)
        {
            case Underline.Single:
                return StringTable.GetString(1246827004);
            case Underline.Double:
                return StringTable.GetString(1246826988);
            case Underline.Dash:
                return StringTable.GetString(1246826965);
            case Underline.Thick:
                return StringTable.GetString(1246826942);
            case Underline.Dotted:
                return StringTable.GetString(1246826912);
            case Underline.DotDash:
                return StringTable.GetString(1246826889);
            case Underline.DotDotDash:
                return StringTable.GetString(1246826864);
            case Underline.Wavy:
                return StringTable.GetString(1246826835);
            case Underline.WavyDouble:
                return StringTable.GetString(1246826822);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Skips values that StringHelper.HasValue rejects and writes the separator only before the
    /// second and later pieces, so the result never starts with a separator.
    /// </summary>
    private static void AppendOption(StringBuilder sb, string value)
    {
        if (!StringHelper.HasValue(value))
            return;

        if (sb.Length > 0)
            sb.Append(StringTable.GetString(1247083913));

        sb.Append(value);
    }

    /// <summary>
    /// A null on either side counts as unequal, which forces separate listing in FormatBorders.
    /// Eight attributes must match; width goes through MathUtil.AreEqual and the color value
    /// through Equals.
    /// </summary>
    private static bool AreBordersEqual(Border first, Border second)
    {
        if (first == null || second == null)
            return false;

        return first.LineStyle == second.LineStyle &&
            MathUtil.AreEqual(first.LineWidth, second.LineWidth) &&
            first.GetColorValue().Equals(second.GetColorValue()) &&
            first.GetColorTint() == second.GetColorTint() &&
            first.Shadow == second.Shadow &&
            first.GetThemeColor() == second.GetThemeColor() &&
            first.GetThemeShade() == second.GetThemeShade() &&
            first.GetSpace() == second.GetSpace();
    }

    /// <summary>
    /// Ignores the document's unit: the twips value goes through TwipsToMillimeters, is divided by
    /// 10 and rounded to two places.
    /// </summary>
    private static double FormatAsMeasurement(int value)
    {
        return Math.Round(UnitConverter4.TwipsToMillimeters(value) / 10d, 2);
    }

    /// <summary>
    /// Converts from twips; picas are points divided by 12, and an unknown unit gives NaN.
    /// </summary>
    private static double ConvertToUnits(MeasurementUnits measurementUnits, int value)
    {
        switch (measurementUnits)
        {
            case MeasurementUnits.Centimeters:
                return UnitConverter4.TwipsToCentimeters(value);
            case MeasurementUnits.Inches:
                return UnitConverter4.TwipsToInches(value);
            case MeasurementUnits.Millimeters:
                return UnitConverter4.TwipsToMillimeters(value);
            case MeasurementUnits.Picas:
                return UnitConverter4.TwipsToPoints((double)value) / 12d;
            case MeasurementUnits.Points:
                return UnitConverter4.TwipsToPoints(value);
            default:
                return double.NaN;
        }
    }

    /// <summary>
    /// Rounding depends on the unit: two places for centimeters and inches, one for millimeters and
    /// picas, none for points, so 1.2345 centimeters shows 1.23. An unknown unit returns empty, so
    /// the NaN from ConvertToUnits is never printed. Points reuse the template of the halved run
    /// sizes.
    /// </summary>
    private static string FormatAsMeasurement(MeasurementUnits measurementUnit, int parSize)
    {
        double num;
        num = ConvertToUnits(measurementUnit, parSize);

        switch (measurementUnit)
        {
            case MeasurementUnits.Centimeters:
                return string.Format(StringTable.GetString(1246826786), Math.Round(num, 2));
            case MeasurementUnits.Inches:
                return string.Format(StringTable.GetString(1246826781), Math.Round(num, 2));
            case MeasurementUnits.Millimeters:
                return string.Format(StringTable.GetString(1246826762), Math.Round(num, 1));
            case MeasurementUnits.Picas:
                return string.Format(StringTable.GetString(1246826757), Math.Round(num, 1));
            case MeasurementUnits.Points:
                return string.Format(StringTable.GetString(1246832268), Math.Round(num, 0));
        }
        return string.Empty;
    }
}
