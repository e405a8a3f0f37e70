/// <summary>
/// Plain header values: size, offset, length, a 64-bit checksum, a reserved word and a double
/// scale.
/// </summary>
struct ImageHeaderInfo2
{
    public uint Size;

    public uint Offset;

    public uint Length;

    public ulong Checksum;

    public uint Reserved;

    public double Scale;
}
