using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Cad
{
    /// <summary>
    /// Represents a metadata package that provides access to metadata properties in DXF format.
    /// </summary>
    [ComVisible(false)]
    public class DxfRootPackage : CadRootPackage
    {
        /// <summary>
        /// Gets a value that indicates whether all metadata in the file can be safely removed.
        /// </summary>
        internal override bool SupportsSanitize()
        {
            // Sanitizing is not offered for DXF, even though its properties are editable.
            return false;
        }

        /// <summary>
        /// Gets a file access level.
        /// </summary>
        internal override PropertyAccessLevels GetAccessLevels()
        {
            // Full makes the text, date and custom properties editable. The inherited SaveTagsCore
            // writes them back.
            return PropertyAccessLevels.Full;
        }

        /// <summary>
        /// Gets root non custom file format-specific metadata package.
        /// </summary>
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Dxf, "image/vnd.dxf", this.GetFileExtension());
        }
    }
}
