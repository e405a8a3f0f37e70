/// <summary>
/// Adds to IElementSource and IIndexCollection a level-keyed Encode and Decode, each mapping one
/// IntOptionBase to another.
/// </summary>
internal interface IDeflateCodec : IElementSource, IIndexCollection
{
    IntOptionBase Encode(int level, IntOptionBase option);

    IntOptionBase Decode(int level, IntOptionBase option);
}
