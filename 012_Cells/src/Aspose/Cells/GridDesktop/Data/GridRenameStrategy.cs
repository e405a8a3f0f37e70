/*
 * Three rename strategy options; Exception is zero, Digit one, Letter two.
 */
namespace Aspose.Cells.GridDesktop.Data;
public enum GridRenameStrategy
{
    Exception,
    Digit,
    Letter
}
