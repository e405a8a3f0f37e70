/*
 * Binds libX11's XKB keyboard functions through P/Invoke and adds a helper that checks for the
 * extension and logs the result. Each binding takes the display handle as its first argument.
 * TryQueryExtension reports whether XKB is available before the other calls are used.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class NativeKeyboard
{
    [DllImport("libX11", EntryPoint = "XkbGetKeyboard")]
    internal static extern nint GetKeyboard(nint p0, KeyboardDescriptor p1, int p2);
    [DllImport("libX11", EntryPoint = "XkbGetMap")]
    internal static extern nint GetMap(nint p0, KeyboardDescriptor p1, int p2);
    [DllImport("libX11", EntryPoint = "XkbQueryExtension")]
    internal static extern bool QueryExtension(nint p0, out int p1, out int p2, out int p3, ref int p4, ref int p5);
    [DllImport("libX11", EntryPoint = "XkbAllocKeyboard")]
    internal static extern unsafe NativeHeader2* AllocKeyboard(nint p0);
    [DllImport("libX11", EntryPoint = "XkbFreeKeyboard")]
    internal static extern unsafe void FreeKeyboard(NativeHeader2* p0, int p1, bool p2);
    [DllImport("libX11", EntryPoint = "XkbGetNames")]
    internal static extern unsafe nint GetNames(nint p0, NameSelection p1, NativeHeader2* p2);
    [DllImport("libX11", EntryPoint = "XkbKeycodeToKeysym")]
    internal static extern KeySymbol KeycodeToKeysym(nint p0, int p1, int p2, int p3);
    [DllImport("libX11", EntryPoint = "XkbSetDetectableAutoRepeat")]
    internal static extern bool SetDetectableAutoRepeat(nint p0, bool p1, out bool p2);

    internal static bool TryQueryExtension(nint d)
    {
        bool run1;
        // XkbQueryExtension reads the requested XKB version from these refs and writes the
        // server's version back into them. So they start at 1.0 and are logged after the call.
        int galroza = 1;
        int ary = 0;

        // The opcode, event base and error base outputs are discarded.
        run1 = QueryExtension(d, out int som, out int ahw, out int azb, ref galroza, ref ary);

        // Logs one of two table strings, chosen by whether the query succeeded.
        Logger.Log(StringTable2.Lookup(-2077901757), new object[] { run1 ? StringTable2.Lookup(-2077901677) : StringTable2.Lookup(-2077901713) });

        if (run1)
        {
            // Logs the version pair only on success, since it is meaningful only then.
            Logger.Log(StringTable2.Lookup(-2077901693), new object[] { galroza, ary });
        }

        return run1;
    }
}
