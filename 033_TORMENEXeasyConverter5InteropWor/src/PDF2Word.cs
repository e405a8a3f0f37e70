namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

/// <summary>
/// Coclass interface: "new PDF2Word()" creates PDF2WordClass. It carries the IID of IPDF2Word, the
/// default interface.
/// </summary>
[ComImport]
[Guid("19DBB008-B1C3-467C-8F04-FBA5B50B0667")]
[CoClass(typeof(PDF2WordClass))]
public interface PDF2Word : IPDF2Word, _IPDF2WordEvents_Event
{
}
