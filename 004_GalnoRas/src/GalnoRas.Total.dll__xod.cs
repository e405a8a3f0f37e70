/*
 * Holds a set of System.Type values that must pass checks before they are stored. Add rejects
 * null, void, non-public, generic and array types and types already present. Remove and Clear pass
 * through to the underlying list, and enumeration yields the stored types. The constructor is
 * internal, so only this assembly can create instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class TypeCollection : IEnumerable<Type>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ChangeList<Type> types = new ChangeList<Type>();

    internal TypeCollection()
    {
    }

    public void Add(Type type)
    {
        ArgumentGuard.alts(type, "type");
        // The checks run in this order, so a type that fails several of them reports the first
        // failure; for example, a non-public generic type gets the "visible" message.
        if (TypeHelpers.IsVoidType(type))
        {
            throw new ArgumentException("The type must be non-void.", "type");
        }
        if (!TypeHelpers.IsPublicType(type))
        {
            throw new ArgumentException("The type must be visible.", "type");
        }
        if (TypeHelpers.IsGenericTypeOrParameter(type))
        {
            throw new ArgumentException("The type must be non-generic.", "type");
        }
        if (type.IsArray)
        {
            throw new ArgumentException("The type must be non-array.", "type");
        }
        // The duplicate test runs last, after the type is known to be valid, and rejects a second
        // Add of the same type.
        if (types.__n9472f1cd28f552a6344adb3e(type))
        {
            throw new ArgumentException("The type is already added.", "type");
        }
        types.__n7ee70d3848ecf7d14ea7c27d(type);
    }

    public void Remove(Type type)
    {
        ArgumentGuard.alts(type, "type");
        // Null is guarded here as well, but no other check is made before the call on the list.
        types.__n417d7b2d537f9c5fcb668c30(type);
    }

    public void Clear()
    {
        types.__n483d662051164b35533c3a7c();
    }

    public IEnumerator<Type> GetEnumerator()
    {
        return types.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int GetCount()
    {
        return types.__n16143fda5fa40d51aadf81ce();
    }
}
