internal sealed partial class DragState
{
    /// <summary>
    /// A single shared Instance plus static mouse handler fields; the handlers stay null until
    /// something assigns them.
    /// </summary>
    [System.Serializable]
    private sealed class HandlerCache
    {
        public static readonly DragState.HandlerCache Instance = new DragState.HandlerCache();

        public static System.Windows.Forms.MouseEventHandler ClickHandler;

        public static System.Windows.Forms.MouseEventHandler DoubleClickHandler;

        public static System.Windows.Forms.MouseEventHandler MouseUpHandler;
    }

    /// <summary>
    /// All drag state is static, so one set of values is shared by every DragState and every
    /// thread. An operation that starts must reset these fields, or the next one inherits them.
    /// </summary>
    private static bool isDragging;

    private static System.Drawing.Point dragOrigin;

    private static bool isMouseDown;

    private static bool hasDragStarted;

    private static System.Drawing.Size dragSize;

    private static bool isDropAllowed;

    private static bool isCanceled;

    private static bool isCopyMode;

    private static bool isHandled;

    /// <summary>
    /// These control references are kept statically and hold their controls until they are cleared.
    /// </summary>
    internal static System.Windows.Forms.Control SourceControl;

    internal static System.Windows.Forms.Control TargetControl;

    internal static System.Windows.Forms.Control HoverControl;

    internal static bool IsActive;

    private static DragState.HoverState hoverState;

    /// <summary>
    /// A plain holder for two controls with no behavior of its own.
    /// </summary>
    private sealed class ControlPair
    {
        public System.Windows.Forms.Control First;

        public System.Windows.Forms.Control Second;
    }
}
