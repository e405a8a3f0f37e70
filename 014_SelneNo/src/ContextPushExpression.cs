/// <summary>
/// Pushes the stored reference and then the stored value onto the context's marked stack before the
/// base class pushes its own operands, so the value sits above the reference and below those
/// operands.
/// </summary>
internal sealed class ContextPushExpression : ExpressionBase
{
    private readonly ContextReference reference;
    private readonly object value;

    public ContextPushExpression(ContextReference reference, object value, ObjectArrayList arguments, string name, char separator = '\0')
        : base(arguments, name, separator)
    {
        this.reference = reference;
        this.value = value;
    }

    public override void PushOperands(LoadContext2 context)
    {
        MarkedStack stack = context.GetCache();
        stack.Push(reference);
        stack.Push(value);
        base.PushOperands(context);
    }
}
