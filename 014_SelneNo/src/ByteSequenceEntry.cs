/// <summary>
/// Reads a length-prefixed byte run from a bit stream: one 8-bit count, then that many 8-bit
/// values, so a count of 0 gives an empty payload. ToText renders the box type, the count and the
/// payload as decimal bytes.
/// </summary>
internal sealed class ByteSequenceEntry : FlaggedRecord
{
    public byte ByteCount;

    public byte[] Payload;

    public ByteSequenceEntry(BitStreamReader args, ulong workDirCount) : base(args, BoxType.pixi, workDirCount)
    {
        this.ByteCount = (byte)args.ReadBits(8);
        this.Payload = new byte[this.ByteCount];

        for (int i = 0; i < this.ByteCount; i++)
        {
            this.Payload[i] = (byte)args.ReadBits(8);
        }
    }

    public string ToText()
    {
        System.Text.StringBuilder results = new System.Text.StringBuilder();
        int r;
        for (r = 0; r < this.Payload.Length; r++)
        {
            results.Append(this.Payload[r].ToString());
            // The separator goes only between bytes, so a payload of 1 and 20 renders as "1 20"
            // with no trailing space.
            if (r < this.Payload.Length - 1)
            {
                results.Append(' ');
            }
        }
        return $"{this.BoxType}{StringDecoder.DecodeString(312672066)}{this.ByteCount}{StringDecoder.DecodeString(312672086)}{results}";
    }
}
