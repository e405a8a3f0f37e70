/*
 * COM enumerator over INativeItemContainer objects, identified by GUID and called through
 * IUnknown. PreserveSig makes each method hand back its raw HRESULT as an int rather than
 * throwing, so callers must check the returned code themselves.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[ComImport]
[Guid("00000102-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComEnumerator2
{
    /// <summary>
    /// rgelt is marshaled with its length taken from celt, the first parameter; pceltFetched is
    /// passed as an array for the fetched count.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Next(
        [In] uint celt,
        [Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface, SizeParamIndex = 0)] INativeItemContainer[] rgelt,
        [Out, MarshalAs(UnmanagedType.LPArray)] uint[] pceltFetched);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Skip([In] uint celt);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Reset();

    /// <summary>
    /// Clone hands back a second enumerator through the out parameter; check the returned HRESULT
    /// before using it.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Clone(
        [MarshalAs(UnmanagedType.Interface)] out IComEnumerator2 ppenum);
}
