internal sealed class RecordHandlerAdapter : IBinaryReadable
{
    private readonly EditableRangeCodec codec;

    public RecordHandlerAdapter(EditableRangeCodec codec)
    {
        this.codec = codec;
    }

    /// <summary>
    /// Nothing is read from the reader. The record only marks the end of the placeholder range with
    /// this id.
    /// </summary>
    void IBinaryReadable.Deserialize(System.IO.BinaryReader reader, int rangeId, int length)
    {
        this.codec.AddPlaceholderRangeEnd(rangeId);
    }
}
