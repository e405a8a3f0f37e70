using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Runs a session and its message loop on a background STA thread. The constructor blocks until the
/// thread is ready.
/// </summary>
internal abstract class StaThreadHost
{
    private readonly AutoResetEvent readyEvent;
    private readonly NativeHandler windowProc;
    private readonly Thread thread;
    private IntPtr previousProc;

    private IDocumentSession session;

    protected bool Disposed;
    private static readonly IntPtr DefaultResult = new IntPtr(-1);

    public StaThreadHost()
    {
        readyEvent = new AutoResetEvent(false);
        // The delegate is kept in a field so it stays alive while native code holds it as the
        // window procedure.
        windowProc = new NativeHandler(OnCallback);
        thread = new Thread(Run);
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        // Blocks until Run has subclassed the window. If Run throws before Set, this wait never
        // returns.
        readyEvent.WaitOne();
    }

    protected IDocumentSession GetSession()
    {
        return session;
    }

    private void SetSession(IDocumentSession value)
    {
        session = value;
    }

    protected itx GetHandle()
    {
        return (itx)GetSession().GetCursor();
    }

    private IDocumentSession CreateSession()
    {
        Logger.LogError(StringTable2.Lookup(-2077910019));
        Logger.Log();
        IDocumentSession newSession = new ems();
        newSession.Flush();
        itx handle = newSession.GetCursor() as itx;
        NativeMethods2.bdzc(handle.asjm(), HandleConstants.etme);
        newSession.Flush();
        Logger.LogError();
        return newSession;
    }

    private void Run()
    {
        SetSession(CreateSession());
        Setup();
        // Subclasses the window and keeps the previous procedure so unhandled messages can be
        // forwarded to it.
        previousProc = NativeMethods2.bdza(GetHandle().asjm(), windowProc);
        Logger.Log(StringTable2.Lookup(-2077910500), new object[] { GetHandle() });
        readyEvent.Set();
        NativeHandleInfo message = default(NativeHandleInfo);
        // The loop runs while the session is locked. A return of -1 from message retrieval is
        // turned into a HostException carrying the Win32 error.
        while (GetSession().IsLocked())
        {
            int result = NativeMethods2.bdza(ref message, GetHandle().asjm(), 0, 0);
            if (result == -1)
            {
                int lastWin32Error = Marshal.GetLastWin32Error();
                throw new HostException(string.Format(StringTable2.Lookup(-2077910479), lastWin32Error));
            }
            NativeMethods2.bdzb(ref message);
            NativeMethods2.bdza(ref message);
        }
    }

    protected abstract void Setup();

    private IntPtr WindowProc(IntPtr hWnd, CodeSet uMsg, IntPtr wParam, IntPtr lParam)
    {
        IntPtr intPtr = OnCallback(hWnd, uMsg, wParam, lParam);
        // -1 is the sentinel meaning "not handled"; such messages go to the previous window
        // procedure.
        if (intPtr == DefaultResult)
        {
            return NativeMethods2.bdza(previousProc, hWnd, uMsg, wParam, lParam);
        }
        return intPtr;
    }

    protected virtual IntPtr OnCallback(IntPtr hWnd, CodeSet uMsg, IntPtr wParam, IntPtr lParam)
    {
        return DefaultResult;
    }

    public void Dispose3()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Session resources are released only on explicit dispose. The finalizer only marks the object
    /// as disposed.
    /// </summary>
    protected virtual void DisposeCore(bool disposing)
    {
        if (!Disposed)
        {
            if (disposing && GetSession() != null)
            {
                GetSession().Refresh();
                GetSession().Dispose();
            }
            Disposed = true;
        }
    }

    ~StaThreadHost()
    {
        Logger.Log(StringTable2.Lookup(-2077910430), new object[] { this });
        DisposeCore(disposing: false);
    }

    public abstract IPointProvider CreateFactory();

    public abstract IIndexedSource2 CreateChannel();

    public abstract IIndexLookup CreateState();
}
