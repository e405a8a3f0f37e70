/*
 * Filter operators covering comparisons and text matches; None is 6, not 0, so a zeroed value
 * means LessOrEqual.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridFilterOperatorType
    {
        LessOrEqual = 0,
        LessThan = 1,
        Equal = 2,
        GreaterThan = 3,
        NotEqual = 4,
        GreaterOrEqual = 5,
        None = 6,
        BeginsWith = 7,
        EndsWith = 8,
        Contains = 9,
        NotContains = 10,
    }
}
