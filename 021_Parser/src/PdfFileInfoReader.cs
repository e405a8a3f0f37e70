/*
 * Identifies a PDF stream by delegating detection and the encryption check to PdfLoader, returning
 * the shared unknown info when detection fails.
 */
using System;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal sealed class PdfFileInfoReader : FileSignatureDetector
{
    public override FileInfo GetFileInfo(Stream stream, LoadOptions options)
    {
        if(stream==null)
            throw new ArgumentNullException("stream");
        try
        {
            return PdfLoader.DetectPdf(stream,options)?new FileInfo(FileType.PDF, stream.Length, PdfLoader.IsEncryptedPdf(stream)):FileSignatureDetector.UnknownFileInfo;
        }
        catch(InvalidPasswordException){
            return new FileInfo(FileType.PDF, stream.Length, true);
        }
    }
}
