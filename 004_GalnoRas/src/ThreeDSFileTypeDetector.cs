using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.ThreeD.ThreeDS;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class ThreeDSFileTypeDetector : MetadataPackageLoader
{
    /// <summary>
    /// Get file format
    ///</summary>
    /// <returns>File format</returns>
    internal override FileFormat GetFileFormat() { return FileFormat.ThreeDS; }
    /// <summary>
    /// Gets ThreeDSRootPackage directly from a file.
    /// </summary>
    /// <param name="stream">Stream to be read.</param>
    /// <param name="loadOptions">Load options.</param>
    /// <returns>ThreeDSRootPackage object.</returns>
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        // An empty stream gives null and is never parsed.
        return stream.Length == 0 ? null : new ThreeDSRootPackage(stream, loadOptions);
    }
}
