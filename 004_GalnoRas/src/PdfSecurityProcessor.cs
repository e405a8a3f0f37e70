/*
 * Adds, changes or removes the password of a PDF stream, and reports whether a stream is
 * encrypted. Each editing method opens the stream through PdfLoader2 with load options built from
 * the request's payload and name. It then edits the loaded resource and returns the result as a
 * new stream, and the loader is disposed when its using block ends.
 */
using System.IO;
using DraneZo.Facades;

internal sealed class PdfSecurityProcessor : PageEditorBase, IStreamWriter
{
    public Stream AddPassword(Stream originalStream, NamedHub usedPasswordForOpenDocument)
    {
        var options = new PdfLoadOptions2(usedPasswordForOpenDocument.GetPayload(), usedPasswordForOpenDocument.GetName());
        using (var documentAdapter = new PdfLoader2(originalStream, options, true))
        {
            var sourceDocument = documentAdapter.resource;

            CreateTemporaryFileStream(sourceDocument);

            var fileSecurity = new PdfFileSecurity();
            fileSecurity.BindPdf(documentAdapter.resource);

            // The name is passed as both the user and the owner password, with every privilege
            // granted and 256-bit AES encryption.
            fileSecurity.EncryptFile(usedPasswordForOpenDocument.GetName(), usedPasswordForOpenDocument.GetName(),
                                     DocumentPrivilege.AllowAll, KeySize.x256, Algorithm.AES);

            var memoryStream = new MemoryStream();
            // The caller owns the returned MemoryStream, which stays usable after the loader is
            // disposed.
            fileSecurity.Save(memoryStream);

            return memoryStream;
        }
    }

    public Stream UpdatePassword(Stream originalStream, LabeledHub newPasswordProperties)
    {
        var options = new PdfLoadOptions2(newPasswordProperties.GetPayload(), newPasswordProperties.GetName());
        using (var documentAdapter = new PdfLoader2(originalStream, options, true))
        {
            // The name goes in the first argument, and the label is given for both of the
            // remaining arguments.
            documentAdapter.resource.ChangePasswords(
                newPasswordProperties.GetName(),
                newPasswordProperties.GetLabel(),
                newPasswordProperties.GetLabel());

            var sourceDocument = documentAdapter.resource;
            PageEditorBase.CreateTemporaryFileStream(sourceDocument);

            // The stream returned comes from this second call, which also receives the payload.
            return PageEditorBase.CreateTemporaryFileStream(documentAdapter.resource,
                                                            newPasswordProperties.GetPayload());
        }
    }

    public Stream RemovePassword(Stream originalStream, DecryptRequest oldPasswordProperties)
    {
        var options = new PdfLoadOptions2(oldPasswordProperties.GetPayload(), oldPasswordProperties.GetName());
        using (var documentAdapter = new PdfLoader2(originalStream, options, true))
        {
            var sourceDocument = documentAdapter.resource;

            CreateTemporaryFileStream(sourceDocument);

            var fileSecurity = new PdfFileSecurity(documentAdapter.resource);
            // Decryption uses the request's name as the password.
            fileSecurity.DecryptFile(oldPasswordProperties.GetName());

            var memoryStream = new MemoryStream();
            fileSecurity.Save(memoryStream);

            return memoryStream;
        }
    }

    public bool IsPasswordSet(Stream instance, DocumentFormat filePasswordProperties)
    {
        return new PdfFileInfo(instance).IsEncrypted;
    }
}
