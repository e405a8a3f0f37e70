/*
 * Reads and writes a hyperlink as a version int of 2, a flags int, then optional fields in flag
 * order: display name, frame name, moniker, location, GUID and creation time. Read keeps only
 * frame, address and location, consuming the other fields without storing them, and returns null
 * for any other version or an unrecognised moniker record GUID. Write emits frame, address and
 * location in that order, storing an address always as a GUID-tagged TextRecord4 and never setting
 * MonikerSavedAsString.
 */
using System;
using System.IO;

internal sealed class HyperlinkRecord
{
    private string _targetFrame;

    private string _address;

    private string _subAddress;

    /// <summary>
    /// Used only by Read, which fills fields as the flags allow; fields whose flags are absent stay
    /// null.
    /// </summary>
    private HyperlinkRecord()
    {
    }

    internal HyperlinkRecord(string address, string subAddress, string targetFrame)
    {
        _address = address;
        _subAddress = subAddress;
        _targetFrame = targetFrame;
    }

    internal static HyperlinkRecord Read(BinaryReader reader)
    {
        if (reader.ReadInt32() != 2)
        {
            return null;
        }
        HyperlinkFlags flags;
        HyperlinkRecord result = new HyperlinkRecord();
        flags = (HyperlinkFlags)reader.ReadInt32();
        if ((flags & HyperlinkFlags.HasDisplayName) != 0)
        {
            BinaryStringReader.ReadWideLengthPrefixedString(reader);
        }
        if ((flags & HyperlinkFlags.HasFrameName) != 0)
        {
            result._targetFrame = BinaryStringReader.ReadWideLengthPrefixedString(reader);
        }
        if ((flags & HyperlinkFlags.HasMoniker) != 0)
        {
            if ((flags & HyperlinkFlags.MonikerSavedAsString) != 0)
            {
                result._address = BinaryStringReader.ReadWideLengthPrefixedString(reader);
            }
            else
            {
                // A binary moniker is a 16-byte GUID that selects the record type, followed by
                // that record's body.
                RecordBase record = RecordBase.CreateFromGuid(new Guid(reader.ReadBytes(16)));
                if (record == null)
                {
                    return null;
                }
                record.ReadBody(reader);
                // A TextRecord4 gives its text directly, a StringPairRecord gives its Unicode text
                // when valid and otherwise its ANSI text, and any other record type leaves the
                // address null.
                if (!(record is TextRecord4 textRecord))
                {
                    if (record is StringPairRecord pairRecord)
                    {
                        result._address = ((!StringHelper.IsValid(pairRecord.GetUnicodeText())) ? pairRecord.GetAnsiText() : pairRecord.GetUnicodeText());
                    }
                }
                else
                {
                    result._address = textRecord.GetText();
                }
            }
        }
        if ((flags & HyperlinkFlags.HasLocation) != 0)
        {
            result._subAddress = BinaryStringReader.ReadWideLengthPrefixedString(reader);
        }
        // Fixed-size trailers of 16 and 8 bytes are skipped so the reader ends after the whole
        // record.
        if ((flags & HyperlinkFlags.HasGuid) != 0)
        {
            reader.ReadBytes(16);
        }
        if ((flags & HyperlinkFlags.HasCreationTime) != 0)
        {
            reader.ReadBytes(8);
        }
        return result;
    }

    internal void Write(BinaryWriter writer)
    {
        writer.Write(2);
        HyperlinkFlags flags = 0;
        // Flags come from the same three fields that are then written, so each optional block
        // appears exactly when its flag is set; IsAbsolute always accompanies HasMoniker.
        flags |= (StringHelper.IsValid(GetTargetFrame()) ? HyperlinkFlags.HasFrameName : 0);
        flags |= (StringHelper.IsValid(GetAddress()) ? (HyperlinkFlags.HasMoniker | HyperlinkFlags.IsAbsolute) : 0);
        flags |= (StringHelper.IsValid(GetSubAddress()) ? HyperlinkFlags.HasLocation : 0);
        writer.Write((int)flags);
        if (StringHelper.IsValid(_targetFrame))
        {
            BinaryStringWriter.WriteLengthPrefixedString(_targetFrame, writer);
        }
        if (StringHelper.IsValid(_address))
        {
            TextRecord4 textRecord = new TextRecord4(_address);
            writer.Write(textRecord.RecordTypeId().ToByteArray());
            textRecord.WriteBody(writer);
        }
        if (StringHelper.IsValid(_subAddress))
        {
            BinaryStringWriter.WriteLengthPrefixedString(_subAddress, writer);
        }
    }

    internal string GetAddress()
    {
        return _address;
    }

    internal string GetSubAddress()
    {
        return _subAddress;
    }

    internal string GetTargetFrame()
    {
        return _targetFrame;
    }
}
