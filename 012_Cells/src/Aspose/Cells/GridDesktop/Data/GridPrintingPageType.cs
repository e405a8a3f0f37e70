/*
 * Lists three print page options; Default is zero, the enum's default.
 */
namespace Aspose.Cells.GridDesktop.Data;
public enum GridPrintingPageType
{
    Default,
    IgnoreBlank,
    IgnoreStyle
}
