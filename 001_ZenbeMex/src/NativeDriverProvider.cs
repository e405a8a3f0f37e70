/*
 * Finds, loads and initialises a native rendering library on first use, and hands its handles to
 * the sessions, contexts and renderers it creates. GetLibraryRegID runs the directory scan once
 * under a lock. Each candidate file is registered with DeviceDriver and given a library handle and
 * an initialised EglNative display. A candidate is accepted only if TableLoader.CollectSubtrees
 * succeeds for its id. The accepted id and both handles stay in fields until Dispose terminates
 * the display, releases the library and unregisters the id.
 */
using System;
using System.IO;

/// <summary>
/// Loads a native rendering library and creates the objects that work with it.
/// </summary>
internal sealed partial class NativeDriverProvider : DocumentFactoryBase
{
    /// <summary>
    /// Zero means no library has been chosen yet. GetSuitableLibrary never returns zero, because it
    /// throws instead.
    /// </summary>
    private int mRegistrationId;
    private IntPtr mLibraryHandle;
    private IntPtr mDisplayHandle;
    private IIndexLookup mStateWatcher;
    private NativeEventWatcher mEventWatcher;

    public NativeDriverProvider()
    {
        Logger.LogWarning(StringTable2.Lookup(-2077896185));
    }

    /// <summary>
    /// Any member that needs the handles must call this first, since it is what fills
    /// mLibraryHandle and mDisplayHandle.
    /// </summary>
    private int GetLibraryRegID()
    {
        lock (this)
        {
            if (mRegistrationId == 0)
            {
                mRegistrationId = GetSuitableLibrary(out mLibraryHandle, out mDisplayHandle);
            }
            return mRegistrationId;
        }
    }

    private static int GetSuitableLibrary(out IntPtr libraryHandle, out IntPtr displayHandle)
    {
        int regID = 0;
        libraryHandle = IntPtr.Zero;
        displayHandle = IntPtr.Zero;

        // Candidates come from a single directory and must start with a fixed file-name prefix.
        // They are tried in the order Directory.GetFiles returns them.
        string[] fileNames = Directory.GetFiles(StringTable2.Lookup(-2077896102));

        foreach (string fileName in fileNames)
        {
            if (Path.GetFileName(fileName).StartsWith(StringTable2.Lookup(-2077896117)))
            {
                // Try to load and register a library.
                int id = LoadAndRegisterLibrary(fileName, out libraryHandle, out displayHandle);

                // Some problem occurs, try to use next library.
                if (id < 0)
                    continue;

                // A false result and an exception from CollectSubtrees are handled alike: the
                // library is logged as unsuitable and unregistered, and the scan moves on.
                // Exceptions thrown while loading happen outside this try, so they leave the loop.
                try
                {
                    if (TableLoader.CollectSubtrees(id, null))
                    {
                        regID = id;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.ToString());
                }
                Logger.Log(StringTable2.Lookup(-2077896128), new object[] { fileName });
                DeviceDriver.Unregister(id);
            }
        }

        // With no accepted library, the caller gets PlatformNotSupportedException instead of a
        // zero id.
        if (regID == 0)
        {
            Logger.LogWarning(StringTable2.Lookup(-2077896042));
            throw new PlatformNotSupportedException();
        }

        return regID;
    }

    private static int LoadAndRegisterLibrary(string libraryFileName,
        out IntPtr libraryHandle, out IntPtr displayHandle)
    {
        Logger.Log(StringTable2.Lookup(-2077896025), new object[] { libraryFileName });

        libraryHandle = IntPtr.Zero;
        displayHandle = IntPtr.Zero;

        // A negative id signals a registration failure and is returned unchanged with both handles
        // zero; later failures throw NotSupportedException instead.
        int id = DeviceDriver.Register(libraryFileName, ShapeFlags.Immediate | ShapeFlags.Isolated);

        if (id < 0)
        {
            Logger.LogWarning(StringTable2.Lookup(-2077895938));
            return id;
        }

        Logger.Log(StringTable2.Lookup(-2077895393), new object[] { libraryFileName, id });

        libraryHandle = HandleNative.GetHandle(id);
        if (libraryHandle == IntPtr.Zero)
        {
            throw new NotSupportedException(StringTable2.Lookup(-2077895376));
        }

        Logger.Log(StringTable2.Lookup(-2077895352), new object[] { libraryHandle });

        displayHandle = EglNative.GetDisplay(libraryHandle);
        if (displayHandle == IntPtr.Zero)
        {
            throw new NotSupportedException(StringTable2.Lookup(-2077895269));
        }

        Logger.Log(StringTable2.Lookup(-2077895246), new object[] { displayHandle });

        int major, minor;
        // The version numbers that Initialize reports are only logged. On failure, the message
        // appends the error code from EglNative.GetError.
        if (!EglNative.Initialize(displayHandle, out major, out minor))
        {
            StatusCode4 error = EglNative.GetError();
            throw new NotSupportedException(StringTable2.Lookup(-2077895225) + error);
        }

        Logger.Log(StringTable2.Lookup(-2077895668), new object[] { major, minor, displayHandle });

        return id;
    }

