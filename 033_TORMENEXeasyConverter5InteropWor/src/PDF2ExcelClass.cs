/*
 * Declares the creatable COM class for spreadsheet conversion. Every member is extern, so each
 * call goes through the runtime to the COM object by DispId and no .NET body runs. The events come
 * from the _IPDF2WordEvents source interface named in ComSourceInterfaces. This class therefore
 * reports through the same page-start and finished callbacks as PDF2WordClass.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("B7065CBD-0F57-4E69-8C6B-6FE692752652")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("TORMENEX.easyConverter5.Interop.Word._IPDF2WordEvents\0\0")]
public class PDF2ExcelClass : IPDF2Excel, PDF2Excel, _IPDF2WordEvents_Event
{
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ConvertToExcel(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, MarshalAs(UnmanagedType.BStr)] string OutputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetAdvancedOption(
        [In, MarshalAs(UnmanagedType.BStr)] string Name, 
        [In, MarshalAs(UnmanagedType.BStr)] string Value);

    /// <summary>
    /// AllCredits is marshalled as a bool in; the int result is returned unchanged.
    /// </summary>
    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetCurrentCredits([In] bool AllCredits);

    /// <summary>
    /// Page-start handlers return a cnvResponse, which is passed back to the COM object for each
    /// page callback.
    /// </summary>
    public virtual extern event _IPDF2WordEvents_OnPageStartEventHandler OnPageStart;

    /// <summary>
    /// Receives the int result the COM object passes to OnConversionFinished.
    /// </summary>
    public virtual extern event _IPDF2WordEvents_OnConversionFinishedEventHandler OnConversionFinished;
}
