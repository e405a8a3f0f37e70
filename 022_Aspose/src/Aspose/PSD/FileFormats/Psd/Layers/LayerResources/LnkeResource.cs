using System.Diagnostics.CodeAnalysis;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.Sources;

    /// <summary>
    /// Represents Lnke layer resource.
    /// </summary>
    public class LnkeResource : LinkResource
    {
        /// <summary>
        /// Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public const int TypeToolKey = 0x6C6E6B45;

        /// <summary>
        /// Initializes a new instance of the <see cref="LnkeResource"/> class.
        /// </summary>
        public LnkeResource()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LnkeResource"/> class.
        /// </summary>
        public LnkeResource(LinkDataSource[] dataSources) 
            : base(dataSources, TypeToolKey)
        {
            // These sources are typed liFE, unlike the liFD sources of Lnk2Resource. The indexer
            // below depends on this.
            SetDataSourceType(LinkDataSourceType.liFE);
            SetDataSources(dataSources);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <value>
        /// The element at the specified index.
        /// </value>
        public LiFeDataSource this[int index]
        { 
            get 
            {
                // A null entry casts to null. A source that is not a LiFeDataSource throws
                // InvalidCastException.
                return (LiFeDataSource)this.GetDataSources()[index];               
            }
        }

        internal override int GetSignature(int psdVersion)
        {
            // A psdVersion of 1 or less writes Signature. Every larger value writes
            // PsbResourceSignature, so a version of 0 also takes the first branch.
            if (psdVersion <= 1)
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
