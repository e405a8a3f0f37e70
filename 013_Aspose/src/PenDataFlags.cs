/*
 * Bit flags for pen data; each member is a distinct bit from 1 to 4096, so PenDataTransform |
 * PenDataEndCap is 5, and all thirteen together give 8191.
 */
using System;

#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

[Flags]
internal enum PenDataFlags : uint
{
    PenDataTransform = 1,
    PenDataStartCap = 2,
    PenDataEndCap = 4,
    PenDataJoin = 8,
    PenDataMiterLimit = 16,
    PenDataLineStyle = 32,
    PenDataDashedLineCap = 64,
    PenDataDashedLineOffset = 128,
    PenDataDashedLine = 256,
    PenDataNonCenter = 512,
    PenDataCompoundLine = 1024,
    PenDataCustomStartCap = 2048,
    PenDataCustomEndCap = 4096
}
