namespace ZenviNor
{
    /// <summary>
    /// Represents a source for to receive or save image data.
    /// </summary>
    public abstract class Source
    {
        /// <summary>
        /// Returns the stream container.
        /// </summary>
        public abstract StreamContainer GetStreamContainer();
    }
}
