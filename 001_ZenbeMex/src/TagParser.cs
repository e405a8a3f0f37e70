/// <summary>
/// Reads a form-field element into a FormFieldData and pushes it onto the reader as a container.
/// ParseDocument loops over child elements by local name, storing the name, enabled and
/// calculate-on-exit toggles, macros, help and status settings. It delegates three nested elements
/// to ParseTextInput, ParseCheckBox and ParseDropDownList, each of which loops over its own
/// children the same way. Unrecognized children at every level go through SkipToEnd so that the
/// reader stays aligned with the next sibling.
/// </summary>
internal static class TagParser
{
    internal static void ParseDocument(ReaderBase2 reader, ParseState3 state)
    {
        // A fresh data object per call; settings absent from the input keep whatever FormFieldData
        // starts with.
        FormFieldData data = new FormFieldData();
        while (reader.ReadChildElement(StringTable2.Lookup(-2076404479)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076914704))
            {
                data.SetName(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076405099))
            {
                data.SetEnabled(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076405113))
            {
                data.SetCalculateOnExit(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076405066))
            {
                data.SetEntryMacro(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076405036))
            {
                data.SetExitMacro(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076405004))
            {
                // The presence of the help element turns own-help on. One attribute, if present,
                // then overrides that flag by comparing its value with a fixed string, and another
                // attribute supplies the text.
                data.SetOwnHelp(true);
                while (reader.HasAttributes())
                {
                    string attribute = reader.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076907344))
                    {
                        data.SetOwnHelp(reader.GetValue() == StringTable2.Lookup(-2076721033));
                    }
                    else if (attribute == StringTable2.Lookup(-2076800189))
                    {
                        data.SetHelpText(reader.GetValue());
                    }
                }
            }
            else if (name == StringTable2.Lookup(-2076405083))
            {
                // Status follows the same pattern as help: presence turns the flag on, and the
                // same two attribute names override it and set the text.
                data.SetOwnStatus(true);
                while (reader.HasAttributes())
                {
                    string attribute = reader.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076907344))
                    {
                        data.SetOwnStatus(reader.GetValue() == StringTable2.Lookup(-2076721033));
                    }
                    else if (attribute == StringTable2.Lookup(-2076800189))
                    {
                        data.SetStatusText(reader.GetValue());
                    }
                }
            }
            else if (name == StringTable2.Lookup(-2076405052))
            {
                ParseTextInput(reader, data);
            }
            else if (name == StringTable2.Lookup(-2076405019))
            {
                ParseCheckBox(reader, data, state);
            }
            else if (name == StringTable2.Lookup(-2076404458))
            {
                ParseDropDownList(reader, data);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
        // The data is pushed only after all children have been read, so the container receives the
        // complete settings.
        reader.PushContainer(data);
    }

    private static void ParseTextInput(ReaderBase2 reader, FormFieldData data)
    {
        while (reader.ReadChildElement(StringTable2.Lookup(-2076405052)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076404420))
            {
                data.SetMaxLength(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076907344))
            {
                data.SetTextInputType(EnumStringConverter.ParseTextFormFieldType(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076997250))
            {
                // The same element name also appears under the check box and the drop-down. Each
                // parser reads it in its own form: text here, a toggle or an integer there.
                data.SetTextInputDefault(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076404436))
            {
                data.SetTextInputFormat(reader.ReadValueString());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ParseCheckBox(ReaderBase2 reader, FormFieldData data, ParseState3 state)
    {
        while (reader.ReadChildElement(StringTable2.Lookup(-2076405019)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076726193))
            {
                // An explicit size turns automatic sizing off before the size is stored.
                data.SetCheckBoxSizeAuto(false);
                // The size is converted using the parse state passed down from ParseDocument,
                // which is why this parser alone takes it.
                data.SetCheckBoxSize(reader.ReadTwipsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076404385))
            {
                // This element can switch auto sizing back on, so whichever of the two sizing
                // elements comes later in the input wins.
                data.SetCheckBoxSizeAuto(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076997250))
            {
                data.SetCheckBoxDefault(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076940067))
            {
                data.SetChecked(reader.ReadToggle());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ParseDropDownList(ReaderBase2 reader, FormFieldData data)
    {
        while (reader.ReadChildElement(StringTable2.Lookup(-2076404458)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076997250))
            {
                // Both the default and the result are stored as integers read straight from the
                // element.
                data.SetDropDownDefault(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076404408))
            {
                data.SetDropDownResult(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076404357))
            {
                // Items are appended to the existing list in input order; nothing here clears or
                // deduplicates it.
                data.GetDropDownItems().Add(reader.ReadValueString());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }
}
