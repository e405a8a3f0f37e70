using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Options;
using System.IO;

/// <summary>
/// PSD file format handler.
/// </summary>
internal sealed class PsdPackageLoader : MetadataPackageLoader
{
    #region Members

    /// <summary>
    /// Gets the <see cref="FileFormat" />.
    /// </summary>
    /// <returns>
    /// The <see cref="FileFormat" />.
    /// </returns>
    internal override FileFormat GetFileFormat() => FileFormat.Psd;

    #endregion

    #region Protected methods

    /// <summary>
    /// Factory method that initializes a new instance of the <see cref="RootMetadataPackage" /> class.
    /// </summary>
    /// <param name="sourceStream">The source stream.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>
    /// The new metadata package object.
    /// </returns>
    protected override RootMetadataPackage LoadPackage(Stream sourceStream, LoadOptions loadOptions)
    {
        Stream stream = sourceStream;

        // Checks the stream contents before a PSD package is built on the same stream.
        var psdImage = new PsdDetector(stream);
        if (psdImage.IsPsdFile())
        {
            // return a formatted root package
            return new PsdRootPackage(sourceStream);
        }

        // An unrecognised stream yields null rather than an exception.
        return null;
    }

    #endregion 
}
