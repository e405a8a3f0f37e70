/*
 * Holds the fields of one header record and formats them as indented, labelled text lines;
 * ToString is its only behaviour. The labels are printed as written, not derived from the field
 * names.
 */
using System;
using System.Text;

internal sealed class FileHeader4
{
    public uint Size;

    public uint Flags;

    public uint Checksum;

    public AlgorithmTag Origin;

    public ColorSpaceSignature Left;

    public ColorSpaceSignature Right;

    public PackedHeader Mode;

    public uint Tag;

    public PlatformVendor Owner;

    public IccProfileFlags Source;

    public uint Offset;

    public uint Length;

    public TagFlags Index;

    public RenderingIntent Kind;

    public dbt Range;

    public uint ItemCount;

    public byte[] Payload;

    public byte[] Trailer;

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("      SampleRate  {0}\n", Size);
        stringBuilder.AppendFormat("      Flags       {0}\n", Flags);
        // BitConverter uses machine byte order, so on a little-endian machine bytes[3] is the most
        // significant byte. The four byte values print as decimal numbers run together without
        // separators.
        byte[] bytes = BitConverter.GetBytes(Checksum);
        stringBuilder.AppendFormat(
            "      Channels    {0}{1}{2}{3}\n",
            bytes[3],
            bytes[2],
            bytes[1],
            bytes[0]);
        stringBuilder.AppendFormat("      Format      {0}\n", ColorMath2.GetColorSpaceName(Origin));
        stringBuilder.AppendFormat("      Profile     {0}\n", Left);
        stringBuilder.AppendFormat("      Level       {0}\n", Right);
        stringBuilder.AppendFormat("      CodecType   {0}\n", Mode);
        // Printed as four characters starting from the most significant byte: on a little-endian
        // machine, 0x41424344 prints as ABCD.
        bytes = BitConverter.GetBytes(Tag);
        stringBuilder.AppendFormat(
            "      DataType    {0}{1}{2}{3}\n",
            (char)bytes[3],
            (char)bytes[2],
            (char)bytes[1],
            (char)bytes[0]);
        stringBuilder.AppendFormat("      ChannelMask {0}\n", Owner);
        stringBuilder.AppendFormat("      ChannelType {0}\n", Source);
        stringBuilder.AppendFormat("      ChannelSpkr {0}\n", Offset);
        stringBuilder.AppendFormat("      BitsPerSap  {0}\n", Length);
        stringBuilder.AppendFormat("      BlockAlign  {0}\n", Index);
        stringBuilder.AppendFormat("      BlockPowr2  {0}\n", Kind);
        stringBuilder.AppendFormat("      TrailerType {0}\n", Range);
        stringBuilder.AppendFormat("      TrailerSize {0}\n", ItemCount);
        StringBuilder payloadText = new StringBuilder();
        byte[] array = Payload;
        // Each payload byte prints as uppercase hex without zero padding, followed by a space;
        // e.g. 5 and 255 give "5 FF ".
        foreach (byte b in array)
        {
            payloadText.AppendFormat("{0:X} ", b);
        }
        stringBuilder.AppendFormat("      Trailers    {0}\n", payloadText);
        // Only the first Trailer byte is printed. An empty or null Trailer, or a null Payload
        // above, makes ToString throw.
        stringBuilder.AppendFormat("      Reserved    {0}\n", Trailer[0]);
        return stringBuilder.ToString();
    }
}
