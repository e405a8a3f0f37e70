/*
 * Base for resources exposing a value; Dispose runs DisposeCore(true), then suppresses
 * finalization.
 */
using System;

internal abstract class DisposableResource : IDisposable
{
    public abstract object GetValue();

    public void Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void DisposeCore(bool managedResources)
    {
    }
}
