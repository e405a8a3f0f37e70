/*
 * Abstract base that leaves most members to subclasses and owns the disposables attached to it.
 * Attach adds items under a lock shared by every instance. Dispose disposes them in attachment
 * order and clears the list. The finalizer path touches none of them and only logs the type name
 * and the remaining count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal abstract class DocumentFactoryBase : IDocumentSession2, IDisposable
{
    public DocumentFactoryBase()
    {
    }

    public abstract IDocumentSession Open(int first, int second, int third, int fourth, string name, CodeResult result, CreateFlags flags, ControlContainer container);

    public abstract IEvaluator2 GetConnection();

    public abstract IRawSession BeginEdit(CodeResult result, INativeHandleHolder handleHolder, IRawSession session, bool flag, int start, int end, AccessFlags2 access);

    public abstract ConnectionProxy.KeyFactory GetTransaction();

    public abstract IIndexedSource2 GetCursor();

    public abstract IPointProvider GetSettings();

    public abstract IIndexLookup GetOptions();

    public virtual ITextMetrics GetStatistics()
    {
        // Returns a new default object on each call unless a subclass overrides it.
        return new DefaultRecordStore();
    }

    [Obsolete]
    public virtual IListProvider GetMetadata()
    {
        return new BorderGrid();
    }

    public void Attach(IDisposable disposable)
    {
        // The lock object is static, so Attach and Dispose on all instances contend for one lock.
        object obj = DocumentFactoryBase.syncRoot;
        lock (obj)
        {
            this.disposables.Add(disposable);
        }
    }
    
    public void Dispose()
    {
        DisposeCore(true);
        // Stops the finalizer from later logging an object that was already disposed.
        GC.SuppressFinalize(this);
    }
    
    protected virtual void DisposeCore(bool disposing)
    {
        // The flag makes later calls do nothing.
        if (!this.disposed)
        {
            if (disposing)
            {
                object obj = DocumentFactoryBase.syncRoot;
                lock (obj)
                {
                    foreach (IDisposable item in this.disposables)
                    {
                        item.Dispose();
                    }
                    this.disposables.Clear();
                }
            }
            else
            {
                // During finalization the attached objects may already be finalized, so they are
                // only counted, not disposed.
                Logger.Log(StringTable2.Lookup(-2077886540), new object[] { base.GetType().FullName, this.disposables.Count });
            }
            this.disposed = true;
        }
    }

    ~DocumentFactoryBase()
    {
        DisposeCore(false);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool disposed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object syncRoot = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IDisposable> disposables = new List<IDisposable>();
}
