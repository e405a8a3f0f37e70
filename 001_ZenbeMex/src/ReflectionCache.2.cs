/*
 * Looks up MethodInfo objects once, in static readonly fields, so callers can reuse them without
 * repeating the reflection. Most names come from StringTable2.Lookup. NodeData's method is found
 * by the literal name "ermy" as a non-public instance method taking one object, and
 * ValueBuilder2.Resolve is found by nameof with an exact parameter list. MakeArrayEmpty closes the
 * generic method cached in ArrayEmptyMethod over a caller-given element type.
 */
using System;
using System.Reflection;

internal static class ReflectionCache
{
    #region Reflected members

    private static readonly MethodInfo ArrayEmptyMethod = typeof(Array)
        .GetMethod(StringTable2.Lookup(-2076530155));

    internal static readonly MethodInfo ServiceFactoryMethod = typeof(Func<IServiceProvider, object>)
        .GetMethod(StringTable2.Lookup(-2076845836), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    internal static readonly MethodInfo NodeDataMethod = typeof(NodeData)
        .GetMethod(
        "ermy",
        BindingFlags.NonPublic | BindingFlags.Instance,
        null,
        new[] { typeof(object) },
        null);

    internal static readonly MethodInfo DictionaryFirstMethod = typeof(System.Collections.Generic.IDictionary<CacheKey2, object>)
        .GetMethod(StringTable2.Lookup(-2076530175), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    internal static readonly MethodInfo ValueBuilderResolveMethod = typeof(ValueBuilder2)
        .GetMethod(nameof(ValueBuilder2.Resolve), new Type[] { typeof(ConversionContext2), typeof(NodeData) });

    internal static readonly MethodInfo DictionarySecondMethod = typeof(System.Collections.Generic.IDictionary<CacheKey2, object>)
        .GetMethod(StringTable2.Lookup(-2076844715), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Both Monitor lookups pass explicit parameter types, one with a by-reference bool, which
    /// GetMethod uses to choose among overloads sharing a name.
    /// </summary>
    internal static readonly MethodInfo MonitorTryEnter = typeof(System.Threading.Monitor)
        .GetMethod(StringTable2.Lookup(-2076530121), BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(object), typeof(bool).MakeByRefType() }, null);

    internal static readonly MethodInfo MonitorEnter = typeof(System.Threading.Monitor)
        .GetMethod(StringTable2.Lookup(-2076530141), BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(object) }, null);

    #endregion

    /// <summary>
    /// The closed method is not stored in this class; each call returns it to the caller.
    /// </summary>
    [xqg("ReflectionAnalysis", "IL2060:MakeGenericMethod", fkpa = "Calling Array.Empty<T>() is safe since the T doesn't have trimming annotations.")]
    internal static MethodInfo MakeArrayEmpty(Type elementType)
    {
        return ArrayEmptyMethod.MakeGenericMethod(elementType);
    }
}
