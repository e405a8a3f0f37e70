namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Placed Layer (Smart Object) resource block which is used together with Vector Data.
    /// </summary>
    public class Lnk2Resource : LinkResource
    {
        /// <summary>
        /// Tool key
        /// </summary>
        public const int TypeToolKey = 0x6C6E6B32; // 'lnk2'

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk2Resource"/> class.
        /// </summary>
        public Lnk2Resource() : this(null)
        {
        }

        /// <summary>
        /// Routes through the two-argument constructor so the record carries the 'lnk2' key; a null
        /// array is passed on unchanged from the public constructor.
        /// </summary>
        internal Lnk2Resource(LinkDataSource[] dataSources) : this(dataSources, TypeToolKey)
        {
        }

        /// <summary>
        /// Derived types such as Lnk3Resource call this to supply their own key while keeping the
        /// liFD data source handling.
        /// </summary>
        internal Lnk2Resource(LinkDataSource[] dataSources, int typeToolKey) : base(dataSources, typeToolKey)
        {
            // The data source type is set before the sources are passed on, so the order of these
            // two calls is kept as is.
            amwo(LinkDataSourceType.liFD);
            amwo(dataSources);
        }

        /// <summary>
        /// Indexed access to the data source collection
        /// </summary>
        /// <value><see cref="LiFdDataSource"/> This index.</value>
        /// <param name="index">Index.</param>
        public LiFdDataSource this[int index] => (LiFdDataSource)avip()[index];
    }
}
