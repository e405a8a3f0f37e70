/*
 * Marker with no data, for classes, structs, constructors, methods and fields; derived types do
 * not inherit it.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field, Inherited = false)]
internal sealed class ReflectionSkipAttribute : Attribute
{
    public ReflectionSkipAttribute()
    {
    }
}
