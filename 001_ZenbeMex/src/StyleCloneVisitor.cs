/// <summary>
/// Replaces the current operand with a new one built from a copy of its value.
/// </summary>
internal sealed class StyleCloneVisitor : ObjectHandlerFactory
{
    public StyleCloneVisitor()
    {
    }

    /// <summary>
    /// The class holds no state, so this one instance can be shared.
    /// </summary>
    public static readonly StyleCloneVisitor Instance = new StyleCloneVisitor();

    public override void Execute(GraphicsTarget target)
    {
        Operand2 operand = target.ajhp();
        target.ajhf(new Operand2(operand.dazx().dstw()));
    }
}
