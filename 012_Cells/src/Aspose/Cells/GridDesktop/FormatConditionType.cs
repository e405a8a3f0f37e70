/*
 * Conditional-format rule kinds numbered densely from 0 (CellValue) to 17 (AboveAverage), so a
 * zeroed value means CellValue.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum FormatConditionType
    {
        CellValue = 0,
        Expression = 1,
        ColorScale = 2,
        DataBar = 3,
        IconSet = 4,
        Top10 = 5,
        UniqueValues = 6,
        DuplicateValues = 7,
        ContainsText = 8,
        NotContainsText = 9,
        BeginsWith = 10,
        EndsWith = 11,
        ContainsBlanks = 12,
        NotContainsBlanks = 13,
        ContainsErrors = 14,
        NotContainsErrors = 15,
        TimePeriod = 16,
        AboveAverage = 17,
    }
}
