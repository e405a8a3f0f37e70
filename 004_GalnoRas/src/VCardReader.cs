/*
 * Reads vCard text into VCardCard objects line by line. ReadCardsCore splits each name:value line
 * and skips BEGIN lines. END:VCARD turns the collected records into a card; any other line is
 * split into group, field name and parameters, its continued value lines are joined, and a record
 * is stored in a multi-value map. An AGENT value that opens a nested card recurses to read exactly
 * one embedded card.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.BusinessCard;

internal sealed partial class VCardReader
{
    /// <summary>
    /// All methods read from this one reader, so each call consumes lines in stream order.
    /// </summary>
    private readonly StreamReader reader;

    /// <summary>
    /// Parameter parsing sets state here that ReadFullValue then reads for the same field, so a
    /// field's parameters must be parsed before its value is read.
    /// </summary>
    private readonly VCardReader3 propertyReader = new VCardReader3();

    public VCardReader(Stream stream)
    {
        reader = new StreamReader(stream);
    }

    public bool IsBeginCard()
    {
        // Consumes one line and compares it case-insensitively, so a leading blank line makes this
        // false.
        return StringHelpers.EqualsIgnoreCase(reader.ReadLine(), "BEGIN:VCARD");
    }

    public VCardCard[] ReadCards()
    {
        return this.ReadCardsCore(false);
    }

    private static bool IsBeginField(string name, string value)
    {
        // BEGIN lines are checked and skipped, so the fields gathered so far are kept; BEGIN with
        // any value other than VCARD throws.
        if (StringHelpers.EqualsIgnoreCase(name, "BEGIN"))
        {
            if (!StringHelpers.EqualsIgnoreCase(value, "VCARD"))
            {
                throw new InvalidFormatException("Expected VCARD");
            }
            return true;
        }
        return false;
    }

    private static VCardCard TryEndCard(MultiValueMap<string, VCardRecord> fields, string name, string value)
    {
        if (StringHelpers.EqualsIgnoreCase(name, "END"))
        {
            CardHolder holder = new CardHolder();
            if (!StringHelpers.EqualsIgnoreCase(value, "VCARD"))
            {
                throw new InvalidFormatException("Expected VCARD");
            }
            holder.Card = new VCardCard();
            // Every collected field is copied into the new card through the holder, then the map
            // is cleared so the next card starts empty.
            fields.ForEachEntry(holder.AddRecords);
            fields.ClearAll();
            return holder.Card;
        }
        return null;
    }

    private static bool IsAgentBegin(string name, string value)
    {
        if (name == "AGENT" && StringHelpers.EqualsIgnoreCase(value, "BEGIN:VCARD"))
        {
            return true;
        }
        return false;
    }

    private VCardCard[] ReadCardsCore(bool readOneCard)
    {
        List<VCardCard> cards = new List<VCardCard>();
        MultiValueMap<string, VCardRecord> currentFields = new MultiValueMap<string, VCardRecord>();
        // Fields after the last END:VCARD are never turned into a card.
        while (!reader.EndOfStream)
        {
            string[] pair = this.ReadNameValue(readOneCard);
            if (pair.Length == 2)
            {
                string name = pair[0];
                string value = pair[1];
                if (!IsBeginField(name, value))
                {
                    VCardCard endCard = TryEndCard(currentFields, name, value);
                    if (endCard != null)
                    {
                        cards.Add(endCard);
                        // A nested read stops right after its own END line, so the outer loop
                        // resumes with the next property.
                        if (readOneCard)
                        {
                            break;
                        }
                        continue;
                    }
                    string fieldName = name;
                    // For "item1.TEL;TYPE=WORK,VOICE" the parts are "item1.TEL" and
                    // "TYPE=WORK,VOICE", which give group item1 and field TEL.
                    string[] splitNameParameters = EscapedStrings.SplitUnescaped(name, ';');
                    splitNameParameters = propertyReader.SplitCompoundValues(splitNameParameters);
                    if (splitNameParameters.Length > 1)
                    {
                        fieldName = splitNameParameters[0];
                    }
                    string fieldGroup = null;
                    string[] arrayNames = fieldName.Split('.');
                    // Only a name with exactly one dot gets a group; "a.b.c" stays whole.
                    if (arrayNames.Length == 2)
                    {
                        fieldGroup = arrayNames[0];
                        fieldName = arrayNames[1];
                    }
                    // Uppercasing makes the map keys and the AGENT test in CreateRecord
                    // independent of input case.
                    fieldName = fieldName.ToUpper();
                    MultiValueMap<string, string> fieldParameters = this.ParseParameters(fieldName, splitNameParameters);
                    // Continuation lines are joined only at top level. Inside a nested agent card
                    // each value comes from a single line, and an agent start keeps its raw value.
                    if (!readOneCard && !IsAgentBegin(name, value))
                    {
                        value = this.ReadFullValue(value);
                    }
                    VCardRecord record = CreateRecord(value, fieldName);
                    this.AddRecord(currentFields, fieldName, fieldGroup, fieldParameters, record);
                }
            }
        }
        return cards.ToArray();
    }

    private VCardRecord CreateRecord(string value, string name)
    {
        VCardRecord record;
        if (IsAgentBegin(name, value))
        {
            // Recursion reads the embedded card from the following lines; if the stream ends
            // before its END, the array is empty and indexing it throws.
            VCardCard card = this.ReadCardsCore(true)[0];
            record = VCardRecordFactory2.CreateAgentRecord(name, card);
        }
        else
        {
            string stringValue = EscapedStrings.Unescape(value);
            record = VCardRecordFactory2.CreateRecord(name, stringValue, propertyReader);
        }
        return record;
    }

    private void AddRecord(MultiValueMap<string, VCardRecord> fields, string fieldName, string fieldGroup, MultiValueMap<string, string> fieldParameters, VCardRecord record)
    {
        RecordHolder holder = new RecordHolder();
        holder.Record = record;
        fieldParameters.ForEachEntry(holder.CopyParameters);
        if (!string.IsNullOrEmpty(fieldGroup))
        {
            holder.Record.GetFirstValue(fieldGroup);
        }
        propertyReader.ApplyPreference(holder.Record);
        // Records are added under the uppercase name, so a repeated field keeps every record.
        fields.AddValue(fieldName, holder.Record);
    }

    private string[] ReadNameValue(bool trimLeftLastValue)
    {
        string line = ReadNonEmptyLine();
        if (string.IsNullOrEmpty(line))
        {
            return new string[] { };
        }

        // Only the first colon splits, so "NOTE:a:b" gives name NOTE and value "a:b".
        string[] pair = EscapedStrings.SplitOnFirstColon(line);
        string lastName = pair[0];
        string lastValue = pair[1];
        if (IsAgentBegin(lastName, lastValue))
        {
            return pair;
        }
        if (trimLeftLastValue)
        {
            // Nested reads drop leading whitespace from the name so that indented agent lines
            // parse.
            lastName = lastName.TrimStart();
        }
        return new string[] { lastName, lastValue };
    }

    private string ReadFullValue(string value)
    {
        StringBuilder valueBuilder = new StringBuilder();
        if (!propertyReader.State.IsPlain() && EscapedStrings.IsUnescapedTrailingEquals(value))
        {
            // Lines ending in an unescaped '=' are joined without the '=': "A=", "B=", "C" give
            // "ABC".
            string nextLine = this.ReadSoftBreakLines(value, valueBuilder);
            valueBuilder.Append(nextLine);
        }
        else
        {
            valueBuilder.Append(value);
            this.ReadFoldedLines(valueBuilder);
        }
        return valueBuilder.ToString();
    }

    private string ReadNonEmptyLine()
    {
        string line;
        do
        {
            line = reader.ReadLine();
        } while (string.IsNullOrEmpty(line) && !reader.EndOfStream);
        return line;
    }

    private string ReadSoftBreakLines(string value, StringBuilder valueBuilder)
    {
        string line = value;
        // A null line stands for a blank line read mid-value; reading goes on past it unless the
        // stream has ended, and a null result appends nothing in the caller.
        while (line == null || EscapedStrings.IsUnescapedTrailingEquals(line))
        {
            if (line != null)
            {
                valueBuilder.Append(line, 0, line.Length - 1);
            }

            line = reader.ReadLine();
            if (string.IsNullOrEmpty(line))
            {
                line = null;
                if (reader.EndOfStream)
                {
                    break;
                }
            }
        }
        return line;
    }

    private void ReadFoldedLines(StringBuilder valueBuilder)
    {
        bool allowSkipWhitespace = true;
        do
        {
            int symbolCode = reader.Peek();
            switch (symbolCode)
            {
                case '\r':
                case '\n':
                    if (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                        throw new InvalidFormatException("Expected empty line");
                    }
                    // A blank line is consumed, and continue jumps to the loop condition.
                    continue;
            }
            if (symbolCode != '\t' && symbolCode != ' ')
            {
                // Anything else, including -1 at the end of the stream, stops without consuming
                // the line.
                break;
            }
            string nextLine = reader.ReadLine();
            // Only the first whitespace character is dropped: "NOTE:Hello" followed by " World"
            // gives "HelloWorld".
            valueBuilder.Append(nextLine, 1, nextLine.Length - 1);
        } while (allowSkipWhitespace && !reader.EndOfStream);
    }

    private MultiValueMap<string, string> ParseParameters(string name, string[] parameters)
    {
        MultiValueMap<string, string> fieldParameters = new MultiValueMap<string, string>();
        if (parameters.Length < 2)
        {
            propertyReader.ApplyDefaults(name, fieldParameters);
            return fieldParameters;
        }
        // The state is reset before parsing so one field's parameters do not carry into the next
        // field.
        propertyReader.ResetState();
        for (int i = 1; i < parameters.Length; i++)
        {
            // "TYPE=WORK,VOICE" becomes name TYPE with values WORK and VOICE; a part with more
            // than one unescaped '=' is dropped.
            string[] pair = EscapedStrings.SplitUnescaped(parameters[i], '=');
            if (pair.Length == 2)
            {
                string paramName = pair[0].ToUpper();
                string[] values = EscapedStrings.SplitUnescaped(pair[1], ',');
                propertyReader.ParseProperty(paramName, values);
                fieldParameters.AddRange(paramName, values);
            }
            else if (pair.Length == 1)
            {
                // A bare parameter such as WORK is kept under ANONYMPARAMETERS.
                fieldParameters.AddValue("ANONYMPARAMETERS", pair[0]);
            }
        }
        return fieldParameters;
    }

    private sealed partial class RecordHolder
    {
        public VCardRecord Record;
    }

    private sealed partial class CardHolder
    {
        public VCardCard Card;
    }
}
