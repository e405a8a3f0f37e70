using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Cad
{
    /// <summary>
    /// Represents a metadata package that provides access to metadata properties in DWG format.
    /// </summary>
    [ComVisible(false)]
    public class DwgRootPackage : CadRootPackage
    {
        /// <summary>
        /// Gets a file access level.
        /// </summary>
        internal override PropertyAccessLevels GetAccessLevels()
        {
            // Read makes every property, custom ones included, read-only.
            return PropertyAccessLevels.Read;
        }

        /// <summary>
        /// Gets root non custom file format-specific metadata package.
        /// </summary>
        internal override FileTypePackage GetFileTypePackage()
        {
            // MIME type and format reported for DWG files.
            return new FileTypePackage(FileFormat.Dwg, "image/vnd.dwg", this.GetFileExtension());
        }

        /// <summary>
        /// DWG metadata is read-only, so nothing is saved.
        /// </summary>
        /// <param name="stream">A target file stream.</param>
        internal override void SaveTagsCore(System.IO.Stream stream)
        {
        }
    }
}
