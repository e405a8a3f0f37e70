/// <summary>
/// Combines two resource descriptors into one command node with a fixed version of 10. Its flags
/// are the sum of both operands' flags. Target assignment and read-only checks are forwarded to the
/// first operand, and to the second only when it is non-null.
/// </summary>
internal abstract class CompositeNode2 : CommandNodeBase
{
    private IResourceDescriptor _first;
    private IResourceDescriptor _second;

    protected CompositeNode2(IResourceDescriptor first, IResourceDescriptor second)
    {
        _first = first;
        _second = second;
    }

    protected IResourceDescriptor GetFirstOperand()
    {
        return _first;
    }

    protected IResourceDescriptor GetSecondOperand()
    {
        return _second;
    }

    public override int GetVersion()
    {
        return 10;
    }

    public override int GetFlags()
    {
        // Both operands are dereferenced here, so unlike AssignTarget and IsReadOnly this method
        // needs a non-null second operand.
        return GetFirstOperand().GetFlags() + GetSecondOperand().GetFlags();
    }

    public override void AssignTarget(ComponentBase target)
    {
        ((CommandNodeBase)GetFirstOperand()).AssignTarget(target);
        if (GetSecondOperand() != null)
            ((CommandNodeBase)GetSecondOperand()).AssignTarget(target);
        // The operands receive the target before the base class records it.
        base.AssignTarget(target);
    }

    public override bool IsReadOnly()
    {
        // The non-short-circuit OR always queries both operands when the second is present.
        return ((CommandNodeBase)GetFirstOperand()).IsReadOnly()
            | (GetSecondOperand() != null && ((CommandNodeBase)GetSecondOperand()).IsReadOnly());
    }
}
