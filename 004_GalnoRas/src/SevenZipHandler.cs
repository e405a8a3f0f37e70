using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Archive;
using GalnoRas.Metadata.Options;

/// <summary>
/// The SevenZip handler.
/// </summary>
internal sealed class SevenZipHandler : MetadataPackageLoader
{
    /// <summary>
    /// Gets the SevenZip file format.
    /// </summary>
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.SevenZip;
    }

    /// <summary>
    /// Loads file from a stream.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>The specific file format.</returns>
    protected override RootMetadataPackage LoadPackage(Stream input, LoadOptions loadOptions)
    {
        // Reading Length needs a seekable stream. An empty stream yields null rather than a
        // package, so callers must handle null.
        if (input.Length != 0)
        {
            return new SevenZipRootPackage(input, loadOptions);
        }
        return null;
    }
}
