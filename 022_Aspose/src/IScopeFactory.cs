/*
 * The generic overload returns an item of the same reference type it receives; the other overload
 * returns an IDisposable, which fits a using block.
 */
using System;

internal interface IScopeFactory {
    T Acquire<T>(T item) where T : class;
    IDisposable Acquire();
}
