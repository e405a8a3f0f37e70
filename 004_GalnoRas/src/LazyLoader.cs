using System;
using System.IO;
using GalnoRas.Metadata.Options;

/// <summary>
/// Implements the object initializing base class.
/// </summary>
/// <typeparam name="T">Type of the object</typeparam>
internal abstract class LazyLoader<T> : IDisposable where T : class
{
    private bool isDisposed;
    private T target;
    private Stream dataStream;
    private LoadOptions loadOptions;

    /// <summary>
    /// The target object creation code.
    /// </summary>
    /// <returns>The target object</returns>
    protected abstract T CreateValue();

    internal LazyLoader(Stream stream, LoadOptions loadOptions)
    {
        // Only stores the arguments. The stream is not read until the first load.
        SetLoadOptions(loadOptions);
        SetStream(stream);
    }

    /// <summary>
    /// Gets the preset target object or creates the object on first call.
    /// </summary>
    /// <returns>The target object.</returns>
    internal T GetValue()
    {
        return EnsureValue();
    }


    /// <summary>
    /// Gets the data stream.
    /// </summary>
    internal Stream GetStream()
    {
        return dataStream;
    }

    /// <summary>
    /// Sets the data stream.
    /// </summary>
    /// <param name="value">The data stream.</param>
    private void SetStream(Stream value)
    {
        dataStream = value;
    }

    /// <summary>
    /// Gets a value indicating whether to access this data object with password.
    /// </summary>
    protected bool IsPasswordProtected()
    {
        // A password counts only when it is non-empty.
        return GetLoadOptions() != null &&
          !string.IsNullOrEmpty(GetLoadOptions().Password);
    }

    /// <summary>
    /// Check whether the target object is instantiated.
    /// </summary>
    protected bool IsLoaded()
    {
        return target != null;
    }

    /// <summary>
    /// Gets the load options.
    /// </summary>
    /// <returns>The value of load options.</returns>
    protected LoadOptions GetLoadOptions()
    {
        return loadOptions;
    }

    /// <summary>
    /// Sets the load options.
    /// </summary>
    /// <param name="value">The value of load options.</param>
    private void SetLoadOptions(LoadOptions value)
    {
        loadOptions = value;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Creates the target object if it is not created yet.
    /// </summary>
    internal void Load()
    {
        EnsureValue();
    }


    /// <summary>
    /// Calls the Dispose method of the target object.
    /// </summary>
    /// <param name="target">The target object</param>
    protected virtual void OnValueReleased(T target)
    {
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void ReleaseResources(bool disposing)
    {
        // With false the target is kept, but the object still becomes unusable.
        if (disposing)
        {
            ReleaseValue();
        }
        isDisposed = true;
    }


    private T EnsureValue()
    {
        // After disposal, both GetValue and Load throw.
        if (isDisposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }

        // There is no locking, so concurrent first calls can each run CreateValue. A null result
        // is retried on the next call.
        if (target == null)
        {
            // Rewinds so CreateValue always reads from the start. This requires a seekable,
            // non-null stream.
            GetStream().Seek(0, SeekOrigin.Begin);
            target = CreateValue();
        }
        return target;
    }


    private void ReleaseValue()
    {
        // The stream is not disposed here, and OnValueReleased does nothing unless overridden.
        if (target != null)
        {
            OnValueReleased(target);
            target = null;
        }
    }
}
