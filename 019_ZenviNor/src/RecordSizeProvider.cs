/// <summary>
/// Supplies 3 as the minimum height to the FivePointPadding base.
/// </summary>
internal sealed class RecordSizeProvider : FivePointPadding
{
    protected override int GetMinHeight()
    {
        return 3;
    }
}
