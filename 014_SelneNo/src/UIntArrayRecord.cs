/*
 * Reads a record, after the base class has read its part, as a position, a count and that many
 * 32-bit codes, and formats them as a debug string.
 */
using System.Collections.Generic;

internal sealed class UIntArrayRecord : FlaggedRecord
{
    public uint Position;
    public uint CodeCount;
    public uint[] Codes;

    public UIntArrayRecord(BitStreamReader reader) : base(reader)
    {
        // The order is fixed: position, then count, then exactly that many 32-bit codes; a count
        // of 0 leaves Codes empty.
        this.Position = (uint)reader.ReadBits(32);
        this.CodeCount = (uint)reader.ReadBits(32);
        List<uint> codes = new List<uint>();
        for (int i = 0; i < this.CodeCount; i++)
        {
            codes.Add((uint)reader.ReadBits(32));
        }
        this.Codes = codes.ToArray();
        return;
    }

    public string ToDebugString()
    {
        string formatted_codes = string.Empty;
        foreach (uint code in this.Codes)
        {
            // Each code is preceded by the same separator, so the codes come out as one joined
            // string.
            formatted_codes = formatted_codes + StringDecoder.DecodeString(312691584) + code.ToString();
        }
        string ret = BoxType + StringDecoder.DecodeString(312671529) + this.Position +
            StringDecoder.DecodeString(312671510) + this.CodeCount + StringDecoder.DecodeString(312691584) + formatted_codes;
        return ret;
    }
}
