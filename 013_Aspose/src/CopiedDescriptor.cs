/// <summary>
/// Builds a descriptor from another one by passing it to the base constructor and copying two
/// values read from it.
/// </summary>
internal sealed class CopiedDescriptor : DescriptorBase
{
    internal CopiedDescriptor(DescriptorBase source)
        : base(source)
    {
        this.d(source.d());
        this.d(source.mcd());
    }
}
