/*
 * Immutable descriptor pairing a name, a LayoutKind2 handler and a ResourceKey2, with static
 * instances and lookup tables by name and by key; ToString shows the name.
 */
using System;
using System.Collections.Generic;

sealed class ModeDescriptor
{
    readonly string name;
    readonly LayoutKind2 handler;
    readonly ResourceKey2 key;
    /// <summary>
    /// Private, so only the class itself creates instances; each argument must be non-null or
    /// ArgumentNullException is thrown.
    /// </summary>
    ModeDescriptor(string name, LayoutKind2 handler, ResourceKey2 key)
    {
        this.name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077779744));
        this.handler = handler ?? throw new ArgumentNullException(StringTable2.Lookup(-2077779171));
        this.key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077779190));
    }
    public static readonly ModeDescriptor Primary;
    public static readonly ModeDescriptor Secondary;
    public static readonly ModeDescriptor Tertiary;
    /// <summary>
    /// Tables for finding a descriptor from its name or from its key.
    /// </summary>
    internal static readonly IDictionary<string, ModeDescriptor> ByName;
    internal static readonly IDictionary<ResourceKey2, ModeDescriptor> ByKey;
    public string GetName()
    {
        return name;
    }
    internal ResourceKey2 GetKey()
    {
        return key;
    }
    public LayoutKind2 GetHandler()
    {
        return handler;
    }
    public override string ToString()
    {
        return GetName();
    }
}
