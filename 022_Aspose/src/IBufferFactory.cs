/*
 * Allocation contract for element counts, typed arrays, chunked byte arrays, two-dimensional views
 * and region iterators, plus a size-range check; the non-generic GetCount returns a chunked byte
 * array.
 */
using System;
using Aspose.PSD;

internal interface IBufferFactory {
    Int64 GetCount<T>(Int64 length);
    T[] Allocate<T>(Int64 length);
    ChunkedByteArray GetCount(Int64 length);
    Block<T> CreateView<T>(Int32 width, Int32 height);
    Boolean IsInRange(UInt64 size);
    TileIterator CreateRegion<T>(Rectangle region);
}
