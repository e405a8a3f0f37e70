/*
 * Declares the dispatch-only outgoing interface the COM converter calls. It is called per page
 * with page number, page count and file name, and expects a cnvResponse back. It is called once
 * more with an int result.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("6EA152E3-F398-4ECC-B1F0-71D03BBFB4D1")]
[TypeLibType(TypeLibTypeFlags.FDispatchable)]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface _IPDF2WordEvents
{
    /// <summary>
    /// PreserveSig keeps the enum as the real return value instead of mapping it through an
    /// HRESULT.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    cnvResponse OnPageStart([In] int nPageNumber, [In] int nPageCount, [In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);

    [DispId(2)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void OnConversionFinished([In] int nResult);
}
