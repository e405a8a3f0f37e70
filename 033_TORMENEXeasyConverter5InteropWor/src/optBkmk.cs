/*
 * optBkmk values numbered 0 to 2 in order, with OPT_BKMK_NONE being 0.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("E0545A1B-F1BF-453C-8112-FA97BC71DF3E")]
public enum optBkmk : int
{
    OPT_BKMK_NONE,
    OPT_BKMK_PAGE_START,
    OPT_BKMK_PDF_EXTRACT
}
