using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.ThreeD.Dae;
using GalnoRas.Metadata.Options;

/// <summary>
/// COLLADA (Digital Asset Exchange) format package reader
/// </summary>
internal sealed class DaeFormatLoader : MetadataPackageLoader
{
    /// <summary>
    /// Gets the format of the file as known by the Reader
    /// </summary>
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Dae;
    }

    /// <summary>
    /// Creates a Metadata root package to access all the read
    /// functionality of the Reader for the stream content.
    /// </summary>
    /// <param name="stream">The stream which contains the data to read.</param>
    /// <param name="loadOptions">Additional loading options</param>
    /// <returns>A metadata package built from the given stream.</returns>
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        // An empty stream gives null instead of a package, and callers must allow for that. Length
        // throws on streams that cannot seek.
        if (stream.Length > 0)
        {
            return new DaeRootPackage(stream, loadOptions);
        }
        return null;
    }
}
