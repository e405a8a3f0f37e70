/*
 * Comparison operators for rules; None is 6, so a zeroed value reads as Between.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridOperatorType
    {
        Between = 0,
        Equal = 1,
        GreaterThan = 2,
        GreaterOrEqual = 3,
        LessThan = 4,
        LessOrEqual = 5,
        None = 6,
        NotBetween = 7,
        NotEqual = 8,
    }
}
