/// <summary>
/// A child node wrapper whose only behaviour is to report FormatKind.Keyed as its kind.
/// </summary>
internal sealed class KeyedDescriptor : ChildNodeWrapper
{
    public KeyedDescriptor()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override FormatKind GetKind()
    {
        return FormatKind.Keyed;
    }
}
