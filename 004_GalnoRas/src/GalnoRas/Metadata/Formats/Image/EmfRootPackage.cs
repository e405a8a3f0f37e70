using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides methods for reading and writing Enhanced Metafile (EMF) file format.
    /// </summary>
    [ComVisible(false)]
    public partial class EmfRootPackage : ImageRootPackage
    {
        internal override Common.FileFormat GetFileFormat()
        {
            return Common.FileFormat.Emf;
        }

        internal override string GetMimeType()
        {
            return "image/x-emf";
        }

        /// <summary>
        /// Fixed value; EMF records are little-endian, so the stream is not inspected.
        /// </summary>
        internal override Common.ByteOrder GetByteOrder()
        {
            return Common.ByteOrder.LittleEndian;
        }
    }
}
