/*
 * Builds a top-level native window plus a child window that covers its client area, and holds the
 * state fields such a host tracks. The constructor runs under a lock shared by all instances. It
 * wraps WndProc in a delegate and, when the platform is DPI aware, scales the requested corners.
 * It then creates the parent with no owner, creates the child at the origin sized to the parent's
 * client area, and only then marks the host as created. A set of static codes is derived once from
 * the non-client mouse flags.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Hosts a native window together with a child window that fills its client area.
/// </summary>
internal sealed partial class ConsoleWindowHost : ControlBase
{
    #region Fields

    /// <summary>
    /// Holds the delegate over WndProc; keeping it in a field keeps it reachable for as long as the
    /// host is, which matters whenever native code keeps a pointer to it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NativeHandler windowProc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private UIntPtr classAtom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isDestroyed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isVisible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isCreated;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WindowHandle mainWindow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WindowHandle childWindow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderStyle borderStyle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderStyle? pendingBorderStyle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderStyle? previousBorderStyle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ResultKind result;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isMouseOver;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isCaptured;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int clientWidth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int clientHeight;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isResizing;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int scrollOffset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isScrolling;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Rectangle2 windowBounds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Rectangle2 clientBounds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Rectangle2 restoreBounds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CursorImage cursorImage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lineHeight;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeHandleInfo handleInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPtr instanceHandle = Marshal.GetHINSTANCE(typeof(ConsoleWindowHost).Module);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPtr classNamePointer = Marshal.StringToHGlobalAuto(Guid.NewGuid().ToString());
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint childId = 1u;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isEnabled = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorValue3 backColor = ColorValue3.Empty();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr cursorHandle = NativeMethods2.LoadCursor(CursorKind.Arrow);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StringBuilder textBuffer = new StringBuilder(256);

    #endregion

    #region Constructor

    // Construct the main window and its child window.

    public ConsoleWindowHost(int xLeft, int yTop, int xRight, int yBottom,
            string windowname, CreateFlags rendered, ControlContainer callback)
        : base()
    {
        // SyncRoot is static, so window creation is serialized across every host, not just within
        // one instance.
        lock (SyncRoot)
        {
            // Created before either CreateWindow call, so the delegate already exists while the
            // windows are being made.
            this.windowProc = new NativeHandler(WndProc);

            //Create control and its child window

            if (SingletonHost.Platform().IsDpiAware())
            {
                // Horizontal values go through convertToScreenDPI and vertical ones through the Y
                // variant, so each axis scales on its own; without DPI awareness the values pass
                // through unchanged.
                xLeft = convertToScreenDPI(xLeft);
                yTop = convertToScreenDPIY(yTop);
                xRight = convertToScreenDPI(xRight);
                yBottom = convertToScreenDPIY(yBottom);
            }

            // Parent window: IntPtr.Zero as the parent handle and a null owner in the wrapper.
            this.mainWindow = new WindowHandle(CreateWindow(xLeft, yTop, xRight, yBottom, windowname,
                rendered, callback, IntPtr.Zero), null);

            // Must follow the main window, since GetClientSize reads its client area; the child
            // starts at 0,0, takes its width and height from that size, and gets the main handle
            // as parent.
            this.childWindow = new WindowHandle(CreateWindow(0, 0, GetClientSize().GetFirst(), GetClientSize().GetSecond(),
                windowname, rendered, callback, mainWindow.GetHandle()), mainWindow);

            // Set last, so it stays false if either CreateWindow call throws.
            this.isCreated = true;
        }
    }

    #endregion

    #region Message constant

    /// <summary>
    /// Each code pairs a non-client mouse flag with no extra RawCodeFlags and is computed once when
    /// the type initializes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeFirst = NativeMethods2.MakeCode(RuleFlags.NonClientMouseMove, RawCodeFlags.None);//0xA0
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeSecond = NativeMethods2.MakeCode(RuleFlags.NonClientLeftButtonDown, RawCodeFlags.None);//0xA1
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeThird = NativeMethods2.MakeCode(RuleFlags.NonClientLeftButtonUp, RawCodeFlags.None);//0xA2
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeFourth = NativeMethods2.MakeCode(RuleFlags.NonClientLeftButtonDoubleClick, RawCodeFlags.None);//0xA3
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeFifth = NativeMethods2.MakeCode(RuleFlags.NonClientRightButtonDown, RawCodeFlags.None);//0xA4
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint RawCodeSixth = NativeMethods2.MakeCode(RuleFlags.NonClientRightButtonUp, RawCodeFlags.None);//0xA5

    #endregion

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object SyncRoot = new object();
}
