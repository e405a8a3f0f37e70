/*
 * Pool that rents arrays for a requested length and can be cleared.
 */
using System;

internal interface IBufferPool<T> {
    T[] Rent(Int32 length);
    void Clear();
}
