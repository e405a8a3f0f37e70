internal sealed partial class NodePair : TypedWrapper
{
    /// <summary>
    /// Both fields are readonly, so they are set only at construction and are exposed through First
    /// and Second.
    /// </summary>
    private readonly nra first;

    private readonly nra second;

    internal static NodePair Create(CodedValue value)
    {
        return new NodePair(value);
    }

    public nra First()
    {
        return this.first;
    }

    public nra Second()
    {
        return this.second;
    }
}
