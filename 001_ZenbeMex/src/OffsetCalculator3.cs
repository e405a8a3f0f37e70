/// <summary>
/// Both methods subtract egyz, either from a value reached through the cell or from position plus
/// offset.
/// </summary>
internal sealed class OffsetCalculator3
{
    internal static int ComputeOffset(CellNode cell)
    {
        return cell.dejy().cxis().epfl().avci() - cell.egyz();
    }

    internal static int ComputeOffset(LayoutColumn column, int offset, int position)
    {
        return position + offset - column.egyz();
    }
}
