/// <summary>
/// Holds sixteen fixed Guid values, each parsed from a pooled string.
/// </summary>
internal sealed class KnownGuids
{
    /// <summary>
    /// The static initializers parse each field once, in declaration order, when the type is
    /// initialized. A pooled string that is not a valid Guid format makes the Guid constructor
    /// throw FormatException, which shows up as a TypeInitializationException on first use of any
    /// member. The fields are readonly, so callers can compare against them but cannot reassign
    /// them.
    /// </summary>
    internal static readonly System.Guid KnownGuid01 = new System.Guid(StringPool.Lookup(-187771361));
    internal static readonly System.Guid KnownGuid02 = new System.Guid(StringPool.Lookup(-187771200));
    internal static readonly System.Guid KnownGuid03 = new System.Guid(StringPool.Lookup(-187771211));
    internal static readonly System.Guid KnownGuid04 = new System.Guid(StringPool.Lookup(-187771234));
    internal static readonly System.Guid KnownGuid05 = new System.Guid(StringPool.Lookup(-187881149));
    internal static readonly System.Guid KnownGuid06 = new System.Guid(StringPool.Lookup(-187881164));
    internal static readonly System.Guid KnownGuid07 = new System.Guid(StringPool.Lookup(-187881191));
    internal static readonly System.Guid KnownGuid08 = new System.Guid(StringPool.Lookup(-187881022));
    internal static readonly System.Guid KnownGuid09 = new System.Guid(StringPool.Lookup(-187881033));
    internal static readonly System.Guid KnownGuid10 = new System.Guid(StringPool.Lookup(-187881064));
    internal static readonly System.Guid KnownGuid11 = new System.Guid(StringPool.Lookup(-187881395));
    internal static readonly System.Guid KnownGuid12 = new System.Guid(StringPool.Lookup(-187881418));
    internal static readonly System.Guid KnownGuid13 = new System.Guid(StringPool.Lookup(-187881445));
    internal static readonly System.Guid KnownGuid14 = new System.Guid(StringPool.Lookup(-187881268));
    internal static readonly System.Guid KnownGuid15 = new System.Guid(StringPool.Lookup(-187881295));
    internal static readonly System.Guid KnownGuid16 = new System.Guid(StringPool.Lookup(-187881318));
}
