internal sealed partial class ReferenceHolder3 : TypedWrapper
{
    /// <summary>
    /// All three fields are readonly, so they are fixed at construction and the getters below only
    /// expose them.
    /// </summary>
    private readonly bool isFlagged;
    private readonly Source2 source;
    private readonly CssLength target;

    internal static ReferenceHolder3 Create(CodedValue a) => new ReferenceHolder3(a);

    public CssLength GetTarget() => this.target;

    public Source2 GetSource() => this.source;

    public bool IsFlagged() => this.isFlagged;

    public bool HasTarget() => this.target != null;
}
