/*
 * Pairs a target type with an array of ReflectedFieldValue; FromObject and ApplyTo pass the work
 * to ObjectGraphCopier's CreateSnapshot and RestoreSnapshot.
 */
using System;

internal sealed class TypeMapping2
{
    private readonly System.Type targetType;

    private readonly ReflectedFieldValue[] converters;

    public TypeMapping2(System.Type targetType, ReflectedFieldValue[] converters)
    {
        this.targetType = targetType;
        // The array is kept by reference, not copied.
        this.converters = converters;
    }

    public System.Type GetTargetType()
    {
        return this.targetType;
    }

    public ReflectedFieldValue[] GetConverters()
    {
        return this.converters;
    }

    public static TypeMapping2 FromObject(object source)
    {
        return ObjectGraphCopier.CreateSnapshot(source);
    }

    public void ApplyTo(object target)
    {
        ObjectGraphCopier.RestoreSnapshot(target, this);
    }
}
