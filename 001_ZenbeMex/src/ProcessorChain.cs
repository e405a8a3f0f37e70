/// <summary>
/// Wraps a GenericTypeBinder so that evaluating it also pushes the result into a fixed set of
/// PropertyBinding targets. Create checks ownership once up front, Execute evaluates and fans the
/// value out, and the value getters report the source's minimum and maximum.
/// </summary>
internal sealed class ProcessorChain : IDataNode
{
    private readonly GenericTypeBinder source;
    private readonly PropertyBinding[] bindings;

    private ProcessorChain(GenericTypeBinder source, PropertyBinding[] bindings)
        : base(source.bllp())
    {
        this.source = source;
        this.bindings = bindings;
    }

    /// <summary>
    /// Throws InvalidOperationException if any binding is not owned by source, so Execute only
    /// writes through the source's own bindings. An empty array passes.
    /// </summary>
    internal static ProcessorChain Create(GenericTypeBinder source, PropertyBinding[] bindings)
    {
        for (int i = 0; i < bindings.Length; i++)
        {
            if (!bindings[i].IsOwnedBy(source))
            {
                throw new System.InvalidOperationException();
            }
        }

        return new ProcessorChain(source, bindings);
    }

    /// <summary>
    /// Evaluates the source once, and every binding receives that same result object in array order
    /// before it is returned.
    /// </summary>
    public override object Execute()
    {
        object result = source.Evaluate();
        for (int i = 0; i < bindings.Length; i++)
        {
            bindings[i].SetValue(result);
        }

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override MemberKind GetOutputType()
    {
        return MemberKind.Chain;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetSourceValue()
    {
        return source.GetMinimum();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetSourceDefault()
    {
        return source.GetMaximum();
    }
}
