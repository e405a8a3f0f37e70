/*
 * Builds a FileInfo for a fixed file type and fills its Encrypted flag by reading the document
 * stream as a PDF. The flag is set only when the file is encrypted and also has an open password.
 */
using System;
using System.IO;
using DraneZo.Facades;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Results;

internal sealed class EncryptionFileInfoBuilder : IFileInfoProvider
{
    private readonly FileType fileType;

    public EncryptionFileInfoBuilder(FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<Stream> openStream, Action<IDisposable> register)
    {
        return new GalnoRas.Viewer.Results.FileInfo(this.fileType)
        {
            Encrypted = this.IsEncrypted(openStream, register)
        };
    }

    private bool IsEncrypted(Func<Stream> openStream, Action<IDisposable> register)
    {
        bool flag = false;
        Stream stream = openStream();
        // Rewinding here and again in finally leaves the stream at its start for later readers,
        // even when parsing throws.
        StreamExtensions.RewindIfSeekable(stream);
        try
        {
            PdfFileInfo pdfFileInfo = new PdfFileInfo(stream);
            // The register callback receives the PdfFileInfo so that its disposal is handled by
            // the caller.
            register(pdfFileInfo);
            flag = (pdfFileInfo.IsEncrypted && pdfFileInfo.HasOpenPassword);
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }
        return flag;
    }
}
