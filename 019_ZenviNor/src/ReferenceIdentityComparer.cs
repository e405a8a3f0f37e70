/*
 * Treats two references as equal only when they are the same object, ignoring Equals overrides,
 * and hashes with RuntimeHelpers.GetHashCode to match; Instance is shared.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ReferenceIdentityComparer<T0> : IEqualityComparer<T0>
    where T0 : class
{
    public static readonly ReferenceIdentityComparer<T0> Instance = new ReferenceIdentityComparer<T0>();

    public bool Equals(T0 a, T0 b)
    {
        return (object)a == (object)b;
    }

    public int GetHashCode(T0 a)
    {
        return RuntimeHelpers.GetHashCode(a);
    }
}
