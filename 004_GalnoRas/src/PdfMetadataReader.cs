/*
 * Reads PDF metadata by first checking the stream with PdfFileInfo.
 */
using System.IO;
using DraneZo.Facades;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;

internal sealed class PdfMetadataReader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat() {
        return FileFormat.Pdf;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        try
        {
            using (PdfFileInfo fileInfo = new PdfFileInfo(stream))
            {
                // Password-protected files are accepted even when they are not reported as PDF.
                // Anything else returns null, and any exception also returns null, so a caller
                // cannot tell an unrecognized stream from a failed one.
                if (fileInfo.IsPdfFile || fileInfo.HasOpenPassword)
                {
                    return new PdfRootPackage(stream, fileInfo.HasOpenPassword, loadOptions);
                }

                return default(RootMetadataPackage);
            }
        }
        catch
        {
            return default(RootMetadataPackage);
        }
    }
}
