namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Placed Layer (Smart Object) resource block which is used together with Vector Data.
    /// </summary>
    public class LnkeResource : LinkResource
    {
        /// <summary>
        /// Tool key
        /// </summary>
        public const int TypeToolKey = 0x6C6E6B45; // 'lnkE'

        /// <summary>
        /// Initializes a new instance of the <see cref="LnkeResource"/> class.
        /// </summary>
        public LnkeResource() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LnkeResource"/> class.
        /// </summary>
        /// <param name="dataSources">Data sources array.</param>
        public LnkeResource(LinkDataSource[] dataSources) : base(dataSources, TypeToolKey) 
        {
            // The data source type is set to liFE before the sources are passed on; the indexer
            // below casts each entry to LiFeDataSource.
            amwo(LinkDataSourceType.liFE);
            amwo(dataSources);
        }

        /// <summary>
        /// Indexed access to the data source collection
        /// </summary>
        /// <value><see cref="LiFeDataSource"/> This index.</value>
        /// <param name="index">Index.</param>
        public LiFeDataSource this[int index] => (LiFeDataSource)avip()[index];

        /// <summary>
        /// Picks the record signature from the file version: versions up to 1 get Signature, any
        /// higher version gets PsbResourceSignature.
        /// </summary>
        internal override int ResolveSignature(int version)
        {
            // Zero and negative versions also take the first branch.
            if (version <= 1)
            {
                return Signature;
            }
            else
            {
                return PsbResourceSignature;
            }
        }
    }
}
