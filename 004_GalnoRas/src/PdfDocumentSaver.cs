/*
 * Saves a signable PDF document to a stream, first deciding whether to encrypt it with a password
 * and permissions, leave it as it is, or decrypt it. Both export methods go through the
 * three-argument ExportToStream. That method logs the start and the result, reports the saved
 * length, and disposes the loaded document afterwards, whether the save succeeded or failed.
 */
using System;
using System.IO;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PdfDocumentSaver : TypeCache<PdfDocumentSaver>, IDocumentReader
{
    public object ExportToStream(Stream outputStream, SignatureOperation documentInfo)
    {
        return ExportToStream(outputStream, documentInfo, false);
    }

    public object ExportToImage(SignatureOperation documentInfo)
    {
        object result = null;

        // Returns null for anything other than a SignableDocument; otherwise it opens the output
        // stream under the name of the document's save format.
        if (documentInfo is SignableDocument)
        {
            var document = documentInfo as SignableDocument;
            var tempPath = PdfSaveOptions.GetFormatName(SignableDocument.GetSaveFormat(document.GetSaveOptions()));
            Stream outputF = document.GetDocument3().OpenOutputStream(tempPath);
            result = ExportToStream(outputF, documentInfo, false);
        }

        return result;
    }

    public object ExportToStream(Stream outputStream, SignatureOperation documentInfo, object tempFlag)
    {
        var info = documentInfo as SignableDocument;
        var rez = info;
        DraneZo.SaveFormat saveFormat;
        Exception error = null;
        DraneZo.Document document = null;
        try
        {
            documentInfo.LogSaveStart();
            document = info.PdfDocument();
            // Only a boxed true counts as a temporary save, which uses no password and always the
            // plain Pdf format.
            var isTemp = tempFlag is bool && (bool)tempFlag;
            var tempFile = isTemp ? string.Empty : SignatureOptionsMapper.GetPassword((SignedDocumentProcessor)rez);
            saveFormat = isTemp ? DraneZo.SaveFormat.Pdf : SignableDocument.GetSaveFormat(info.GetSaveOptions());
            var options = ((info.GetSaveOptions() as PdfSaveOptions));
            var perm = options?.Permissions;
            var anyChange = !string.IsNullOrEmpty(tempFile);
            var hasPerm = perm != null;
            var wasEncrypted = document.IsEncrypted;
            var otherPassw = tempFile != rez.GetLoadOptions().Password;
            // Encryption is wanted when a password or permissions are set. It is applied unless
            // the document is already encrypted with the same password and no permissions are
            // given, in which case the document is saved unchanged. With neither set, an encrypted
            // document is decrypted.
            var needsEncrypt = anyChange || hasPerm;
            var needsDecrypt = !document.IsEncrypted || otherPassw || hasPerm;
            if (needsEncrypt)
            {
                if (needsDecrypt)
                {
                    var permPassw = options?.PermissionsPassword;
                    PdfEncryptor encryptor = new PdfEncryptor(perm, tempFile, permPassw);
                    encryptor.Encrypt(document, rez.GetLoadOptions().Permissions);
                }
            }
            else
            {
                if (wasEncrypted)
                {
                    document.Decrypt();
                }
            }

            document.Save(outputStream, saveFormat);
            // Length is read after saving, so the output stream must support seeking.
            documentInfo.GetProgressTracker().ReportSavedLength(outputStream.Length);
        }
        catch (Exception ex)
        {
            error = ex;
            throw;
        }
        finally
        {
            documentInfo.LogSaveResult(error);
            ReleaseResources(document, null);
        }

        return info;
    }

    internal static void ReleaseResources(DraneZo.Document document, DraneZo.Facades.PdfContentEditor contentEditor)
    {
        if (document != null)
        {
            document.Dispose();
        }

        if (contentEditor != null)
        {
            contentEditor.Dispose();
        }
    }
}
