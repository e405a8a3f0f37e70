/// <summary>
/// Platform-invoke bindings to the EGL library libEGL.dll. These cover display setup, config
/// selection, surface and context creation, making a context current, buffer swapping, and
/// extension entry points. CreateContext is private and reached only through CreateContextChecked,
/// which turns a null result into an exception carrying the EGL error code. IsEglAvailable probes
/// whether the native library can be called at all. Each other binding returns its native result
/// unchanged, so callers check the returns themselves.
/// </summary>
internal static class EglNative {
    /// <summary>
    /// Extension entry point that reads a pointer-sized attribute of a surface into value. It
    /// returns false when the query fails.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglQuerySurfacePointerANGLE")]
    public static extern bool QuerySurfacePointerANGLE(nint display, nint surface, int attribute, out nint value);

    /// <summary>
    /// Returns the error code of the most recent EGL call on the calling thread. The call also
    /// clears it, so read it immediately after a failing call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetError")]
    public static extern StatusCode4 GetError();

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetDisplay")]
    public static extern nint GetDisplay(nint displayId);

    /// <summary>
    /// Initializes the display and reports the EGL version through major and minor. It must succeed
    /// before configs, surfaces or contexts are used on that display.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglInitialize")]
    public static extern bool Initialize(nint display, out int major, out int minor);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglTerminate")]
    public static extern bool Terminate(nint display);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglQueryString")]
    public static extern nint QueryString(nint display, int name);

    /// <summary>
    /// The I1 return marshalling reads the native result as a one-byte boolean. When configs is
    /// null, EGL reports only the total count in configCount.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetConfigs")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool GetConfigs(nint display, nint[] configs, int configSize, out int configCount);

    /// <summary>
    /// The attribute array lists key and value pairs, ended by the EGL terminator value. The In/Out
    /// attributes make the marshaller copy chosen handles back into configs. At most configSize
    /// handles are written, and configCount reports how many matched.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglChooseConfig")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool ChooseConfig(nint display, int[] attributes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] nint[] configs, int configSize, out int configCount);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetConfigAttrib")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool GetConfigAttrib(nint display, nint config, int attribute, out int value);

    /// <summary>
    /// Returns a zero handle when the surface cannot be created. Callers must check for zero,
    /// because no exception is raised.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreateWindowSurface")]
    public static extern nint CreateWindowSurface(nint display, nint config, nint window, nint attributes);

    /// <summary>
    /// Creates an off-screen surface. The attribute array uses the same terminated key/value layout
    /// as the other EGL attribute lists.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreatePbufferSurface")]
    public static extern nint CreatePbufferSurface(nint display, nint config, int[] attributes);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreatePixmapSurface")]
    public static extern nint CreatePixmapSurface(nint display, nint config, nint pixmap, int[] attributes);

    /// <summary>
    /// A surface that is current in some thread is destroyed only after it stops being current.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglDestroySurface")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool DestroySurface(nint display, nint surface);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglQuerySurface")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool QuerySurface(nint display, nint surface, int attribute, out int value);

    /// <summary>
    /// Selects the client API for later context creation, and the choice applies to the calling
    /// thread only. ScriptKind2 values are passed through as the native enumeration.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglBindAPI")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool BindAPI(ScriptKind2 api);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglQueryAPI")]
    public static extern int QueryAPI();

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglWaitClient")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool WaitClient();

    /// <summary>
    /// Releases the EGL state kept for the calling thread, including its current context.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglReleaseThread")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool ReleaseThread();

    /// <summary>
    /// Wraps an existing client buffer as an off-screen surface. bufferType tells EGL how to
    /// interpret buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreatePbufferFromClientBuffer")]
    public static extern nint CreatePbufferFromClientBuffer(nint display, int bufferType, nint buffer, nint config, int[] attributes);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglSurfaceAttrib")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool SurfaceAttrib(nint display, nint surface, int attribute, int value);

