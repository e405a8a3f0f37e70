using System;

///<summary>
/// Options that control how driver strings are laid out.
///</summary>
[Flags]
internal enum DriverStringOptions : uint
{
    ///<summary>
    /// Look up glyphs through the character map.
    ///</summary>
    DriverStringOptionsCmapLookup = 1,

    ///<summary>
    /// Lookup vertical text metrics rather than horizontal.
    ///</summary>
    DriverStringOptionsVertical = 2,

    /// <summary>
    /// Return real advance instead of ideal advance.
    /// </summary>
    DriverStringOptionsRealizedAdvance = 4,

    /// <summary>
    /// Limit subpixel precision.
    /// </summary>
    DriverStringOptionsLimitSubpixel = 8,
}
