/*
 * optOcr values numbered 0 to 2, with OPT_OCR_TEXT_IMAGE being 0.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("2791D502-1D5B-4A2A-91FF-4D1EBDC71C07")]
public enum optOcr : int
{
    OPT_OCR_TEXT_IMAGE,
    OPT_OCR_TEXTONLY,
    OPT_OCR_IMAGEONLY
}
