/// <summary>
/// Holds a native handle value together with ownership, suspended, detached and validity flags and
/// two cap providers, exposed as plain get/set pairs. ReadHandle and WriteHandle go through the
/// same accessors as GetHandle and Handle. Disposal from Dispose or the finalizer runs only once,
/// and only an owned handle has its stored value reset to zero. The valid flag is fixed at
/// construction.
/// </summary>
internal sealed class NativeHandleHolder : INativeHandleHolder, System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private nint handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool ownsHandle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool disposed;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool suspended;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool detached;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool valid = true;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private CountProvider startCap;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private CountProvider endCap;
    
    public NativeHandleHolder(nint handle, bool ownsHandle, bool valid)
    {
        this.handle = handle;
        this.ownsHandle = ownsHandle;
        this.valid = valid;
    }

    public NativeHandleHolder(nint handle, bool ownsHandle, bool valid, CountProvider startCap, CountProvider endCap)
        : this(handle, ownsHandle, valid)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public nint GetHandle()
    {
        return handle;
    }

    public void Handle(nint value)
    {
        handle = value;
    }

    internal bool Suspended()
    {
        return suspended;
    }

    internal void Suspended(bool value)
    {
        suspended = value;
    }

    internal bool Detached()
    {
        return detached;
    }

    internal void Detached(bool value)
    {
        detached = value;
    }

    public bool Valid()
    {
        return valid;
    }

    public override string ToString()
    {
        // The handle value is formatted into a looked-up format string.
        return string.Format(StringTable2.Lookup(-2077900338), (object)GetHandle());
    }

    public nint ReadHandle()
    {
        return GetHandle();
    }

    public void WriteHandle(nint value)
    {
        Handle(value);
    }

    public CountProvider StartCap()
    {
        return startCap;
    }

    public void StartCap(CountProvider value)
    {
        startCap = value;
    }

    public CountProvider EndCap()
    {
        return endCap;
    }

    public void EndCap(CountProvider value)
    {
        endCap = value;
    }

    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// The disposing argument is not consulted, so explicit disposal and finalization take the same
    /// path. After the first call the disposed flag makes every later call return at once, and a
    /// handle that is not owned keeps its value.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        if (ownsHandle)
        {
            handle = System.IntPtr.Zero;
        }
        disposed = true;
    }

    ~NativeHandleHolder()
    {
        Dispose(false);
    }
}
