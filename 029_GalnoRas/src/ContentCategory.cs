/*
 * Combinable bit flags for content categories; one bit each, packed into one byte.
 */
using System;

[Flags]
internal enum ContentCategory : byte
{
    None = 0,
    Metadata = 1,
    Flow = 2,
    Sectioning = 4,
    Heading = 8,
    Phrasing = 16,
    Embedded = 32,
    Interactive = 64,
    /// <summary>
    /// Uses the top bit (128), so a ninth flag would not fit the byte.
    /// </summary>
    FormAssociated = 128
}
