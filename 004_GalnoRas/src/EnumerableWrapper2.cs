/*
 * Wraps a node so that it reports the value type of a mapping resolved from its array element
 * value. Wrap returns the node unchanged when its value type already implements IEnumerable or
 * when no element mapping is produced. Otherwise it resolves the mapping against the container and
 * wraps the node. Object passes the inner node's object through ReflectionHelper3.PassThrough,
 * while constant and default values come from the resolved mapping.
 */
using System;
using System.Collections;

/// <summary>
/// Wraps a node whose value is turned into an enumerable.
/// </summary>
internal sealed class EnumerableWrapper2 : ResolvableNode
{
    private readonly ResolvableNode inner;
    private readonly TypeMapping mapping;

    private EnumerableWrapper2(ResolvableNode inner, TypeMapping mapping) : base(mapping.GetValueType())
    {
        this.inner = inner;
        this.mapping = mapping;
    }

    internal static ResolvableNode Wrap(ResolvableNode node, IPropertyContainer container)
    {
        if (typeof(IEnumerable).IsAssignableFrom(node.GetValueType()))
        {
            return node;
        }
        TypeMapping elementMapping = ExpressionHelper.CreateArrayElementValue(node);
        if (elementMapping == null)
        {
            return node;
        }
        TypeMapping resolved = TypeRegistry3.Resolve(elementMapping, container);
        return new EnumerableWrapper2(node, resolved);
    }

    public override object Object()
    {
        return ReflectionHelper3.PassThrough(inner.Object());
    }

    /// <summary>
    /// This wrapper cannot build an expression node, so any call here throws.
    /// </summary>
    internal override ExpressionKind CreateNode()
    {
        throw new NotSupportedException();
    }

    public override object GetConstantValue()
    {
        return mapping.GetConstantValue();
    }

    public override object GetDefaultValue()
    {
        return mapping.GetDefaultValue();
    }
}
