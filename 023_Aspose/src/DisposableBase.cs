using System;

/// <summary>
/// Supports automatic object disposal.
/// </summary>
[Serializable]
internal class DisposableBase : IDisposable
{
    #region Variables

    /// <summary>
    /// true if this instance is disposed, otherwise - false.
    /// </summary>
    private bool disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DisposableBase"/> class.
    /// </summary>
    public DisposableBase()
    {
    }

    /// <summary>
    /// Performs internal disposal.
    /// </summary>
    ~DisposableBase()
    {
        // The finalizer passes false, so only unmanaged resources are released; managed objects
        // may already have been finalized.
        this.Dispose(false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <returns>True if this instance is disposed.</returns>
    public bool IsDisposed()
    {
        return this.disposed;
    }

    /// <summary>
    /// Disposes the object.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes additional managed resources.
    /// </summary>
    protected virtual void ReleaseManaged()
    {
    }

    /// <summary>
    /// Disposes additional unmanaged resource.
    /// </summary>
    protected virtual void ReleaseUnmanaged()
    {
    }

    /// <summary>
    /// Checks if the object is disposed and throws an
    /// exception in such case.
    /// </summary>
    protected void ThrowIfDisposed()
    {
        if (this.IsDisposed())
        {
            // The message carries the runtime type name, so derived classes report their own name.
            throw new ObjectDisposedException(this.GetType().Name);
        }
    }

    /// <summary>
    /// Disposes the object.
    /// </summary>
    /// <param name="disposing">
    /// True if is disposing managed resources.
    /// </param>
    private void Dispose(bool disposing)
    {
        // Repeated Dispose calls, or a finalizer run after Dispose, do nothing.
        if (!this.disposed)
        {
            try
            {
                // Unmanaged resources are released first, and also on the finalizer path.
                this.ReleaseUnmanaged();

                if (disposing)
                {
                    this.ReleaseManaged();
                }
            }
            finally
            {
                // The object is marked disposed even if a release throws, so a failed release is
                // never retried.
                this.disposed = true;
            }
        }
    }
    #endregion
}
