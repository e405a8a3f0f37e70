/*
 * Records a type, the type ReflectionHelper3.bvcw derives from it, that type's TypeCode and an
 * accessor built from both, all fixed once at construction in this order.
 */
using System;

internal partial class TypeMapping : ExpressionTarget
{
    private readonly Type type;
    private readonly Type underlyingType;
    private readonly TypeCode typeCode;
    private readonly TypeAccessor accessor;

    internal TypeMapping(Type type)
    {
        this.type = type;
        underlyingType = ReflectionHelper3.bvcw(this.type);
        typeCode = ReflectionHelper3.GetTypeCodeOf(underlyingType);
        accessor = atzw(this.type, underlyingType);
    }
}
