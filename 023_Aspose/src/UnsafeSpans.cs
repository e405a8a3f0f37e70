/*
 * Reinterprets memory of one type as elements of another without copying. CreateSpan returns a
 * read-only span of length elements starting at buffer, and GetRefAt returns a reference to the
 * element at index.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal sealed class UnsafeSpans
{
    internal static ReadOnlySpan<TElement> CreateSpan<TBuffer, TElement>(in TBuffer buffer, int length)
    {
        return MemoryMarshal.CreateReadOnlySpan(ref Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef(in buffer)), length);
    }
    internal static ref TElement GetRefAt<TBuffer, TElement>(ref TBuffer source, int index)
    {
        return ref Unsafe.Add(ref Unsafe.As<TBuffer, TElement>(ref source), index);
    }
}
