/*
 * Flags enum backed by ulong with four single-bit values, so options combine with bitwise OR; for
 * example, Transparency | MediaNegative is 1 | 4 = 5.
 */
using System;

[Flags]
internal enum MediaFlags : ulong
{
    Transparency = 1ul,
    Matte = 2ul,
    MediaNegative = 4ul,
    MediaBlackAndWhite = 8ul,
}
