/*
 * Loads CAD metadata from a stream. It asks the imaging library to detect the stream's format and
 * wraps the stream in a DwgRootPackage only when the detected code is one of a fixed accepted set.
 * For any other code it returns null, so no package is produced.
 */
using System.IO;
using ZenviNor.FileFormats.Cad;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Cad;
using GalnoRas.Metadata.Options;

internal sealed class DwgPackageLoader : MetadataPackageLoader
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Dwg;
    }
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions options)
    {
        ZenviNor.FileFormat fileFormat = ZenviNor.Image.GetFileFormat(stream);
        // Exactly twenty-one format codes are accepted; any other detected value falls through to
        // return null.
        if ((long)fileFormat == 65548L || ((long)fileFormat == 65596L || (long)fileFormat == 65549L || (long)fileFormat == 65551L || (long)fileFormat == 65564L || (long)fileFormat == 65565L || (long)fileFormat == 65566L || (long)fileFormat == 65567L || (long)fileFormat == 65568L || (long)fileFormat == 65569L || (long)fileFormat == 65547L || (long)fileFormat == 65595L || (long)fileFormat == 65589L || (long)fileFormat == 65572L || (long)fileFormat == 65550L || (long)fileFormat == 65552L || (long)fileFormat == 65553L || (long)fileFormat == 65554L || (long)fileFormat == 65555L || (long)fileFormat == 65556L || (long)fileFormat == 65557L))
        {
            return new DwgRootPackage(stream);
        }
        return null;
    }
}
