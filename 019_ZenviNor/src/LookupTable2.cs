/// <summary>
/// Base for 256-entry ushort tables indexed directly by a byte, so every byte value is a valid
/// index.
/// </summary>
internal abstract class LookupTable2
{
    protected ushort[] table;

    public LookupTable2()
    {
        table = new ushort[256];
    }

    public ushort GetEntry(byte index)
    {
        return table[index];
    }
}
