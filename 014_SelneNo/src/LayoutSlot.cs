/// <summary>
/// Serializable record of one layout slot: an orientation, two positions, a bounds rectangle and a
/// flag byte. The low two bits of the flag byte pick an alignment, and value 4 marks an extended
/// slot. Orientation decides which position and which bounds axis the getters report. The alignment
/// and extended codes are static and settable, so changing them affects the checks of every slot.
/// </summary>
[ConfigurationAttribute(FormatKind.Fields)]
internal sealed class LayoutSlot {
    [Serialized]
    internal bool isHorizontal;
    [Serialized]
    internal float primaryPosition;
    [Serialized]
    internal float secondaryPosition;
    [Serialized]
    internal System.Drawing.RectangleF bounds;
    [Serialized]
    internal byte flags;
    [DefaultConstructor]
    private LayoutSlot() {
    }
    /// <summary>
    /// Shorthand for a horizontal slot whose secondary position is zero.
    /// </summary>
    public LayoutSlot(float primary, System.Drawing.RectangleF slotBounds, byte slotFlags) {
        bounds = default(System.Drawing.RectangleF);
        bounds = slotBounds;
        secondaryPosition = 0f;
        isHorizontal = true;
        primaryPosition = primary;
        flags = slotFlags;
    }
    public LayoutSlot(bool horizontal, float primary, float secondary, System.Drawing.RectangleF slotBounds, byte slotFlags) {
        bounds = default(System.Drawing.RectangleF);
        bounds = slotBounds;
        primaryPosition = primary;
        secondaryPosition = secondary;
        flags = slotFlags;
        isHorizontal = horizontal;
    }
    private static byte alignStart = 0;
    private static byte alignCenter = 1;
    private static byte alignEnd = 2;
    private static byte alignJustify = 3;
    public static byte FlagExtended = 4;
    /// <summary>
    /// Distance from the far edge of the bounds to the position on the slot's axis; e.g.
    /// horizontal, primary 100, X 10 and width 50 give 40, and a negative result means the position
    /// lies before that edge.
    /// </summary>
    public float GetTrailingEdge() {
        if (isHorizontal) {
            return primaryPosition - bounds.X - bounds.Width;
        }
        return secondaryPosition - bounds.Y - bounds.Height;
    }
    public int GetFlags() {
        return flags;
    }
    /// <summary>
    /// Masks the low two bits, so e.g. flags 6 (extended plus value 2) still match the end code
    /// while it holds its default of 2.
    /// </summary>
    public bool IsAlignStart() {
        return (flags & 3) == GetAlignStart();
    }
    public bool IsAlignCenter() {
        return (flags & 3) == GetAlignCenter();
    }
    public bool IsAlignEnd() {
        return (flags & 3) == GetAlignEnd();
    }
    public bool IsAlignJustify() {
        return (flags & 3) == GetAlignJustify();
    }
    /// <summary>
    /// The mask is fixed at 4 while the compared code is settable; with the default code of 4, the
    /// check is true exactly when that bit is set.
    /// </summary>
    public bool HasFlagExtended() {
        return (flags & 4) == GetFlagExtended();
    }
    /// <summary>
    /// Unlike GetPrimary, this returns the secondary position for a vertical slot.
    /// </summary>
    public float GetPrimaryPosition() {
        if (isHorizontal) {
            return primaryPosition;
        }
        return secondaryPosition;
    }
    public float GetPrimary() {
        return primaryPosition;
    }
    public float GetSecondary() {
        return secondaryPosition;
    }
    public System.Drawing.RectangleF GetBoundsCopy() {
        return new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }
    public float GetStartCoordinate() {
        if (isHorizontal) {
            return bounds.X;
        }
        return bounds.Y;
    }
    public System.Drawing.RectangleF GetBounds() {
        return bounds;
    }
    public static byte GetAlignStart() {
        return alignStart;
    }
    public static void SetAlignStart(byte value) {
        alignStart = value;
    }
    public static byte GetAlignCenter() {
        return alignCenter;
    }
    public static void SetAlignCenter(byte value) {
        alignCenter = value;
    }
    public static byte GetAlignEnd() {
        return alignEnd;
    }
    public static void SetAlignEnd(byte value) {
        alignEnd = value;
    }
    public static byte GetAlignJustify() {
        return alignJustify;
    }
    public static void SetAlignJustify(byte value) {
        alignJustify = value;
    }
    public static byte GetFlagExtended() {
        return FlagExtended;
    }
    public static void SetFlagExtended(byte value) {
        FlagExtended = value;
    }
}
