/*
 * Holds forward and inverse tables of 256 ushort entries, one slot per byte value, both
 * zero-filled at construction.
 */
#nullable disable

#nullable enable

internal sealed class CodeTables
{
    internal ushort[] forwardTable;
    internal ushort[] inverseTable;

    public CodeTables()
    {
        this.forwardTable = new ushort[256];
        this.inverseTable = new ushort[256];
    }
}
