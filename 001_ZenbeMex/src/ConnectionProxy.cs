/*
 * Wraps an IRawSession and keeps a process-wide registry, activeSessions, that maps each
 * ConnectionKey to its live proxy, guarded by the static sync lock. The full constructor builds
 * either a NullSession (when message and error reporter are both null) or a session from a
 * PoolFactory picked by the Debug flag, then registers the proxy. The key-based constructors build
 * a NullSession for a given or freshly made key. Dispose deregisters the proxy, and Current()
 * looks up the entry for the key that the keyFactory delegate returns. Most instance members
 * forward straight to the wrapped session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;

internal sealed class ConnectionProxy : IRawSession, IDisposable, ISessionHolder
{
    #region Platform specific

    /// <summary>
    /// Runs only if Dispose() was never called; the false path deregisters and logs an error but
    /// leaves the session alone.
    /// </summary>
    ~ConnectionProxy()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        // Stops the finalizer from running Dispose(false) a second time after an explicit Dispose.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Protected implementation of Dispose pattern.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    private void Dispose(bool disposing)
    {
        // The body runs unless both this proxy's flag and the session report disposed, so a
        // repeated call is skipped only once both agree.
        if (!IsDisposed())
        {
            // Same lock as the constructors and Current(), so the registry is never changed while
            // another thread enumerates or queries it.
            lock (sync)
            {
                // Deregister this document.
                RemoveActive(this);
            }

            // The session is disposed only on an explicit Dispose; on the finalizer path other
            // managed objects may already have been finalized.
            if (disposing)
            {
                Logger.Log(StringTable2.Lookup(-2076552569), new object[] { ((ISessionHolder)this).GetKey().ToString() });
                if (session != null)
                    session.Dispose();
            }
            else
            {
                Logger.LogError(StringTable2.Lookup(-2076552542));
            }

            SetDisposed(true);
        }
    }

    #endregion Platform specific


    /// <summary>
    /// Defaults to hash depth 1, zero table entries, no access flags and locators not legal.
    /// </summary>
    public ConnectionProxy(CodeResult message, INativeHandleHolder errorReporter) : this(message, errorReporter, 1, 0, AccessFlags2.None, false)
    {
    }

    public ConnectionProxy(CodeResult message, INativeHandleHolder errorReporter, bool locatorsLegalIfNoErrorReporter)
        : this(message, errorReporter, 1, 0, AccessFlags2.None, locatorsLegalIfNoErrorReporter)
    {
    }

    public bool IsAlive()
    {
        return session.IsAlive();
    }

    public void ResetWith(INativeHandleHolder errorReporter)
    {
        session.ResetWith(errorReporter);
    }

    /// <summary>
    /// Establishes this instance as the main document.
    /// </summary>
    public void EnsureCurrent()
    {
        // Throws unless the registry entry for the current key is this very object, then lets the
        // session make itself current.
        if (Current() != this)
            throw new MessageException();

        session.EnsureCurrent();
    }

    public delegate nint NativeStringResolver(string value);

    public delegate ConnectionKey KeyFactory();

    #region instances

    /// <summary>
    /// The whole construction, including factory calls and registration, runs under the static
    /// lock.
    /// </summary>
    public ConnectionProxy(CodeResult message, INativeHandleHolder errorReporter, int hashDepth, int hashTableEntries, AccessFlags2 flags, bool locatorsLegalIfNoErrorReporter)
    {
        lock (sync)
        {
            // Overwrites the static started flag on every construction, not just the first.
            SetStarted(locatorsLegalIfNoErrorReporter);

            bool dummyImp = false;

            // Both arguments null selects a null session; exactly one null is an error.
            if (message == null && errorReporter == null)
            {
                dummyImp = true;
            }
            else
            {
                if (message == null)
                {
                    throw new ArgumentNullException(StringTable2.Lookup(-2076553118), StringTable2.Lookup(-2076553057));
                }
                if (errorReporter == null)
                {
                    throw new ArgumentNullException(StringTable2.Lookup(-2076553037), StringTable2.Lookup(-2076553048));
                }
            }

            // Out-of-range sizes are clamped instead of rejected: a hash depth of 0 or -3 becomes
            // 1, and negative entry counts become 0.
            if (hashDepth <= 0)
            {
                hashDepth = 1;
            }
            if (hashTableEntries < 0)
            {
                hashTableEntries = 0;
            }

            Logger.LogWarning(StringTable2.Lookup(-2076553012));

            // The finally block runs Logger.LogError() whether construction succeeds or throws.
            try
            {
                Logger.Log();

                Logger.Log(StringTable2.Lookup(-2076552980), new object[] { message });
                Logger.Log(StringTable2.Lookup(-2076552428), new object[] { errorReporter });
                Logger.Log(StringTable2.Lookup(-2076552387), new object[] { flags });
                Logger.Log(StringTable2.Lookup(-2076552355), new object[] { hashDepth, hashTableEntries });

                // Null when pooling is off or the registry is empty; otherwise the first non-null
                // entry in dictionary enumeration order.
                IRawSession parent = FindFirstActive();

                if (dummyImp)
                    session = new NullSession();
                else
                {
                    IDocumentSession2 factory = null;
                    // Only the Debug bits of flags pick the factory: none set uses the default
                    // pool, and Debug uses the alternate one.
                    switch (flags & AccessFlags2.Debug)
                    {
                        case AccessFlags2.None:
                            factory = PoolFactory.GetDefault();
                            break;
                        case AccessFlags2.Debug:
                            factory = PoolFactory.GetAlternate();
                            break;
                    }

                    // The static key factory is taken from the first factory used and kept for all
                    // later proxies.
                    if (keyFactory == null)
                    {
                        keyFactory = factory.GetTransaction();
                    }
                    session = factory.BeginEdit(message, errorReporter, parent, caching, hashDepth, hashTableEntries, flags);
                    // The key is cached so GetKey still has a value whenever the session is null.
                    cachedKey = ((ISessionHolder)session).GetKey();
                    factory.Attach(this);
                }

                // A proxy with a key already registered replaces the old entry, with a warning
                // logged.
                AddActive(this);

                return;
            }
            finally
            {
                Logger.LogError();
            }
        }
    }

    /// <summary>
    /// Both delegates are checked before the lock is taken; a missing one gives an
    /// ArgumentNullException with no message.
    /// </summary>
    public ConnectionProxy(ConnectionKey id, NativeStringResolver stringResolver, KeyFactory idFactory)
    {
        if (stringResolver == null || idFactory == null)
        {
            throw new ArgumentNullException();
        }
        SingletonHost.GetInstance();

        lock (sync)
        {
            // An empty id is replaced by the factory's key; if that is empty too, construction
            // fails with ThreadAffinityException.
            if (id == ConnectionKey.Empty)
            {
                id = idFactory();
            }
            if (id == ConnectionKey.Empty)
            {
                throw new ThreadAffinityException();
            }
            // Unlike AddActive, this path rejects a key that is already registered rather than
            // overwriting it.
            if (activeSessions.ContainsKey(id))
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076552324));
            }

            session = new NullSession(id, stringResolver);
            keyFactory = idFactory ?? keyFactory;
            AddActive(this);
        }

        // Runs outside the lock, after the proxy is already visible in the registry.
        session.EnsureCurrent();
    }

    /// <summary>
    /// Goes through the six-argument constructor, which ends in the delegate-based constructor.
    /// </summary>
    public ConnectionProxy(ConnectionKey id, INativeHandleHolder errorReporter)
        : this(id, errorReporter, null, 1, 0, AccessFlags2.None)
    {
    }

    /// <summary>
    /// Chains to the delegate-based constructor with a handler from ReflectionBridge and the
    /// default pool's key factory.
    /// </summary>
    public ConnectionProxy(ConnectionKey id, INativeHandleHolder errorHandler, IRawSession parent, int hashDepth, int hashTableEntries, AccessFlags2 flags)
        : this(id, ReflectionBridge.CreatePlatformHandler(), PoolFactory.GetDefault().GetTransaction())
    {
    }

    #endregion instances
    #region detail


    /// <summary>
    /// Read by FindFirstActive; when false, new sessions get no parent.
    /// </summary>
    private static bool pooling = true;

    /// <summary>
    /// Passed to every BeginEdit call made by the full constructor.
    /// </summary>
    private static bool caching = true;

    private static readonly object sync = new object();

    /// <summary>
    /// Values are the proxies themselves, stored as IRawSession, keyed by each proxy's GetKey().
    /// </summary>
    private static readonly Dictionary<ConnectionKey, IRawSession> activeSessions = new Dictionary<ConnectionKey, IRawSession>();

    private static bool started;

    #endregion detail


    /// <summary>
    /// String form, hash and equality all come from the key, so two proxies with the same key
    /// compare equal.
    /// </summary>
    public override string ToString()
    {
        return ((ISessionHolder)this).GetKey().ToString();
    }

    public override int GetHashCode()
    {
        return ((ISessionHolder)this).GetKey().GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is ConnectionProxy && ((ISessionHolder)this).GetKey() == (obj as ISessionHolder).GetKey();
    }


    /// <summary>
    /// Callers hold sync; a duplicate key is logged and overwritten rather than rejected.
    /// </summary>
    private static void AddActive(ISessionHolder holder)
    {
        ConnectionKey key = holder.GetKey();

        if (!activeSessions.ContainsKey(key))
        {
            activeSessions.Add(key, (IRawSession)holder);
            return;
        }

        Logger.Log(StringTable2.Lookup(-2076552312), new object[] { key });
        Logger.LogWarning(StringTable2.Lookup(-2076552240));
        activeSessions[key] = (IRawSession)holder;
    }


    /// <summary>
    /// A missing key is only logged, so removing twice does not throw.
    /// </summary>
    private static void RemoveActive(ISessionHolder holder)
    {
        ConnectionKey key = holder.GetKey();

        if (activeSessions.ContainsKey(key))
        {
            activeSessions.Remove(key);
            return;
        }

        Logger.Log(StringTable2.Lookup(-2076552216), new object[] { key });
    }


    private static IRawSession FindFirstActive()
    {
        if (IsPooling())
        {
            foreach (IRawSession doc in activeSessions.Values)
            {
                if (doc != null)
                    return doc;
            }
        }
        return null;
    }


    /// <summary>
    /// Not under the lock; an empty key from the factory is an InvalidOperationException.
    /// </summary>
    public static ConnectionProxy CreateFromFactory()
    {
        ConnectionKey key = keyFactory.Invoke();

        if (key == ConnectionKey.Empty)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076552627));
        }

        return CreateFor(key);
    }


    public static ConnectionProxy CreateFor(ConnectionKey key)
    {
        if (key == ConnectionKey.Empty)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076552566));
        }

        // The null error reporter picks the key-based overload, which throws if the key is already
        // registered.
        return new ConnectionProxy(key, (INativeHandleHolder)null);
    }


    /// <summary>
    /// Throws ThreadAffinityException when no registered proxy matches the current key.
    /// </summary>
    public static void EnsureRegistered()
    {
        if (Current() == null)
        {
            throw new ThreadAffinityException();
        }
    }

    #region accessors


    /// <summary>
    /// Returns null for an empty registry, for a key whose handle is zero, or for a key that is not
    /// registered.
    /// </summary>
    public static IRawSession Current()
    {
        lock (sync)
        {
            if (activeSessions.Count > 0)
            {
                ConnectionKey key = keyFactory.Invoke();

                // A key with a zero handle means no current context; a key that is not registered
                // yields null.
                if (key.GetHandle() != IntPtr.Zero)
                {
                    IRawSession found;
                    activeSessions.TryGetValue(key, out found);
                    return found;
                }
            }
            return null;
        }
    }


    public static bool IsPooling()
    {
        return pooling;
    }


    public static void SetPooling(bool enable)
    {
        pooling = enable;
    }


    public static bool IsCaching()
    {
        return caching;
    }


    public static void SetCaching(bool enable)
    {
        caching = enable;
    }


    public bool IsEnabled()
    {
        return enabled;
    }


    public void SetEnabled(bool value)
    {
        enabled = value;
    }


    public void Reset()
    {
        session.Reset();
    }


    public bool IsOpen()
    {
        return session.IsOpen();
    }


    /// <summary>
    /// True only when this proxy's flag and the session both say disposed.
    /// </summary>
    public bool IsDisposed()
    {
        return disposed && session.IsDisposed();
    }


    private void SetDisposed(bool value)
    {
        disposed = value;
    }


    public void ApplyFlag(bool value)
    {
        session.ApplyFlag(value);
    }


    public int GetTimeout()
    {
        return session.GetTimeout();
    }


    public void ApplyLimit(int order)
    {
        session.ApplyLimit(order);
    }


    public void SetOptions(INativeHandleHolder options)
    {
        session.SetOptions(options);
    }


    public CodeResult GetConfiguration()
    {
        return session.GetConfiguration();
    }


    public static bool IsStarted()
    {
        return started;
    }


    protected static void SetStarted(bool loading)
    {
        started = loading;
    }
    #endregion accessors

    IRawSession ISessionHolder.GetSession()
    {
        return session;
    }


    /// <summary>
    /// Refreshes the cached key from the session whenever there is one, so a changed session key
    /// shows up here.
    /// </summary>
    ConnectionKey ISessionHolder.GetKey()
    {
        if (session != null)
            cachedKey = ((ISessionHolder)session).GetKey();

        return cachedKey;
    }
    #region helpers

    /// <summary>
    /// Copies the string to unmanaged ANSI memory and frees it after the session returns, so the
    /// session must not keep that pointer.
    /// </summary>
    nint ISessionHolder.ResolveString(string no)
    {
        nint noNative = Marshal.StringToHGlobalAnsi(no);

        nint result = (session as ISessionHolder).ResolveString(noNative);

        Marshal.FreeHGlobal(noNative);

        return result;
    }


    nint ISessionHolder.ResolveString(nint no)
    {
        return (session as ISessionHolder).ResolveString(no);
    }

    #endregion helpers
}
