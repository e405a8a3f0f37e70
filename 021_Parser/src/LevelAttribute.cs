/*
 * Attribute carrying one byte Level, allowed once per class, struct, method, interface or
 * delegate, and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[Marker]
internal sealed class LevelAttribute : Attribute
{
    public readonly byte Level;

    public LevelAttribute(byte a)
    {
        Level = a;
    }
}
