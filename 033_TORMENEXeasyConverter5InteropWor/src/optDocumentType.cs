/*
 * Values start at 1, so default(optDocumentType) is 0 and matches no named member.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("1C1EE0AE-6BDE-4F74-B747-889A341CD2AA")]
public enum optDocumentType : int
{
    DOCTYPE_SINGLE_COLUMN = 1,
    DOCTYPE_MULTI_COLUMN,
    DOCTYPE_PLEADING
}
