/*
 * Method values numbered 0 to 3; CNV_METHOD_DEFAULT is 0 and so also the enum's default value.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[Guid("1FCF14C8-0E94-4AB4-8F62-9293114611A6")]
public enum optConversionMethod : int
{
    CNV_METHOD_DEFAULT,
    CNV_METHOD_USE_SPACES_AND_TABS,
    CNV_METHOD_USE_TEXTBOXES,
    CNV_METHOD_TEXT_FLOW
}
