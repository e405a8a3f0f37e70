/*
 * Declares the dual COM interface for Word conversion. It offers three conversion entry points:
 * file to output file, file to a returned VARIANT, and an input object to a returned VARIANT. It
 * also has a string-pair option setter and a bool check on a file. Calls are dispatched by DispId,
 * so the ids here must match those in PDF2WordClass.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("19DBB008-B1C3-467C-8F04-FBA5B50B0667")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface IPDF2Word
{
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConvertToWord(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, MarshalAs(UnmanagedType.BStr)] string OutputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// No output path is passed; the result comes back as a VARIANT object, and what it holds is
    /// decided by the COM side.
    /// </summary>
    [DispId(5)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object ConvertToWord2(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// Works like ConvertToWord2, but the input is given as a VARIANT object instead of a file
    /// name.
    /// </summary>
    [DispId(6)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object ConvertToWord3(
        [In, MarshalAs(UnmanagedType.Struct)] object InStream, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// This interface dispatches SetAdvancedOption as DispId 35, while IPDF2Excel uses DispId 5 for
    /// a method of the same name.
    /// </summary>
    [DispId(35)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAdvancedOption(
        [In, MarshalAs(UnmanagedType.BStr)] string Name, 
        [In, MarshalAs(UnmanagedType.BStr)] string Value);

    /// <summary>
    /// Needs only the input file name and an optional password VARIANT; the answer is the COM
    /// method's bool.
    /// </summary>
    [DispId(38)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool IsTextPresent(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password);
}
