/*
 * Generic Acquire returns its argument unchanged; parameterless Acquire returns null, not a
 * disposable scope.
 */
using System;

internal sealed class PassThroughProvider : IScopeFactory
{
    public PassThroughProvider()
    {
    }

    public T Acquire<T>(T value) where T : class
    {
        return value;
    }

    public IDisposable Acquire()
    {
        return null;
    }
}
