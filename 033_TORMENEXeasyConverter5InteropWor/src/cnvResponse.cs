/*
 * Page-start answers: CNV_CONTINUE is 0 and also the default value, and CNV_CANCEL is -1.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("6D38BE42-115E-4DBE-B7A7-725D7B47E1D7")]
public enum cnvResponse
{
    CNV_CONTINUE,
    CNV_CANCEL = -1
}
