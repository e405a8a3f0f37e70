/*
 * Handler type for the page-start event; its cnvResponse is handed back to the converter.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate cnvResponse _IPDF2WordEvents_OnPageStartEventHandler(
    [In] int nPageNumber,
    [In] int nPageCount,
    [In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);
