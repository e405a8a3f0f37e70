/*
 * Holds two fixed IntPtr values, -3 and -2147483646, as shared read-only statics.
 */
using System;

internal static class HandleConstants
{
    internal static readonly IntPtr SpecialHandle = new IntPtr(-3);

    internal static readonly IntPtr LegacyHandle = new IntPtr(-2147483646);
}
