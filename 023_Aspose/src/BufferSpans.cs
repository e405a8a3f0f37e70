/*
 * Reinterprets the storage of a buffer value as elements of another type. CreateSpan returns a
 * read-only span of length elements starting at the buffer's first byte, and GetRefAt returns a
 * writable reference elementOffset elements in.
 */
using System;

internal sealed class BufferSpans
{
    internal static System.ReadOnlySpan<TElement> CreateSpan<TBuffer, TElement>(in TBuffer buffer, int length)
    {
        ref var r = ref System.Runtime.CompilerServices.Unsafe.AsRef(in buffer);
        ref var e = ref System.Runtime.CompilerServices.Unsafe.As<TBuffer, TElement>(ref r);
        return System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(in e, length);
    }

    internal static ref TElement GetRefAt<TBuffer, TElement>(ref TBuffer buffer, int elementOffset)
    {
        return ref System.Runtime.CompilerServices.Unsafe.Add(ref System.Runtime.CompilerServices.Unsafe.As<TBuffer, TElement>(ref buffer), elementOffset);
    }
}
