/*
 * Registers class instances through Track and opens disposable scopes.
 */
using System;

interface IScopeProvider
{
    T Track<T>(T item)
        where T : class;

    System.IDisposable CreateScope();
}
