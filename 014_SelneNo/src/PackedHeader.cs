/*
 * Holds six 16-bit header fields and renders them as text. Each field is appended through its own
 * format string, fetched from StringDecoder in declaration order, so the output joins six
 * formatted parts with whatever text those strings carry.
 */
using System;
using System.Text;

internal struct PackedHeader
{
    public ushort Major;
    public ushort Minor;
    public ushort Revision;
    public ushort Flags;
    public ushort Length;
    public ushort Checksum;

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringDecoder.DecodeString(312490391), Major);
        builder.AppendFormat(StringDecoder.DecodeString(312490404), Minor);
        builder.AppendFormat(StringDecoder.DecodeString(312490418), Revision);
        builder.AppendFormat(StringDecoder.DecodeString(312490306), Flags);
        builder.AppendFormat(StringDecoder.DecodeString(312490320), Length);
        builder.AppendFormat(StringDecoder.DecodeString(312490367), Checksum);
        return builder.ToString();
    }
}
