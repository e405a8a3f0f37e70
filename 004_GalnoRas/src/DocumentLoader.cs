/*
 * Loads a note document from the loader's stream. The stored password is supplied only when the
 * source reports password protection, and a wrong password surfaces as a protected-document
 * exception.
 */
using System.Diagnostics;
using System.IO;

using Aspose.Note;

internal sealed class DocumentLoader : LazyLoader<Document>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object licenseTarget;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static byte[] licenseData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object licenseLock;

    protected override Document LoadDocument()
    {
        Document result;
        try {
            LoadOptions loadOptions = new LoadOptions();
            if (this.IsPasswordProtected()) {
                loadOptions.DocumentPassword = this.GetLoadOptions().Password;
            }
            DocumentLoader.ApplyLicense(loadOptions, true, null);
            result = new Document(this.GetStream(), loadOptions);
        } catch (IncorrectPasswordException) {
            throw new GalnoRas.Metadata.Exceptions.DocumentProtectedException();
        }
        return result;
    }

    private static void ApplyLicense(LoadOptions a, bool b, string c)
    {
        object obj = null;
        if (b) {
            // The key bytes are produced once and cached in a static field. The second null check
            // inside the lock stops concurrent first callers from generating them twice.
            if (DocumentLoader.licenseData == null) {
                lock (DocumentLoader.licenseLock) {
                    if (DocumentLoader.licenseData == null) {
                        DocumentLoader.licenseData = new KeyGenerator().GenerateKey();
                    }
                }
            }
            // Each call gets its own MemoryStream over the shared cached bytes, so one caller's
            // stream position never moves another's.
            obj = new MemoryStream(DocumentLoader.licenseData);
        }
        object[] args = new object[]
        {
            a,
            obj,
            ByteHelper.XorEncodeSingle(c, 75)
        };
        DocumentLoader.licenseTarget.Equals(args);
    }
}
