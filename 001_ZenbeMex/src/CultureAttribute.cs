/*
 * Applies language attribute arguments to the target. A matching first text turns on Bidi, and a
 * culture name found in the second argument's options sets right-to-left and the locale id from
 * .NET culture data. The first text may then select an enum option.
 */
using System;

internal sealed class CultureAttribute : AttributeBase
{
    public CultureAttribute(AttributeSource2 controlCtx) : base(AttributeKind.Language, controlCtx, 2) { }

    internal override void ApplyAttributes()
    {
        if (GetArguments() == null || GetArguments().Count == 0)
            return;

        AttributeValue firstParam = GetArguments()[0] as AttributeValue;
        AttributeCollection secondParam = GetArguments().Count >= 2 ? GetArguments()[1] as AttributeCollection : null;

        // Take into account the Bidi property.
        if (firstParam?.GetText() == StringTable.GetString(1246907010))
            GetTarget().SetBidi(true);

        CultureOption charId;
        // The culture lookup runs only when the option exists with non-null text, since
        // CultureInfo.GetCultureInfo rejects null.
        if (secondParam != null && secondParam.TryGetValue<CultureOption>(StringTable.GetString(1246906995), out charId) && charId.GetText() != null)
            DetectCultureInfo(charId.GetText());

        DetectCultureInfo(firstParam?.GetText(), secondParam);
    }

    private void DetectCultureInfo(string lang)
    {
        try
        {
            var culture = System.Globalization.CultureInfo.GetCultureInfo(lang);

            GetTarget().SetRightToLeft(culture.TextInfo.IsRightToLeft);
            GetTarget().SetLocaleId((int?)culture.LCID);
        }
        catch (System.Globalization.CultureNotFoundException) // No locale in lang parameter.
        {
            GetTarget().SetRightToLeft(false);
            GetTarget().SetLocaleId(null);
        }
    }

    private void DetectCultureInfo(string str, AttributeCollection p)
    {
        if (string.IsNullOrWhiteSpace(str) || p == null)
            return;

        // The integer option read here defaults to -1 when absent, so a missing option stops the
        // lookup.
        if (p.GetInt(StringTable.GetString(1246906984), -1) < 0)
            return;

        EnumOption culture;
        // The target's option map is tried first; Enum.TryParse is only the fallback and also
        // accepts numeric text.
        if ((GetTarget().GetOptionMap() != null
            && GetTarget().GetOptionMap().TryGetValue(str, out culture))
            || Enum.TryParse(str, out culture))
            GetTarget().SetOption((EnumOption?)culture);
    }
}
