/*
 * Static build metadata made of strings looked up by numeric key in ResourceCache, two fixed
 * integers and a parsed date, all set when the class initializes.
 */
using System;
using System.Globalization;

[Marker]
internal static class BuildConstants
{
    public static readonly string label = ResourceCache.Lookup(596686887);
    /// <summary>
    /// Uses the same key as label, so both fields hold the same string.
    /// </summary>
    public static readonly string alias = ResourceCache.Lookup(596686887);
    public static readonly string tag = ResourceCache.Lookup(596687045);
    public static readonly int blockSize = 22;
    public static readonly int level = 3;
    /// <summary>
    /// The culture name also comes from ResourceCache, and a value that cannot be parsed throws
    /// during type initialization.
    /// </summary>
    public static readonly DateTime expiresOn = DateTime.Parse(ResourceCache.Lookup(596686948), (IFormatProvider)CultureInfo.CreateSpecificCulture(ResourceCache.Lookup(596686933)));
}
