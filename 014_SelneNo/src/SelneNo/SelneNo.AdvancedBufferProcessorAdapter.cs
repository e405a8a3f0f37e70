namespace SelneNo
{
    /// <summary>
    /// Forwards filled buffers to an advanced buffer processor.
    /// </summary>
    internal sealed class AdvancedBufferProcessorAdapter : BitPackingWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedBufferProcessorAdapter" /> class.
        /// </summary>
        /// <param name="processor">The buffer processor.</param>
        /// <param name="length">The len.</param>
        public AdvancedBufferProcessorAdapter(IAdvancedBufferProcessor processor, int length)
            : base(processor, length, 0, BitOrder.LsbFirst, 0, null, -1)
        {
        }

        #region Overrided methods

        /// <summary>
        /// Passes only the first len bytes of the buffer to the processor.
        /// </summary>
        protected override void FlushBuffer(int len)
        {
            this.akok.ProcessBuffer(this.bfgu, len);
        }

        /// <summary>
        /// Empty buffers are not forwarded to the processor.
        /// </summary>
        protected override void FlushEmptyBuffer()
        {
        }
        #endregion
    }
}
