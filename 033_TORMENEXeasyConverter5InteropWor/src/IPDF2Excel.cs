/*
 * Declares the dual COM interface for converting a PDF file to a spreadsheet file, setting
 * string-pair options and reading a credit count, each call dispatched by its DispId.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("1EB623A8-6F22-4E38-B75E-18305F1C4252")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface IPDF2Excel
{
    /// <summary>
    /// Both paths marshal as BSTRs; Password, From and To travel as VARIANTs, and C# callers may
    /// leave them out, in which case the compiler passes Type.Missing.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConvertToExcel(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, MarshalAs(UnmanagedType.BStr)] string OutputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAdvancedOption(
        [In, MarshalAs(UnmanagedType.BStr)] string Name, 
        [In, MarshalAs(UnmanagedType.BStr)] string Value);

    /// <summary>
    /// The bool is passed in and the COM method's int is returned as is.
    /// </summary>
    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetCurrentCredits([In] bool AllCredits);
}
