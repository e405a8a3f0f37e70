/// <summary>
/// Bundles an EnumerationContext with a ChecksumState2, both created fresh for each instance.
/// </summary>
internal sealed class OptionSet2
{
    public EnumerationContext Options = new EnumerationContext();
    public ChecksumState2 Cache = new ChecksumState2();
}
