/// <summary>
/// Overrides GetMinHeight from FivePointPadding to return the constant 2.
/// </summary>
internal sealed class VersionedDescriptor : FivePointPadding
{
    protected override int GetMinHeight()
    {
        return 2;
    }
}
