/// <summary>
/// Record subclass that adds nothing beyond the base parameterless constructor.
/// </summary>
internal sealed class DefaultPlaceholder : RecordBase2
{
    public DefaultPlaceholder()
        : base()
    {
    }
}
