/*
 * Warning flags with values 1, 2 and 4, so several can be combined in one int by bitwise OR.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("309CE6A7-D862-439A-B948-E82DD014A786")]
public enum cnvWarnings : int
{
    WARNING_FLAG_SKIPPED_MINUSCULE_TEXT = 1,
    WARNING_FLAG_SKIPPED_JBIG2,
    WARNING_FLAG_SKIPPED_PATHS = 4
}
