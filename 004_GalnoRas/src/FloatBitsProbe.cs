using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Checks whether a float and a uint that share storage have the expected bit layout.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct FloatBitsProbe
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static bool HasMatchingLayout;

    /// <summary>
    /// Both fields start at offset 0, so writing value overwrites bits.
    /// </summary>
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint bits;

    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float value;

    /// <summary>
    /// Runs once per AppDomain. HasMatchingLayout is true only when the stored float produces the
    /// expected uint pattern.
    /// </summary>
    static FloatBitsProbe()
    {
        FloatBitsProbe probe = default;
        probe.value = 8.167903E+07F;
        HasMatchingLayout = probe.bits == 1285278295;
    }
}
