/*
 * Converts between PsdResource blocks and NamedRecord4 values, and picks the form by whether the
 * code is a terminator code. A terminator code carries only a label, stored as a length byte
 * followed by UTF-8 bytes. Any other code keeps the resource name as its label and encodes its
 * entries through RecordCodec3.
 */
using System;
using System.Text;

internal static class DataBlockConverter
{
    public static NamedRecord4 ToRecord(PsdResource styleData)
    {
        if (styleData == null)
            throw new System.ArgumentNullException("styleData");
        return CodeRanges.IsTerminatorCode(styleData.ResourceId()) ? ToLabelRecord(styleData) : ToEntryRecord(styleData);
    }

    public static PsdResource ToBlock(NamedRecord4 data)
    {
        if (data == null)
            throw new System.ArgumentNullException("data");
        return CodeRanges.IsTerminatorCode(data.GetCode()) ? ToLabelBlock(data) : ToEntryBlock(data);
    }

    private static NamedRecord4 ToLabelRecord(PsdResource styleData)
    {
        // Only the length-prefixed bytes are decoded, so the six trailing bytes that ToLabelBlock
        // adds are ignored.
        byte length = styleData.ResourceData()[0];
        string label = Encoding.UTF8.GetString(styleData.ResourceData(), 1, (int)length);
        NamedRecord4 record = new NamedRecord4();
        record.SetCode(styleData.ResourceId());
        record.SetLabel(label);
        return record;
    }

    private static NamedRecord4 ToEntryRecord(PsdResource styleData)
    {
        NamedRecord4 record = new NamedRecord4();
        record.SetCode(styleData.ResourceId());
        record.SetLabel(styleData.ResourceName());
        record.SetEntries(RecordCodec3.DecodeRecords(styleData.ResourceData()));
        return record;
    }

    private static PsdResource ToLabelBlock(NamedRecord4 data)
    {
        byte[] labelBytes = Encoding.UTF8.GetBytes(data.GetLabel());
        // The label is capped at 255 bytes so that its length fits in the single prefix byte.
        byte byteCount = (byte)Math.Min(labelBytes.Length, byte.MaxValue);
        // If the cut lands on a UTF-8 continuation byte (10xxxxxx), the count backs up to the lead
        // byte so that no character is split. A label of 255 bytes or fewer never enters this
        // loop.
        while (byteCount < labelBytes.Length && (labelBytes[byteCount] & 0xC0) == 0x80)
        {
            byteCount--;
        }
        // The block holds the length byte, the label bytes and then six zero bytes. The label
        // "abc" yields 10 bytes: 3, 'a', 'b', 'c', then six zeros.
        byte[] numArray = new byte[(int)byteCount + 1 + 6];
        numArray[0] = byteCount;
        Array.Copy(labelBytes, 0, numArray, 1, byteCount);
        return new PsdResource(data.GetCode(), string.Empty, numArray);
    }

    private static PsdResource ToEntryBlock(NamedRecord4 data)
    {
        return new PsdResource(data.GetCode(), data.GetLabel(), RecordCodec3.EncodeRecords(data.GetEntries()));
    }
}
