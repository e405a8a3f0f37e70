/// <summary>
/// Holds a name, a caption and an index that starts at -1.
/// </summary>
internal sealed class ColumnInfo4
{
    internal string name;
    internal int index = -1;
    internal string caption;
    public ColumnInfo4()
    {
    }
}
