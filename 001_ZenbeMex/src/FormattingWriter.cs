/*
 * Writes a field's option data through the document writer's Emitter as two named groups. The
 * first group uses the first-slot command set and the second uses the second-slot set.
 * WriteFormatting stores the options in a field and then picks names and order from the two
 * tri-states. WritePair calls WriteOptions, which reads the stored options, so WriteFormatting
 * must run before them. Each group draws on either the current or the default option list, and
 * some command types are written only in the first or second slot.
 */
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

internal sealed class FormattingWriter
{
    internal FormattingWriter(RtfDocumentWriter4 documentWriter)
    {
        this.documentWriter = documentWriter;
        emitter = documentWriter.GetRtfWriter();
    }

    internal void WriteFormatting(FieldOptionsData options, bool useDefaults)
    {
        // The options are kept in a field because WritePair and WriteOptions read them instead of
        // taking them as parameters.
        fieldOptions = options;

        // When defaults are requested, only the default options are written, with no names and in
        // second-slot form.
        if (useDefaults)
        {
            WriteOptions(false, false);
            return;
        }

        // If both option lists are empty, nothing is written at all.
        if (fieldOptions.GetDefaultOptions().Count == 0 &&
            fieldOptions.GetCurrentOptions().Count == 0)
            return;

        // Each state pair chooses two names, which goes first, and which of the two groups uses
        // the current list. For example, True and Undefined write the default list under one name,
        // then the current list under the other.
        if (fieldOptions.GetFirstState() == TriState.True
            && fieldOptions.GetSecondState() == TriState.Undefined)
        {
            WritePair(StringTable2.Lookup(-2076636815), false, StringTable2.Lookup(-2076636820), true);
        }
        else if ((fieldOptions.GetFirstState() == TriState.Undefined
                  && fieldOptions.GetSecondState() == TriState.Undefined)
                 || (fieldOptions.GetFirstState() == TriState.False
                     && fieldOptions.GetSecondState() == TriState.Undefined))
        {
            WritePair(StringTable2.Lookup(-2076636820), true, StringTable2.Lookup(-2076636815), false);
        }
        else if (fieldOptions.GetFirstState() == TriState.Undefined
                 && fieldOptions.GetSecondState() == TriState.True)
        {
            WritePair(StringTable2.Lookup(-2076639963), false, StringTable2.Lookup(-2076639919), true);
        }
        else if (fieldOptions.GetFirstState() == TriState.Undefined
                 && fieldOptions.GetSecondState() == TriState.False)
        {
            WritePair(StringTable2.Lookup(-2076639919), true, StringTable2.Lookup(-2076639963), false);
        }
        else if (fieldOptions.GetFirstState() == TriState.False
                 && fieldOptions.GetSecondState() == TriState.False)
        {
            WritePair(StringTable2.Lookup(-2076639923), true, StringTable2.Lookup(-2076639885), false);
        }
        else if (fieldOptions.GetFirstState() == TriState.False
                 && fieldOptions.GetSecondState() == TriState.True)
        {
            WritePair(StringTable2.Lookup(-2076639903), false, StringTable2.Lookup(-2076639849), true);
        }
        else if (fieldOptions.GetFirstState() == TriState.True
                 && fieldOptions.GetSecondState() == TriState.False)
        {
            WritePair(StringTable2.Lookup(-2076639849), false, StringTable2.Lookup(-2076639903), true);
        }
        else if (fieldOptions.GetFirstState() == TriState.True
                 && fieldOptions.GetSecondState() == TriState.True)
        {
            WritePair(StringTable2.Lookup(-2076639885), false, StringTable2.Lookup(-2076639849), true);
        }
        else
        {
            // Unsupported combination, write without FieldOptions element (a valid choice).
            WriteOptions(false, false);
        }
    }

    /// <summary>
    /// Each name comes immediately before its group. The first group is always written in
    /// first-slot form and the second in second-slot form.
    /// </summary>
    private void WritePair(string firstName, bool firstCurrent, string secondName, bool secondCurrent)
    {
        emitter.WriteName(firstName);

        WriteOptions(true, firstCurrent);
        emitter.WriteName(secondName);
        WriteOptions(false, secondCurrent);
    }

    private void WriteOptions(bool isFirst, bool useCurrent)
    {
        foreach (OptionEntry entry in useCurrent ? fieldOptions.GetCurrentOptions() : fieldOptions.GetDefaultOptions())
        {
            object value = entry.GetData();
            switch (entry.GetCommandType())
            {
                // Command types 230 and 270 carry a FontInfo4 and are written only in the first
                // slot, as the writer's font index.
                case 230:
                case 270:
                    if (isFirst)
                        emitter.WriteInt(StringTable2.Lookup(-2076636495), documentWriter.GetRunFontIndex((FontInfo4) value));
                    break;
                case 340:
                case 380:
                    if (isFirst)
                        emitter.WriteInt(StringTable2.Lookup(-2076636760), (int) value);
                    else
                    {
                        // An extended options object writes 1024 in place of the value in the
                        // first entry, but still writes the real value in the second. For example,
                        // value 5 writes 1024 then 5.
                        emitter.WriteInt(StringTable2.Lookup(-2076636709), fieldOptions.IsExtended() ? 1024 : (int) value);
                        emitter.WriteInt(StringTable2.Lookup(-2076636735), (int) value);
                    }
                    break;
                // Command type 390 produces output only in the second slot.
                case 390:
                    if (!isFirst)
                    {
                        emitter.WriteInt(StringTable2.Lookup(-2076636713), fieldOptions.IsExtended() ? 1024 : (int) value);
                        emitter.WriteInt(StringTable2.Lookup(-2076636685), (int) value);
                    }
                    break;
                // The remaining pairs of command types write to both slots, choosing the name by
                // slot. The last two pairs unwrap a BoolValueWrapper into a flag.
                case 190:
                case 350:
                    emitter.WriteInt(isFirst ? StringTable2.Lookup(-2076637159) : StringTable2.Lookup(-2076636701), (int) value);
                    break;
                case 60:
                case 250:
                    emitter.WriteFlag(isFirst ? StringTable2.Lookup(-2076637162) : StringTable2.Lookup(-2076722726), ((BoolValueWrapper) value).GetValue());
                    break;
                case 70:
                case 260:
                    emitter.WriteFlag(isFirst ? StringTable2.Lookup(-2076637172) : StringTable2.Lookup(-2076803493), ((BoolValueWrapper) value).GetValue());
                    break;
            }
        }
    }

    private FieldOptionsData fieldOptions;

    /// <summary>
    /// Kept as a field because WriteOptions needs it for font index lookups. The emitter below
    /// comes from it once, in the constructor.
    /// </summary>
    [LinkAttribute]
    private readonly RtfDocumentWriter4 documentWriter;

    private readonly Emitter emitter;
}
