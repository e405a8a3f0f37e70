/*
 * Generic buffer contract that reads a requested count of items or writes an array of items.
 */
using System;

internal interface IArrayBuffer<T> {
    T[] ReadItems(Int32 count);
    void WriteItems(T[] items);
}
