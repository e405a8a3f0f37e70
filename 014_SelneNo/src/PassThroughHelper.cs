/*
 * A no-op provider: GetOrAdd hands back its argument unchanged, and CreateDisposable returns null.
 */
using System;

internal sealed class PassThroughHelper : IDisposableProvider
{
    public PassThroughHelper()
    {
    }

    public T GetOrAdd<T>(T a) where T : class
    {
        return a;
    }

    public IDisposable CreateDisposable()
    {
        return null;
    }
}
