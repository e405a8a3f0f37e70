namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents options of enhanced metafile (Emf) handling. Derives from the <see cref="SelneNo.ImageOptions.MetafileOptions" /> base class.
    /// </summary>
    public class EmfOptions : MetafileOptions
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EmfOptions()
        {
        }
    }
}
