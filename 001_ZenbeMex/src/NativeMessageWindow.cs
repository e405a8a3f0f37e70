/*
 * Wraps a pair of native windows that are created together under a lock shared by all instances.
 * When the runtime reports DPI scaling, the constructor first converts the requested document and
 * window sizes. It then creates a top-level window from them. Next it creates a child window at
 * the origin, sized from the layout info and parented to the first window's handle. Static fields
 * cache message ids computed once for the type.
 */
using System;
using System.Diagnostics;
using System.Text;

internal sealed partial class NativeMessageWindow : NativeStructBase {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPtr mInstance = System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(NativeMessageWindow).Module);
    /// <summary>
    /// A fresh GUID string is copied into unmanaged memory for each instance, so no two instances
    /// share this value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPtr mRegisterClassNameAddress = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(Guid.NewGuid().ToString());
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NativeTransformCallback mWindowProc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint mClassStyle = 1u;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private UIntPtr mTimerId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsTrackingMouse;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsMouseCaptured;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsCreated;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ProcessHandle mWindowHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ProcessHandle mChildWindowHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PointValue mLastPoint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PointValue? mMouseDownPoint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PointValue? mMouseUpPoint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PendingMessage mPendingMessage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsLeftButtonDown;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsRightButtonDown;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsEnabled = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int mClickCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int mLastClickTime;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsHovering;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int mHitTestResult;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsDisposed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MessageHandler mMouseDownHandler;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MessageHandler mMouseUpHandler;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MessageHandler mDoubleClickHandler;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MessageQueue mMessageQueue;

    /// <summary>
    /// Computed once, when the type is initialised, with MessageFlags.None, like the other public
    /// message ids below.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcMouseMove = NativeMethods5.GetMessageId(WindowMessage.NcMouseMove, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcLeftButtonDown = NativeMethods5.GetMessageId(WindowMessage.NcLeftButtonDown, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcLeftButtonUp = NativeMethods5.GetMessageId(WindowMessage.NcLeftButtonUp, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcLeftButtonDoubleClick = NativeMethods5.GetMessageId(WindowMessage.NcLeftButtonDoubleClick, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcRightButtonDown = NativeMethods5.GetMessageId(WindowMessage.NcRightButtonDown, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly uint NcRightButtonUp = NativeMethods5.GetMessageId(WindowMessage.NcRightButtonUp, MessageFlags.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DefaultStateInfo mDefaultState = DefaultStateInfo.Create();
    /// <summary>
    /// Each instance loads the arrow cursor when it is constructed, before the constructor body
    /// runs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr mCursor = NativeMethods5.LoadCursor(SystemCursor.Arrow);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int mMessageCount;

    /// <summary>
    /// The lock is static, so the constructors of every instance serialise on the same object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object sLock = new object();

    /// <summary>
    /// Starts with room for 256 characters and grows past that if needed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StringBuilder mClassMapping = new StringBuilder(256);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ThreadStateInfo mThreadState;

    public NativeMessageWindow(int docWidth, int docHeight, int width, int height, string filename, CallbackHandler callbackHandler, CacheRecord cacheRecord) {
        // The monitor is entered before the try and exited in finally, so the lock is released
        // even if window creation throws.
        object sLockkLock = sLock;
        System.Threading.Monitor.Enter(sLockkLock);
        try {
            mWindowProc = new NativeTransformCallback(WindowProc);
            // The unscaled copies are the fallback: with DPI scaling off, a width of 800 reaches
            // CreateNativeWindow as 800.
            int num = width;
            int num2 = height;
            int num3 = docWidth;
            int num4 = docHeight;
            if (RuntimeEnvironment.GetInstance().IsDpiScalingEnabled()) {
                // Horizontal sizes pass through GetDeviceCaps and vertical sizes through
                // GetDeviceCapsVertical.
                num = GetDeviceCaps(width);
                num2 = GetDeviceCapsVertical(height);
                num3 = GetDeviceCaps(docWidth);
                num4 = GetDeviceCapsVertical(docHeight);
            }
            // The top-level window takes the document size as its first pair of arguments and the
            // window size as its second. Its parent is IntPtr.Zero and it has no owning handle.
            mWindowHandle = new ProcessHandle(CreateNativeWindow(num3, num4, num, num2, filename, callbackHandler, cacheRecord, IntPtr.Zero), (ProcessHandle)null);
            // Layout info is read only after the first window exists. The width comes from this
            // call and the height from the second call below.
            FieldLayoutInfo layoutInfo = GetLayoutInfo();
            int layoutWidth = layoutInfo.GetWidth();
            layoutInfo = GetLayoutInfo();
            // The child sits at 0,0 and is not DPI-converted here. It receives the parent's native
            // handle and uses the parent wrapper as its owner.
            mChildWindowHandle = new ProcessHandle(CreateNativeWindow(0, 0, layoutWidth, layoutInfo.GetHeight(), filename, callbackHandler, cacheRecord, mWindowHandle.GetHandle()), mWindowHandle);
            // Set last, so it stays false if either creation throws.
            mIsCreated = true;
        } finally {
            System.Threading.Monitor.Exit(sLockkLock);
        }
    }
}
