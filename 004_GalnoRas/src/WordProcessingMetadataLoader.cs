using System.IO;

using GalnoRas.Metadata.Common;

using GalnoRas.Metadata.Formats.Document;

using GalnoRas.Metadata.Options;

using Words = ZenbeMex;

internal sealed class WordProcessingMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.WordProcessing;
    }
    
    /// <summary>
    /// Returns null, rather than throwing, when ZenbeMex detects no format or the resolver
    /// returns the default value.
    /// </summary>
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions settings)
    {
        var info = Words.FileFormatUtil.DetectFileFormat(stream);
        if (info != null)
        {
            // The encryption flag from detection goes into the settings that the package is built
            // with.
            var handler = new LoadSettings(info.LoadFormat, info.IsEncrypted);
            var extractor = new FormatResolver(handler);
            if (extractor.TryToDetect() != default)
            {
                return new WordProcessingRootPackage(stream, handler, settings);
            }
        }
        return null;
    }
}
