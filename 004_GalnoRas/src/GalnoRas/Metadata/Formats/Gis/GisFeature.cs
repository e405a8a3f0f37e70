namespace GalnoRas.Metadata.Formats.Gis
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the GIS object feature.
    /// </summary>
    [ComVisible(false)]
    public sealed class GisFeature : CustomPackage
    {
        /// <summary>
        /// Holds only the attributes that were set and non-null on that feature, so array lengths
        /// can differ between features.
        /// </summary>
        internal GisFeature(GisAttribute[] attributes)
            : base(MetadataType.Gis)
        {
            this.SetValue("Attributes", attributes);
        }

        /// <summary>
        /// Gets list of attributes
        /// </summary>
        public GisAttribute[] Attributes
        {
            get { return this.GetValue("Attributes").ToArray<GisAttribute>(); }
        }
    }
}
