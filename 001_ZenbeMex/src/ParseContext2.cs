/// <summary>
/// Mutable bag of parse details: a Start..End range, owning collection, label, optional and
/// read-only flags, description and target style.
/// </summary>
internal sealed class ParseContext2
{
    internal int Start;
    internal int End;
    internal ColumnCollection Owner;
    internal string Label;
    internal bool IsOptional;
    internal bool IsReadOnly;
    internal string Description;
    internal CellStyleInfo Target;
    public ParseContext2()
    {
    }
}
