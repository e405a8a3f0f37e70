/*
 * Reads footnote and endnote settings from a property bag into FootnoteOptions and EndnoteOptions
 * built over the same revision accessor. Each kind gets the same sequence of steps under its own
 * table keys: a combined numbering entry, then separate restart-rule, start-number and
 * number-style entries, then a position entry. The shared steps work through IListNumbering. The
 * single-value steps run after the combined one, so their values override it when present. An
 * entry that is absent, has the wrong number of values or holds unrecognized values leaves the
 * option unchanged.
 */
using System;
using ZenbeMex.Notes;
using ZenbeMex;

internal static class NoteOptionsReader
{
    internal static void ApplyNoteOptions(IRevisionAccessor d, PropertyBag5 e)
    {
        FootnoteOptions footnoteOptions = new FootnoteOptions(d);
        ApplyNumbering(footnoteOptions, e, StringTable2.Lookup(-2076191985));
        ApplyRestartRule(footnoteOptions, e, StringTable2.Lookup(-2076191958));
        ApplyStartNumber(footnoteOptions, e, StringTable2.Lookup(-2076191923));
        ApplyNumberStyle(footnoteOptions, e, StringTable2.Lookup(-2076191902));
        ApplyFootnotePosition(footnoteOptions, e);

        EndnoteOptions endnoteOptions = new EndnoteOptions(d);
        ApplyNumbering(endnoteOptions, e, StringTable2.Lookup(-2076191865));
        ApplyRestartRule(endnoteOptions, e, StringTable2.Lookup(-2076191837));
        ApplyStartNumber(endnoteOptions, e, StringTable2.Lookup(-2076191801));
        ApplyNumberStyle(endnoteOptions, e, StringTable2.Lookup(-2076191771));
        ApplyEndnotePosition(endnoteOptions, e);
    }

    private static void ApplyNumbering(IListNumbering d, PropertyBag5 e, string x)
    {
        PropertyItem2 item = e[x];
        if (item == null)
            return;
        // The combined entry must hold exactly three values.
        if (item.dosx().abbg() != 3)
            return;

        // The values are parsed into a scratch options object so that a partial match changes
        // nothing on the target.
        var y = new FootnoteOptions(new SectionProperties());
        bool hasRestartRule = false, hasStartNumber = false, hasNumberStyle = false;
        for (int i = 0; i < item.dosx().abbg(); i++)
        {
            ValueKind3 value = item.dosx()[i];
            // Each value is tried as a restart rule, then a start number, then a number style, and
            // the first match wins. If two values parse as restart rules and one as a start
            // number, no style is found and nothing is copied.
            if (TryReadRestartRule(y, value))
                hasRestartRule = true;
            else if (TryReadStartNumber(y, value))
                hasStartNumber = true;
            else if (TryReadNumberStyle(y, value))
                hasNumberStyle = true;
        }
        if (hasRestartRule && hasStartNumber && hasNumberStyle)
        {
            d.RestartRule = y.RestartRule;
            d.StartNumber = y.StartNumber;
            d.NumberStyle = y.NumberStyle;
        }
    }

    private static void ApplyRestartRule(IListNumbering d, PropertyBag5 e, string x)
    {
        var y = e[x];
        if (y == null)
            return;
        // The single-value helpers need exactly one value and ignore the Try result.
        if (y.dosx().abbg() != 1)
            return;
        TryReadRestartRule(d, y.dosx().abbo());
    }

