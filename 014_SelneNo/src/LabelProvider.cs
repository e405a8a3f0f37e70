/// <summary>
/// Overrides the base member to return one fixed decoded string.
/// </summary>
internal sealed class LabelProvider : LayerCollection
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312506446 );
    }
}
