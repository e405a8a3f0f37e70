/*
 * Requires a readable and writable property named ExifPackage of type ExifPackage.
 */
namespace GalnoRas.Metadata.Standards.Exif
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IExif
    {
        ExifPackage ExifPackage { get; set; }
    }
}
