/*
 * Reinterprets a value-type buffer as elements of another type without copying, either as a
 * read-only span or as a reference to one element.
 */
#pragma warning disable MA0048 // File name must match type name

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class SpanHelper
{
    internal static ReadOnlySpan<TElement> CreateReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
        => MemoryMarshal.CreateReadOnlySpan(in Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef(in buffer)), length);

    /// <summary>
    /// No bounds check is made, so the index must stay within the buffer's storage.
    /// </summary>
    internal static ref TElement GetUnsafeElementAt<TBuffer, TElement>(ref TBuffer buffer, int index)
        => ref Unsafe.Add(ref Unsafe.As<TBuffer, TElement>(ref buffer), index);
}
