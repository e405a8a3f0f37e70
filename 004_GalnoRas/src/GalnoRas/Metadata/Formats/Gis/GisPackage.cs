namespace GalnoRas.Metadata.Formats.Gis
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the GIS package.
    /// </summary>
    [ComVisible(false)]
    public sealed class GisPackage : CustomPackage
    {
        /// <summary>
        /// One entry per feature, in the order the layer yields them. An empty layer gives an empty
        /// array rather than null.
        /// </summary>
        internal GisPackage(GisFeature[] features)
            : base(MetadataType.Gis)
        {
            this.SetValue("Features", features);
        }

        /// <summary>
        /// Gets list of features
        /// </summary>
        public GisFeature[] Features
        {
            get { return this.GetValue("Features").ToArray<GisFeature>(); }
        }
    }
}
