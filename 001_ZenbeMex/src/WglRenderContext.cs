/*
 * Creates and manages a WGL OpenGL rendering context for a window surface. Construction, binding,
 * swap-interval changes and extension checks all lock one static object, so these never overlap
 * across instances. If no context is current, the first constructor makes a throwaway one on a
 * hidden window so extension entry points can load. It then sets the surface's pixel format, asks
 * for a versioned context, falls back to the legacy call, binds the result and may share lists
 * with another context. RunBenchmarks detects the swap extensions after binding, and RefCount and
 * SetMode depend on what it found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class WglRenderContext : BenchmarkSuiteBase
{
    /// <summary>
    /// Attribute keys for the zero-terminated key/value list passed to CreateContextAttribs.
    /// </summary>
    private const int ContextMajorVersion = 0x2091;

    private const int ContextMinorVersion = 0x2092;

    private const int ContextFlags = 0x2094;

    private const int ContextProfileMask = 0x9126;

    /// <summary>
    /// Static, so every instance shares this lock and the WGL calls made under it are serialized
    /// across the whole process.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object syncRoot = new object();

    /// <summary>
    /// The device context from the last SetHandle, or zero after an unbind; SwapBuffers and the
    /// extension checks use it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr deviceContext;

    /// <summary>
    /// Both swap flags stay false until RunBenchmarks detects the extensions, so before that
    /// RefCount reports 0 and SetMode does nothing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool swapControlSupported;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool swapTearSupported;

    /// <summary>
    /// Set only by the first constructor; the constructor that adopts an existing context leaves it
    /// null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DeviceContextInfo deviceInfo;

    public WglRenderContext(CodeResult format, DeviceSurface surface, IRawSession sharedContext, int majorVersion, int minorVersion, AccessFlags2 flags)
    {
        // Held until the new context exists, so only one thread at a time inspects the current
        // context and creates a new one.
        object lockObject = syncRoot;
        Monitor.Enter(lockObject);
        try
        {
            if (surface == null)
            {
                throw new ArgumentNullException(StringTable2.Lookup(-2077891984), StringTable2.Lookup(-2076553048));
            }

            if (surface.GetHandle() == IntPtr.Zero)
            {
                throw new ArgumentException(StringTable2.Lookup(-2076901369), StringTable2.Lookup(-2077891987));
            }

            // WGL needs a current context before extension functions can be looked up. If none is
            // current, a temporary one is made on a hidden window, and entry points are reloaded
            // only if that context really became current.
            IntPtr currentContext = WglInterop.GetCurrentContext();
            IDocumentSession session = null;
            TemporaryContext temporary = null;
            try
            {
                if (currentContext == IntPtr.Zero)
                {
                    session = new HiddenWindowSession();
                    temporary = new TemporaryContext(session);
                    currentContext = WglInterop.GetCurrentContext();
                    if (currentContext != IntPtr.Zero && currentContext == temporary.Context.ToIntPtr())
                    {
                        new WglInterop().ReloadEntryPoints();
                    }
                }

                Logger.Log(StringTable2.Lookup(-2077891953), new object[] { surface.GetHandle(), Thread.CurrentThread.ManagedThreadId });
                this.deviceInfo = new DeviceContextInfo(surface.GetDeviceContext());
                // The pixel format is chosen if missing and applied to the surface before any
                // context is created for it; the returned format replaces the requested one.
                this.Format = BindSecurity(this.deviceInfo, format, surface);
                // The versioned path runs only when the named function is loaded. Any exception
                // inside it is logged as a warning, so the legacy path below can still run.
                if (WglInterop.IsFunctionLoaded(StringTable2.Lookup(-2077888536)))
                {
                    try
                    {
                        Logger.Log(StringTable2.Lookup(-2077891888));
                        // Keys and values alternate; flags and profile mask are added only when
                        // some flag was requested, and two zeros end the list. Version 3.2 with no
                        // flags gives [major key, 3, minor key, 2, 0, 0].
                        var attributes = new List<int>();
                        attributes.Add(ContextMajorVersion);
                        attributes.Add(majorVersion);
                        attributes.Add(ContextMinorVersion);
                        attributes.Add(minorVersion);
                        if (flags != AccessFlags2.None)
                        {
                            attributes.Add(ContextFlags);
                            attributes.Add((int)GetContextFlags(flags));
                            attributes.Add(ContextProfileMask);
                            attributes.Add((int)GetProfileMask(flags));
                        }
                        attributes.Add(0);
                        attributes.Add(0);

                        // Passing the shared context's handle makes the new context share objects
                        // with it; with no shared context, IntPtr.Zero is passed.
                        this.Context = new ConnectionKey(WglInterop.Arb.CreateContextAttribs(
                            surface.GetDeviceContext(),
                            sharedContext != null ? (sharedContext as ISessionHolder).GetContextKey().ToIntPtr() : IntPtr.Zero,
                            attributes.ToArray()));

                        if (this.Context == ConnectionKey.Zero)
                        {
                            Logger.Log(StringTable2.Lookup(-2077891863), new object[] { Marshal.GetLastWin32Error() });
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning(ex.ToString());
                    }
                }

                // Legacy fallback for when the versioned path was skipped, failed or threw. The
                // call is tried twice and throws with the Win32 error if both attempts return
                // zero.
                if (this.Context == ConnectionKey.Zero)
                {
                    Logger.Log(StringTable2.Lookup(-2077891306));
                    this.Context = new ConnectionKey(WglInterop.CreateContext(surface.GetDeviceContext()));
                    if (this.Context == ConnectionKey.Zero)
                    {
                        this.Context = new ConnectionKey(WglInterop.CreateContext(surface.GetDeviceContext()));
                    }
                    if (this.Context == ConnectionKey.Zero)
                    {
                        throw new MessageException(string.Format(StringTable2.Lookup(-2077891280), Marshal.GetLastWin32Error()));
                    }
                }
                Logger.LogError(string.Format(StringTable2.Lookup(-2077891215), this.Context));
            }
            finally
            {
                // The temporary context is disposed before the session that supplied its surface.
                // Disposing it also leaves no context current on this thread.
                if (temporary != null)
                {
                    temporary.Dispose();
                    temporary = null;
                }
                if (session != null)
                {
                    session.Dispose();
                    session = null;
                }
            }
        }
        finally
        {
            Monitor.Exit(lockObject);
        }

        // Runs after the lock is released. SetHandle takes the lock itself and makes the new
        // context current on this thread, which replaces the unbinding done when the temporary
        // context was disposed.
        this.SetHandle(surface);
        new WglInterop().ReloadEntryPoints();
        if (sharedContext != null)
        {
            Logger.Log(string.Format(StringTable2.Lookup(-2077891176), sharedContext));
            // Sharing is tried only after the new context is bound, and a failure is only logged,
            // with the Win32 error appended.
            bool shared = WglInterop.ShareLists((sharedContext as ISessionHolder).GetContextKey().ToIntPtr(), this.Context.ToIntPtr());
            Logger.LogError(shared ? StringTable2.Lookup(-2077884479) : StringTable2.Lookup(-2077891151) + Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    /// Adopts an existing context handle: it checks the handle and the surface and stores the
    /// handle only, without binding it or setting a pixel format.
    /// </summary>
    public WglRenderContext(ConnectionKey context, DeviceSurface surface, IRawSession sharedContext, int majorVersion, int minorVersion, AccessFlags2 flags)
    {
        if (context == ConnectionKey.Zero)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076308258));
        }
        if (surface == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077891118));
        }
        this.Context = context;
    }

    private static ContextAttributes GetContextFlags(AccessFlags2 flags)
    {
        ContextAttributes result = ContextAttributes.None;
        // Sets bit 1 when the Debug flag is present and no bit otherwise.
        result = (ContextAttributes)((int)result | ((flags & AccessFlags2.Debug) != 0 ? 1 : 0));
        return result;
    }

    /// <summary>
    /// This is only called when some flag is set, so a request with just Debug still sends a
    /// profile mask, with bit 2.
    /// </summary>
    private static ContextAttributes GetProfileMask(AccessFlags2 flags)
    {
        ContextAttributes result = ContextAttributes.None;
        // Bit 1 (core) is set when CoreProfile is requested, otherwise bit 2 (compatibility).
        int bit = (flags & AccessFlags2.CoreProfile) == 0 ? 2 : 1;
        result = (ContextAttributes)((int)result | bit);
        return result;
    }

    /// <summary>
    /// Presents the back buffer of the device context bound by the last SetHandle, and throws with
    /// the Win32 error when SwapBuffers reports failure.
    /// </summary>
    public override void ValidateHandle()
    {
        if (!NativeMethods2.SwapBuffers(this.GetHandleValue()))
        {
            throw new MessageException(string.Format(StringTable2.Lookup(-2077891121), this, Marshal.GetLastWin32Error()));
        }
    }

    public override void SetHandle(INativeHandleHolder newObject)
    {
        object obj = syncRoot;
        Monitor.Enter(obj);
        try
        {
            // Only a DeviceSurface binds. Null or any other holder unbinds whatever context is
            // current on this thread and clears the stored device context.
            DeviceSurface surface = newObject as DeviceSurface;
            bool flag;
            if (surface != null)
            {
                if (surface.GetHandle() == IntPtr.Zero)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2076901369), StringTable2.Lookup(-2076553048));
                }
                flag = WglInterop.MakeCurrent(surface.GetDeviceContext(), this.Context.ToIntPtr());
                this.deviceContext = surface.GetDeviceContext();
            }
            else
            {
                flag = WglInterop.MakeCurrent(IntPtr.Zero, IntPtr.Zero);
                this.deviceContext = IntPtr.Zero;
            }
            if (!flag)
            {
                throw new MessageException(string.Format(StringTable2.Lookup(-2077891570), this, Marshal.GetLastWin32Error()));
            }
        }
        finally
        {
            Monitor.Exit(obj);
        }
    }

    /// <summary>
    /// True only when this context is current on the calling thread, because WGL tracks the current
    /// context per thread.
    /// </summary>
    public override bool IsOwned
    {
        get
        {
            return WglInterop.GetCurrentContext() == this.Context.ToIntPtr();
        }
    }

    /// <summary>
    /// Reports the extension's swap interval when RunBenchmarks found swap control, and 0
    /// otherwise.
    /// </summary>
    public override int RefCount
    {
        get
        {
            object obj = syncRoot;
            int result;
            Monitor.Enter(obj);
            try
            {
                if (this.swapControlSupported)
                {
                    result = WglInterop.Ext.GetSwapInterval();
                }
                else
                {
                    result = 0;
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
            return result;
        }
    }

    public override void SetMode(int value)
    {
        object obj = syncRoot;
        Monitor.Enter(obj);
        try
        {
            if (this.swapControlSupported)
            {
                // A negative interval is passed on only when the tear extension was found;
                // otherwise it becomes 1, so -1 is sent as 1. A rejected interval is logged, not
                // thrown.
                if (value < 0 && !this.swapTearSupported)
                {
                    value = 1;
                }
                if (!WglInterop.Ext.SwapInterval(value))
                {
                    Logger.LogWarning(StringTable2.Lookup(-2077891503));
                }
            }
        }
        finally
        {
            Monitor.Exit(obj);
        }
    }

    public override void RunBenchmarks()
    {
        object obj = syncRoot;
        Monitor.Enter(obj);
        try
        {
            new WglInterop().ReloadEntryPoints();
            // The extension checks query the bound device context, so this must run after
            // SetHandle has bound a surface.
            this.swapControlSupported = WglInterop.HasExtension(this.GetHandleValue(), StringTable2.Lookup(-2077891477)) && WglInterop.IsFunctionLoaded(StringTable2.Lookup(-2077892104)) && WglInterop.IsFunctionLoaded(StringTable2.Lookup(-2077892143));
            this.swapTearSupported = WglInterop.HasExtension(this.GetHandleValue(), StringTable2.Lookup(-2077891440));
        }
        finally
        {
            Monitor.Exit(obj);
        }
        // The base work runs after the lock is released.
        base.RunBenchmarks();
    }

    /// <summary>
    /// Looks the name up through WGL first, and falls back to the OpenGL module's own exports when
    /// the result is not a usable address.
    /// </summary>
    public override IntPtr Translate(IntPtr name)
    {
        IntPtr address = WglInterop.GetProcAddress(name);
        if (!IsValidAddress(address))
        {
            address = NativeMethods2.GetProcAddress(OpenGLModule.GetHandle(), name);
        }
        return address;
    }

    private static bool IsValidAddress(IntPtr address)
    {
        long num = address.ToInt64();
        // Values from -1 through 3 count as failure, not just zero: an address of 2 is rejected
        // and triggers the fallback.
        bool flag = num < -1L || num > 3L;
        return flag;
    }

    /// <summary>
    /// Keeps a format that already has an index; otherwise the device info chooses one from the
    /// requested colour, depth, stencil and accumulation bits, samples, buffers and stereo. The
    /// chosen index is described into a descriptor and set on the surface's device context,
    /// throwing with the Win32 error if that fails.
    /// </summary>
    internal static CodeResult BindSecurity(DeviceContextInfo info, CodeResult format, DeviceSurface surface)
    {
        Logger.Log(StringTable2.Lookup(-2077891408));
        if (surface == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077891375), StringTable2.Lookup(-2076553048));
        }
        IntPtr? index = format.GetIndex();
        if (!index.HasValue)
        {
            format = info.ChooseFormat(format.GetColorBits(), format.GetDepthBits(), format.GetStencilBits(), format.GetSamples(), format.GetAccumBits(), format.GetBuffers(), format.GetStereo());
        }
        PixelFormatDescriptor descriptor = default(PixelFormatDescriptor);
        IntPtr describeTarget = surface.GetDeviceContext();
        index = format.GetIndex();
        NativeMethods2.DescribePixelFormat(describeTarget, (int)index.Value, (int)DescriptorSize.PixelFormat, ref descriptor);
        index = format.GetIndex();
        Logger.LogError(index.ToString());
        IntPtr setTarget = surface.GetDeviceContext();
        index = format.GetIndex();
        if (!NativeMethods2.SetPixelFormat(setTarget, (int)index.Value, ref descriptor))
        {
            throw new MessageException(string.Format(StringTable2.Lookup(-2077891378), Marshal.GetLastWin32Error()));
        }
        return format;
    }

    internal IntPtr GetHandleValue()
    {
        return this.deviceContext;
    }

    public override string ToString()
    {
        return ((ISessionHolder)this).GetContextKey().ToString();
    }

    /// <summary>
    /// Releases the native context only on the disposing path; the other path just marks the object
    /// disposed, and repeated calls do nothing.
    /// </summary>
    protected override void DisposeCore(bool disposing)
    {
        if (!this.IsDisposed())
        {
            if (disposing)
            {
                this.ReleaseContext();
            }
            this.SetDisposed(true);
        }
    }

    /// <summary>
    /// A failed deletion is logged and an access violation during deletion is caught and logged.
    /// After either outcome the handle is reset to zero, so a second release does nothing.
    /// </summary>
    private void ReleaseContext()
    {
        if (this.Context != ConnectionKey.Zero)
        {
            try
            {
                if (!WglInterop.DeleteContext(this.Context.ToIntPtr()))
                {
                    Logger.Log(StringTable2.Lookup(-2077890816), new object[]
                    {
                        this.Context.ToString(),
                        Marshal.GetLastWin32Error()
                    });
                }
            }
            catch (AccessViolationException ex)
            {
                Logger.LogError(StringTable2.Lookup(-2077890743));
                Logger.Log();
                Logger.Log(StringTable2.Lookup(-2077890598), new object[]
                {
                    Marshal.GetLastWin32Error().ToString()
                });
                Logger.LogError(ex.ToString());
                Logger.LogError();
            }
            this.Context = ConnectionKey.Zero;
        }
    }

    /// <summary>
    /// A short-lived context used only to get some context current so that entry points can load.
    /// Its constructor logs failures instead of throwing, so callers must check what is actually
    /// current.
    /// </summary>
    private sealed class TemporaryContext : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ConnectionKey Context;

        public TemporaryContext(IDocumentSession session)
        {
            Logger.LogError(StringTable2.Lookup(-2077891712));
            if (session == null)
            {
                throw new ArgumentNullException();
            }
            // The session's cursor must be a DeviceSurface; the default format is set on it before
            // a legacy context is created.
            DeviceSurface surface = session.GetCursor() as DeviceSurface;
            DeviceContextInfo info = new DeviceContextInfo(surface.GetDeviceContext());
            WglRenderContext.BindSecurity(info, CodeResult.CreateDefault(), surface);
            bool flag = false;
            this.Context = new ConnectionKey(WglInterop.CreateContext(surface.GetDeviceContext()));
            if (this.Context != ConnectionKey.Zero)
            {
                // Makes up to five attempts to make the context current, sleeping 10 ms after each
                // failure, so the waiting adds up to at most about 50 ms.
                for (int i = 0; i < 5 && !flag; i++)
                {
                    flag = WglInterop.MakeCurrent(surface.GetDeviceContext(), this.Context.ToIntPtr());
                    if (!flag)
                    {
                        Logger.Log(StringTable2.Lookup(-2077891634), new object[] { Marshal.GetLastWin32Error() });
                        Thread.Sleep(10);
                    }
                }
            }
            else
            {
                Logger.Log(StringTable2.Lookup(-2077892080), new object[] { Marshal.GetLastWin32Error() });
            }
            if (!flag)
            {
                Logger.LogError(StringTable2.Lookup(-2077892057));
            }
        }

        /// <summary>
        /// Unbinds whatever context is current on this thread, not only this one, then deletes this
        /// context; does nothing when creation failed.
        /// </summary>
        public void Dispose()
        {
            if (this.Context != ConnectionKey.Zero)
            {
                WglInterop.MakeCurrent(IntPtr.Zero, IntPtr.Zero);
                WglInterop.DeleteContext(this.Context.ToIntPtr());
            }
        }
    }
}
