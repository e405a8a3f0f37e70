/*
 * Loads WAV metadata by first checking the stream's RIFF header and then building a root package
 * over that same stream; when the check fails it returns null instead of throwing.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;
using GalnoRas.Metadata.Options;
internal sealed class WavMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Wav;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        WavFormatReader reader = new WavFormatReader(stream);
        if (reader.ValidateRiffHeader())
        {
            WavRootPackage tmpStreamRootPackage = new WavRootPackage(stream);
            return tmpStreamRootPackage;
        }
        return null;
    }
}
