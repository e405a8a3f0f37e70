/// <summary>
/// Binds a value expression to a named member of a target node, validating the binding once and
/// applying it later. Bind looks up an invocation for the member and checks that the value's
/// conversion is allowed under that invocation's options. If either step fails, it throws
/// AggregationException. AssignValue resolves the value with the same options and dispatches it
/// onto a concrete object.
/// </summary>
internal sealed class MemberBinding
{
    private readonly ResolvableNode declaringNode;
    private readonly InvocationBase invocation;
    private readonly ResolvableNode valueNode;

    private MemberBinding(ResolvableNode declaringNode, InvocationBase invocation, ResolvableNode valueNode)
    {
        this.declaringNode = declaringNode;
        this.invocation = invocation;
        this.valueNode = valueNode;
    }

    /// <summary>
    /// Shared zero-length array for callers that need an empty set of bindings.
    /// </summary>
    internal static readonly MemberBinding[] Empty = new MemberBinding[0];

    internal static MemberBinding Bind(ResolvableNode target, string memberName, IPropertyContainer container, ResolvableNode value)
    {
        InvocationBase invocation = TypeRegistry3.bnzd((TypeMapping)target, memberName, (TypeMapping)value, container);
        if (invocation == null)
        {
            throw new AggregationException(string.Format("Can not set the value of member '{0}' on type '{1}'.", memberName, target.__n4f6d35719f9a77244a2c6c2b()));
        }
        if (!ConversionRules4.IsConversionAllowed(value, invocation.GetOptions()))
        {
            throw new AggregationException(string.Format("Can not assign an expression of type '{0}' to '{1}.{2}'.", value.__n4f6d35719f9a77244a2c6c2b(), target.__n4f6d35719f9a77244a2c6c2b(), memberName));
        }
        return new MemberBinding(target, invocation, value);
    }

    internal bool IsDeclaredOn(ResolvableNode node)
    {
        // Compares by reference, so an equal but distinct node does not count as the declaring
        // node.
        return ReferenceEquals(declaringNode, node);
    }

    internal void AssignValue(object target)
    {
        object value = valueNode.ResolveValue(invocation.GetOptions());
        invocation.Dispatch(target, value);
    }
}
