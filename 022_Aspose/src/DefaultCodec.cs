/// <summary>
/// Codec with only an internal parameterless constructor and no other members.
/// </summary>
internal sealed class DefaultCodec : CodecBase3
{
    internal DefaultCodec()
    {
    }
}
