/// <summary>
/// Chooses a platform-specific primary ISessionContext and a fallback through ordered PlatformInfo
/// checks, and each session method from CreateLayout to Track forwards to the primary. Both
/// contexts sit in static fields that each new instance overwrites, so all instances share what the
/// latest constructor chose. Dispose disposes the primary and, when it is a distinct object, the
/// fallback; the finalizer only logs a warning.
/// </summary>
internal sealed class ImplementationProvider : ISessionContext, System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ISessionContext primary;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ISessionContext fallback;

    /// <summary>
    /// EnsureInitialized runs here and again in each instance constructor, before any platform
    /// check.
    /// </summary>
    static ImplementationProvider() {
        RuntimeEnvironment.EnsureInitialized();
    }

    public ImplementationProvider() {
        RuntimeEnvironment.EnsureInitialized();
        // The first matching check wins, so a sandboxed environment takes SandboxImplementation
        // even if later checks would also be true.
        if (PlatformInfo.IsSandboxed()) {
            SetPrimary(new SandboxImplementation());
        } else if (PlatformInfo.HasNativeLibrary()) {
            SetPrimary(new NativeLibraryImplementation());
        } else if (PlatformInfo.IsUnixLike()) {
            SetPrimary(new NativeRuntimeFactory());
        } else if (PlatformInfo.IsWindows()) {
            SetPrimary(new ModuleHost());
        } else if (PlatformInfo.IsBsd()) {
            SetPrimary(new BsdImplementation());
        } else {
            SetPrimary(new ImplementationProvider.NullImplementation());
        }

        // The fallback reuses the primary object when sandboxed, or on Unix-like platforms with
        // NativeInterface available; otherwise it is a separate object or a NullImplementation.
        if (PlatformInfo.IsSandboxed()) {
            SetFallback(GetPrimary());
        } else if (NativeInterface.IsAvailable()) {
            if (PlatformInfo.IsUnixLike()) {
                SetFallback(GetPrimary());
            } else if (PlatformInfo.HasNativeLibrary()) {
                SetFallback(new NativeFallbackImplementation());
            } else if (PlatformInfo.IsWindows()) {
                SetFallback(new NodeFactory5());
            } else if (PlatformInfo.IsBsd()) {
                SetFallback(new StubLayoutVisitor());
            } else {
                SetFallback(new ImplementationProvider.NullImplementation());
            }
        } else {
            SetFallback(new ImplementationProvider.NullImplementation());
        }

        // A NullImplementation primary gives way to a fallback that is not itself a
        // NullImplementation.
        if (GetPrimary() is ImplementationProvider.NullImplementation && !(GetFallback() is ImplementationProvider.NullImplementation)) {
            SetPrimary(GetFallback());
        }
    }

    public static ISessionContext GetPrimary() {
        return primary;
    }

    private static void SetPrimary(ISessionContext context) {
        primary =
           context;
    }

    public static ISessionContext GetFallback() {
        return fallback;
    }

    private static void SetFallback(ISessionContext context) {
        fallback =
           context;
    }

    public ISession CreateLayout(int left, int top, int width, int height, string name, CellStyle style, CallbackHandler callback, CacheRecord cache) {
        return primary.CreateLayout(left, top, width, height, name, style, callback, cache);
    }

    public IMatcher2 CreateContext() {
        return primary.CreateContext();
    }

    public IRenderContext CreateShape(CellStyle style, IHandleHolder2 holder, IRenderContext context, bool flag, int width, int height, LoadFlags2 flags) {
        return primary.CreateShape(style, holder, context, flag, width, height, flags);
    }

    public IRenderContext CreateShapeFromRme(ApiResult result, IHandleHolder2 holder, IRenderContext context, bool flag, int width, int height, LoadFlags2 flags) {
        return primary.CreateShapeFromRme(result, holder, context, flag, width, height, flags);
    }

    public Clock.TypeCache GetState() {
        return primary.GetState();
    }

    public IFieldCatalog GetConfig() {
        return primary.GetConfig();
    }

    public IGeometryProvider GetCache() {
        return primary.GetCache();
    }

    public DataTable2 GetLogger() {
        return primary.GetLogger();
    }

    public IIdentifierLookup GetClock() {
        return primary.GetClock();
    }

    [System.Obsolete]
    public ScopeInfo GetScope() {
        return primary.GetScope();
    }

    public void Track(System.IDisposable disposable) {
        primary.Track(disposable);
    }

    private void Dispose(bool disposing) {
        if (!disposed) {
            if (disposing) {
                GetPrimary().Dispose();
                // Skips the second Dispose when the fallback is the same object as the primary.
                if (GetFallback() != GetPrimary()) {
                    GetFallback().Dispose();
                }
            } else {
                // From the finalizer only a warning naming the type is logged; the shared contexts
                // are not disposed.
                Logger.Warn(StringTable.GetString(1246030748 ), GetType());
            }

            // Set on both paths so each instance runs this body at most once.
            disposed =
               true ;
        }
    }

    public void Dispose() {
        this.Dispose(true );
        // After an explicit Dispose the finalizer no longer runs, so no warning is logged.
        System.GC.SuppressFinalize(this);
    }

    ~ImplementationProvider() {
        this.Dispose(false );
    }

    /// <summary>
    /// Placeholder used for primary or fallback when no platform check matches; it adds only a
    /// message string to LoaderBase.
    /// </summary>
    private sealed class NullImplementation : LoaderBase {
        public NullImplementation() {
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly string UnsupportedMessage =
           StringTable.GetString(1246030815 );
    }
}
