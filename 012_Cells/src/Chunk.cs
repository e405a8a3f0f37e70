/// <summary>
/// Field-only record of two uint values and a byte array, with no logic linking them.
/// </summary>
internal sealed class Chunk
{
    public uint Id;

    public uint Length;

    public byte[] Data;
}
