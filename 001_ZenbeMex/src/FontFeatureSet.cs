using System;

/// <summary>
/// Specifies options that apply to a new typeface.
/// </summary>
[Flags]
internal enum FontFeatureSet
{
    /// <summary>
    /// No feature.
    /// </summary>
    None = 0,

    /// <summary>
    /// Alternative glyphs for the characters in the composition. 
    /// </summary>
    Standard = 0x01,

    /// <summary>
    /// Characters that may change shape when they are used with certain other characters.
    /// </summary>
    Contextual = 0x02,

    /// <summary>
    /// Glyphs that represent a historical feature for a glyph that is now obsolete, 
    /// such as 'long s' or ct ligatures in traditional typography.
    /// </summary>
    Historical = 0x04,

    /// <summary>
    /// Glyphs that are not required, but which may be used to enhance the document.
    /// </summary>
    Discretional = 0x08,

    /// <summary>
    /// All features.
    /// </summary>
    All = 0x0F,

    /// <summary>
    /// Default.
    /// </summary>
    Default = None
}
