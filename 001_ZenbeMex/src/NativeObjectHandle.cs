/*
 * Wraps an Objective-C object reached through the Objective-C runtime, with a class handle,
 * selectors and two loaded images resolved once in the static constructor. One constructor builds
 * a new native instance from a CodeResult and a host handle taken from the session. The other
 * binds an existing ConnectionKey without building. Build makes the instance, attaches it to the
 * window's object, stores its handle in axoy and reads its attributes back into axoz. Later calls
 * message that stored handle, Dispose tears it down only when the message loop check passes, and
 * ResolveExport looks up C symbols in the two images.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native Objective-C object and manages its lifetime.
/// </summary>
internal sealed partial class NativeObjectHandle : BenchmarkSuiteBase
{
    /// <summary>
    /// Holder cast to NativeWindow; Build passes its bkmd() value to the native instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeWindow window;

    /// <summary>
    /// Stays zero unless the session is a NativeObjectHandle or a ConnectionProxy.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr hostHandle;

    /// <summary>
    /// Set once in the static constructor and shared by every instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr classHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr currentSelector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr detachSelector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr detachTargetSelector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr enableTargetSelector;

    /// <summary>
    /// Loaded with ReturnOnError, so either image handle may be zero; ResolveExport skips a zero
    /// image.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr primaryImage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IntPtr secondaryImage;

    static NativeObjectHandle()
    {
        classHandle = ObjectiveCRuntime.GetClassHandle(StringTable2.Lookup(-2076550811));
        currentSelector = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550769));
        detachSelector = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550734));
        detachTargetSelector = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550752));
        enableTargetSelector = ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550705));
        primaryImage = NativeSymbols.NSAddImage(StringTable2.Lookup(-2076550662), ukl.ReturnOnError);
        secondaryImage = NativeSymbols.NSAddImage(StringTable2.Lookup(-2076551167), ukl.ReturnOnError);
        NativeApi.cgrc();
    }

    /// <summary>
    /// Creates a new native object and binds it to the given holder.
    /// </summary>
    public NativeObjectHandle(CodeResult code, INativeHandleHolder holder, IRawSession session, int first, int second)
    {
        Logger.Log(StringTable2.Lookup(-2076551090), new object[] { session });
        Logger.Log(StringTable2.Lookup(-2076551050), new object[] { holder });
        window = (NativeWindow)(object)holder;
        // A session that is itself a NativeObjectHandle supplies its own native object as the
        // host.
        if ((object)session is NativeObjectHandle)
        {
            hostHandle = ((NativeObjectHandle)(object)session).axoy.cwyy();
        }

        if (session is ConnectionProxy)
        {
            ConnectionKey key = session != null ? (session as ISessionHolder).axpf() : (ConnectionKey)IntPtr.Zero;
            hostHandle = key.cwyy();
        }

        // A missing host is only logged; Build still runs with a zero host.
        if (hostHandle == IntPtr.Zero)
        {
            Logger.LogWarning(StringTable2.Lookup(-2076551009));
        }

        Build(code, window, hostHandle, first, second, true);
    }

    /// <summary>
    /// Binds the handle to an existing native object.
    /// </summary>
    /// <exception cref="T:System.ArgumentException">
    /// The reference is empty.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// The holder is null.
    /// </exception>
    public NativeObjectHandle(ConnectionKey reference, INativeHandleHolder holder, IRawSession session, int first, int second)
    {
        // Binds to an object that already exists: Build is not run, so no instance is created and
        // EnableTarget and DetachTarget are not sent.
        if (reference == ConnectionKey.cwyx)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076308258));
        }

        if (holder == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076550987));
        }

        axoy = reference;
        window = (NativeWindow)(object)holder;
    }

    private void AddOpCode(List<OpCode2> list, OpCode2 opCode)
    {
        Logger.LogWarning(opCode.ToString());
        list.Add(opCode);
    }

    /// <summary>
    /// The operand is stored as a separate entry cast to OpCode2, so (op, 5) appends op followed by
    /// (OpCode2)5.
    /// </summary>
    private void AddOpCode(List<OpCode2> list, OpCode2 opCode, int operand)
    {
        Logger.Log(StringTable2.Lookup(-2076551006), new object[] { opCode, operand });
        list.Add(opCode);
        list.Add((OpCode2)operand);
    }

    private void Build(CodeResult code, NativeWindow target, IntPtr host, int first, int second, bool active)
    {
        // A zero table means nothing can be built for this code, so an ImportException naming the
        // code is thrown before any instance exists.
        IntPtr table = eomn(code, first, second);
        if (table == IntPtr.Zero)
        {
            throw new ImportException(string.Format(StringTable2.Lookup(-2076550958), code));
        }

        // The class is messaged first, and that result is then sent the initializer with the table
        // and host; the initializer's return value replaces it.
        IntPtr instance = NativeApi.cgrc(classHandle, ObjcSelectors.SelectorRelease);
        instance = NativeApi.cgrc(instance, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550378)), table, host);
        // The table reference is released once the initializer has run, whether or not it took it,
        // and the local is cleared so it cannot be used again.
        NativeApi.cgre(table, ObjcSelectors.SelectorCopy);
        table = IntPtr.Zero;
        // This check comes after the table is released, so a failed initializer leaves no table
        // reference behind.
        if (instance == IntPtr.Zero)
        {
            throw new ImportException(string.Format(StringTable2.Lookup(-2076550357), code));
        }

        // Links the instance to the window's object and sets a flag on that object before the
        // handle is recorded.
        NativeApi.cgrd(instance, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550335)), target.bkmd());
        NativeApi.cgrd(target.bkmd(), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550286)), true);
        axoy = new ConnectionKey(instance);
        axoz = ReadCodeResult(instance);
        // EnableTarget is sent before DetachTarget, both to the new instance.
        EnableTarget((INativeHandleHolder)target);
        DetachTarget((INativeHandleHolder)target);
    }

    private bool QueryAvailable()
    {
        IntPtr value = IntPtr.Zero;
        int length = 0;
        // Frees a non-zero value before returning, so the result only says whether one was
        // returned.
        gkx.blme(new int[] { 73, 0 }, ref value, ref length);
        if (value != IntPtr.Zero)
        {
            gkx.blmf(value);
        }

        return value != IntPtr.Zero;
    }

    /// <summary>
    /// Reads five integers and two flags from the instance's record; a set speculative flag maps to
    /// 2, a clear one to 1.
    /// </summary>
    private CodeResult ReadCodeResult(IntPtr handle)
    {
        IntPtr record = NativeApi.cgrc(handle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550516)));
        IntPtr data = gkx.blme(record);
        gkx.blme(data, 0, gkx.gkz.Kind, out int kind);
        gkx.blme(data, 0, gkx.gkz.Major, out int major);
        gkx.blme(data, 0, gkx.gkz.Minor, out int minor);
        gkx.blme(data, 0, gkx.gkz.Build, out int build);
        gkx.blme(data, 0, gkx.gkz.SubKind, out int subKind);
        gkx.blme(data, 0, gkx.glb.Speculative, out bool speculative);
        gkx.blme(data, 0, gkx.glb.Enabled, out bool enabled);
        return new CodeResult(new IntPtr?(IntPtr.Zero), (CodeRequest)kind, major, minor, build, (CodeRequest)subKind, speculative ? 2 : 1, enabled);
    }

    public override void Detach()
    {
        NativeApi.cgre(axoy.cwyy(), detachSelector);
    }

    /// <summary>
    /// The target argument is not used; the selector goes to this object's own handle.
    /// </summary>
    public override void DetachTarget(INativeHandleHolder target)
    {
        NativeApi.cgre(axoy.cwyy(), detachTargetSelector);
    }

    [SpecialName]
    public override bool IsInvalid()
    {
        // True when this object's handle equals the one the class returns for its current-object
        // selector.
        return axoy.cwyy() == GetModuleAddress();
    }

    public static IntPtr GetModuleAddress()
    {
        return NativeApi.cgrc(classHandle, currentSelector);
    }

    /// <summary>
    /// Passes the address of the parameter copy, which stays valid only for this synchronous call.
    /// </summary>
    private unsafe void SetProperty(int value, rcz property)
    {
        int* ptr = &value;
        NativeApi.cgrd(axoy.cwyy(), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550480)), (IntPtr)(void*)ptr, (int)property);
    }

    private unsafe int GetProperty(rcz property)
    {
        int result;
        int* ptr = &result;
        NativeApi.cgrd(axoy.cwyy(), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076550446)), (IntPtr)(void*)ptr, (int)property);
        return result;
    }

    [SpecialName]
    public override int GetFlags()
    {
        return GetProperty(rcz.Flags);
    }

    [SpecialName]
    public override void SetFlags(int flags)
    {
        // Negative values are replaced with 1 (for example, -3 becomes 1); zero and positive
        // values pass through.
        if (flags < 0)
        {
            flags = 1;
        }

        SetProperty(flags, rcz.Flags);
    }

    public override void EnableTarget(INativeHandleHolder target)
    {
        NativeApi.cgre(axoy.cwyy(), enableTargetSelector);
    }

    protected override void Dispose(bool disposing)
    {
        // Returns at once when already disposed or never bound.
        if (axpa() || axoy.cwyy() == IntPtr.Zero)
        {
            return;
        }

        Logger.LogWarning(StringTable2.Lookup(-2076550404));
        // When this check fails, the handle is kept and axpb is not set, so a later Dispose can
        // still tear the object down.
        if (!MessageLoop.bvru())
        {
            return;
        }

        NativeApi.cgre(classHandle, ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076549870)));
        NativeApi.cgre(axoy.cwyy(), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076549832)));
        NativeApi.cgre(axoy.cwyy(), ObjcSelectors.RegisterSelector(StringTable2.Lookup(-2076549844)));
        // Clears the handle after the native teardown messages so later calls see it as unbound.
        axoy = ConnectionKey.cwyx;
        axpb(true);
    }

    public override unsafe IntPtr ResolveExport(IntPtr name)
    {
        IntPtr symbol;
        byte* cursor;
        // Builds the C symbol name: byte 95 ('_') followed by the name's bytes.
        byte* buffer = stackalloc byte[128];
        cursor = buffer;
        byte* source = (byte*)name.ToPointer();
        int count = 0;
        *cursor++ = 95;
        // Copies at most 126 bytes; a 127-byte or longer name stops with count at 127, is
        // truncated to 126 bytes and logged.
        while (*source != 0 && ++count < 127)
        {
            *cursor++ = *source++;
        }

        if (count >= 127)
        {
            Logger.Log(StringTable2.Lookup(-2076549794), new object[] { Marshal.PtrToStringAnsi(name) });
        }

        IntPtr address = IntPtr.Zero;
        symbol = IntPtr.Zero;
        if (primaryImage != IntPtr.Zero)
        {
            // The primary image is searched first; the secondary is tried only when that lookup
            // finds nothing.
            symbol = NativeSymbols.NSLookupSymbolInImage(primaryImage, new IntPtr(buffer), cpi.ReturnOnError);
        }

        if (symbol == IntPtr.Zero && secondaryImage != IntPtr.Zero)
        {
            symbol = NativeSymbols.NSLookupSymbolInImage(secondaryImage, new IntPtr(buffer), cpi.ReturnOnError);
        }

        if (symbol != IntPtr.Zero)
        {
            address = NativeSymbols.NSAddressOfSymbol(symbol);
        }

        // Zero when neither image has the symbol.
        return address;
    }
}
