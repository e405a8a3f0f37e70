/// <summary>
/// Sets compatibility settings on a document before it is saved and rewrites page-border line
/// styles to suit the chosen compatibility mode. ApplyCompatibilitySettings must run first, because
/// it stores the mode in compatMode, which ApplyPageBorders reads through ConvertLineStyle and
/// IsCompatModeSet. Each setting is added when missing, and an existing one is overwritten only
/// when an upgrade to version 15 was forced. Every border style that changes raises a minor
/// formatting-loss warning through the optional callback.
/// </summary>
internal sealed class CompatibilityWriter
{
    private CompatMode compatMode;

    private readonly ZenbeMex.IWarningCallback warningCallback;

    internal CompatibilityWriter(ZenbeMex.IWarningCallback warningCallback)
    {
        this.warningCallback = warningCallback;
    }
    internal void ApplyCompatibilitySettings(ZenbeMex.Document document, ZenbeMex.Saving.SaveOptions saveOptions)
    {
        // The as cast yields null for non-OOXML options, so forceUpdate stays false and no upgrade
        // happens for other formats.
        ZenbeMex.Saving.OoxmlSaveOptions ooxmlOptions = saveOptions as ZenbeMex.Saving.OoxmlSaveOptions;
        compatMode = ParseState3.evfu(document.fcvt(), ooxmlOptions);
        bool forceUpdate = ooxmlOptions != null && ooxmlOptions.fhyy();
        ZenbeMex.Settings.CompatibilityOptions options = document.CompatibilityOptions;
        // An upgrade needs all three conditions: the options ask for it, the stored version is
        // below 15, and the mode is 2.
        bool upgrade = forceUpdate && options.figw() < (CompatVersion)15 && compatMode == (CompatMode)2;
        if (upgrade)
            options.fign((CompatVersion)15);

        // From version 11 upward, the version number itself is written as text under the first
        // setting name.
        if (options.figw() >= (CompatVersion)11)
            SetCompatSetting(options, StringTable2.Lookup(-2076783032), StringTable2.Lookup(-2076586605),
                NumberFormatter3.dxgn((int)options.figw()), upgrade);

        // These four settings are written when any compatibility mode is set or the version is
        // already 15 or higher.
        if (IsCompatModeSet() || options.figw() >= (CompatVersion)15)
        {
            string value = GetCompatibilityValue(upgrade, options.figw());
            SetCompatSetting(options, StringTable2.Lookup(-2077215362), StringTable2.Lookup(-2076586605), value, upgrade);
            // The last three settings always get the same fixed value, which is also the value
            // used on upgrade.
            SetCompatSetting(options, StringTable2.Lookup(-2076677679), StringTable2.Lookup(-2076586605), StringTable2.Lookup(-2076898735), upgrade);
            SetCompatSetting(options, StringTable2.Lookup(-2076677636), StringTable2.Lookup(-2076586605), StringTable2.Lookup(-2076898735), upgrade);
            SetCompatSetting(options, StringTable2.Lookup(-2076678113), StringTable2.Lookup(-2076586605), StringTable2.Lookup(-2076898735), upgrade);
        }
    }
    internal void ApplyPageBorders(ZenbeMex.Section section)
    {
        ApplyBorder(section.fifw().ehnj());
        ApplyBorder(section.fifw().ehnl());
        ApplyBorder(section.fifw().ehnk());
        ApplyBorder(section.fifw().ehnm());
    }

    /// <summary>
    /// An upgrade returns the same string as the fall-through case, so only versions 12, 14 and 0
    /// without an upgrade get the alternative value.
    /// </summary>
    private static string GetCompatibilityValue(bool upgrade, CompatVersion version)
    {
        if (upgrade)
            return StringTable2.Lookup(-2076898735);
        switch (version)
        {
            case (CompatVersion)12:
            case (CompatVersion)14:
            case (CompatVersion)0:
                return StringTable2.Lookup(-2076847721);
        }

        return StringTable2.Lookup(-2076898735);
    }

    /// <summary>
    /// Looks the setting up by name; when it is absent, a new reference with the name, URI and
    /// value is added; when it exists, it is replaced only if overwrite is true.
    /// </summary>
    private static void SetCompatSetting(ZenbeMex.Settings.CompatibilityOptions options, string name, string uri, string value, bool overwrite)
    {
        PartReference setting = options.figq().diyi(name);
        if (setting == null)
        {
            options.figq().diyi(new PartReference(name, uri, value));
            return;
        }

        if (overwrite)
            setting.SetTarget(value);
    }

    private void ApplyBorder(ZenbeMex.Border border)
    {
        // Only borders for which fcji reports true are converted; the others keep their line style
        // untouched.
        if (border.fcji())
            border.LineStyle = ConvertLineStyle(border.LineStyle);
    }

    private ZenbeMex.LineStyle ConvertLineStyle(ZenbeMex.LineStyle style)
    {
        ZenbeMex.LineStyle result = style;

        // With a compatibility mode set, every style is passed through DenormalizeBorderKind;
        // otherwise only styles of 228 and above are remapped, and lower ones stay as they are.
        if (IsCompatModeSet())
            result = (ZenbeMex.LineStyle)BorderSpecTable.DenormalizeBorderKind((BorderKind)style);
        else if ((int)style >= 228)
        {
            switch ((BorderKind)style)
            {
                // Two kinds have fixed targets (228 to 121, 235 to 214); any other kind of 228 or
                // above is normalized through the table.
                case (BorderKind)228:
                    result = (ZenbeMex.LineStyle)121;
                    break;
                case (BorderKind)235:
                    result = (ZenbeMex.LineStyle)214;
                    break;
                default:
                    result = (ZenbeMex.LineStyle)BorderSpecTable.NormalizeBorderKind((BorderKind)style);
                    break;
            }
        }

        // Comparing against the input means a warning is raised only when the style actually
        // changed, once per border.
        if (result != style)
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076693677));

        return result;
    }

    private void Warn(ZenbeMex.WarningType type, string description)
    {
        // With no callback supplied, warnings are dropped silently.
        if (warningCallback != null)
            warningCallback.Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Docx, description));
    }

    private bool IsCompatModeSet()
    {
        return compatMode != (CompatMode)0;
    }
}
