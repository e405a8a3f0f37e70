namespace SelneNo
{
    using SelneNo.IO;
    using SelneNo.Sources;

    /// <summary>
    /// Defines the source to create/access <see cref="StreamContainer"/>
    /// </summary>
    public abstract class Source
    {
        /// <summary>
        /// Gets and opens the stream container of this source.
        /// </summary>
        /// <returns></returns>
        public abstract StreamContainer GetStreamContainer();
    }
}
