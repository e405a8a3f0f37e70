/// <summary>
/// Singleton visitor whose Visit just calls bacu on the given EvalStack.
/// </summary>
internal sealed class DocumentVisitor6 : NodeVisitorBase
{
    public static readonly DocumentVisitor6 Instance = new DocumentVisitor6();

    public override void Visit(EvalStack d)
    {
        d.bacu();
    }
}
