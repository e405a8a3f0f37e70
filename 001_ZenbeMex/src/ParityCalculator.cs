/// <summary>
/// Returns the true flag only for odd GetPosition(false) values such as 3; zero, even and negative
/// values give false, since -1 % 2 is -1 in C#.
/// </summary>
internal sealed class ParityCalculator : NumberingBase
{
    public ParityCalculator(NodeNavigator navigator, ColumnItem column, TableGridData gridData)
        : base(navigator, column, gridData)
    {
    }

    public override int ComputeParity()
    {
        int position = GetPosition(false);
        if (position == 0)
            return ValueSource.FromFlag(false);

        return ValueSource.FromFlag(position % 2 == 1);
    }
}
