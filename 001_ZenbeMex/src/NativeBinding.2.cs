/*
 * Loads three shared libraries through dlopen in lazy mode. It resolves native symbols from them
 * according to configuration flags and closes them when handles are released.
 */
using System;
using System.Diagnostics;

internal class NativeBinding : NativeBindingBase
{
    public NativeBinding(CodeResult code, NativeDisplay display, IRawSession session, int first, int second, AccessFlags2 access) : base(code, display, session, first, second, access) { }
    /// <summary>
    /// Field initializers run before either constructor body, so both constructors open the
    /// libraries. IntPtr.Zero marks a library that did not load.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr firstLibrary = NativeDl.DlOpen(StringTable2.Lookup(-2077892633), LoadFlags.Lazy);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr secondLibrary = NativeDl.DlOpen(StringTable2.Lookup(-2077893100), LoadFlags.Lazy);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr thirdLibrary = NativeDl.DlOpen(StringTable2.Lookup(-2077893116), LoadFlags.Lazy);
    public NativeBinding(ConnectionKey key, NativeDisplay display, IRawSession session, int first, int second, AccessFlags2 access) : base(key, display, session, first, second, access) { }
    /// <summary>
    /// Flags are tried in the fixed order Extension, Core, Auxiliary, and the first flag whose
    /// library is loaded wins. For example, Core|Extension with the second library loaded resolves
    /// from that library. Returns IntPtr.Zero when nothing matches.
    /// </summary>
    protected override IntPtr ResolveHandle(IntPtr d, ConfigAttributes e) { if ((e & ConfigAttributes.Extension) != 0 && secondLibrary != IntPtr.Zero) { return NativeDl.DlSym(secondLibrary, d); } if ((e & ConfigAttributes.Core) != 0 && firstLibrary != IntPtr.Zero) { return NativeDl.DlSym(firstLibrary, d); } if ((e & ConfigAttributes.Auxiliary) != 0 && thirdLibrary != IntPtr.Zero) { return NativeDl.DlSym(thirdLibrary, d); } return IntPtr.Zero; }
    /// <summary>
    /// Handles are zeroed after closing so that a repeated release does not close them again. Base
    /// cleanup runs last.
    /// </summary>
    protected override void ReleaseHandles(bool d) { if (firstLibrary != IntPtr.Zero) { NativeDl.DlClose(firstLibrary); } if (secondLibrary != IntPtr.Zero) { NativeDl.DlClose(secondLibrary); } if (thirdLibrary != IntPtr.Zero) { NativeDl.DlClose(thirdLibrary); } thirdLibrary = firstLibrary = secondLibrary = IntPtr.Zero; base.ReleaseHandles(d); }
    /// <summary>
    /// Runs five suites in a fixed order, then logs the total elapsed milliseconds.
    /// </summary>
    public override void RunDiagnostics() { ElapsedTimer d = ElapsedTimer.StartNew(); new SharedResourceState().Execute(); new BitTestSuite().Execute(); new ShapeRenderTests().Execute(); new ChartLayoutTests().Execute(); new CodeTestSuite().Execute(); Logger.Log(StringTable2.Lookup(-2077893571), new object[] { d.GetElapsed().TotalMilliseconds }); }
}
