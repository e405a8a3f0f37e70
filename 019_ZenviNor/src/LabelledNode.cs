internal sealed partial class LabelledNode : TypedWrapper
{
    private ColorModelKind kind;
    private string label;

    /// <summary>
    /// Only forwards the coded value to the constructor.
    /// </summary>
    internal static LabelledNode Create(CodedValue value)
    {
        return new LabelledNode(value);
    }

    /// <summary>
    /// Returns the stored color model kind, not a node.
    /// </summary>
    public ColorModelKind GetNode()
    {
        return kind;
    }

    public string GetLabel()
    {
        return label;
    }
}
