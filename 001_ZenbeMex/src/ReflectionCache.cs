/*
 * Looks up a fixed set of MethodInfo objects once, in the static constructor, so later callers can
 * invoke them without repeating reflection. Most member names come from StringTable. A lookup that
 * finds no match leaves its field null. GetEmptyArrayMethod closes the cached generic Array method
 * over a chosen element type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class ReflectionCache
{
    private static readonly MethodInfo emptyArrayMethod;
    internal static readonly MethodInfo ServiceFactoryMethod;
    internal static readonly MethodInfo OkxDdfcMethod;
    internal static readonly MethodInfo DictionaryRemove;
    internal static readonly MethodInfo ConverterMethod;
    internal static readonly MethodInfo DictionaryLookup;
    internal static readonly MethodInfo MonitorTryEnter;
    internal static readonly MethodInfo MonitorEnter;

    static ReflectionCache()
    {
        emptyArrayMethod = typeof(Array).GetMethod(StringTable.cgza(1247510658));
        ServiceFactoryMethod = typeof(Func<IServiceProvider, object>).GetMethod(StringTable.cgza(1247083028), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Asks for a non-public instance method taking exactly one object parameter. The type
        // array selects that overload even if ConversionInput declares others with the same name.
        OkxDdfcMethod = typeof(ConversionInput).GetMethod("ddfc", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(object) }, null);
        DictionaryRemove = typeof(IDictionary<ScopeKey, object>).GetMethod(StringTable.cgza(1247510654), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        ConverterMethod = typeof(pnc).GetMethod("dkea", new Type[] { typeof(ConverterSource), typeof(ConversionInput) });
        DictionaryLookup = typeof(IDictionary<ScopeKey, object>).GetMethod(StringTable.cgza(1247084469), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Selects the static overload taking an object and a by-ref bool, which MakeByRefType
        // supplies. MonitorEnter below matches the overload that takes only the object.
        MonitorTryEnter = typeof(System.Threading.Monitor).GetMethod(StringTable.cgza(1247510636), BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(object), typeof(bool).MakeByRefType() }, null);
        MonitorEnter = typeof(System.Threading.Monitor).GetMethod(StringTable.cgza(1247510616), BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(object) }, null);
    }

    /// <summary>
    /// MakeGenericMethod throws unless the cached method is a generic definition with exactly one
    /// type parameter.
    /// </summary>
    [prz("ReflectionAnalysis", "IL2060:MakeGenericMethod", fkiv = "Calling Array.Empty<T>() is safe since the T doesn't have trimming annotations.")]
    internal static MethodInfo GetEmptyArrayMethod(Type elementType) => emptyArrayMethod.MakeGenericMethod(new Type[] { elementType });
}
