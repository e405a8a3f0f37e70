/*
 * Saves a tar archive to a stream, compressed according to the requested format. Any format not
 * matched below is written as plain, uncompressed tar.
 */
using System.IO;
using Aspose.Zip;
using Aspose.Zip.Bzip2;
using Aspose.Zip.Tar;
using Aspose.Zip.Xz.Settings;
using GalnoRas.Conversion.Options.Convert;

internal static class TarArchiveExtensions
{
    public static void SaveArchive(this TarArchive ta, QuavaLioptions conversionOptions, Stream stream)
    {
        if (conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Lz)
        {
            ta.SaveLzipped(stream);
        }
        else if (conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Gz || conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Gzip)
        {
            ta.SaveGzipped(stream);
        }
        else if (conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Xz)
        {
            ta.SaveXzCompressed(stream, null);
        }
        else if (conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Z)
        {
            ta.SaveZCompressed(stream);
        }
        else if (conversionOptions.Format == GalnoRas.Conversion.FileTypes.CompressionFileType.Bz2)
        {
            // Bz2 is handled by wrapping the tar in a separate Bzip2 archive. The using block
            // disposes that archive even if Save throws.
            using (Bzip2Archive bzip2Archive = LoaderFactory2.CreateBzip2Archive())
            {
                bzip2Archive.SetSource(ta);
                bzip2Archive.Save(stream, null);
            }
        }
        else
        {
            // The fallback for every other format is an uncompressed tar stream.
            ta.Save(stream);
        }
    }
}
