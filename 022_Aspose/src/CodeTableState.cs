/// <summary>
/// Holds an index, a count and a 256-byte table, all zero at construction.
/// </summary>
internal sealed class CodeTableState
{
    int index;
    int count;
    readonly byte[] table = new byte[256];
    public CodeTableState()
    {
    }
}
