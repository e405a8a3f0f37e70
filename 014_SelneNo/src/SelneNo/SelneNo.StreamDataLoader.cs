namespace SelneNo
{
    /// <summary>
    /// Reads raw data blocks from the stream.
    /// </summary>
    internal sealed class StreamDataLoader : LzwBlockStreamDecoder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamDataLoader"/> class.
        /// </summary>
        /// <param name="container">The stream container.</param>
        /// <param name="length">The length.</param>
        public StreamDataLoader(StreamContainer container, int length)
            : base(container, length, BitOrder.LsbFirst, 0)
        {
        }

        /// <summary>
        /// Fills the whole block buffer per call; the number of bytes actually read, 0 at stream
        /// end, is returned as Level.
        /// </summary>
        protected override Flags3 ReadNextBlock()
        {
            var bytesRead = this.GetStream().Read(this.GetBlockBuffer(), 0, this.GetBlockBuffer().Length);
            return new Flags3 { IsSet = true, Level = bytesRead };
        }
    }
}
