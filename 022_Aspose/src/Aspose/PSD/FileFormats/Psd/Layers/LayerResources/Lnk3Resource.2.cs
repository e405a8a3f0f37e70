namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Placed Layer (Smart Object) resource block which is used together with Vector Data.
    /// </summary>
    public class Lnk3Resource : Lnk2Resource
    {
        /// <summary>
        /// Tool key
        /// </summary>
        public const int TypeToolKey = 0x6C6E6B33; // 'lnk3'

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk3Resource"/> class.
        /// </summary>
        public Lnk3Resource() : this(null)
        {
        }

        /// <summary>
        /// Reuses the Lnk2Resource setup with the 'lnk3' key, so its data sources are read as liFD
        /// and its indexer casts to LiFdDataSource.
        /// </summary>
        internal Lnk3Resource(LinkDataSource[] dataSources) : base (dataSources, TypeToolKey)
        {
        }
    }
}
