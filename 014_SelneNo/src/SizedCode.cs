/// <summary>
/// Code box holding one 16-bit value read from the bit stream at construction; Describe2 prints the
/// type and the value with a decoded separator.
/// </summary>
internal sealed class SizedCode : Box
{
    /// <summary>
    /// The code.
    /// </summary>
    public ushort Code;

    public SizedCode(BitStreamReader reader, ulong tableOffset)
        : base(BoxType.Code, tableOffset)
    {
        this.Code = (ushort)reader.ReadBits(16);
    }

    public string Describe2()
    {
        return $"{this.BoxType}{StringDecoder.DecodeString(312672132)}{this.Code}";
    }
}
