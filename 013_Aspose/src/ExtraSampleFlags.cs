/*
 * Bit flags for extra sample meanings; each member is one bit, so Transparency | Matte is 3.
 */
using System;

#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

[Flags]
internal enum ExtraSampleFlags : ulong
{
    Transparency = 1,
    Matte = 2,
    MediaNegative = 4,
    MediaBlackAndWhite = 8
}
