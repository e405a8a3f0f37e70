/*
 * Loads FB2 ebook metadata. A package is created when the load options name FB2, or else when the
 * stream is a file whose extension is .fb2 or .FB2; in every other case null is returned.
 */
using GalnoRas.Metadata.Formats.Ebook;
using System;
using System.IO;

internal sealed class MetadataFormatHandler : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
    {
        return GalnoRas.Metadata.Common.FileFormat.Fb2;
    }

    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions options)
    {
        try
        {
            if (options?.FileFormat == GalnoRas.Metadata.Common.FileFormat.Fb2)
                return new Fb2RootPackage(stream);
            // A non-file stream throws on this cast and, like any other failure, is turned into
            // null by the catch below.
            System.IO.FileStream fileStream = (System.IO.FileStream)stream;
            if (fileStream == null)
                return null;
            System.String extension = System.IO.Path.GetExtension(fileStream.Name);
            if (extension != ".fb2" && extension != ".FB2")
                return null;
            return new Fb2RootPackage(stream);
        }
        catch
        {
            return null;
        }
    }
}