    /// <summary>
    /// Binds the surface's colour buffer to the currently bound texture, and ReleaseTexImage undoes
    /// this. The two calls are meant to be paired.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglBindTexImage")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool BindTexImage(nint display, nint surface, int buffer);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglReleaseTexImage")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool ReleaseTexImage(nint display, nint surface, int buffer);

    /// <summary>
    /// Sets the swap interval for the surface current on the calling thread. A value of 0 swaps
    /// without waiting.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglSwapInterval")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool SwapInterval(nint display, int interval);

    /// <summary>
    /// Kept private so every caller goes through CreateContextChecked, which raises an error
    /// instead of returning a zero handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreateContext")]
    private static extern nint CreateContext(nint display, nint config, nint shareContext, int[] attributes);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglDestroyContext")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool DestroyContext(nint display, nint context);

    /// <summary>
    /// Binds a context together with a draw surface and a read surface on the calling thread. All
    /// later client-API calls on that thread use this binding.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglMakeCurrent")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool MakeCurrent(nint display, nint drawSurface, nint readSurface, nint context);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetCurrentContext")]
    public static extern nint GetCurrentContext();

    /// <summary>
    /// readDraw chooses whether the current read surface or the current draw surface is returned.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetCurrentSurface")]
    public static extern nint GetCurrentSurface(int readDraw);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetCurrentDisplay")]
    public static extern nint GetCurrentDisplay();

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglQueryContext")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool QueryContext(nint display, nint context, int attribute, out int value);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglWaitGL")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool WaitGL();

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglWaitNative")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool WaitNative(int engine);

    /// <summary>
    /// Presents the back buffer of a window surface. The surface must belong to the context current
    /// on the calling thread.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglSwapBuffers")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool SwapBuffers(nint display, nint surface);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCopyBuffers")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public static extern bool CopyBuffers(nint display, nint surface, nint target);

    /// <summary>
    /// With the default DllImport string marshalling, the name is passed as an ANSI,
    /// null-terminated string. The nint overload below takes a name already placed in native
    /// memory.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetProcAddress")]
    public static extern nint GetProcAddress(string procedureName);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetProcAddress")]
    public static extern nint GetProcAddress(nint procedureName);

    /// <summary>
    /// Gets a display for a specific platform. The attribute array is terminated the same way as
    /// the other EGL attribute lists.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglGetPlatformDisplayEXT")]
    public static extern nint GetPlatformDisplayEXT(int platform, nint nativeDisplay, int[] attributes);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreatePlatformWindowSurfaceEXT")]
    public static extern nint CreatePlatformWindowSurfaceEXT(nint display, nint config, nint nativeWindow, int[] attributes);

    [System.Runtime.InteropServices.DllImport("libEGL.dll", EntryPoint = "eglCreatePlatformPixmapSurfaceEXT")]
    public static extern nint CreatePlatformPixmapSurfaceEXT(nint display, nint config, nint nativePixmap, int[] attributes);

    /// <summary>
    /// Three fixed negative handle values shared with callers as special handle constants. Their
    /// meaning is defined by the code that passes them.
    /// </summary>
    public static readonly nint SentinelHandleOne = new System.IntPtr(-1);

    public static readonly nint SentinelHandleTwo = new System.IntPtr(-2);

    public static readonly nint SentinelHandleThree = new System.IntPtr(-3);

    /// <summary>
    /// A zero return means creation failed. The exception message is formatted with the code from
    /// GetError, which is read at once, before another EGL call can replace it.
    /// </summary>
    public static nint CreateContextChecked(nint display, nint config, nint shareContext, int[] attributes) {
        nint context = CreateContext(display, config, shareContext, attributes);
        if (context == System.IntPtr.Zero) {
            throw new MessageException(string.Format(StringTable2.Lookup(-2077893458), GetError()));
        }
        return context;
    }

    /// <summary>
    /// Calling a harmless query forces the native library and entry point to load. Any exception,
    /// such as the library being missing, yields false, while a completed call yields true whatever
    /// it returns.
    /// </summary>
    public static bool IsEglAvailable() {
        try {
            GetCurrentContext();
        }
        catch (System.Exception) {
            return false;
        }
        return true;
    }
}
