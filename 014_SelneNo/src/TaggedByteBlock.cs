/// <summary>
/// Wraps a byte array in a buffer reader and sets its owner to Paeth.
/// </summary>
[Tag]
internal sealed class TaggedByteBlock : BinaryBufferReader
{
    public TaggedByteBlock(byte[] findWorker)
        : base(findWorker)
    {
        SetOwner(ParameterKind.Paeth);
    }
}
