using System.Diagnostics.CodeAnalysis;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
using Aspose.PSD.Sources;

    /// <summary>
    /// Represents Lnk2 layer resource.
    /// </summary>
    public class Lnk2Resource : LinkResource
    {
        /// <summary>
        /// Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public const int TypeToolKey = 0x6C6E6B32;

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk2Resource"/> class.
        /// </summary>
        public Lnk2Resource()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk2Resource"/> class.
        /// </summary>
        /// <param name="dataSources">The data sources.</param>
        internal Lnk2Resource(LinkDataSource[] dataSources) 
            : this(dataSources, TypeToolKey)
        {
        }
        
        /// <summary>
        /// Lnk3Resource passes its own key through this constructor, so both resource kinds get
        /// liFD data sources.
        /// </summary>
        internal Lnk2Resource(LinkDataSource[] dataSources, int key) : 
            base(dataSources, key)
        {
            // The indexer below casts every stored source to LiFdDataSource, so this source type
            // and that cast have to stay in agreement.
            SetDataSourceType(LinkDataSourceType.liFD);
            SetDataSources(dataSources);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <value>
        /// The element at the specified index.
        /// </value>
        public LiFdDataSource this[int index]
        {
            get
            {
                // A null entry casts to null. An entry of any other source type throws
                // InvalidCastException.
                return (LiFdDataSource)this.GetDataSources()[index];
            }
        }
    }
}
