/// <summary>
/// P/Invoke bindings to the X Input extension library libXi, plus 27 pointer-sized handles resolved
/// when the type is initialized. Each handle comes from wfa.estk with lkc.cotr() and a name from
/// StringTable, called with throwOnFailure: false. The two XISelectEvents overloads share one entry
/// point and differ only in passing an array or a single mask; SelectEvents and SelectEvent supply
/// the count.
/// </summary>
internal sealed class XInputNative
{
    /// <summary>
    /// These initializers run as part of type initialization, no later than the first access to a
    /// static field, so all 27 lookups happen together.
    /// </summary>
    internal static readonly nint NativeSymbolHandle01 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008240), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle02 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008230), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle03 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008202), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle04 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008191), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle05 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008161), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle06 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008137), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle07 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008107), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle08 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008084), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle09 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008064), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle10 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008060), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle11 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008038), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle12 = wfa.estk(lkc.cotr(), StringTable.cgza(1246008009), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle13 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007986), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle14 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007972), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle15 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007948), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle16 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007924), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle17 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007891), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle18 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007866), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle19 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007852), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle20 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007819), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle21 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007800), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle22 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007796), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle23 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007776), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle24 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007765), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle25 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007748), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle26 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007723), throwOnFailure: false);

    internal static readonly nint NativeSymbolHandle27 = wfa.estk(lkc.cotr(), StringTable.cgza(1246007707), throwOnFailure: false);

    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XISelectEvents"))]
    private static extern int XISelectEvents(nint display, nint window, [System.Runtime.InteropServices.In] rtj[] masks, int count);

    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XISelectEvents"))]
    private static extern int XISelectEvents(nint display, nint window, [System.Runtime.InteropServices.In] ref rtj mask, int count);

    public static int SelectEvents(nint display, nint window, rtj[] masks)
    {
        // The count comes from the array, so an empty array passes 0 and a null array throws
        // before the native call.
        return XISelectEvents(display, window, masks, masks.Length);
    }

    public static int SelectEvent(nint display, nint window, rtj mask)
    {
        // The single mask is passed by reference with count 1, so no array is allocated.
        return XISelectEvents(display, window, ref mask, 1);
    }

    /// <summary>
    /// X Time, Window and Cursor are C unsigned long, which nint matches in size on Linux; bool
    /// marshals by default as a 4-byte int, matching X's Bool.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIGrabDevice"))]
    private static extern ghb XIGrabDevice(nint display, int deviceId, nint grabWindow, nint time, nint cursor, int grabMode, int pairedDeviceMode, bool ownerEvents, rtj[] mask);

    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIUngrabDevice"))]
    private static extern ghb XIUngrabDevice(nint display, int deviceId, nint time);

    /// <summary>
    /// Moves the pointer of deviceId to destinationX/destinationY relative to destinationWindow;
    /// with a source window given, the move happens only if the pointer lies inside the source
    /// rectangle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIWarpPointer"))]
    public static extern bool XIWarpPointer(nint display, int deviceId, nint sourceWindow, nint destinationWindow, double sourceX, double sourceY, int sourceWidth, int sourceHeight, double destinationX, double destinationY);

    /// <summary>
    /// Returns a native array of deviceCount device-info structures as a raw pointer, which must be
    /// released with XIFreeDeviceInfo.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIQueryDevice"))]
    public static extern nint XIQueryDevice(nint display, int deviceId, out int deviceCount);

    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIFreeDeviceInfo"))]
    public static extern void XIFreeDeviceInfo(nint info);

    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIQueryPointer"))]
    public static extern bool XIQueryPointer(nint display, int deviceId, nint window, out nint root, out nint child, out double rootX, out double rootY, out double windowX, out double windowY, out hav buttons, out bov modifiers, out vik group);

    /// <summary>
    /// The caller passes the XI version it supports in both refs and the server writes back the
    /// version it will use; XI2 clients announce their version this way before other XI2 requests.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libXi", EntryPoint = ("XIQueryVersion"))]
    internal static extern ghb XIQueryVersion(nint display, ref int majorVersion, ref int minorVersion);
}
