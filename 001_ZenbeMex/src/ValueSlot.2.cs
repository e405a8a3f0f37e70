using System.Drawing.Text;
using System.Runtime.InteropServices;

/// <summary>
/// Explicit layout that overlays several value types at the same offset.
/// 
/// The struct size is equal to size of its largest member.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct ValueSlot
{
    /// <summary>
    /// All three fields share offset 0, so writing one overwrites the others; only the last written
    /// field holds a meaningful value.
    /// </summary>
    [FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ValueBox BoxValue;
    [FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal CompositeRecord WarValue;
    [FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ScanState NboValue;
    /// <summary>
    /// The size of the ValueSlot memory block.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Size = SizeCalculator2<ValueSlot>.GetSize();
}