    private static bool TryReadRestartRule(IListNumbering d, ValueKind3 e)
    {
        if (e.cjkm() != ElementKind.DmtfString)
            return false;
        // The input is lower-cased with the invariant culture before comparison, so its own casing
        // does not matter.
        string x = ((StringArgument)e).GetRawValue().ToLowerInvariant();
        if (x == StringTable2.Lookup(-2076768867))
        {
            d.RestartRule = FootnoteNumberingRule.Continuous;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192197))
        {
            d.RestartRule = FootnoteNumberingRule.RestartPage;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192213))
        {
            d.RestartRule = FootnoteNumberingRule.RestartSection;
            return true;
        }
        return false;
    }

    private static void ApplyStartNumber(IListNumbering d, PropertyBag5 e, string x)
    {
        var y = e[x];
        if (y == null)
            return;
        if (y.dosx().abbg() != 1)
            return;
        TryReadStartNumber(d, y.dosx().abbo());
    }

    private static bool TryReadStartNumber(IListNumbering d, ValueKind3 e)
    {
        if (e.cjkm() != ElementKind.DmtfInteger)
            return false;
        long x = ((NumericValue)e).ayve();
        // The number is taken only when MathUtil.efpt returns false for it.
        if (!MathUtil.efpt(x))
        {
            d.StartNumber = (int)x;
            return true;
        }
        return false;
    }

    private static void ApplyNumberStyle(IListNumbering d, PropertyBag5 e, string x)
    {
        var y = e[x];
        if (y == null)
            return;
        if (y.dosx().abbg() != 1)
            return;
        TryReadNumberStyle(d, y.dosx().abbo());
    }

    private static bool TryReadNumberStyle(IListNumbering d, ValueKind3 e)
    {
        if (e.cjkm() != ElementKind.DmtfString)
            return false;
        string x = ((StringArgument)e).GetRawValue().ToLowerInvariant();
        // Eleven accepted strings map onto six styles. Every style except ChicagoManual is reached
        // by two different strings.
        if (x == StringTable2.Lookup(-2076434196))
        {
            d.NumberStyle = NumberStyle.UppercaseLetter;
            return true;
        }
        if (x == StringTable2.Lookup(-2076433664))
        {
            d.NumberStyle = NumberStyle.UppercaseRoman;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192168))
        {
            d.NumberStyle = NumberStyle.LowercaseLetter;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192158))
        {
            d.NumberStyle = NumberStyle.UppercaseRoman;
            return true;
        }
        if (x == StringTable2.Lookup(-2076434178))
        {
            d.NumberStyle = NumberStyle.LowercaseLetter;
            return true;
        }
        if (x == StringTable2.Lookup(-2076433646))
        {
            d.NumberStyle = NumberStyle.LowercaseRoman;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192178))
        {
            d.NumberStyle = NumberStyle.UppercaseLetter;
            return true;
        }
        if (x == StringTable2.Lookup(-2076192132))
        {
            d.NumberStyle = NumberStyle.LowercaseRoman;
            return true;
        }
        if (x == StringTable2.Lookup(-2076726616))
        {
            d.NumberStyle = NumberStyle.Arabic;
            return true;
        }
        if (x == StringTable2.Lookup(-2076907347))
        {
            d.NumberStyle = NumberStyle.Arabic;
            return true;
        }
        if (x == StringTable2.Lookup(-2076997673))
        {
            d.NumberStyle = NumberStyle.ChicagoManual;
            return true;
        }
        return false;
    }

    private static void ApplyFootnotePosition(FootnoteOptions d, PropertyBag5 e)
    {
        string x = e.fbeb(StringTable2.Lookup(-2076192112));
        // Any result other than the two recognized strings leaves Position unchanged;
        // ApplyEndnotePosition works the same way.
        if (x == StringTable2.Lookup(-2076192068))
            d.Position = FootnotePosition.BeneathText;
        else if (x == StringTable2.Lookup(-2076192095))
            d.Position = FootnotePosition.BottomOfPage;
    }

    private static void ApplyEndnotePosition(EndnoteOptions d, PropertyBag5 e)
    {
        string x = e.fbeb(StringTable2.Lookup(-2076192044));
        if (x == StringTable2.Lookup(-2076192015))
            d.Position = EndnotePosition.EndOfDocument;
        else if (x == StringTable2.Lookup(-2076191461))
            d.Position = EndnotePosition.EndOfSection;
    }
}
