/*
 * COM view-object interface imported by GUID on an IUnknown-based vtable. Its declaration order
 * fixes the native slot each method binds to, so reordering members would call the wrong
 * functions. ComConversionLoss marks that some native type information was not carried over.
 */
using System.Runtime.InteropServices;

[ComImport]
[Guid("0000010D-0000-0000-C000-000000000046")]
[ComConversionLoss]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IViewObjectNative
{
    /// <summary>
    /// This method uses PreserveSig, so a failing HRESULT is returned rather than raised as an
    /// exception.
    /// </summary>
    [PreserveSig]
    int Invoke([MarshalAs(UnmanagedType.U4)] int aspect, int index, nint aspectInfo, nint targetDevice, nint targetDeviceContext, nint drawContext, ref aahw bounds, ref aahw windowBounds, nint continueCallback, int continueValue);
    [PreserveSig]
    int Read([In] uint aspect, [In] int index, [In] nint aspectInfo, [In] [MarshalAs(UnmanagedType.LPArray)] MetafileHeader[] targetDevice, [In] nint infoContext, out nint colorSet);
    /// <summary>
    /// The uint returned through freeze has the same type as the parameter that Release accepts.
    /// </summary>
    [PreserveSig]
    int Query([In] uint aspect, [In] int index, [In] nint aspectInfo, out uint freeze);
    /// <summary>
    /// Release, Bind and Unbind have no PreserveSig, so a failing HRESULT from any of them is
    /// raised as an exception.
    /// </summary>
    void Release([In] uint freeze);
    void Bind([In] uint aspects, [In] uint flags, [In] [MarshalAs(UnmanagedType.Interface)] IChangeNotifySink sink);
    void Unbind(out uint aspects, out uint flags, [MarshalAs(UnmanagedType.Interface)] out IChangeNotifySink sink);
}
