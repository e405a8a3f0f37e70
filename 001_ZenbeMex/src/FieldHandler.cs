/*
 * Writes inline runs and special characters as run elements of a word-processing XML output: the
 * run's formatting first, then one child element for each piece of text. RenderInline is the entry
 * point. It sends runs with one property set to a separate path, and writes some runs one
 * character at a time. All other text is split with a compiled pattern, and the capture group that
 * matched decides which element is written. OpenInline records the superscript/subscript state in
 * fields that WriteText reads, and CloseInline ends the element and clears that state, so every
 * open must be paired with a close. The footnote type, set from outside, picks the note-reference
 * element.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;
using ZenbeMex.XAttr;
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class FieldHandler : InlineVisitor
{
    /// <summary>
    /// Set in WriteRunProperties when the run is superscript or raised, and cleared again in
    /// CloseInline.
    /// </summary>
    private bool hasRaisedText;

    /// <summary>
    /// Set when the run is subscript or lowered. WriteText reads it to choose the text element
    /// name, so it must describe the run that is currently open.
    /// </summary>
    private bool hasLoweredText;

    /// <summary>
    /// Picks the element WriteNoteReference writes. It keeps its default value until
    /// SetFootnoteType is called.
    /// </summary>
    private FootnoteType footnoteType;

    [TrackedField]
    private readonly WordMlExporter exporter;

    private readonly WordMlWriter2 writer;

    internal FieldHandler(WordMlExporter exporter)
        : base()
    {
        this.exporter = exporter;
        // The exporter's settings object must be a WordMlWriter2, otherwise this cast throws and
        // the handler cannot be built.
        writer = (WordMlWriter2)exporter.GetSettings();
    }

    /// <summary>
    /// Compiled once and shared by every instance. Singleline lets '.' also match newlines, so text
    /// containing line feeds is still split into matches.
    /// </summary>
    private static readonly Regex TokenPattern =
        new Regex(
            StringTable.GetString(1247378045),
        RegexOptions.Compiled | RegexOptions.Singleline);

    internal void ProcessRun(Run run)
    {
        RenderInline(run);
    }

    internal void ProcessSpecialChar(SpecialChar specialChar)
    {
        RenderInline(specialChar);
    }

    internal override void RenderInline(Inline inline)
    {
        string text = inline.GetText();
        // Runs carrying property key 885 take the special path before any text check, so they are
        // handed on even when their text is empty.
        if (inline.GetRunProperties().HasKey(885))
        {
            RenderSpecialInline((ExportContext2)exporter, inline);
            return;
        }

        // Null or empty text writes nothing at all, not even an empty run element.
        if (!StringHelper.HasContent(text))
            return;

        // Text whose first character is '\x01' is dropped as a whole.
        if (text[0] == '\x01')
            return;

        // When the first character is visible and key 230 is set, each character gets its own
        // open, element and close. For example, "ab" produces two run elements, each holding the
        // HAnsi font name and the character code formatted by FormatIntWidthD.
        if (StringHelper.IsVisibleChar(text[0]) && inline.GetRunProperties().HasKey(230))
        {
            for (int k = 0; k < text.Length; k++)
            {
                OpenInline(inline);
                writer.ElementWithAttributes(StringTable.GetString(1247638136), new object[] { StringTable.GetString(1247638132), inline.GetRunProperties().HAnsiFontName(), StringTable.GetString(1247638119), FormatHelper.FormatIntWidthD(text[k]) });
                CloseInline(inline.GetRunProperties());
            }
        }
        else
        {
            // In this branch a single run element wraps every matched piece of the text.
            OpenInline(inline);
            foreach (Match m in TokenPattern.Matches(text))
            {
                string txt;
                // Groups are tested in a fixed order (10, 1 to 7, 9, 8), and the first group with
                // content wins. Reordering these checks changes the output if a match ever fills
                // more than one group.
                txt = m.Groups[10].Value;
                if (StringHelper.HasContent(txt))
                {
                    WriteText(txt);
                    continue;
                }

                txt = m.Groups[1].Value;
                if (StringHelper.HasContent(txt))
                {
                    WriteNoteReference();
                    continue;
                }

                txt = m.Groups[2].Value;
                if (StringHelper.HasContent(txt))
                {
                    writer.EmptyElement(StringTable.GetString(1247632138));
                    continue;
                }

                txt = m.Groups[3].Value;
                if (StringHelper.HasContent(txt))
                {
                    writer.EmptyElement(StringTable.GetString(1247632120));
                    continue;
                }

                txt = m.Groups[4].Value;
                if (StringHelper.HasContent(txt))
                {
                    writer.EmptyElement(StringTable.GetString(1247632090));
                    continue;
                }

                txt = m.Groups[5].Value;
                if (StringHelper.HasContent(txt))
                {
                    WriteObjectMarker();
                    continue;
                }

                txt = m.Groups[6].Value;
                if (StringHelper.HasContent(txt))
                {
                    writer.EmptyElement(StringTable.GetString(1247632076));
                    continue;
                }

                txt = m.Groups[7].Value;
                if (StringHelper.HasContent(txt))
                {
                    // The run's LineSpacingRule value is passed as the border side that
                    // WriteSpecialCharacter turns into an extra attribute.
                    WriteSpecialCharacter(txt[0], inline.GetRunProperties().LineSpacingRule());
                    continue;
                }

                txt = m.Groups[9].Value;
                if (StringHelper.HasContent(txt))
                {
                    // Unless the whole text begins with the separator mark, the open run is closed
                    // and reopened with the same properties, so this element starts a run of its
                    // own.
                    if (!text.StartsWith(ControlChar.SeparatorMarkText, StringComparison.Ordinal))
                    {
                        CloseInline(inline.GetRunProperties());
                        OpenInline(inline);
                    }

                    writer.EmptyElement(StringTable.GetString(1247632035));
                    continue;
                }

                txt = m.Groups[8].Value;
                if (StringHelper.HasContent(txt))
                {
                    // The same close and reopen applies to the continuation mark when the text
                    // does not begin with it.
                    if (!text.StartsWith(ControlChar.ContinuationMarkText, StringComparison.Ordinal))
                    {
                        CloseInline(inline.GetRunProperties());
                        OpenInline(inline);
                    }

                    writer.EmptyElement(StringTable.GetString(1247632057));
                    continue;
                }
            }

            // Closes the run that was opened before the loop, including after the last reopen
            // inside it.
            CloseInline(inline.GetRunProperties());
        }
    }

    /// <summary>
    /// In a table cell, when the exporter expands cell formatting, the expanded run properties are
    /// written instead of the run's own. The inline must also implement IItemStore, or the cast
    /// throws.
    /// </summary>
    internal override void OpenInline(Inline inline)
    {
        PropertyBag4 properties = inline.GetRunProperties();

        if (exporter.ExpandsCellFormatting() &&
            (inline.ParentParagraph != null) && inline.ParentParagraph.IsInCell)
        {
            properties = inline.GetExpandedRunProperties(ContentKey.Expanded);
        }

        WriteRunProperties(properties, (IItemStore)inline, false);
    }

    /// <summary>
    /// Writes a text formatting properties object.
    /// </summary>
    internal bool WriteRunProperties(PropertyBag4 properties, IItemStore store, bool flag)
    {
        // The flags are recorded before the properties are written. Only the start tag is written
        // here; CloseInline writes the matching end tag.
        hasRaisedText = properties.IsSuperscript() || properties.IsRaised();
        hasLoweredText = properties.IsSubscript() || properties.IsLowered();

        writer.StartElement(writer.IsCompactMode() ? StringTable.GetString(1247632016) : StringTable.GetString(1247640696));
        return RunPropertyExporter.GetInstance().WriteProperties(properties, store, flag, (ExportContext2)exporter);
    }

    internal override void CloseInline(PropertyBag4 properties)
    {
        // The element name is chosen by IsCompactMode in both places, so compact mode must not
        // change between open and close, or the end tag will not match.
        writer.EndElement(writer.IsCompactMode() ? StringTable.GetString(1247632016) : StringTable.GetString(1247640696));

        if (hasRaisedText)
            hasRaisedText = false;

        if (hasLoweredText)
            hasLoweredText = false;
    }

    private void WriteNoteReference()
    {
        // Any type other than Footnote gets the second element name.
        string str = (footnoteType == FootnoteType.Footnote ? StringTable.GetString(1247631987) : StringTable.GetString(1247632014));
        writer.EmptyElement(str);
    }

    private void WriteText(string value)
    {
        if (!StringHelper.HasContent(value))
            return;
        string text;
        // The element name depends on three cases: plain-text mode (split again by lowered text),
        // lowered text, or compact mode.
        if (exporter.IsPlainTextMode())
        {
            if (hasLoweredText)
                text = StringTable.GetString(1247631975);
            else
                text = StringTable.GetString(1247638072);
        }
        else if (hasLoweredText)
        {
            text = StringTable.GetString(1247638088);
        }
        else
        {
            text = writer.IsCompactMode() ? StringTable.GetString(1247631946) : StringTable.GetString(1247638098);
        }
        writer.ElementWithText(text, value);
    }

    private void WriteObjectMarker()
    {
        writer.EmptyElement(StringTable.GetString(1247638156));
    }

    private void WriteSpecialCharacter(char c, BorderSide2 side)
    {
        string text = null;
        // A line break with a side writes an attribute value from FormatSideSet, and a line break
        // with no side becomes a bare element. Any other character leaves text null, so its second
        // attribute is written with a null value.
        if (c == ControlChar.LineBreakChar && side != BorderSide2.None)
            text = FormatMapper.FormatSideSet(side);
        if (c == ControlChar.LineBreakChar && side == BorderSide2.None)
        {
            writer.EmptyElement(StringTable.GetString(1247638167));
            return;
        }

        writer.ElementWithAttributes(StringTable.GetString(1247638167), new object[]
                                               {
                                                   StringTable.GetString(1247638805),
                                                   FormatMapper.FormatSpecialChar(c, false),
                                                   StringTable.GetString(1247631936),
                                                   text
                                               });
    }

    internal FootnoteType GetFootnoteType()
    {
        return footnoteType;
    }

    internal void SetFootnoteType(FootnoteType type)
    {
        // Must be set before a run is rendered so that group 1 matches produce the right reference
        // element.
        footnoteType = type;
    }
}
