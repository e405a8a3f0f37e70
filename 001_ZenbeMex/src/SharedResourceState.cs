/*
 * Declares a static lock object and three arrays, shared class-wide rather than per instance.
 */
using System;

internal sealed partial class SharedResourceState : NativeSymbolBase
{
    private static readonly object syncRoot = new object();

    private static nint[] pointers;

    private static byte[] bytes;

    private static int[] values;
}
