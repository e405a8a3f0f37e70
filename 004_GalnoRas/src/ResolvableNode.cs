/*
 * Abstract base for expression nodes that wrap a value. ResolveValue passes Object() and the node
 * to ExpressionHelper.ConvertValue for a target type. The flag helpers combine the auag(), auaa(),
 * auac() and atzy() checks. Subclasses override the null or false defaults.
 */
using System;

abstract class ResolvableNode : TypeMapping, IObjectHolder, ExpressionTarget
{
    [MarkerAttribute2(true)]
    public abstract object Object();

    internal abstract ExpressionKind CreateNode();

    internal static readonly ResolvableNode[] Empty = new ResolvableNode[0];

    internal object ResolveValue(TypeMapping targetType)
    {
        return ExpressionHelper.ConvertValue(this.Object(), this, targetType);
    }

    internal virtual ResultBundle GetTypeInfo() => null;

    internal virtual string GetName() => null;

    internal bool IsPending() => auag() && !auaa();

    internal bool IsInt32() =>
        !auaa() && !auac() &&
            ConversionRules4.IsPrimitiveWidening(atzy(), TypeCode.Int32);

    internal virtual bool IsNullable() => false;
}
