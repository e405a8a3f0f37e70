/// <summary>
/// Reports its width as the base class's GetPosition(true), and passes its constructor arguments
/// through unchanged.
/// </summary>
internal sealed class WidthResolver : NumberingBase
{
    public WidthResolver(NodeNavigator navigator, ColumnItem column, TableGridData grid) : base(navigator, column, grid)
    {
    }

    public override int GetWidth()
    {
        return GetPosition(true);
    }
}
