/*
 * Reads fields from a byte record. Byte 0 is a flag, bytes 4–5 and 6–7 hold the big-endian lengths
 * of the name and the value, the name starts at byte 8, and the value follows it.
 */
using System;
using System.Text;

/// <summary>
/// Binary record holding a flag byte, a UTF-8 name and a UTF-8 value.
/// </summary>
internal sealed class TaggedRecord2 : BinaryRecordBase
{
    public bool IsFlagged()
    {
        return Data[0] == 128;
    }

    public string GetName()
    {
        // For example, bytes 4 and 5 holding 0x01 and 0x02 give 256 + 2 = 258.
        int nameLength = (Data[4] << 8) + Data[5];
        return Encoding.UTF8.GetString(Data, 8, nameLength);
    }

    public string GetValue()
    {
        int nameLength = (Data[4] << 8) + Data[5];
        int valueLength = (Data[6] << 8) + Data[7];
        int valueOffset = 8 + nameLength;
        return Encoding.UTF8.GetString(Data, valueOffset, valueLength);
    }

    public byte[] GetBytes()
    {
        int nameLength = (Data[4] << 8) + Data[5];
        int valueLength = (Data[6] << 8) + Data[7];
        int valueOffset = 8 + nameLength;
        byte[] value = new byte[valueLength];
        Array.Copy(Data, valueOffset, value, 0, valueLength);
        return value;
    }
}
