namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

/// <summary>
/// Coclass interface: "new PDF2Excel()" creates PDF2ExcelClass. It carries the IID of IPDF2Excel,
/// the default interface.
/// </summary>
[ComImport]
[Guid("1EB623A8-6F22-4E38-B75E-18305F1C4252")]
[CoClass(typeof(PDF2ExcelClass))]
public interface PDF2Excel : IPDF2Excel, _IPDF2WordEvents_Event
{
}
