/*
 * Applies footnote and endnote settings from a property bag to the document's FootnoteOptions and
 * EndnoteOptions. For each kind, a combined numbering property is applied first and the separate
 * restart, start-number and number-style properties afterwards, so a separate property overrides
 * the combined one; position is read last. Missing or malformed properties leave the current
 * options unchanged.
 */
using ZenbeMex.Notes;
using System;
using System.Text;

internal static class NoteOptionsLoader
{
    internal static void LoadNoteOptions(IRevisionAccessor document, PropertyBag2 properties)
    {
        FootnoteOptions footnoteOptions = new FootnoteOptions(document);
        ReadNumbering(footnoteOptions, properties, StringTable.Get(1247734679));
        ReadRestartRule(footnoteOptions, properties, StringTable.Get(1247734642));
        ReadStartNumber(footnoteOptions, properties, StringTable.Get(1247734613));
        ReadNumberStyle(footnoteOptions, properties, StringTable.Get(1247734570));
        ReadPosition(footnoteOptions, properties);
        EndnoteOptions endnoteOptions = new EndnoteOptions(document);
        ReadNumbering(endnoteOptions, properties, StringTable.Get(1247734543));
        ReadRestartRule(endnoteOptions, properties, StringTable.Get(1247734507));
        ReadStartNumber(endnoteOptions, properties, StringTable.Get(1247734479));
        ReadNumberStyle(endnoteOptions, properties, StringTable.Get(1247734445));
        ReadPosition(endnoteOptions, properties);
    }

    /// <summary>
    /// The combined form needs exactly three values. Each value is tried as a restart rule, then a
    /// start number, then a number style, and the results go to a scratch FootnoteOptions, so
    /// nothing changes unless all three kinds were found. Two values of the same kind leave one
    /// kind unfound; for example, two restart words and a number cause the whole property to be
    /// ignored.
    /// </summary>
    private static void ReadNumbering(NoteOptions options, PropertyBag2 properties, string name)
    {
        PropertyValue value = properties[name];
        if (value == null)
        {
            return;
        }

        if (value.GetValues().GetCount() != 3)
        {
            return;
        }

        FootnoteOptions parsed = new FootnoteOptions(new PageSetup2());
        bool hasRestartRule = false;
        bool hasStartNumber = false;
        bool hasNumberStyle = false;

        for (int i = 0; i < value.GetValues().GetCount(); i++)
        {
            Value2 item = value.GetValues()[i];

            if (TryParseRestartRule(parsed, item))
            {
                hasRestartRule = true;
            }
            else if (TryParseStartNumber(parsed, item))
            {
                hasStartNumber = true;
            }
            else if (TryParseNumberStyle(parsed, item))
            {
                hasNumberStyle = true;
            }
        }

        if (hasRestartRule && hasStartNumber && hasNumberStyle)
        {
            options.RestartRule = parsed.RestartRule;
            options.StartNumber = parsed.StartNumber;
            options.NumberStyle = parsed.NumberStyle;
        }
    }

    /// <summary>
    /// Single-value form: a list of any other length is ignored, and a value of the wrong kind or
    /// an unknown word leaves the option unchanged.
    /// </summary>
    private static void ReadRestartRule(NoteOptions options, PropertyBag2 properties, string name)
    {
        PropertyValue value = properties[name];
        if (value == null)
        {
            return;
        }

        if (value.GetValues().GetCount() != 1)
        {
            return;
        }

        TryParseRestartRule(options, value.GetValues().GetFirst());
    }

    private static bool TryParseRestartRule(NoteOptions options, Value2 item)
    {
        if (item.GetKind() != ValueKind4.Text)
        {
            return false;
        }

        // Matching ignores case, because the text is lower-cased with the invariant culture before
        // it is compared with the table strings.
        string text = ((EncodableObject)item).GetText().ToLowerInvariant();
        if (text == StringTable.Get(1247159308))
        {
            options.RestartRule = FootnoteNumberingRule.Continuous;
            return true;
        }
        if (text == StringTable.Get(1247734403))
        {
            options.RestartRule = FootnoteNumberingRule.RestartPage;
            return true;
        }
        if (text == StringTable.Get(1247734387))
        {
            options.RestartRule = FootnoteNumberingRule.RestartSection;
            return true;
        }

        return false;
    }

