/// <summary>
/// Value whose Evaluate always reports EntryKind.Indent and whose text is IndentWidth() spaces;
/// subclasses supply the widths and blankness.
/// </summary>
internal abstract class IndentElement : ValueProvider
{
    internal abstract int IndentWidth();

    internal abstract int TrailingWidth();

    internal abstract bool IsBlank { get; }

    protected IndentElement()
    {
    }

    internal override EntryKind Evaluate()
    {
        return EntryKind.Indent;
    }

    public override string ToString()
    {
        return new string(' ', IndentWidth());
    }
}
