using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provide properties and methods for specifying options to convert GIS.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public class GisQuavaLioptions : QuavaLioptions<GisFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GisQuavaLioptions"/> class.
        /// </summary>
        public GisQuavaLioptions()
        {
            // New GIS options target KML unless the caller sets another format.
            this.Format = GisFileType.Kml;
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only the target format is compared, so any two instances with the same format
            // compare as equal.
            yield return this.Format;
        }
    }
}
