using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Font
{
    /// <summary>
    /// Represents a file package of the OpenType file format.
    /// </summary>
    [ComVisible(false)]
    public sealed class OpenTypePackage : CustomPackage
    {
        /// <summary>
        /// The fonts array is stored as passed under "Fonts", which is the key the Fonts getter
        /// reads.
        /// </summary>
        internal OpenTypePackage(OpenTypeFont[] fonts)
            : base(MetadataType.OpenType)
        {
            SetValue("Fonts", fonts);
        }

        /// <summary>Gets the metadata of individual font instances.</summary>
        public OpenTypeFont[] Fonts => GetValue("Fonts").ToArray<OpenTypeFont>();
    }
}
