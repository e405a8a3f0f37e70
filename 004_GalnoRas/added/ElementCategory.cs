using System;

/// <summary>
/// The HTML content categories an element belongs to; an element can be in several, so the
/// values combine as flags.
/// </summary>
[Flags]
internal enum ElementCategory
{
    None = 0,
    Metadata = 1,
    Flow = 2,
    Sectioning = 4,
    Heading = 8,
    Phrasing = 16,
    Embedded = 32,
    Interactive = 64,
    FormAssociated = 128
}
