namespace GalnoRas.Metadata.Formats.Gis
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the GIS object attribute.
    /// </summary>
    [ComVisible(false)]
    public sealed class GisAttribute : CustomPackage
    {
        /// <summary>
        /// Both parts are plain strings. The loader converts every value with ToString, so the
        /// original value type is not kept.
        /// </summary>
        internal GisAttribute(string name, string value)
            : base(MetadataType.Gis)
        {
            this.SetValue("Name", name);
            this.SetValue("Value", value);
        }

        /// <summary>
        /// Gets attribute name
        /// </summary>
        public string Name
        {
            get { return this.GetValue("Name").ToClass<string>(); }
        }

        /// <summary>
        /// Gets attribute value
        /// </summary>
        public string Value
        {
            get { return this.GetValue("Value").ToClass<string>(); }
        }
    }
}
