/*
 * Exposes the type list held by a MergeContext2 as a collection: add, remove, clear, enumeration
 * and count all go straight to context.GetTypes(), so changes made here and through the context
 * affect the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TypeCollection2 : IEnumerable<Type>
{
    private readonly MergeContext2 context;

    internal TypeCollection2(MergeContext2 context)
    {
        this.context = context;
    }

    public void Add(Type type)
    {
        this.context.GetTypes().Add(type);
    }

    public void Remove(Type type)
    {
        this.context.GetTypes().Remove(type);
    }

    public void Clear()
    {
        this.context.GetTypes().Clear();
    }

    public IEnumerator<Type> GetEnumerator()
    {
        return this.context.GetTypes().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count()
    {
        return this.context.GetTypes().GetCount();
    }
}
