/// <summary>
/// Resolves an IBlockCodec from a message, an offset and a length.
/// </summary>
internal interface ListOwner
{
    IBlockCodec Resolve(BaseMessage message, int offset, int length);
}
