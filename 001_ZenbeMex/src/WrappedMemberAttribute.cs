/*
 * Marks a class, struct or interface, at most once and without passing to derived types, with a
 * NameFormatter that the constructor stores and GetWrapped returns.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
internal sealed class WrappedMemberAttribute : BaseMarkerAttribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NameFormatter wrapped;

    public WrappedMemberAttribute(NameFormatter formatter)
    {
        wrapped = formatter;
    }

    public NameFormatter GetWrapped()
    {
        return this.wrapped;
    }
}
