/*
 * Keeps a one-to-one map between names and ResourceKey2 values in both directions, plus one
 * component per key, seeded by the static constructor with a single entry bound to
 * DefaultComponent. Name lookups go through emoq and then emoo, and return null when either step
 * yields null.
 */
using System;
using System.Collections.Generic;

static partial class EntryRegistry2
{
    /// <summary>
    /// Name lookups ignore case, so names that differ only in case count as the same name.
    /// </summary>
    static readonly Dictionary<string, ResourceKey2> keysByName;
    static readonly Dictionary<ResourceKey2, DeferredResolverBase> componentsByKey;
    static readonly Dictionary<ResourceKey2, string> namesByKey;
    static EntryRegistry2()
    {
        keysByName = new Dictionary<string, ResourceKey2>(StringComparer.OrdinalIgnoreCase);
        componentsByKey = new Dictionary<ResourceKey2, DeferredResolverBase>();
        namesByKey = new Dictionary<ResourceKey2, string>();
        Register(StringTable2.Lookup(-2077904564), FontKeys.dpso, DefaultComponent.Instance);
    }
    static PackedKey CreatePackedKey(ExpressionContext context, string text)
    {
        var key = new PackedKey(context, NumberParser2.etry(text));
        BigNumberMath.enem(key.bduo());
        return key;
    }
    static ExpressionContext PassThrough(ExpressionContext context)
    {
        return context;
    }
    static BigNumber CreateNumber(string text)
    {
        return new BigNumber(1, NumberParser2.etry(text));
    }
    static void Register(string name, ResourceKey2 key, DeferredResolverBase component)
    {
        // Each Dictionary.Add throws ArgumentException on a duplicate, so a name, in any casing,
        // or a key can be registered only once.
        keysByName.Add(name, key);
        namesByKey.Add(key, name);
        componentsByKey.Add(key, component);
    }
    public static GradientFill2 FindValueByName(string name)
    {
        var key = emoq(name);
        if (key != null)
            return ResolveValue(key);
        return null;
    }
    public static DeferredResolverBase FindComponentByName(string name)
    {
        var key = emoq(name);
        if (key != null)
            return emoo(key);
        return null;
    }
    public static GradientFill2 ResolveValue(ResourceKey2 key)
    {
        // When emoo returns null the null-conditional call returns null and arln is not called.
        return emoo(key)?.arln();
    }
    internal sealed class DefaultComponent : DeferredResolverBase
    {
        /// <summary>
        /// The constructor is private, so Instance is the only DefaultComponent.
        /// </summary>
        DefaultComponent()
        {
        }
        internal static readonly DeferredResolverBase Instance = new DefaultComponent();
    }
}
