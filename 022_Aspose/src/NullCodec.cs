/// <summary>
/// Adds nothing to its Huffman table base beyond an empty constructor.
/// </summary>
internal sealed class NullCodec : HuffmanTableBase
{
    public NullCodec()
    {
    }
}
