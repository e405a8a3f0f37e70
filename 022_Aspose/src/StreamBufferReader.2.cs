internal sealed class StreamBufferReader : PackedBitStreamReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StreamBufferReader"/> class.
    ///  </summary>
    /// <param name="stream">The source stream.</param>
    /// <param name="bufferSize">The buffer size.</param>
    public StreamBufferReader(Aspose.PSD.StreamContainer stream, int bufferSize)
        : base(stream, bufferSize, BitStream.Raw, 0)
    {
    }

    protected override TaggedValue ReadNextBlock()
    {
        var bytesRead = this.GetStream().Read(this.GetBuffer(), 0, this.GetBuffer().Length);
        return new TaggedValue()
                   {
                       IsValid = true,

                       Id = bytesRead
                   };
    }
}
