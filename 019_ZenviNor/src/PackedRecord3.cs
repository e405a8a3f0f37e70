/// <summary>
/// Pairs a 16-bit unsigned tag with a 32-bit unsigned length, as two public fields with no
/// behavior.
/// </summary>
internal struct PackedRecord3
{
    public ushort Tag;
    public uint Length;
}
