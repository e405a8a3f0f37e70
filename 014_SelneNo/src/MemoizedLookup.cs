#nullable disable
using System;
using System.Collections;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

using System.Collections.Generic;

internal sealed class MemoizedLookup<T0, T1> : IConverter<T0, T1>
{
    private readonly Dictionary<T0, T1> m_cache;
    private readonly IConverter<T0, T1> m_func;

    public MemoizedLookup(IConverter<T0, T1> func)
    {
        m_cache = new Dictionary<T0, T1>();
        m_func = func;
    }

    public MemoizedLookup(IConverter<T0, T1> func, IEqualityComparer<T0> comparer)
    {
        m_cache = new Dictionary<T0, T1>(comparer);
        m_func = func;
    }

    public T1 Convert(T0 arg)
    {
        if (m_cache.TryGetValue(arg, out var result))
            return result;

        result = m_func.Convert(arg);
        m_cache.Add(arg, result);
        return result;
    }
}
