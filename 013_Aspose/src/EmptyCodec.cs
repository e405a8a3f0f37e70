/// <summary>
/// EmptyCodec class
/// </summary>
internal sealed class EmptyCodec : Codec
{
    /// <summary>
    /// Adds no behaviour of its own to Codec.
    /// </summary>
    public EmptyCodec()
    {
    }
}
