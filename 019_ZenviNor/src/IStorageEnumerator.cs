/*
 * COM enumerator imported by GUID on an IUnknown-based vtable, so the order in which members are
 * declared fixes their native slots. PreserveSig makes every method return its HRESULT rather than
 * throw.
 */
using System.Runtime.InteropServices;

[ComImport]
[Guid("0000000D-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IStorageEnumerator
{
    /// <summary>
    /// SizeParamIndex 0 makes the marshaller size the items array from count.
    /// </summary>
    [PreserveSig]
    int Next([In] uint count, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] NativeInfo[] items, [Out] [MarshalAs(UnmanagedType.LPArray)] uint[] fetched);
    [PreserveSig]
    int Skip([In] uint count);
    [PreserveSig]
    int Reset();
    [PreserveSig]
    int Clone([MarshalAs(UnmanagedType.Interface)] out IStorageEnumerator enumerator);
}
