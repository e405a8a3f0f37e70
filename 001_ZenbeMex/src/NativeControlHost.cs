/*
 * Wraps a native window as a control. The constructor creates a hidden window offset from the
 * owner's screen bounds and registers it in a static id-to-instance map. Refresh pumps and polls
 * native events and routes each one through ProcessMessage to an overloaded Dispatch, which raises
 * control events and updates the fields that mirror window state, focus and visibility. Closing
 * takes two phases: RequestClose pushes a Close event, Dispatch sets closePending, and the next
 * Refresh destroys the window. Most setters take syncRoot and act only while the window is
 * created, and native create, destroy and push calls also take NativeMethods.SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

internal sealed partial class NativeControlHost : ControlBase
{
    private HandleNode handle;
    private uint windowId;
    private bool isShown;
    private bool isFocused;
    private bool isCreated;
    /// <summary>
    /// Set when a Close event is accepted; the next Refresh destroys the window.
    /// </summary>
    private bool closePending;
    private bool disposed;
    /// <summary>
    /// True only while OnClosing runs, so RequestClose called from a closing handler does not queue
    /// a second Close event.
    /// </summary>
    private volatile bool closing;
    private ResultKind windowState;
    /// <summary>
    /// State to return to on Restored; it is written only when entering Minimized from another
    /// state.
    /// </summary>
    private ResultKind stateBeforeMinimize;
    private BorderStyle borderStyle;
    private CursorImage cursor;
    private readonly object syncRoot = new object();
    private bool visible = true;
    private ColorValue3 background = ColorValue3.GetDefault();
    private IntPtr nativeResource = IntPtr.Zero;
    private char[] textBuffer = new char[32];

    public NativeControlHost(int x, int y, int width, int height, string title, CreateFlags flags, ControlContainer owner)
    {
        WindowStyleFlags style;
        lock (syncRoot)
        {
            NativeMethods.EnsureInitialized();
            IntPtr nativeWindow;
            Rectangle2 ownerBounds = owner.GetScreenBounds();
            style = GetWindowStyle(flags);
            // The window is always created with OpenGL and hidden, whatever the flags ask for.
            style |= WindowStyleFlags.OpenGL;
            style |= WindowStyleFlags.Hidden;
            if (SingletonHost.Platform().SupportsHighDpi())
            {
                style |= WindowStyleFlags.AllowHighDpi;
            }
            // Either full-screen variant starts the tracked state as FullScreen, and a
            // non-resizable window starts with a Fixed border.
            if ((style & WindowStyleFlags.FullScreenDesktop) != 0 || (style & WindowStyleFlags.FullScreen) != 0)
            {
                windowState = ResultKind.FullScreen;
            }
            if ((style & WindowStyleFlags.Resizable) == 0)
            {
                borderStyle = BorderStyle.Fixed;
            }
            lock (NativeMethods.SyncRoot)
            {
                // Position is relative to the owner: an owner at (200,100) with x=10 and y=20
                // places the window at (210,120).
                nativeWindow = NativeMethods.CreateWindow(title, ownerBounds.GetX() + x, ownerBounds.GetY() + y, width, height, style);
                isCreated = true;
            }
            // Events drained here come before this instance is added to the map at the end of the
            // constructor, so events for this window find no map entry.
            Refresh();
            handle = new HandleNode(nativeWindow, (HandleNode)null);
            windowId = NativeMethods.GetWindowId(nativeWindow);
            windows.Add(windowId, this);
        }
    }

    /// <summary>
    /// Static map from native window id to instance, shared by every host, so any instance's
    /// Refresh can route an event to the window it names.
    /// </summary>
    private static readonly Dictionary<uint, NativeControlHost> windows = new Dictionary<uint, NativeControlHost>();

    private static WindowStyleFlags GetWindowStyle(CreateFlags flags)
    {
        WindowStyleFlags style = WindowStyleFlags.None;
        // Example: FullScreen alone gives FullScreenDesktop|Resizable when
        // DocumentFactory.GetInitialized() is true and FullScreen|Resizable otherwise; adding
        // FixedSize drops Resizable.
        if ((flags & CreateFlags.FullScreen) != 0)
        {
            if (DocumentFactory.GetInitialized())
            {
                style |= WindowStyleFlags.FullScreenDesktop;
            }
            else
            {
                style |= WindowStyleFlags.FullScreen;
            }
        }
        if ((flags & CreateFlags.FixedSize) == 0)
        {
            style |= WindowStyleFlags.Resizable;
        }
        return style;
    }

    private static CharCode ToCharCode(KeyCode keyCode)
    {
        return KeyCodeMapper.ToCharCode(keyCode);
    }

    /// <summary>
    /// The scan code is first mapped to a key code natively, then goes through the same key-code
    /// table as the other overload.
    /// </summary>
    private static CharCode ToCharCode(ScanCode scanCode)
    {
        KeyCode keyCode = NativeMethods.GetKeyFromScancode(scanCode);
        return ToCharCode(keyCode);
    }

    /// <summary>
    /// Routes one polled event to the registered window whose id it carries. Returns 0 when the
    /// event was dispatched and 1 when no registered window matched, the event kind is not routed,
    /// or a handler threw. Refresh ignores the result.
    /// </summary>
    private int ProcessMessage(ref NativeMessage message)
    {
        bool handled = false;
        try
        {
            NativeControlHost window = null;
            switch (message.Type)
            {
                case TokenKind2.WindowEvent:
                    if (windows.TryGetValue(message.Window.Height, out window))
                    {
                        Dispatch(window, message.Window);
                        handled = true;
                    }
                    break;
                case TokenKind2.TextInput:
                    if (windows.TryGetValue(message.Text.WindowId, out window))
                    {
                        Dispatch(window, message.Text);
                        handled = true;
                    }
                    break;
                case TokenKind2.KeyDown:
                case TokenKind2.KeyUp:
                    if (windows.TryGetValue(message.Key.WindowId, out window))
                    {
                        Dispatch(window, message);
                        handled = true;
                    }
                    break;
                case TokenKind2.MouseButtonDown:
                case TokenKind2.MouseButtonUp:
                    if (windows.TryGetValue(message.Button.Height, out window))
                    {
                        Dispatch(window, message.Button);
                        handled = true;
                    }
                    break;
                case TokenKind2.MouseMotion:
                    if (windows.TryGetValue(message.Motion.Height, out window))
                    {
                        Dispatch(window, message.Motion);
                        handled = true;
                    }
                    break;
                case TokenKind2.MouseWheel:
                    if (windows.TryGetValue(message.Wheel.Offset, out window))
                    {
                        Dispatch(window, message.Wheel);
                        handled = true;
                    }
                    break;
                // Quit is only logged; it closes nothing here.
                case TokenKind2.Quit:
                    Logger.LogError(StringTable2.Lookup(-2077890027));
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex.ToString());
        }
        if (!handled)
        {
            return 1;
        }
        return 0;
    }

    private static void Dispatch(NativeControlHost window, TableCellRecord buttonEvent)
    {
        bool pressed = buttonEvent.Shading == FlagState.Pressed;
        // Grab is skipped while the cursor is hidden, because SetCursorHidden(true) already holds
        // it and a button release would otherwise drop it.
        if (window.Visible)
        {
            NativeMethods.SetWindowGrab(window.handle.GetHandle(), pressed);
        }
        BorderEdge button = LayoutCursorController.ConvertToEdgeKind(buttonEvent.Alignment);
        if (pressed)
        {
            window.OnMouseDown(button);
            return;
        }
        window.OnMouseUp(button);
    }

    private static void Dispatch(NativeControlHost window, NativeMessage keyMessage)
    {
        bool pressed = keyMessage.Key.State == FlagState.Pressed;
        CharCode code = ToCharCode(keyMessage.Key.KeySym.Code);
        if (pressed)
        {
            // A Repeat value above 0 marks an auto-repeated key down.
            window.OnKeyDown(code, (keyMessage.Key.Repeat > 0));
            return;
        }
        window.OnKeyUp(code);
    }

    private static void Dispatch(NativeControlHost window, FrameRecord3 motionEvent)
    {
        // Converts window coordinates to device pixels: a device width of 2560 over a window width
        // of 1280 gives 2, so motion at (10,20) is reported as (20,40). The scale is also stored
        // for LayoutCursorController.
        float scale = (float)window.DeviceSize.GetFirst() / (float)window.Size.GetFirst();
        window.OnMouseMove((int)Math.Round((double)(motionEvent.Left * scale)), (int)Math.Round((double)(motionEvent.Top * scale)));
        LayoutCursorController.dpiScale = scale;
    }

    private static void Dispatch(NativeControlHost window, RangeHeader wheelEvent)
    {
        window.OnMouseWheel((float)wheelEvent.OriginX, (float)wheelEvent.OriginY);
    }

    private static void Dispatch(NativeControlHost window, NativeBuffer windowEvent)
    {
        EventKind2 kind = windowEvent.Format;
        switch (kind)
        {
            case EventKind2.Close:
            {
                CancelEventArgs args = new CancelEventArgs();
                // closing is reset in finally so that a throwing OnClosing handler cannot leave
                // RequestClose blocked.
                try
                {
                    window.closing = true;
                    window.OnClosing(args);
                }
                finally
                {
                    window.closing = false;
                }
                // A cancelled close leaves the window open and changes no other state.
                if (args.Cancel)
                {
                    break;
                }
                window.OnClosed(EventArgs.Empty);
                // Destruction is deferred to the end of Refresh, so it never runs in the middle of
                // the polling loop.
                window.closePending = true;
                return;
            }
            case EventKind2.Enter:
                window.OnMouseEnter(EventArgs.Empty);
                return;
            case EventKind2.Leave:
                window.OnMouseLeave(EventArgs.Empty);
                return;
            case EventKind2.FocusGained:
                window.isFocused = true;
                window.OnActivatedChanged(EventArgs.Empty);
                return;
            case EventKind2.FocusLost:
                window.isFocused = false;
                window.OnActivatedChanged(EventArgs.Empty);
                return;
            case EventKind2.Hidden:
                window.isShown = false;
                window.OnShownChanged(EventArgs.Empty);
                return;
            case EventKind2.Shown:
                window.isShown = true;
                window.OnShownChanged(EventArgs.Empty);
                return;
            case EventKind2.Maximized:
                window.windowState = ResultKind.Maximized;
                window.OnWindowStateChanged(EventArgs.Empty);
                return;
            case EventKind2.Minimized:
                // Repeated Minimized events keep the earlier saved state instead of saving
                // Minimized itself.
                if (window.windowState != ResultKind.Minimized)
                {
                    window.stateBeforeMinimize = window.windowState;
                }
                window.windowState = ResultKind.Minimized;
                window.OnWindowStateChanged(EventArgs.Empty);
                return;
            case EventKind2.Restored:
                // Example: Maximized, then Minimized, then Restored brings windowState back to
                // Maximized.
                window.windowState = window.stateBeforeMinimize;
                window.OnWindowStateChanged(EventArgs.Empty);
                return;
            case EventKind2.Moved:
                window.OnMoved(EventArgs.Empty);
                return;
            case EventKind2.Resized:
            case EventKind2.SizeChanged:
                window.OnResized(EventArgs.Empty);
                return;
            // Exposed is ignored; any other unlisted kind is logged with its event value.
            case EventKind2.Exposed:
                break;
            default:
                Logger.Log(StringTable2.Lookup(-2077889999), new object[] { windowEvent.Event });
                break;
        }
    }

    /// <summary>
    /// Removes the window from the map and destroys it, then clears isCreated, windowId and the
    /// handle even when there was no native window, so a second call does no native work.
    /// </summary>
    private void Destroy()
    {
        if (handle.GetHandle() != IntPtr.Zero)
        {
            // Visible is set while isCreated is still true, so the cursor is restored before the
            // window is destroyed.
            Visible = true;
            lock (NativeMethods.SyncRoot)
            {
                if (windows.ContainsKey(windowId))
                {
                    windows.Remove(windowId);
                }
                NativeMethods.DestroyWindow(handle.GetHandle());
            }
        }
        isCreated = false;
        windowId = 0u;
        handle.SetHandle(IntPtr.Zero);
    }

    /// <summary>
    /// Hiding also grabs the pointer and turns on relative mouse mode. Showing undoes both and
    /// warps the pointer to CursorPosition divided by GetScale() over the window width: GetScale()
    /// of 2560 and a width of 1280 give a ratio of 2, so (100,50) warps to (50,25).
    /// </summary>
    private void SetCursorHidden(bool hidden)
    {
        NativeMethods.ShowCursor(!hidden);
        NativeMethods.SetWindowGrab(handle.GetHandle(), hidden);
        NativeMethods.SetRelativeMouseMode(hidden);
        if (!hidden)
        {
            float scale = GetScale();
            IndexPair size = Size;
            float ratio = scale / size.GetFirst();
            NativeMethods.WarpMouseInWindow(handle.GetHandle(), (int)Math.Round((double)(CursorPosition.GetX() / ratio)), (int)Math.Round((double)(CursorPosition.GetY() / ratio)));
        }
    }

    private void ReshowWindow()
    {
        // Each Refresh pumps the events produced by the preceding hide or show before the next
        // call is made.
        NativeMethods.HideWindow(handle.GetHandle());
        Refresh();
        NativeMethods.ShowWindow(handle.GetHandle());
        Refresh();
    }

    /// <summary>
    /// Leaves full-screen, maximized or minimized mode and sets the tracked state to Normal. The
    /// WindowState setter calls it first, so changes to FullScreen, Maximized or Normal start from
    /// a normal window.
    /// </summary>
    private void RestoreWindowState()
    {
        switch (WindowState)
        {
            case ResultKind.FullScreen:
                NativeMethods.SetWindowFullscreen(handle.GetHandle(), 0u);
                break;
            case ResultKind.Maximized:
                NativeMethods.RestoreWindow(handle.GetHandle());
                ReshowWindow();
                break;
            case ResultKind.Minimized:
                NativeMethods.RestoreWindow(handle.GetHandle());
                break;
        }
        Refresh();
        windowState = ResultKind.Normal;
    }

    public override ColorValue3 Background
    {
        get { return background; }
    }

    /// <summary>
    /// Does not close directly. It pushes a Close event for this window id, so closing goes through
    /// the same Dispatch path, including OnClosing cancellation, on a later Refresh. Nothing is
    /// pushed when the window is not created, a close is already pending, or OnClosing is running.
    /// </summary>
    public override void RequestClose()
    {
        lock (syncRoot)
        {
            if (IsCreated && !closePending && !closing)
            {
                Logger.Log(StringTable2.Lookup(-2077889873), new object[] { handle.GetHandle() });
                NativeMessage message;
                message = default(NativeMessage);
                message.Type = TokenKind2.WindowEvent;
                message.Window.Format = EventKind2.Close;
                message.Window.Height = windowId;
                lock (NativeMethods.SyncRoot)
                {
                    NativeMethods.PushEvent(ref message);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Polled events may belong to any registered window, because ProcessMessage routes them by id.
    /// A pending close is applied only after the queue is empty.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        lock (syncRoot)
        {
            if (IsCreated)
            {
                NativeMethods.PumpEvents();
                NativeMessage message;
                while (NativeMethods.PollEvent(out message) > 0)
                {
                    this.ProcessMessage(ref message);
                }
                if (closePending)
                {
                    this.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Converts screen coordinates to window coordinates: with Location at (100,50), the point
    /// (130,70) becomes (30,20). AddOffset reverses this.
    /// </summary>
    public override AnchorRef SubtractOffset(AnchorRef point)
    {
        AnchorRef location = Location;
        return new AnchorRef(point.GetX() - location.GetX(), point.GetY() - location.GetY());
    }

    public override AnchorRef AddOffset(AnchorRef point)
    {
        AnchorRef location = Location;
        return new AnchorRef(point.GetX() + location.GetX(), point.GetY() + location.GetY());
    }

    public override CursorImage Cursor
    {
        get { return cursor; }
        // Applies the image as the window icon. The bitmap is locked as 32-bit data, wrapped in a
        // native surface that is freed right after SetWindowIcon, and then released with Arrange.
        // Null clears the icon. Nothing changes, including the stored value and the event, unless
        // the window is created.
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    if (value != null)
                    {
                        using (Dimensions2 bitmap = value.GetBitmap())
                        {
                            SizeInfo data = bitmap.Compute(new Rectangle2(0, 0, value.GetWidth(), value.GetHeight()), Locale.ReadOnly, Options2.Default);
                            IntPtr surface = NativeMethods.CreateRgbSurfaceFrom(data.GetScan0(), data.GetWidth(), data.GetHeight(), 32, data.GetStride(), 16711680u, 65280u, 255u, 4278190080u);
                            NativeMethods.SetWindowIcon(handle.GetHandle(), surface);
                            NativeMethods.FreeSurface(surface);
                            bitmap.Arrange(data);
                        }
                    }
                    else
                    {
                        NativeMethods.SetWindowIcon(handle.GetHandle(), IntPtr.Zero);
                    }
                    cursor = value;
                    OnCursorChanged(EventArgs.Empty);
                }
            }
        }
    }

    public override string Text
    {
        // Reads the native title, or returns an empty string before creation or after Destroy.
        get
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    return NativeMethods.GetWindowTitle(handle.GetHandle());
                }
                return string.Empty;
            }
        }
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    NativeMethods.SetWindowTitle(handle.GetHandle(), value);
                }
            }
        }
    }

    /// <summary>
    /// Reports the focus flag kept by FocusGained and FocusLost events.
    /// </summary>
    public override bool Topmost
    {
        get { return isFocused; }
    }

    public override bool Focusable
    {
        // The getter reflects Shown and Hidden events, so after a set it changes only once Refresh
        // has processed those events.
        get { return isShown; }
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    if (value)
                    {
                        NativeMethods.ShowWindow(handle.GetHandle());
                        return;
                    }
                    NativeMethods.HideWindow(handle.GetHandle());
                }
            }
        }
    }

    public override bool IsCreated
    {
        get { return isCreated; }
    }

    public override INativeHandleHolder Handle
    {
        get { return handle; }
    }

    public override ResultKind WindowState
    {
        get { return windowState; }
        // Moving to FullScreen, Maximized or Normal first restores a normal window, while
        // Minimized instead saves the current state for Restored. The full-screen flag value
        // follows DocumentFactory.GetInitialized(), as in GetWindowStyle. A negative result is
        // logged, but the window is still raised and marked FullScreen.
        set
        {
            lock (syncRoot)
            {
                if (IsCreated && WindowState != value)
                {
                    switch (value)
                    {
                        case ResultKind.FullScreen:
                        {
                            RestoreWindowState();
                            bool failed = DocumentFactory.GetInitialized() ? NativeMethods.SetWindowFullscreen(handle.GetHandle(), 4097u) < 0 : NativeMethods.SetWindowFullscreen(handle.GetHandle(), 1u) < 0;
                            if (failed)
                            {
                                Logger.Log(StringTable2.Lookup(-2077889847), new object[] { NativeMethods.GetError() });
                            }
                            NativeMethods.RaiseWindow(handle.GetHandle());
                            windowState = ResultKind.FullScreen;
                            break;
                        }
                        case ResultKind.Maximized:
                            RestoreWindowState();
                            NativeMethods.MaximizeWindow(handle.GetHandle());
                            windowState = ResultKind.Maximized;
                            break;
                        case ResultKind.Minimized:
                            stateBeforeMinimize = windowState;
                            NativeMethods.MinimizeWindow(handle.GetHandle());
                            windowState = ResultKind.Minimized;
                            break;
                        case ResultKind.Normal:
                            RestoreWindowState();
                            break;
                    }
                    // A hidden cursor is grabbed again and put back in relative mode after each
                    // state change.
                    if (!Visible)
                    {
                        this.SetCursorHidden(true);
                    }
                }
            }
        }
    }

    public override BorderStyle BorderStyle
    {
        get { return borderStyle; }
        set
        {
            // Fixed cannot be applied after creation: the attempt is logged and borderStyle keeps
            // its value, yet the changed event is still raised while the window is created.
            if (BorderStyle != value)
            {
                lock (syncRoot)
                {
                    if (IsCreated)
                    {
                        switch (value)
                        {
                            case BorderStyle.Sizable:
                                NativeMethods.SetWindowBordered(handle.GetHandle(), true);
                                borderStyle = BorderStyle.Sizable;
                                break;
                            case BorderStyle.None:
                                NativeMethods.SetWindowBordered(handle.GetHandle(), false);
                                borderStyle = BorderStyle.None;
                                break;
                            case BorderStyle.Fixed:
                                Logger.LogError(StringTable2.Lookup(-2077889255));
                                break;
                        }
                    }
                }
                if (IsCreated)
                {
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }
    }

    public override Rectangle2 Bounds
    {
        get { return new Rectangle2(Location, Size); }
        set
        {
            // Moves and then resizes, as two separate native calls.
            Location = value.GetLocation();
            Size = value.GetSize();
        }
    }

    public override AnchorRef Location
    {
        get
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    int x, y;
                    NativeMethods.GetWindowPosition(handle.GetHandle(), out x, out y);
                    return new AnchorRef(x, y);
                }
                // Location and Size read as default values when no window exists.
                return default(AnchorRef);
            }
        }
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    NativeMethods.SetWindowPosition(handle.GetHandle(), value.GetX(), value.GetY());
                }
            }
        }
    }

    public override IndexPair Size
    {
        get
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    int width, height;
                    NativeMethods.GetWindowSize(handle.GetHandle(), out width, out height);
                    return new IndexPair(width, height);
                }
                return default(IndexPair);
            }
        }
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    NativeMethods.SetWindowSize(handle.GetHandle(), value.GetFirst(), value.GetSecond());
                }
            }
        }
    }

    public override IndexPair DeviceSize
    {
        get
        {
            VersionNumber version = NativeMethods.GetVersion();
            int width, height;
            // When the version number is above 2000 the drawable pixel size is read; otherwise the
            // window size is used.
            if (version.ToNumber() > 2000)
            {
                NativeMethods.Extended.GetDrawableSize(handle.GetHandle(), out width, out height);
            }
            else
            {
                NativeMethods.GetWindowSize(handle.GetHandle(), out width, out height);
            }
            return new IndexPair(width, height);
        }
        set
        {
            // Converts device pixels to window units: a window width of 1280 over a device width
            // of 2560 gives 0.5, so a request of (2000,1000) sets Size to (1000,500), truncating
            // fractions.
            float ratio = (float)Size.GetFirst() / (float)DeviceSize.GetFirst();
            Size = new IndexPair((int)(value.GetFirst() * ratio), (int)(value.GetSecond() * ratio));
        }
    }

    public override bool Visible
    {
        get { return visible; }
        set
        {
            lock (syncRoot)
            {
                if (IsCreated)
                {
                    // Hides or shows the cursor together with grab and relative mode, and records
                    // the new value only while the window is created.
                    this.SetCursorHidden(!value);
                    visible = value;
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Runs only once, since disposed is set under the lock.
        if (!disposed)
        {
            lock (syncRoot)
            {
                // Explicit disposal destroys the window and frees nativeResource. The finalizer
                // path only logs and queues a close through RequestClose.
                if (disposing)
                {
                    Logger.Log(StringTable2.Lookup(-2077890402), new object[] { GetType() });
                    if (IsCreated)
                    {
                        this.Destroy();
                    }
                    if (nativeResource != IntPtr.Zero)
                    {
                        NativeMethods.Free(nativeResource);
                        nativeResource = IntPtr.Zero;
                    }
                }
                else
                {
                    Logger.LogError(StringTable2.Lookup(-2077889242));
                    if (IsCreated)
                    {
                        RequestClose();
                    }
                }
                disposed = true;
            }
        }
    }
}
