/*
 * Values run 1, 2 and 3, then jump to 10 and 11, so they are not contiguous and 0 names no member.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("8E894456-A8AC-45FD-BB74-A2D3CBAD7AD5")]
public enum optOutputDocumentFormat : int
{
    OPT_OUTPUT_RTF = 1,
    OPT_OUTPUT_DOC_VIA_OFFICE,
    OPT_OUTPUT_DOCX_VIA_OFFICE,
    OPT_OUTPUT_DOC = 10,
    OPT_OUTPUT_DOCX = 11
}
