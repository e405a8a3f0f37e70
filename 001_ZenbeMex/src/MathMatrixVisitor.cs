/// <summary>
/// Tracks matrix nesting during a walk over math objects: entering a Matrix pushes a new
/// MathLayoutContext, leaving it pops that context and hands it the matrix, and other objects
/// accepted by MathLayoutContext.augn go to the innermost open context. Both methods return
/// Continue.
/// </summary>
internal sealed class MathMatrixVisitor
{
    private readonly ZenbeMex.DocumentBase document;
    private readonly System.Collections.Generic.Stack<MathLayoutContext> contexts = new System.Collections.Generic.Stack<MathLayoutContext>();

    internal MathMatrixVisitor(ZenbeMex.DocumentBase document)
    {
        this.document = document;
    }

    internal ZenbeMex.VisitorAction VisitOfficeMathEnter(ZenbeMex.Math.OfficeMath math)
    {
        if (math.fgyi().agdw() == ZenbeMex.Math.MathObjectType.Matrix)
        {
            contexts.Push(new MathLayoutContext(true, document));
        }
        else if (contexts.Count != 0 && MathLayoutContext.augn(math))
        {
            contexts.Peek().augo(math);
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    internal ZenbeMex.VisitorAction VisitOfficeMathLeave(ZenbeMex.Math.OfficeMath math)
    {
        if (math.fgyi().agdw() == ZenbeMex.Math.MathObjectType.Matrix)
        {
            // Enter and leave must pair up; an unmatched leave makes Pop throw on the empty stack.
            contexts.Pop().augp(math);
        }
        else if (contexts.Count != 0 && MathLayoutContext.augn(math))
        {
            contexts.Peek().augp(math);
        }
        return ZenbeMex.VisitorAction.Continue;
    }
}
