/*
 * Generic stack with push, pop, peek, a pop of several items at once, and a count.
 */
using System;

internal interface IStack<T> {
    void Push(T item);
    T Pop();
    T Peek();
    T[] PopRange(Int32 count);
    Int32 GetCount();
}