    private static void ReadStartNumber(NoteOptions options, PropertyBag2 properties, string name)
    {
        PropertyValue value = properties[name];
        if (value == null)
        {
            return;
        }

        if (value.GetValues().GetCount() != 1)
        {
            return;
        }

        TryParseStartNumber(options, value.GetValues().GetFirst());
    }

    private static bool TryParseStartNumber(NoteOptions options, Value2 item)
    {
        if (item.GetKind() != ValueKind4.Number)
        {
            return false;
        }

        RealNumberToken number = (RealNumberToken)item;
        // NaN is rejected; other numbers are truncated toward zero by the int cast, e.g. 2.9 gives
        // 2 and -1.5 gives -1.
        if (!MathUtil.IsNaN(number.GetNumber()))
        {
            options.StartNumber = (int)number.GetNumber();
            return true;
        }

        return false;
    }

    private static void ReadNumberStyle(NoteOptions options, PropertyBag2 properties, string name)
    {
        PropertyValue value = properties[name];
        if (value == null)
        {
            return;
        }

        if (value.GetValues().GetCount() != 1)
        {
            return;
        }

        TryParseNumberStyle(options, value.GetValues().GetFirst());
    }

    private static bool TryParseNumberStyle(NoteOptions options, Value2 item)
    {
        if (item.GetKind() != ValueKind4.Text)
        {
            return false;
        }

        string text = ((EncodableObject)item).GetText().ToLowerInvariant();

        // Several words map to the same style. Two separate entries each give Arabic,
        // LowercaseLetter, UppercaseLetter, LowercaseRoman and UppercaseRoman, while ChicagoManual
        // has one.
        if (text == StringTable.Get(1247734368))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.LowercaseLetter;
            return true;
        }
        if (text == StringTable.Get(1247734358))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.UppercaseLetter;
            return true;
        }
        if (text == StringTable.Get(1247186309))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.Arabic;
            return true;
        }
        if (text == StringTable.Get(1246927354))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.ChicagoManual;
            return true;
        }
        if (text == StringTable.Get(1247136160))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.Arabic;
            return true;
        }
        if (text == StringTable.Get(1247609962))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.LowercaseLetter;
            return true;
        }
        if (text == StringTable.Get(1247609934))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.LowercaseRoman;
            return true;
        }
        if (text == StringTable.Get(1247734340))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.LowercaseRoman;
            return true;
        }
        if (text == StringTable.Get(1247734314))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.UppercaseRoman;
            return true;
        }
        if (text == StringTable.Get(1247609944))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.UppercaseLetter;
            return true;
        }
        if (text == StringTable.Get(1247609916))
        {
            options.NumberStyle = ZenbeMex.NumberStyle.UppercaseRoman;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike the other properties, the position string is compared exactly, so case matters; any
    /// value other than the two listed leaves Position unchanged.
    /// </summary>
    private static void ReadPosition(FootnoteOptions options, PropertyBag2 properties)
    {
        string position = properties.GetString(StringTable.Get(1247734296));

        if (position == StringTable.Get(1247734276))
        {
            options.Position = FootnotePosition.BeneathText;
        }
        else if (position == StringTable.Get(1247734249))
        {
            options.Position = FootnotePosition.BottomOfPage;
        }
    }

    private static void ReadPosition(EndnoteOptions options, PropertyBag2 properties)
    {
        string position = properties.GetString(StringTable.Get(1247734236));

        if (position == StringTable.Get(1247734201))
        {
            options.Position = EndnotePosition.EndOfDocument;
        }
        else if (position == StringTable.Get(1247734179))
        {
            options.Position = EndnotePosition.EndOfSection;
        }
    }
}
