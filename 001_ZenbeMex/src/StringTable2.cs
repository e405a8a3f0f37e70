/*
 * Declares seventeen static read-only resource key strings and a ResourceKeys list in a static
 * partial class. Because they are readonly, only a static initializer or the static constructor
 * can assign them.
 */
using System.Collections.Generic;

internal static partial class StringTable2
{
    public static readonly string ResourceKey01;
    public static readonly string ResourceKey02;
    public static readonly string ResourceKey03;
    public static readonly string ResourceKey04;
    public static readonly string ResourceKey05;
    public static readonly string ResourceKey06;
    public static readonly string ResourceKey07;
    public static readonly string ResourceKey08;
    public static readonly string ResourceKey09;
    public static readonly string ResourceKey10;
    public static readonly string ResourceKey11;
    public static readonly string ResourceKey12;
    public static readonly string ResourceKey13;
    public static readonly string ResourceKey14;
    public static readonly string ResourceKey15;
    public static readonly string ResourceKey16;
    public static readonly string ResourceKey17;
    /// <summary>
    /// Readonly fixes only the list reference; the items can still change through IList.
    /// </summary>
    public static readonly IList<string> ResourceKeys;
}
