/// <summary>
/// Plain data: name (pooled default), text, type flags and format.
/// </summary>
internal sealed class Column
{
    internal string name = StringPool.Lookup(-187905999);
    internal string text;
    internal int typeFlags;
    internal string format;
}
