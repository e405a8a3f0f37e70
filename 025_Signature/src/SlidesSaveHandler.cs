/*
 * Saves a signed presentation to a stream, first making its encryption match the password resolved
 * from the signing context. SaveToOutput derives the file extension from the resolved save format
 * and opens the output stream before handing over to SaveProtected.
 */
using System.IO;

using GalnoRas.Signature.Options;

/// <summary>
/// Slides output writer.
/// </summary>
internal sealed class SlidesSaveHandler : SingletonBase<SlidesSaveHandler>, ISaveHandler
{
    public int Position
    {
        get; set;
    }

    #region Slides

    public object SaveTo(Stream stream, SignatureOperation operation)
    {
        return SaveProtected(stream, operation, false);
    }

    public object SaveToOutput(SignatureOperation operation)
    {
        object result = null;
        // Any operation other than a SignedDocumentContext produces no output and returns null.
        if (operation is SignedDocumentContext)
        {
            SignedDocumentContext d = operation as SignedDocumentContext;
            string extension = SlidesSaveOptions.ConvertFormatName(SlidesSaveOptions.ResolveSaveFormat(d.GetSaveOptions(), d.GetSource()));
            Stream stream = d.GetOutputContext().OpenStream(extension);
            result = SaveProtected(stream, operation, false);
        }
        return result;
    }

    /// <summary>
    /// operation must be a SignedDocumentContext. The result is that same context, returned after
    /// the written stream's size is recorded in its save options.
    /// </summary>
    public object SaveProtected(Stream stream, SignatureOperation operation, object state)
    {
        SignedDocumentContext d = operation as SignedDocumentContext;
        string password = SignOptionsMapper.ResolvePassword(d);
        // A non-empty password encrypts the presentation unless it is already encrypted with that
        // same password. An empty password removes any existing encryption, so the saved file is
        // unprotected.
        if (!string.IsNullOrEmpty(password))
        {
            if (!d.GetPresentation().ProtectionManager.IsEncrypted ||
                (d.GetPresentation().ProtectionManager.IsEncrypted &&
                d.GetPresentation().ProtectionManager.EncryptionPassword != password))
            {
                d.GetPresentation().ProtectionManager.Encrypt(password);
            }
        }
        else
        {
            if (d.GetPresentation().ProtectionManager.IsEncrypted)
            {
                d.GetPresentation().ProtectionManager.RemoveEncryption();
            }
        }
        Aspose.Slides.Export.SaveFormat sf = SlidesSaveOptions.ResolveSaveFormat(d.GetSaveOptions(), d.GetSource());
        d.GetPresentation().Save(stream, sf);

        d.GetSaveOptions().TrackStreamSize(stream);
        return d;
    }

    #endregion
}
