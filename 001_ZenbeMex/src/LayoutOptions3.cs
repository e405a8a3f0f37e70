/// <summary>
/// Holds seven paragraph layout values that the constructor reads once from the element graph; the
/// accessors return them unchanged. Left, first-line and right indents and space before are read
/// through ReadPoints. Line spacing, space after and hanging indent are read through ReadPercent.
/// </summary>
internal sealed class LayoutOptions3
{
    private readonly float leftIndent;
    private readonly float firstLineIndent;
    private readonly float rightIndent;
    private readonly float lineSpacing;
    private readonly float spaceBefore;
    private readonly float spaceAfter;
    private readonly float hangingIndent;

    /// <summary>
    /// The values are fixed here. Later changes to the graph are not reflected, so a new instance
    /// is needed to see them.
    /// </summary>
    public LayoutOptions3(ElementGraph graph)
    {
        this.leftIndent = NodeValueReader.ReadPoints(graph.GetNode(FormatCode.LeftIndent));
        this.firstLineIndent = NodeValueReader.ReadPoints(graph.GetNode(FormatCode.FirstLineIndent));
        this.rightIndent = NodeValueReader.ReadPoints(graph.GetNode(FormatCode.RightIndent));
        this.lineSpacing = NodeValueReader.ReadPercent(graph.GetNode(FormatCode.LineSpacing));
        this.spaceBefore = NodeValueReader.ReadPoints(graph.GetNode(FormatCode.SpaceBefore));
        this.spaceAfter = NodeValueReader.ReadPercent(graph.GetNode(FormatCode.SpaceAfter));
        this.hangingIndent = NodeValueReader.ReadPercent(graph.GetNode(FormatCode.HangingIndent));
    }

    public float LeftIndent()
    {
        return this.leftIndent;
    }

    public float FirstLineIndent()
    {
        return this.firstLineIndent;
    }

    public float RightIndent()
    {
        return this.rightIndent;
    }

    public float LineSpacing()
    {
        return this.lineSpacing;
    }

    public float SpaceBefore()
    {
        return this.spaceBefore;
    }

    public float SpaceAfter()
    {
        return this.spaceAfter;
    }

    public float HangingIndent()
    {
        return this.hangingIndent;
    }
}
