/*
 * Three error-handling choices; Throw is zero, so an unset value means Throw.
 */
namespace Aspose.Cells.GridDesktop.Data;
public enum OnErrorActionType
{
    Throw,
    Stop,
    Ignore
}
