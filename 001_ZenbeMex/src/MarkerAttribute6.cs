/*
 * A parameterless marker attribute, usable once on a class, struct, method or constructor and not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed class MarkerAttribute6 : Attribute
{
    public MarkerAttribute6()
        : base()
    {
    }
}
