/*
 * Declares the creatable COM class for Word conversion. Every method is extern, so calls go
 * through the runtime to the COM object by DispId. It implements IPDF2Word, PDF2Word and the event
 * interface. Its two events come from the _IPDF2WordEvents source interface named in
 * ComSourceInterfaces.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[Guid("ECF13D72-FC85-47F3-B3E8-A78CEF7C0627")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("TORMENEX.easyConverter5.Interop.Word._IPDF2WordEvents\0\0")]
public class PDF2WordClass : IPDF2Word, PDF2Word, _IPDF2WordEvents_Event
{
    /// <summary>
    /// Writes the result to OutputFileName; Password, From and To are VARIANTs that callers may
    /// omit.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ConvertToWord(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, MarshalAs(UnmanagedType.BStr)] string OutputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// Returns the result as a VARIANT object instead of writing a file, so the caller must cast it
    /// to what the COM object put in it.
    /// </summary>
    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ConvertToWord2(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// Takes the input as a VARIANT object rather than a path, with the same optional arguments and
    /// VARIANT result as ConvertToWord2.
    /// </summary>
    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ConvertToWord3(
        [In, MarshalAs(UnmanagedType.Struct)] object InStream, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object From,
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object To);

    /// <summary>
    /// Name and Value both travel as BSTR strings under DispId 35.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(35)]
    public virtual extern void SetAdvancedOption(
        [In, MarshalAs(UnmanagedType.BStr)] string Name, 
        [In, MarshalAs(UnmanagedType.BStr)] string Value);

    /// <summary>
    /// Passes only the file name and an optional password and returns the COM method's bool.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(38)]
    public virtual extern bool IsTextPresent(
        [In, MarshalAs(UnmanagedType.BStr)] string InputFileName, 
        [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password);

    /// <summary>
    /// Handlers are reached through the _IPDF2WordEvents callbacks; a page-start handler's
    /// cnvResponse is what the COM object gets back.
    /// </summary>
    public virtual extern event _IPDF2WordEvents_OnPageStartEventHandler OnPageStart;

    public virtual extern event _IPDF2WordEvents_OnConversionFinishedEventHandler OnConversionFinished;
}
