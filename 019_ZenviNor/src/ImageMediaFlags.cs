/*
 * Combinable single-bit flags for transparency, matte and media attributes of an image.
 */
using System;

[Flags]
internal enum ImageMediaFlags : ulong
{
    Transparency = 1ul,
    Matte = 2ul,
    MediaNegative = 4ul,
    MediaBlackAndWhite = 8ul,
}
