/*
 * Wraps a top-level native window as a ControlBase by sending messages through the Objective-C
 * runtime. Per instance, the constructor registers a fresh window subclass and a view subclass
 * whose methods call back into the Handle* methods, creates the window, swaps in a content view
 * and adds a tracking area. PumpMessages drains queued events, turns key, modifier, mouse and
 * scroll events into the base class's On* events, and forwards each event back to the application.
 * Window state, border theme, cursor and input capture live in fields that the state methods save
 * and restore together, and stateChangeDepth mutes resize events during those transitions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class NativeWindowHost : ControlBase
{
	/// <summary>
	/// Counts host instances across the process. Each constructor takes the next value with
	/// Interlocked.Increment and appends it to its runtime class names, so every instance registers
	/// its classes under distinct names.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static int classCounter;

	/// <summary>
	/// The selector handles below are registered once in the static constructor from looked-up
	/// strings and are shared by all instances. Each one is used only as the selector argument of a
	/// NativeApi send.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelNextEvent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSendEvent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelContentView;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelConvertRectFromScreen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelConvertRectToScreen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelPerformClose;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelClose;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelTitle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetTitle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetCursor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelIsVisible;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelIsEnabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetVisible;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelVisibleFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelBounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelScreen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelConvertRectToBacking;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelConvertRectFromBacking;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelFrameRectForContentRect;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelKeyCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelModifierFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelIsRepeat;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelCharacters;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelAddTrackingArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelRemoveTrackingArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelTrackingArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelInitWithSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelInitTrackingArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelOwner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelLocationInWindow;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelUnhide;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelHide;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelScrollingDeltaX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelScrollingDeltaY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelDeltaX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelDeltaY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelButtonNumber;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetStyleMask;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelStyleMask;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelHasPreciseDeltas;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelMiniaturize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelDeminiaturize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SalraRex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetLevel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelPresentationOptions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelSetPresentationOptions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelArrowCursor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelAddCursorRect;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelInvalidateCursorRects;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelInitBitmap;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelBitmapData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelAddRepresentation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint SelInitCursor;

	/// <summary>
	/// Symbol loaded from the Foundation handle in the static constructor. It is passed as an
	/// argument of every SelNextEvent send in PumpMessages.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint DefaultRunLoopMode;

	/// <summary>
	/// Class handles looked up once. CursorClass also receives the SelArrowCursor, SelHide and
	/// SelUnhide sends directly.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint CursorClass;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint ImageClass;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint BitmapClass;

	/// <summary>
	/// String object created once from a looked-up string and passed to the bitmap initializer in
	/// CreateCursor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly nint DeviceRgbColorSpace;

	/// <summary>
	/// Wrapper around the native window. The handle from GetContentHandle owns the tracking area
	/// and the cursor rects, and is used in the coordinate conversions.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindow window;

	/// <summary>
	/// Runtime window subclass created for this instance. Allocating through it gives a window
	/// whose methods call the Handle* callbacks.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint windowClass;

	/// <summary>
	/// Current tracking area on the content handle, or zero. UpdateTrackingArea replaces it and
	/// ReleaseResources removes it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint trackingArea;

	/// <summary>
	/// Native image handle made from hostCursor. The previous handle is sent SelectorCopy when it
	/// is replaced.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint cursorHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	/// <summary>
	/// True from the end of construction until CloseWindow succeeds. CloseWindow sets it back when
	/// a close is refused.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool created;

	/// <summary>
	/// Last cursor accepted by the HostCursor setter. It stays unchanged when native image creation
	/// fails.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CursorImage hostCursor;

	/// <summary>
	/// Border style last applied to the native style mask. ApplyTheme is its only writer.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BorderStyle theme;

	/// <summary>
	/// Theme requested while the window is full screen or maximized. RestoreTheme prefers it over
	/// savedTheme and then clears both.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BorderStyle? pendingTheme;

	/// <summary>
	/// Theme in effect on entering full screen or maximized. RestoreTheme reapplies it when no
	/// pending theme exists.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BorderStyle? savedTheme;

	/// <summary>
	/// Set by the Handle* callbacks and by the WindowState setter. The setter's Minimized branch
	/// leaves the change to HandleMinimize.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ResultKind windowState;

	/// <summary>
	/// Last title pushed to the window. UpdateStyleMask sends it again, while the Title getter
	/// reads the native window instead.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string title;

	/// <summary>
	/// Frame in native, unflipped coordinates, saved before full screen or maximize and reapplied
	/// by RestoreState.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FloatRect savedFrame;

	/// <summary>
	/// Level read through SalraRex before full screen when FeatureFlags2 is enabled. RestoreState
	/// sends it back with SelSetLevel under the same flag.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int savedLevel;

	/// <summary>
	/// Set by MarkDirty. PumpMessages clears it and calls CloseWindow(force: false) after draining
	/// events, so the close happens during the next pump rather than at once.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool closeRequested;

	/// <summary>
	/// Set by HandleRequestClose when closing is not cancelled. CloseWindow clears it before
	/// sending SelPerformClose and reads it afterward to learn the outcome.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool closeAccepted;

	/// <summary>
	/// Cursor built from cursorImage by the latest HandleDraw. It is released and rebuilt on every
	/// draw that has a non-default image.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint customCursor;

	/// <summary>
	/// Nesting count of state transitions. While it is above zero, UpdateLayout skips OnResized.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int stateChangeDepth;

	/// <summary>
	/// Delegates behind the native method implementations. Holding them in instance fields keeps
	/// them reachable for the host's lifetime, because the garbage collector does not see
	/// references held by native code.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.IgnoreCallback ignoreCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.CloseCallback closeCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.ActivateCallback activateCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.DeactivateCallback deactivateCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.ResizeCallback resizeCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.RefreshCallback refreshCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.MinimizeCallback minimizeCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.RestoreCallback restoreCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.RectangleCallback rectangleCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.RequestCloseCallback requestCloseCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.EnableCheckCallback enableCheckCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.AcceptInputCallback acceptInputCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.ActivateCheckCallback activateCheckCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeWindowHost.DrawCallback drawCallback;

	/// <summary>
	/// Runs once before first use. It resolves every selector and creates the DeviceRgbColorSpace
	/// string object, loads the application and attaches the message loop, then looks up the run
	/// loop symbol and the three class handles. All results are readonly and shared.
	/// </summary>
	static NativeWindowHost()
	{
		SelNextEvent = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899898));
		SelSendEvent = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899832));
		SelContentView = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899777));
		SelConvertRectFromScreen = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899795));
		SelConvertRectToScreen = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900280));
		SelPerformClose = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900235));
		SelClose = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076794377));
		SelTitle = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076873805));
		SelSetTitle = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900199));
		SelSetCursor = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900215));
		SelIsVisible = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900182));
		SelIsEnabled = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900136));
		SelSetVisible = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900152));
		SelFrame = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076798499));
		SelVisibleFrame = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900100));
		SelBounds = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900127));
		SelScreen = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076802060));
		SelSetFrame = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900068));
		SelConvertRectToBacking = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900092));
		SelConvertRectFromBacking = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077900064));
		SelFrameRectForContentRect = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899518));
		SelType = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076907344));
		SelKeyCode = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899485));
		SelModifierFlags = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899427));
		SelIsRepeat = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899455));
		SelCharacters = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899407));
		SelAddTrackingArea = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899369));
		SelRemoveTrackingArea = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899336));
		SelTrackingArea = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899354));
		SelInitWithSize = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899317));
		SelInitTrackingArea = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899265));
		SelOwner = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899756));
		SelLocationInWindow = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899776));
		SelUnhide = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899735));
		SelHide = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899738));
		SelScrollingDeltaX = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899695));
		SelScrollingDeltaY = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899653));
		SelDeltaX = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899667));
		SelDeltaY = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899624));
		SelButtonNumber = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899637));
		SelSetStyleMask = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899592));
		SelStyleMask = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899604));
		SelHasPreciseDeltas = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899556));
		SelMiniaturize = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899524));
		SelDeminiaturize = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899551));
		SalraRex = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076358220));
		SelSetLevel = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898988));
		SelPresentationOptions = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899004));
		SelSetPresentationOptions = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898974));
		SelArrowCursor = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898932));
		SelAddCursorRect = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898894));
		SelInvalidateCursorRects = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898850));
		SelInitBitmap = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077898830));
		SelBitmapData = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899169));
		SelAddRepresentation = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899186));
		SelInitCursor = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899147));
		DeviceRgbColorSpace = NativeApi.ToNSString(StringTable2.Lookup(-2077899120));
		NativeApi.LoadApplication();
		MessageLoop.Attach();
		DefaultRunLoopMode = NativeApi.GetSymbol(NativeApi.FoundationHandle, StringTable2.Lookup(-2077899076));
		CursorClass = ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2077899047));
		ImageClass = ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2077900006));
		BitmapClass = ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2077899062));
	}

	/// <summary>
	/// Starts true. Only the IsInputEnabled setter changes it, after ApplyInputEnabled has run on a
	/// transition.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool inputEnabled = true;

	/// <summary>
	/// Requested cursor image. When it equals ColorValue3.Default(), HandleDraw uses the arrow
	/// cursor; otherwise HandleDraw builds a custom cursor from it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorValue3 cursorImage = ColorValue3.Default();

	/// <summary>
	/// Builds the native window in a fixed order: callbacks, then the window subclass with thirteen
	/// methods, the view subclass with the draw method, window init, the content view swap, and
	/// finally title and tracking area. Any failed native allocation is logged and ends in
	/// HostException.
	/// </summary>
	public NativeWindowHost(int left, int top, int width, int height, string title, CodeResult code, CreateFlags flags, ControlContainer container)
	{
		ignoreCallback = HandleIgnore;
		closeCallback = HandleFrameChanged;
		activateCallback = HandleActivate;
		deactivateCallback = HandleDeactivate;
		resizeCallback = HandleResize;
		refreshCallback = HandleRefresh;
		minimizeCallback = HandleMinimize;
		restoreCallback = HandleRestore;
		rectangleCallback = HandleZoom;
		requestCloseCallback = HandleRequestClose;
		enableCheckCallback = HandleEnableCheck;
		acceptInputCallback = HandleAcceptInput;
		activateCheckCallback = HandleActivateCheck;
		drawCallback = HandleDraw;
		// The counter suffix keeps both class names unique per instance, since the runtime rejects
		// a class pair whose name already exists.
		int classIndex = Interlocked.Increment(ref classCounter);
		windowClass = ObjectiveCRuntime.CreateClassPair(StringTable2.Lookup(-2077899021) + classIndex, StringTable2.Lookup(-2077886181));
		// The first eight methods share one type string. The zoom method, the close-request method
		// and the three check methods use others, matching their different delegate signatures.
		ObjectiveCRuntime.AddDelegateMethod(windowClass, ignoreCallback, StringTable2.Lookup(-2077886188), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, closeCallback, StringTable2.Lookup(-2077886158), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, activateCallback, StringTable2.Lookup(-2077886117), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, deactivateCallback, StringTable2.Lookup(-2077886130), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, resizeCallback, StringTable2.Lookup(-2077886092), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, refreshCallback, StringTable2.Lookup(-2077886062), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, minimizeCallback, StringTable2.Lookup(-2077886019), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, restoreCallback, StringTable2.Lookup(-2077885991), StringTable2.Lookup(-2077886203));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, rectangleCallback, StringTable2.Lookup(-2077885957), StringTable2.Lookup(-2077886437));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, requestCloseCallback, StringTable2.Lookup(-2077886416), StringTable2.Lookup(-2077886369));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, enableCheckCallback, StringTable2.Lookup(-2077886380), StringTable2.Lookup(-2077886352));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, acceptInputCallback, StringTable2.Lookup(-2077886354), StringTable2.Lookup(-2077886352));
		ObjectiveCRuntime.AddDelegateMethod(windowClass, activateCheckCallback, StringTable2.Lookup(-2077886315), StringTable2.Lookup(-2077886352));
		ObjectiveCRuntime.RegisterClass(windowClass);
		nint viewClass = ObjectiveCRuntime.CreateClassPair(StringTable2.Lookup(-2077886285) + classIndex, StringTable2.Lookup(-2077886297));
		ObjectiveCRuntime.AddDelegateMethod(viewClass, drawCallback, StringTable2.Lookup(-2077886254), StringTable2.Lookup(-2077886213));
		ObjectiveCRuntime.RegisterClass(viewClass);
		// The height of a screen frame, reached by chained sends on a looked-up class with index
		// 0, flips the requested top into the native y. Example: screen height 900, top 100 and
		// height 300 give y 500.
		NativeRect screenFrame = NativeApi.SendRect(NativeApi.Send(NativeApi.Send(ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2077886223)), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077886238))), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885668)), 0uL), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076798499)));
		FloatRect frame = new FloatRect(left, (float)screenFrame.GetHeight() - height - top, width, height);
		// theme has not been assigned at this point, so the initial style mask comes from the
		// field's default value through ToOptionFlags.
		OptionFlags styleFlags = ToOptionFlags(theme);
		PhaseKind backing = PhaseKind.Buffered;
		// Allocation goes through windowClass so the instance gets the registered callback
		// methods. A zero result aborts construction.
		nint allocated = NativeApi.Send(windowClass, ObjcSelectors.SelectorRelease);
		if (allocated == IntPtr.Zero)
		{
			Logger.LogWarning(StringTable2.Lookup(-2077885689));
			throw new HostException();
		}
		bool deferCreation = false;
		// The window is initialized with the flipped frame, the style flags, buffered backing and
		// deferCreation set to false.
		nint windowHandle = NativeApi.Send(allocated, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885616)), frame, (int)styleFlags, (int)backing, deferCreation);
		if (windowHandle == IntPtr.Zero)
		{
			Logger.Log(StringTable2.Lookup(-2077885595), frame, styleFlags, backing, deferCreation);
			throw new HostException();
		}
		nint contentView = NativeApi.Send(windowHandle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077899777)));
		if (contentView == IntPtr.Zero)
		{
			Logger.Log(StringTable2.Lookup(-2077885480), windowHandle);
			throw new HostException();
		}
		// Replaces the default content view with an instance of viewClass sized to the old view's
		// bounds, so the content view carries the HandleDraw method.
		contentView = NativeApi.Send(NativeApi.Send(viewClass, ObjcSelectors.SelectorRelease), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885926)), NativeApi.SendRect(contentView, SelBounds));
		if (contentView != IntPtr.Zero)
		{
			NativeApi.SendEx(windowHandle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885939)), contentView);
		}
		else
		{
			Logger.Log(StringTable2.Lookup(-2077885897), SelBounds);
			throw new HostException();
		}
		window = new NativeWindow(windowHandle);
		NativeApi.Send(windowHandle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885833)), windowHandle);
		NativeApi.SendVoid(windowHandle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2077885852)));
		// The title is applied without raising TitleChanged. UpdateTrackingArea then works on the
		// swapped content view, and created becomes true only after every step has succeeded.
		SetTitle(title, raiseEvent: false);
		UpdateTrackingArea();
		created = true;
		// Registers OnApplicationClosing so that an application-wide close asks this host first.
		// ReleaseResources detaches it again.
		MessageLoop.Attach(OnApplicationClosing);
	}

	/// <summary>
	/// Gives the native method it backs an empty body.
	/// </summary>
	private void HandleIgnore(nint self, nint selector, nint argument)
	{
	}

	/// <summary>
	/// Backs closeCallback by rebuilding the tracking area and updating layout. Like every callback
	/// here, it logs exceptions instead of letting them escape into the native frames that called
	/// it.
	/// </summary>
	private void HandleFrameChanged(nint self, nint selector, nint argument)
	{
		try
		{
			UpdateLayout(refreshTracking: true);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Shared by the frame, minimize and restore callbacks. It optionally rebuilds the tracking
	/// area and hands the window to the current session if one exists. It raises Resized only when
	/// stateChangeDepth is zero.
	/// </summary>
	private void UpdateLayout(bool refreshTracking)
	{
		if (refreshTracking)
		{
			UpdateTrackingArea();
		}
		IRawSession session = ConnectionProxy.Current();
		if (session != null)
		{
			session.SetOptions(window);
		}
		if (stateChangeDepth == 0)
		{
			OnResized(EventArgs.Empty);
		}
	}

	/// <summary>
	/// Runs the same close request as the native path and ORs the refusal into e.Cancel. One
	/// refusing host therefore cancels the whole close even if others accepted. On acceptance
	/// Closing and Closed are raised, but the window itself is not sent a close message.
	/// </summary>
	private void OnApplicationClosing(object sender, CancelEventArgs e)
	{
		try
		{
			bool accepted = HandleRequestClose(window.GetHandle(), IntPtr.Zero, IntPtr.Zero);
			e.Cancel |= !accepted;
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	private void HandleActivate(nint self, nint selector, nint argument)
	{
		try
		{
			OnActivated(EventArgs.Empty);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	private void HandleDeactivate(nint self, nint selector, nint argument)
	{
		try
		{
			OnDeactivated(EventArgs.Empty);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	private void HandleResize(nint self, nint selector, nint argument)
	{
		try
		{
			OnDeactivated(EventArgs.Empty);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Returns the window to normal state through RestoreState, without raising WindowStateChanged.
	/// </summary>
	private void HandleRefresh(nint self, nint selector, nint argument)
	{
		try
		{
			RestoreState();
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Records Minimized, raises the state event, and updates layout without rebuilding the
	/// tracking area.
	/// </summary>
	private void HandleMinimize(nint self, nint selector, nint argument)
	{
		try
		{
			windowState = ResultKind.Minimized;
			OnWindowStateChanged(EventArgs.Empty);
			UpdateLayout(refreshTracking: false);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Records Normal, raises the state event, and rebuilds the tracking area along with the
	/// layout.
	/// </summary>
	private void HandleRestore(nint self, nint selector, nint argument)
	{
		try
		{
			windowState = ResultKind.Normal;
			OnWindowStateChanged(EventArgs.Empty);
			UpdateLayout(refreshTracking: true);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Toggles maximize. From Maximized it goes through the WindowState setter, which restores
	/// savedFrame and the theme. Otherwise it saves the current frame and theme, then applies
	/// target. It returns false in every case, including on error.
	/// </summary>
	private bool HandleZoom(nint self, nint selector, nint argument, FloatRect target)
	{
		try
		{
			if (windowState == ResultKind.Maximized)
			{
				WindowState = ResultKind.Normal;
			}
			else
			{
				savedFrame = GetFrame();
				savedTheme = Theme;
				SetFrame(target);
				windowState = ResultKind.Maximized;
				OnWindowStateChanged(EventArgs.Empty);
			}
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
		return false;
	}

	/// <summary>
	/// Raises Closing and, unless it is cancelled, Closed. Returns true only when the close went
	/// ahead, and sets closeAccepted so CloseWindow can detect acceptance during SelPerformClose.
	/// An exception is logged and counts as a refusal.
	/// </summary>
	private bool HandleRequestClose(nint self, nint selector, nint argument)
	{
		try
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			OnClosing(cancelEventArgs);
			if (!cancelEventArgs.Cancel)
			{
				closeAccepted = true;
				OnClosed(EventArgs.Empty);
				return true;
			}
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
		return false;
	}

	/// <summary>
	/// All three check callbacks answer true unconditionally.
	/// </summary>
	private bool HandleEnableCheck(nint self, nint selector)
	{
		return true;
	}

	private bool HandleAcceptInput(nint self, nint selector)
	{
		return true;
	}

	private bool HandleActivateCheck(nint self, nint selector)
	{
		return true;
	}

	/// <summary>
	/// Rebuilds the area over the current content bounds. It removes and releases the old area,
	/// creates a new one with option value 39 and the content handle as owner, and adds it. It runs
	/// at construction, on frame change and on restore, so the area follows size changes.
	/// </summary>
	private void UpdateTrackingArea()
	{
		try
		{
			nint contentView = window.GetContentHandle();
			if (trackingArea != IntPtr.Zero)
			{
				NativeApi.SendEx(contentView, SelRemoveTrackingArea, trackingArea);
				NativeApi.SendVoid(trackingArea, ObjcSelectors.SelectorCopy);
			}
			NativeRect bounds = NativeApi.SendRect(contentView, SelBounds);
			trackingArea = NativeApi.Send(NativeApi.Send(ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2077885816)), ObjcSelectors.SelectorRelease), SelInitTrackingArea, bounds, 39, contentView, IntPtr.Zero);
			NativeApi.SendEx(contentView, SelAddTrackingArea, trackingArea);
		}
		catch (Exception ex)
		{
			Logger.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Only flags the close. PumpMessages performs it after its event loop.
	/// </summary>
	public override void MarkDirty()
	{
		closeRequested = true;
	}

	/// <summary>
	/// Maps only Control, Shift and Alternate, and drops any other raw flag. Example:
	/// Shift|Alternate gives Shift|Alt.
	/// </summary>
	private ModifierKeys ToModifierKeys(RawModifiers flags)
	{
		ModifierKeys result = ModifierKeys.None;
		if ((flags & RawModifiers.Control) != 0)
		{
			result |= ModifierKeys.Control;
		}
		if ((flags & RawModifiers.Shift) != 0)
		{
			result |= ModifierKeys.Shift;
		}
		if ((flags & RawModifiers.Alternate) != 0)
		{
			result |= ModifierKeys.Alt;
		}
		return result;
	}

	/// <summary>
	/// Button numbers 0, 1 and 2 map to Left, Right and Middle, and 12 and above become Other.
	/// Numbers 3 to 11, and negative numbers, are cast straight to BorderEdge.
	/// </summary>
	private BorderEdge ToBorderEdge(int button)
	{
		if (button == 0)
		{
			return BorderEdge.Left;
		}
		if (button == 1)
		{
			return BorderEdge.Right;
		}
		if (button == 2)
		{
			return BorderEdge.Middle;
		}
		if (button >= 12)
		{
			return BorderEdge.Other;
		}
		return (BorderEdge)button;
	}

	/// <summary>
	/// Calls the base pump, then takes events with SelNextEvent (mask uint.MaxValue, zero second
	/// argument, last argument true) until none is returned. Each event is translated by type and
	/// then always forwarded with SelSendEvent. A close flagged by MarkDirty runs after the loop.
	/// </summary>
	public override void PumpMessages()
	{
		base.PumpMessages();
		while (true)
		{
			nint message = NativeApi.Send(MessageLoop.Application, SelNextEvent, uint.MaxValue, IntPtr.Zero, DefaultRunLoopMode, true);
			if (message == IntPtr.Zero)
			{
				break;
			}
			int index;
			switch ((MessageKind)NativeApi.SendInt(message, SelType))
			{
			case MessageKind.KeyDown:
			{
				MessageData keyCode = (MessageData)NativeApi.SendUInt16(message, SelKeyCode);
				bool isRepeat = NativeApi.SendEx(message, SelIsRepeat);
				CharCode charCode = BitmapConverter.ToCharCode(keyCode);
				OnKeyDown(charCode, isRepeat);
				string characters = NativeApi.ToManagedString(NativeApi.Send(message, SelCharacters));
				// Every character of the event text that is not a control character and lies
				// outside 63232–63235 is raised as KeyPress. Example: the text "ab" gives two
				// KeyPress calls after one KeyDown.
				for (index = 0; index < characters.Length; index++)
				{
					char c = characters[index];
					int code = c;
					if (!char.IsControl(c) && (code < 63232 || code > 63235))
					{
						OnKeyPress(c);
					}
				}
				break;
			}
			case MessageKind.KeyUp:
			{
				MessageData keyCode = (MessageData)NativeApi.SendUInt16(message, SelKeyCode);
				CharCode charCode = BitmapConverter.ToCharCode(keyCode);
				OnKeyUp(charCode);
				break;
			}
			case MessageKind.FlagsChanged:
			{
				// The 64-bit flags are reinterpreted as RawModifiers before mapping.
				RawModifiers modifiers = (RawModifiers)NativeApi.SendUInt64(message, SelModifierFlags);
				OnModifiersChanged(ToModifierKeys(modifiers));
				break;
			}
			case MessageKind.MouseEntered:
			{
				// Only tracking areas owned by this host's content handle count. Areas owned by
				// other views are ignored.
				nint area = NativeApi.Send(message, SelTrackingArea);
				IntPtr owner = NativeApi.Send(area, SelOwner);
				if (owner == window.GetContentHandle())
				{
					ColorValue3.Default();
					OnMouseEnter(EventArgs.Empty);
				}
				break;
			}
			case MessageKind.MouseExited:
			{
				IntPtr area = NativeApi.Send(message, SelTrackingArea);
				IntPtr owner = NativeApi.Send(area, SelOwner);
				if (owner == window.GetContentHandle())
				{
					ColorValue3.Default();
					OnMouseLeave(EventArgs.Empty);
				}
				break;
			}
			case MessageKind.MouseMoved:
			case MessageKind.LeftMouseDragged:
			case MessageKind.RightMouseDragged:
			case MessageKind.OtherMouseDragged:
			{
				// Starts from the current cursor position. With input enabled, the event location
				// is converted to backing pixels and y is flipped against the client height;
				// otherwise the raw deltas are added to the last position. Both results are
				// clamped to the client size. Example: client 800×600 and converted (850, 100)
				// give (800, 500).
				AnchorRef position = new AnchorRef(CursorPosition.GetX(), CursorPosition.GetY());
				NativeRect converted;
				if (IsInputEnabled)
				{
					IRegionInfo location = NativeApi.SendPoint(message, SelLocationInWindow);
					converted = NativeApi.SendEx(window.GetHandle(), SelConvertRectToBacking, new FloatRect(location.X, location.Y, 0f, 0f));
					position = new AnchorRef(ArgumentValidator.Clamp((int)Math.Round((double)converted.GetX()), 0, GetClientWidth()), ArgumentValidator.Clamp((int)Math.Round(GetClientHeight() - (float)converted.GetY()), 0, GetClientHeight()));
				}
				else
				{
					float deltaX = NativeApi.SendFloat(message, SelDeltaX);
					float deltaY = NativeApi.SendFloat(message, SelDeltaY);
					position = new AnchorRef(ArgumentValidator.Clamp((int)Math.Round(position.GetX() + deltaX), 0, GetClientWidth()), ArgumentValidator.Clamp((int)Math.Round(position.GetY() + deltaY), 0, GetClientHeight()));
				}
				// MouseMove fires only when the clamped position differs from the stored one.
				if (CursorPosition.GetX() != position.GetX() || CursorPosition.GetY() != position.GetY())
				{
					OnMouseMove(position.GetX(), position.GetY());
					break;
				}
				break;
			}
			case MessageKind.ScrollWheel:
			{
				float deltaX;
				float deltaY;
				// Precise deltas are scaled to a tenth; otherwise the plain deltas are used. The
				// horizontal delta is negated, and an event with both deltas zero raises nothing.
				// Example: precise (−20, 30) gives MouseWheel(2, 3).
				if (NativeApi.SendEx(message, SelHasPreciseDeltas))
				{
					deltaX = NativeApi.SendFloat(message, SelScrollingDeltaX) * 0.1f;
					deltaY = NativeApi.SendFloat(message, SelScrollingDeltaY) * 0.1f;
				}
				else
				{
					deltaX = NativeApi.SendFloat(message, SelDeltaX);
					deltaY = NativeApi.SendFloat(message, SelDeltaY);
				}
				if (deltaX != 0f || deltaY != 0f)
				{
					OnMouseWheel(0f - deltaX, deltaY);
				}
				break;
			}
			case MessageKind.LeftMouseDown:
			case MessageKind.RightMouseDown:
			case MessageKind.OtherMouseDown:
			{
				// The button number, not the event type, picks the button, so all three down types
				// share one mapping.
				int button = NativeApi.SendInt(message, SelButtonNumber);
				OnMouseDown(ToBorderEdge(button));
				break;
			}
			case MessageKind.LeftMouseUp:
			case MessageKind.RightMouseUp:
			case MessageKind.OtherMouseUp:
			{
				int button = NativeApi.SendInt(message, SelButtonNumber);
				OnMouseUp(ToBorderEdge(button));
				break;
			}
			}
			// Every event, handled above or not, is passed on to the application.
			NativeApi.SendEx(MessageLoop.Application, SelSendEvent, message);
		}
		// The flag is cleared before closing, so a refused close is not retried on the next pump.
		if (closeRequested)
		{
			closeRequested = false;
			CloseWindow(force: false);
		}
	}

	/// <summary>
	/// Flips y against the screen frame height, converts from screen to window coordinates, then
	/// from the content handle to backing, and flips against the client height. The int casts
	/// truncate toward zero.
	/// </summary>
	public override AnchorRef ToScreenPoint(AnchorRef point)
	{
		nint contentView = window.GetContentHandle();
		IntPtr toBacking = SelConvertRectToBacking;
		IntPtr windowHandle = window.GetHandle();
		IntPtr fromScreen = SelConvertRectFromScreen;
		float x = point.GetX();
		FloatRect screenFrame = GetScreenFrame();
		NativeRect converted = NativeApi.SendEx(contentView, toBacking, NativeApi.SendEx(windowHandle, fromScreen, new FloatRect(x, screenFrame.Height - point.GetY(), 0f, 0f)));
		return new AnchorRef((int)(float)converted.GetX(), (int)(GetClientHeight() - (float)converted.GetY()));
	}

	/// <summary>
	/// Runs the chain of ToScreenPoint in reverse. It flips y against the client height, converts
	/// from backing on the content handle, then to screen on the window, and flips against the
	/// screen height.
	/// </summary>
	public override AnchorRef ToClientPoint(AnchorRef point)
	{
		NativeRect converted = NativeApi.SendEx(window.GetHandle(), SelConvertRectToScreen, NativeApi.SendEx(window.GetContentHandle(), SelConvertRectFromBacking, new FloatRect(point.GetX(), GetClientHeight() - point.GetY(), 0f, 0f)));
		return new AnchorRef((int)(float)converted.GetX(), (int)(GetScreenFrame().Height - (float)converted.GetY()));
	}

	public override CursorImage HostCursor
	{
		get
		{
			return hostCursor;
		}
		set
		{
			// Ignores null and the current cursor. If native image creation fails it logs and
			// returns, keeping the old cursor and raising nothing. The previous handle is released
			// only after the new one has been applied.
			if (value != null && value != hostCursor)
			{
				nint imageHandle = IntPtr.Zero;
				using (DimensionBase image = value.ToImage())
				{
					imageHandle = NativeApi.CreateImage(image);
					if (imageHandle != IntPtr.Zero)
					{
						NativeApi.SendEx(MessageLoop.Application, SelSetCursor, imageHandle);
					}
					else
					{
						Logger.Log(StringTable2.Lookup(-2077885773), value);
						return;
					}
				}
				if (cursorHandle != IntPtr.Zero)
				{
					NativeApi.SendVoid(cursorHandle, ObjcSelectors.SelectorCopy);
				}
				cursorHandle = imageHandle;
				hostCursor = value;
				OnCursorChanged(EventArgs.Empty);
			}
		}
	}

	public override string Title
	{
		get
		{
			// Reads the title back from the native window rather than from the title field.
			return NativeApi.ToManagedString(NativeApi.Send(window.GetHandle(), SelTitle));
		}
		set
		{
			SetTitle(value, raiseEvent: true);
		}
	}

	public override bool IsVisible
	{
		get
		{
			return NativeApi.SendEx(window.GetHandle(), SelIsVisible);
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return NativeApi.SendEx(window.GetHandle(), SelIsEnabled);
		}
	}

	public override bool Shown
	{
		// Raises VisibleChanged on every set, even when visibility was already as requested.
		set
		{
			NativeApi.SendEx(window.GetHandle(), SelSetVisible, value);
			OnVisibleChanged(EventArgs.Empty);
		}
	}

	public override bool IsCreated
	{
		get
		{
			return created;
		}
	}

	public override INativeHandleHolder WindowHandle
	{
		get
		{
			return window;
		}
	}

	/// <summary>
	/// Undoes the current non-normal state and always ends with windowState Normal, without raising
	/// WindowStateChanged. Full screen undoes the presentation options, the level (when
	/// FeatureFlags2 is enabled), the theme and the frame, in that order. Maximized restores theme
	/// and frame, and Minimized sends SelDeminiaturize.
	/// </summary>
	private void RestoreState()
	{
		stateChangeDepth++;
		if (windowState == ResultKind.FullScreen)
		{
			UpdatePresentationOptions(restore: true);
			if (FeatureFlags2.IsEnabled)
			{
				DisplayHelper.ExitFullScreenMode();
				NativeApi.SendEx(window.GetHandle(), SelSetLevel, savedLevel);
			}
			RestoreTheme();
			SetFrame(savedFrame);
		}
		else if (windowState == ResultKind.Maximized)
		{
			RestoreTheme();
			SetFrame(savedFrame);
		}
		else if (windowState == ResultKind.Minimized)
		{
			NativeApi.SendEx(window.GetHandle(), SelDeminiaturize, window.GetHandle());
		}
		windowState = ResultKind.Normal;
		stateChangeDepth--;
	}

	/// <summary>
	/// Applies the borderless style, then pumps queued events so callbacks caused by the style
	/// change run while stateChangeDepth is still raised and do not raise Resized.
	/// </summary>
	private void EnterBorderless()
	{
		stateChangeDepth++;
		ApplyTheme(BorderStyle.None);
		PumpMessages();
		stateChangeDepth--;
	}

	/// <summary>
	/// Picks pendingTheme, else savedTheme, else the current theme. Example: Fixed set while
	/// maximized wins over the Sizable saved on entry. Both saved values are cleared afterward, and
	/// BorderStyleChanged is not raised.
	/// </summary>
	private void RestoreTheme()
	{
		stateChangeDepth++;
		ApplyTheme(pendingTheme ?? savedTheme ?? theme);
		PumpMessages();
		stateChangeDepth--;
		pendingTheme = null;
		savedTheme = null;
	}

	public override ResultKind WindowState
	{
		get
		{
			return windowState;
		}
		set
		{
			// Setting the same state returns at once. Otherwise RestoreState first brings the
			// window back to Normal, so each target state is entered from a normal window.
			ResultKind previous = windowState;
			if (previous == value)
			{
				return;
			}
			RestoreState();
			if (value == ResultKind.FullScreen)
			{
				// When FeatureFlags2 is enabled, the window level is saved and then set to the
				// shielding level. RestoreState undoes this under the same flag.
				if (FeatureFlags2.IsEnabled)
				{
					savedLevel = NativeApi.SendInt(window.GetHandle(), SalraRex);
					uint level = DisplayHelper.GetShieldingLevel();
					DisplayHelper.EnterFullScreenMode();
					NativeApi.Send(window.GetHandle(), SelSetLevel, level);
				}
				// Frame and theme are saved before any change so RestoreState can return to them.
				// Then the presentation bits are set, the style goes borderless and the frame
				// becomes the whole screen frame.
				savedFrame = GetFrame();
				savedTheme = Theme;
				UpdatePresentationOptions(restore: false);
				EnterBorderless();
				SetFrame(GetScreenFrame());
				windowState = value;
				OnWindowStateChanged(EventArgs.Empty);
			}
			else if (value == ResultKind.Maximized)
			{
				// After RestoreState, windowState is Normal, so HandleZoom takes its saving branch
				// and zooms to the visible screen frame.
				HandleZoom(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, GetVisibleScreenFrame());
			}
			else if (value == ResultKind.Minimized)
			{
				// windowState is not changed here; HandleMinimize sets Minimized when its native
				// method is called.
				NativeApi.SendEx(window.GetHandle(), SelMiniaturize, window.GetHandle());
			}
			else if (value == ResultKind.Normal)
			{
				// RestoreState has already set Normal, so this branch only raises the events.
				windowState = value;
				OnWindowStateChanged(EventArgs.Empty);
				OnResized(EventArgs.Empty);
			}
		}
	}

	public override BorderStyle Theme
	{
		get
		{
			return theme;
		}
		set
		{
			// While the window is full screen or maximized, the value is only recorded as
			// pendingTheme and no event is raised; RestoreTheme applies it later. Otherwise a
			// changed value is applied and BorderStyleChanged is raised.
			if (windowState == ResultKind.FullScreen || windowState == ResultKind.Maximized)
			{
				pendingTheme = value;
			}
			else if (theme != value)
			{
				ApplyTheme(value);
				OnBorderStyleChanged(EventArgs.Empty);
			}
		}
	}

	private void ApplyTheme(BorderStyle style)
	{
		theme = style;
		UpdateStyleMask();
	}

	private static OptionFlags ToOptionFlags(BorderStyle style)
	{
		// Sizable has all four flags and Fixed drops Resizable. None, and any other value, give
		// Borderless.
		return style switch
		{
			BorderStyle.Sizable => OptionFlags.Titled | OptionFlags.Closable | OptionFlags.Miniaturizable | OptionFlags.Resizable, 
			BorderStyle.Fixed => OptionFlags.Titled | OptionFlags.Closable | OptionFlags.Miniaturizable, 
			BorderStyle.None => OptionFlags.Borderless, 
			_ => OptionFlags.Borderless, 
		};
	}

	public override Rectangle2 Bounds
	{
		get
		{
			// Converts the native frame to a top-left origin with top = screen height − y −
			// height. Example: screen height 900, frame y 500 and height 300 give top 100. The
			// setter applies the inverse and passes true as its last argument.
			NativeRect frame = NativeApi.SendRect(window.GetHandle(), SelFrame);
			return new Rectangle2((int)(float)frame.GetX(), (int)(GetScreenFrame().Height - (float)frame.GetY() - (float)frame.GetHeight()), (int)(float)frame.GetWidth(), (int)(float)frame.GetHeight());
		}
		set
		{
			NativeApi.Send(window.GetHandle(), SelSetFrame, new FloatRect(value.GetX(), GetScreenFrame().Height - value.GetY() - value.GetHeight(), value.GetWidth(), value.GetHeight()), true);
		}
	}

	private FloatRect GetFrame()
	{
		return (FloatRect)NativeApi.SendRect(window.GetHandle(), SelFrame);
	}

	/// <summary>
	/// Takes native, unflipped coordinates, unlike the Bounds setter.
	/// </summary>
	private void SetFrame(FloatRect frame)
	{
		NativeApi.Send(window.GetHandle(), SelSetFrame, frame, true);
	}

	public override IndexPair ClientSize
	{
		get
		{
			// The getter reports the content bounds in backing pixels, truncated. The setter
			// converts the requested pixel size back, asks the window for the frame rect fitting
			// that content rect, and passes the frame's size to ApplyClientSize.
			NativeRect bounds = NativeApi.SendRect(window.GetContentHandle(), SelBounds);
			NativeRect converted = NativeApi.SendEx(window.GetHandle(), SelConvertRectToBacking, bounds);
			return new IndexPair((int)(float)converted.GetWidth(), (int)(float)converted.GetHeight());
		}
		set
		{
			NativeRect contentRect = NativeApi.SendEx(window.GetHandle(), SelConvertRectFromBacking, new FloatRect(FloatVector2.Zero, new NonNegativePair(value.GetFirst(), value.GetSecond())));
			NativeRect frame = NativeApi.SendEx(window.GetHandle(), SelFrameRectForContentRect, contentRect);
			ApplyClientSize(new IndexPair((int)(float)frame.GetWidth(), (int)(float)frame.GetHeight()));
		}
	}

	public override ColorValue3 CursorImage
	{
		get
		{
			return cursorImage;
		}
		set
		{
			// Only stores the image and invalidates the cursor rects. The cursor itself is rebuilt
			// in HandleDraw.
			cursorImage = value;
			InvalidateCursorRects();
		}
	}

	/// <summary>
	/// Builds a bitmap with row stride 4 × width, copies the pixels row by row, wraps the bitmap in
	/// an image and makes a cursor with the image's hotspot. Returns zero if the bitmap or image
	/// cannot be made. GetPixels must hold at least 4 × width × height bytes, or
	/// BitConverter.ToInt32 throws.
	/// </summary>
	private static nint CreateCursor(ColorValue3 image)
	{
		nint bitmap = NativeApi.Send(NativeApi.Send(BitmapClass, ObjcSelectors.SelectorRelease), SelInitBitmap, IntPtr.Zero, image.GetWidth(), image.GetHeight(), 8, 4, 1, 0, DeviceRgbColorSpace, BitmapFormat.AlphaFirst, 4 * image.GetWidth(), 32);
		if (bitmap == IntPtr.Zero)
		{
			Logger.Log(StringTable2.Lookup(-2077885746), image.GetWidth(), image.GetHeight());
			return IntPtr.Zero;
		}
		int offset = 0;
		nint data = NativeApi.Send(bitmap, SelBitmapData);
		for (int i = 0; i < image.GetHeight(); i++)
		{
			for (int j = 0; j < image.GetWidth(); j++)
			{
				uint pixel = (uint)BitConverter.ToInt32(image.GetPixels(), offset);
				// On little-endian hosts the bytes of each pixel are reversed: source bytes 11 22
				// 33 44 are written as 44 33 22 11. offset advances by 4 per pixel for both source
				// and destination.
				if (BitConverter.IsLittleEndian)
				{
					pixel = ((pixel & 0xFF) << 24) | ((pixel & 0xFF00) << 8) | ((pixel & 0xFF0000) >> 8) | ((pixel & 0xFF000000u) >> 24);
				}
				Marshal.WriteInt32(data, offset, (int)pixel);
				offset += 4;
			}
		}
		nint nsImage = NativeApi.Send(NativeApi.Send(ImageClass, ObjcSelectors.SelectorRelease), SelInitWithSize, new NonNegativePair(image.GetWidth(), image.GetHeight()));
		if (nsImage == IntPtr.Zero)
		{
			Logger.LogWarning(StringTable2.Lookup(-2077885175));
			// When the image cannot be made, the bitmap is released before returning zero.
			NativeApi.SendVoid(bitmap, ObjcSelectors.SelectorCopy);
			return IntPtr.Zero;
		}
		NativeApi.SendEx(nsImage, SelAddRepresentation, bitmap);
		nint cursor = NativeApi.Send(NativeApi.Send(CursorClass, ObjcSelectors.SelectorRelease), SelInitCursor, nsImage, new FloatVector2(image.GetHotspotX(), image.GetHotspotY()));
		// The bitmap and image are released once the cursor exists. The returned cursor belongs to
		// the caller, which is customCursor in HandleDraw.
		NativeApi.SendVoid(bitmap, ObjcSelectors.SelectorCopy);
		NativeApi.SendVoid(nsImage, ObjcSelectors.SelectorCopy);
		return cursor;
	}

	/// <summary>
	/// Uses the arrow cursor for the default image. Otherwise it releases the previous custom
	/// cursor and builds a new one on every call. The cursor rect covers the full content bounds,
	/// and none is added if CreateCursor returned zero.
	/// </summary>
	private void HandleDraw(nint view, nint selector)
	{
		NativeRect bounds = NativeApi.SendRect(window.GetContentHandle(), SelBounds);
		nint cursor = IntPtr.Zero;
		if (cursorImage == ColorValue3.Default())
		{
			cursor = NativeApi.Send(CursorClass, SelArrowCursor);
		}
		else
		{
			if (customCursor != IntPtr.Zero)
			{
				NativeApi.SendVoid(customCursor, ObjcSelectors.SelectorCopy);
			}
			customCursor = CreateCursor(cursorImage);
			cursor = customCursor;
		}
		if (cursor != IntPtr.Zero)
		{
			NativeApi.Send(view, SelAddCursorRect, bounds, cursor);
		}
	}

	private void InvalidateCursorRects()
	{
		// Sent with the content handle as the argument, so the new cursorImage can take effect
		// through HandleDraw.
		NativeApi.SendEx(window.GetHandle(), SelInvalidateCursorRects, window.GetContentHandle());
	}

	public override bool IsInputEnabled
	{
		get
		{
			return inputEnabled;
		}
		set
		{
			// ApplyInputEnabled runs only on a real transition; the field is stored afterward in
			// every case.
			if (value && !inputEnabled)
			{
				ApplyInputEnabled(enabled: true);
			}
			else if (!value && inputEnabled)
			{
				ApplyInputEnabled(enabled: false);
			}
			inputEnabled = value;
		}
	}

	/// <summary>
	/// disposed is set only at the end. If MessageLoop.Detach() returns false, the method returns
	/// before marking disposed, so a later call tries again. The non-disposing path only logs the
	/// type name.
	/// </summary>
	protected override void ReleaseResources(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		Logger.Log(StringTable2.Lookup(-2077885103), disposing);
		if (!MessageLoop.Detach())
		{
			return;
		}
		MessageLoop.Detach(OnApplicationClosing);
		if (disposing)
		{
			// If input was disabled, this goes through ApplyInputEnabled and unhides the cursor
			// before the window is closed and disposed.
			IsInputEnabled = true;
			if (created)
			{
				CloseWindow(force: true);
			}
			if (trackingArea != IntPtr.Zero)
			{
				NativeApi.SendEx(window.GetContentHandle(), SelRemoveTrackingArea, trackingArea);
				NativeApi.SendVoid(trackingArea, ObjcSelectors.SelectorCopy);
				trackingArea = IntPtr.Zero;
			}
			Logger.Log(StringTable2.Lookup(-2077885029), window);
			window.Dispose();
		}
		else
		{
			Logger.Log(StringTable2.Lookup(-2077892889), GetType().FullName);
		}
		disposed = true;
		OnDisposed(EventArgs.Empty);
	}

	/// <summary>
	/// Sends SelContentView to the given handle and returns the result. No instance state is used.
	/// </summary>
	public static nint GetWindowHandle(nint window)
	{
		return NativeApi.Send(window, SelContentView);
	}

	private FloatRect GetContentFrame()
	{
		return (FloatRect)NativeApi.SendRect(window.GetContentHandle(), SelFrame);
	}

	private nint GetScreen()
	{
		return NativeApi.Send(window.GetHandle(), SelScreen);
	}

	/// <summary>
	/// Frame of the screen returned by SelScreen. It is used for every y flip and as the full
	/// screen frame.
	/// </summary>
	private FloatRect GetScreenFrame()
	{
		return (FloatRect)NativeApi.SendRect(GetScreen(), SelFrame);
	}

	private FloatRect GetVisibleScreenFrame()
	{
		// Visible frame of the same screen, used as the maximize target.
		return (FloatRect)NativeApi.SendRect(GetScreen(), SelVisibleFrame);
	}

	/// <summary>
	/// When disabling with the cursor outside Bounds, LockedGenerator.SetRange gets the centre of
	/// Bounds: left 100, right 900, top 50 and bottom 650 give (500, 350). Disabling with the
	/// cursor inside Bounds skips SetRange. When enabling, it gets the cursor mapped through
	/// ToClientPoint.
	/// </summary>
	private void ApplyInputEnabled(bool enabled)
	{
		if (!enabled && !Bounds.Contains(new AnchorRef(CursorPosition.GetX(), CursorPosition.GetY())))
		{
			LockedGenerator.SetRange((Bounds.GetRight() + Bounds.GetLeft()) / 2, (Bounds.GetTop() + Bounds.GetBottom()) / 2);
		}
		else if (enabled)
		{
			AnchorRef point = ToClientPoint(new AnchorRef(CursorPosition.GetX(), CursorPosition.GetY()));
			LockedGenerator.SetRange(point.GetX(), point.GetY());
		}
		DisplayHelper.SetCursorCaptured(enabled);
		NativeApi.SendVoid(CursorClass, enabled ? SelUnhide : SelHide);
	}

	private void UpdatePresentationOptions(bool restore)
	{
		// Reads the options, sets the bits of 10 (entering) or clears them (restoring) and writes
		// them back, leaving other bits as they were. Example: options 1 become 11 on entry and 1
		// again on restore.
		int options = (int)NativeApi.SendInt(MessageLoop.Application, SelPresentationOptions);
		int hiddenBars = 10;
		options = ((!restore) ? (options | hiddenBars) : (options & ~hiddenBars));
		NativeApi.SendEx(MessageLoop.Application, SelSetPresentationOptions, options);
	}

	private void SetTitle(string value, bool raiseEvent)
	{
		// Null becomes an empty string before it is stored and sent. TitleChanged is raised only
		// when raiseEvent is true.
		title = value ?? string.Empty;
		NativeApi.Send(window.GetHandle(), SelSetTitle, NativeApi.ToNSString(title));
		if (raiseEvent)
		{
			OnTitleChanged(EventArgs.Empty);
		}
	}

	private void UpdateStyleMask()
	{
		// Recomputes the mask from theme and sends the stored title again without raising an
		// event.
		NativeApi.Send(window.GetHandle(), SelSetStyleMask, (uint)(int)ToOptionFlags(theme));
		SetTitle(title, raiseEvent: false);
	}

	private OptionFlags GetStyleMask()
	{
		// The int cast keeps only the low 32 bits of the mask.
		return (OptionFlags)(int)NativeApi.SendUInt64(window.GetHandle(), SelStyleMask);
	}

	/// <summary>
	/// Does nothing unless created. created is cleared first, so a re-entrant call returns at once.
	/// A window whose mask is exactly Borderless, or a forced close, runs HandleRequestClose
	/// directly and sends SelClose only if the close was accepted. Other windows get
	/// SelPerformClose, and the outcome is read from closeAccepted, which HandleRequestClose sets
	/// if it runs and accepts during that send.
	/// </summary>
	private void CloseWindow(bool force)
	{
		if (!IsCreated)
		{
			return;
		}
		created = false;
		// The non-short-circuit | reads the style mask even when force is true.
		if ((GetStyleMask() == OptionFlags.Borderless) | force)
		{
			if (HandleRequestClose(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero))
			{
				NativeApi.SendVoid(window.GetHandle(), SelClose);
			}
			else
			{
				// A refused close leaves the window open and marked as created again.
				created = true;
			}
		}
		else
		{
			closeAccepted = false;
			NativeApi.SendEx(window.GetHandle(), SelPerformClose, window.GetHandle());
			created = !closeAccepted;
		}
	}

	/// <summary>
	/// Delegate types for the native method implementations. The receiver and selector come first,
	/// then any argument, and Winapi selects the platform's default calling convention.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate bool EnableCheckCallback(nint self, nint selector);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void DeactivateCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate bool ActivateCheckCallback(nint self, nint selector);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void DrawCallback(nint self, nint selector);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate bool AcceptInputCallback(nint self, nint selector);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void RestoreCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void MinimizeCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void ActivateCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate bool RequestCloseCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void CloseCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void IgnoreCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void ResizeCallback(nint self, nint selector, nint argument);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate bool RectangleCallback(nint self, nint selector, nint argument, FloatRect frame);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void RefreshCallback(nint self, nint selector, nint argument);
}
