using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;

/// <summary>
/// Represent abstract work with Metadata's specific format
/// </summary>
internal abstract class MetadataPackageLoader
{
    /// <summary>
    /// Returns the package type 
    /// </summary>
    /// <returns>The type of FileFormats</returns>
    internal abstract FileFormat GetFileFormat();

    /// <summary>
    /// Loads the file by passed parameters
    /// </summary>
    /// <param name="stream">The type of Stream</param>
    /// <param name="loadOptions">The type of LoadOptions</param>
    /// <returns>Returns <see cref="RootMetadataPackage"/> object</returns>
    protected abstract RootMetadataPackage LoadPackage(Stream  stream, LoadOptions  loadOptions);
    /// <summary>
    /// Returns null instead of throwing. A non-seekable stream, a load failure or any other
    /// exception all yield null.
    /// </summary>
    internal RootMetadataPackage Load(Stream  a, LoadOptions  b)
    {
        try
        {
            // Rewinds first so loading always starts at offset 0, even if the stream was read
            // before.
            a.Seek(0, SeekOrigin.Begin);
            return this.LoadPackage(a, b);
        }
        catch
        {
            return    null;
        }
    }

}
