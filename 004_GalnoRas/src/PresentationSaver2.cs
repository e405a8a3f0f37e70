/*
 * Saves a presentation held by a SlidesSignatureRegistrar, either to a stream the caller supplies
 * or to one the document opens under the name of the resolved save format. Before saving, the
 * presentation's encryption is brought in line with the password from the signature options, and
 * the start and outcome of the save are logged on the operation around the work.
 */
using System;
using System.IO;
using Aspose.Slides.Export;
using GalnoRas.Signature.Options;

internal sealed class PresentationSaver2 : TypeCache<PresentationSaver2>, IDocumentReader
{
    public object ExportToStream(Stream stream, SignatureOperation operation) =>
        ExportToStream(stream, operation, false);

    public object ExportToImage(SignatureOperation operation)
    {
        object result = null;
        // Any operation that is not a SlidesSignatureRegistrar skips the save and yields null.
        SlidesSignatureRegistrar registrar = operation as SlidesSignatureRegistrar;
        if (registrar != null)
        {
            // The stream overload repeats this format resolution, so the stream name matches the
            // format actually saved.
            string fileName = PresentationSaveOptions.GetSaveFormatName(
                PresentationSaveOptions.ResolveSaveFormat(registrar.GetSaveOptions(), registrar.GetDocumentFormat()));

            Stream stream = registrar.GetDocument3().OpenStream(fileName);
            result = ExportToStream(stream, operation, false);
        }
        return result;
    }

    public object ExportToStream(Stream stream, SignatureOperation operation, object sign)
    {
        SlidesSignatureRegistrar registrar = operation as SlidesSignatureRegistrar;
        Exception error = null;
        try
        {
            operation.LogSaveStart();
            string password = SignatureOptionsMapper.GetPassword(registrar);
            if (!string.IsNullOrEmpty(password))
            {
                // Encrypts unless the presentation already carries this exact password, so an
                // unchanged password is not applied again.
                if (!registrar.Presentation().ProtectionManager.IsEncrypted ||
                    registrar.Presentation().ProtectionManager.IsEncrypted &&
                    registrar.Presentation().ProtectionManager.EncryptionPassword != password)
                {
                    registrar.Presentation().ProtectionManager.Encrypt(password);
                }
            }
            else
            {
                // A null or empty password strips any existing protection instead.
                if(registrar.Presentation().ProtectionManager.IsEncrypted)
                {
                    registrar.Presentation().ProtectionManager.RemoveEncryption();
                }
            }

            SaveFormat saveFormat = PresentationSaveOptions.ResolveSaveFormat(
                registrar.GetSaveOptions(),
                registrar.GetDocumentFormat());
            registrar.Presentation().Save(stream, saveFormat);
            operation.GetProgressTracker().MaxStreamSize(stream.Length);
        }
        catch (Exception ex)
        {
            error = ex;
            // Rethrown after being recorded, so callers still see the failure.
            throw;
        }
        finally
        {
            // Also runs on success, logging a null error.
            operation.LogSaveResult(error);
        }
        return registrar;
    }
}
