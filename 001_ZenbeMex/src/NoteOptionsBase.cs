/*
 * Writes the footnote or endnote options element for a section's properties during export.
 * ApplyProperties must run first on each call: it sets the property keys for the note type and
 * reloads the three separators, and HasContent and WriteProperties then read those fields. Derived
 * classes supply how separators and number styles are written. The element is skipped entirely
 * when nothing in it would differ from the defaults.
 */
using ZenbeMex;
using ZenbeMex.Notes;

internal abstract class NoteOptionsBase
{
    /// <summary>
    /// Property keys into BorderStyleTarget, set by InitializeKeys; they stay 0 until
    /// ApplyProperties runs.
    /// </summary>
    private int positionKey;
    private int numberStyleKey;
    private int startNumberKey;
    private int restartRuleKey;
    /// <summary>
    /// Set by InitializeSeparators and passed to WriteSeparator, which can receive null for any of
    /// them.
    /// </summary>
    private FootnoteSeparator separator;
    private FootnoteSeparator continuationSeparator;
    private FootnoteSeparator continuationNotice;
    private readonly FootnoteType noteType;
    private readonly bool writeSeparators;
    private readonly ExportContext2 context;

    protected abstract void WriteSeparator(FootnoteSeparator footnoteSeparator);

    protected abstract string FormatNumberStyle(NumberStyle numberStyle);

    protected NoteOptionsBase(FootnoteType noteType, bool writeSeparators, ExportContext2 context)
    {
        this.noteType = noteType;
        this.writeSeparators = writeSeparators;
        this.context = context;
    }

    internal void ApplyProperties(BorderStyleTarget properties, bool includeSeparators)
    {
        // Keys must be set before the separators and HasContent are used, because both depend on
        // the note type offset.
        InitializeKeys();
        InitializeSeparators(includeSeparators);
        if (HasContent(properties))
        {
            WriteProperties(properties);
        }
    }

    private void WriteProperties(BorderStyleTarget properties)
    {
        ElementWriter4 writer = context.GetWriter();
        // The element name depends on whether the notes are endnotes or footnotes.
        writer.StartElement(IsEndnote() ? StringTable.Get(1247774865) : StringTable.Get(1247774892));
        if (!properties.IsDefault(positionKey))
        {
            // The position is written whenever it is not default, even if its text is empty;
            // HasContent treats empty text as no content.
            writer.WriteAttribute(StringTable.Get(1247774855), GetPositionText(properties));
        }
        if (!properties.IsDefault(numberStyleKey))
        {
            writer.WriteAttribute(StringTable.Get(1247632362), FormatNumberStyle((NumberStyle)properties.GetValue(numberStyleKey)));
        }
        if (!properties.IsDefault(startNumberKey))
        {
            writer.WriteAttribute(StringTable.Get(1247774835), (int)properties.GetValue(startNumberKey));
        }
        if (!properties.IsDefault(restartRuleKey))
        {
            // The restart rule is formatted with the context's strict flag, like the position.
            writer.WriteAttribute(StringTable.Get(1247774818), FootnoteRuleMapper.FormatFootnoteNumberingRule((FootnoteNumberingRule)properties.GetValue(restartRuleKey), context.IsStrict()));
        }
        // All three separators are passed in a fixed order, null or not; the derived class decides
        // what to write.
        WriteSeparator(separator);
        WriteSeparator(continuationSeparator);
        WriteSeparator(continuationNotice);
        writer.EndElement();
    }

    private string GetPositionText(BorderStyleTarget properties)
    {
        if (!IsEndnote())
        {
            return FootnoteRuleMapper.FormatFootnotePosition((FootnotePosition)properties.GetValue(positionKey), context.IsStrict());
        }
        return FootnoteRuleMapper.FormatEndnotePosition((EndnotePosition)properties.GetValue(positionKey), context.IsStrict());
    }

    /// <summary>
    /// Returns true if any separator is present, a non-default position has text, or the number
    /// style, start number or restart rule is non-default. For example, only a non-default start
    /// number gives true.
    /// </summary>
    private bool HasContent(BorderStyleTarget properties)
    {
        if (separator == null && continuationSeparator == null && continuationNotice == null)
        {
            if (properties.IsDefault(positionKey) || !StringHelper.HasText(GetPositionText(properties)))
            {
                if (properties.IsDefault(numberStyleKey) && properties.IsDefault(startNumberKey))
                {
                    return !properties.IsDefault(restartRuleKey);
                }
            }
        }
        return true;
    }

    private void InitializeKeys()
    {
        // Endnote keys sit 100 above footnote keys: the footnote position key 2500 becomes 2600.
        int offset = IsEndnote() ? 100 : 0;
        positionKey = 2500 + offset;
        numberStyleKey = 2530 + offset;
        startNumberKey = 2520 + offset;
        restartRuleKey = 2510 + offset;
    }

    private void InitializeSeparators(bool includeSeparators)
    {
        // The separators are cleared on every call, so ones loaded for an earlier call never carry
        // over.
        separator = null;
        continuationSeparator = null;
        continuationNotice = null;

        // Separators are loaded only when both the caller's flag and the constructor's flag allow
        // it.
        if (includeSeparators && writeSeparators)
        {
            FootnoteSeparatorCollection separatorCollection = context.GetDocument().FootnoteSeparators;

            separator = separatorCollection[IsEndnote() ? FootnoteSeparatorType.EndnoteSeparator : FootnoteSeparatorType.FootnoteSeparator];
            continuationSeparator = separatorCollection[IsEndnote() ? FootnoteSeparatorType.EndnoteContinuationSeparator : FootnoteSeparatorType.FootnoteContinuationSeparator];
            continuationNotice = separatorCollection[IsEndnote() ? FootnoteSeparatorType.EndnoteContinuationNotice : FootnoteSeparatorType.FootnoteContinuationNotice];
        }
    }

    protected bool IsEndnote()
    {
        return noteType == FootnoteType.Endnote;
    }

    protected bool HasSeparators()
    {
        return writeSeparators;
    }
}
