using System;

internal sealed partial class GraphicsInterop : NativeLibraryHandle
{
    /// <summary>
    /// Static readonly lock object, one target shared by every instance.
    /// </summary>
    private static readonly object syncRoot = new object();
    /// <summary>
    /// These static arrays start null until assigned.
    /// </summary>
    private static nint[] pointerTable;
    private static byte[] byteTable;
    private static int[] intTable;
}
