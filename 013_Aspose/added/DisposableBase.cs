using System;

/// <summary>
/// Base of the disposable parts: Dispose runs once, and hands on to the release hooks that subclasses override.
/// </summary>
internal abstract class DisposableBase : IDisposable
{
    private bool disposed;

    public void Dispose()
    {
        if (this.disposed)
        {
            return;
        }

        this.disposed = true;
        this.ReleaseResources();
        this.ReleaseBuffers();
        this.Release();
    }

    protected virtual void ReleaseResources()
    {
    }

    protected virtual void ReleaseBuffers()
    {
    }

    protected virtual void Release()
    {
    }
}
