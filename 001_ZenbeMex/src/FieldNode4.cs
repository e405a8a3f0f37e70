/// <summary>
/// Field event argument that records its kind, text, position and owning node. The factory methods
/// fix the kind: Create gives Hyperlink, CreateSimple gives Include and CreateWithArgs gives
/// Formula.
/// </summary>
internal sealed class FieldNode4 : ParseEventArgs
{
    private readonly int depth;

    /// <summary>
    /// isShape chooses Shape over Group; depth is stored only by this constructor and stays 0 for
    /// the others.
    /// </summary>
    internal FieldNode4(string text, bool isShape, int offset, int depthValue, ElementNode node) : base(text, (isShape ? FieldKind2.Shape : FieldKind2.Group))
    {
        SetOffset(offset);
        SetNode(node);
        depth = depthValue;
    }

    internal FieldNode4() { }

    internal FieldNode4(string text, FieldKind2 kind) : base(text, kind) { }

    internal static FieldNode4 CreateWithArgs(string text, ElementNode node, long start, long end)
    {
        FieldNode4 field = new FieldNode4(text, FieldKind2.Formula);
        field.SetText(text);
        field.SetNode(node);
        field.SetStart(start);
        field.SetEnd(end);
        return field;
    }

    internal static FieldNode4 Create(string text)
    {
        return new FieldNode4(text, FieldKind2.Hyperlink);
    }

    internal static FieldNode4 CreateSimple(string text)
    {
        return new FieldNode4(text, FieldKind2.Include);
    }

    public int GetDepth()
    {
        return depth;
    }
}
