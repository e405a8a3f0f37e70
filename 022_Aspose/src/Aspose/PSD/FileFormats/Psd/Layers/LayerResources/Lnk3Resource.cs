using System.Diagnostics.CodeAnalysis;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
using Aspose.PSD.Sources;

    /// <summary>
    /// Represents Lnk3 layer resource.
    /// </summary>
    public class Lnk3Resource : Lnk2Resource
    {
        /// <summary>
        /// Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public new const int TypeToolKey = 0x6C6E6B33;

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk3Resource"/> class.
        /// </summary>
        public Lnk3Resource()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lnk3Resource"/> class.
        /// </summary>
        /// <param name="dataSources">The data sources.</param>
        internal Lnk3Resource(LinkDataSource[] dataSources) 
            : base(dataSources, TypeToolKey)
        {
        }
    }
}