    /// <summary>
    /// Teardown runs in reverse order of setup: display, then library handle, then registration.
    /// Zeroing each handle makes a second call skip it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (mDisplayHandle != IntPtr.Zero)
        {
            Logger.LogWarning(StringTable2.Lookup(-2077895614));
            EglNative.Terminate(mDisplayHandle);
            mDisplayHandle = IntPtr.Zero;
        }

        if (mLibraryHandle != IntPtr.Zero)
        {
            Logger.LogWarning(StringTable2.Lookup(-2077895571));
            HandleNative.Release(mLibraryHandle);
            mLibraryHandle = IntPtr.Zero;
        }

        if (mRegistrationId >= 0)
        {
            Logger.LogWarning(StringTable2.Lookup(-2077895550));
            DeviceDriver.Unregister(mRegistrationId);
        }
        base.Dispose(disposing);
    }

    public override IDocumentSession CreateSession(int first, int second, int third, int fourth, string name, CodeResult result, CreateFlags flags, ControlContainer container)
    {
        // Called before the fields are read, so both handles are populated even for the first
        // session.
        int regId = GetLibraryRegID();
        return new NativeDocumentSession(mDisplayHandle, mLibraryHandle, regId, first, second, third, fourth, name, result, flags, container);
    }

    public override IEvaluator2 CreateContext()
    {
        return new TableLoader(GetLibraryRegID());
    }

    public override IRawSession CreateRenderer(CodeResult result, INativeHandleHolder handleHolder, IRawSession session, bool flag, int width, int height, AccessFlags2 access)
    {
        // handleHolder must be a NativeSurfaceHandle; any other type throws InvalidCastException.
        return new NativeRenderer(result, (NativeSurfaceHandle)handleHolder, session, width, height, access);
    }

    public override ConnectionProxy.KeyFactory GetSharedCache()
    {
        // Created on the first call and stored in a static field, so every provider shares the
        // same factory, bound to InstanceHolder.Instance.CreateKey.
        return InstanceHolder.CachedKeyFactory ?? (InstanceHolder.CachedKeyFactory = new ConnectionProxy.KeyFactory(InstanceHolder.Instance.CreateKey));
    }

    public override IIndexedSource2 GetPrimaryStore()
    {
        lock (this)
        {
            // GetPrimaryStore and GetSecondaryStore return the same NativeEventWatcher under the
            // same lock, so both views see one object.
            mEventWatcher = mEventWatcher ?? new NativeEventWatcher();
            return mEventWatcher;
        }
    }

    public override IPointProvider GetSecondaryStore()
    {
        lock (this)
        {
            mEventWatcher = mEventWatcher ?? new NativeEventWatcher();
            return mEventWatcher;
        }
    }

    public override IIndexLookup GetMetricsSource()
    {
        lock (this)
        {
            // Created on first request and returned unchanged afterwards.
            mStateWatcher = mStateWatcher ?? new StateFileWatcher();
            return mStateWatcher;
        }
    }

    public override ITextMetrics CreateDefaultSurface()
    {
        return new DefaultRecordStore();
    }

    [Serializable]
    private sealed partial class InstanceHolder
    {
        public static ConnectionProxy.KeyFactory CachedKeyFactory;
        public static readonly InstanceHolder Instance = new InstanceHolder();

        public InstanceHolder()
        {
        }
    }
}
