/*
 * Converts a 64-bit position into a 64-bit offset.
 */
using System;

internal interface IOffsetConverter {
    Int64 ToOffset(Int64 position);
}
