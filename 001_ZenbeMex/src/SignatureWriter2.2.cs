/*
 * Signs a document package. Sign collects the package's own relationships and every included part
 * into a signature stream. It then adds or reuses an origin part, adds a signature part under it,
 * and fills that part with the bytes BuildSignature returns. Subclasses supply the part names, the
 * exclusion rule, relationship writing and the signature format, while Sign fixes the order in
 * which these overrides are called.
 */
using System.IO;

using ZenbeMex.DigitalSignatures;

/// <summary>
/// Base class for writers that add a digital signature to a document package.
/// </summary>
internal abstract class SignatureWriter2
{
    protected SignatureWriter2(Document3 doc, bool isDigitalSignatureDetached)
    {
        mDocument = doc;
        mIsDigitalSignatureDetached = isDigitalSignatureDetached;
    }

    protected abstract string GetSignatureName();

    protected abstract string GetPartName(Document3 doc);

    protected abstract MemoryStream BuildSignature(SignatureStream stream, DigitalSignature signature);

    protected abstract string GetTimestampName(Document3 doc);

    protected abstract bool IsExcluded(PackageFolder part);

    protected abstract void WriteRelationship(Document3 doc, PackageFolder part, SignatureStream stream);

    internal void Sign(DigitalSignature signature)
    {
        SignatureStream stream = new SignatureStream(new StreamProvider(mDocument));
        // The package-level relationships are written first, with null passed as the part.
        WriteRelationship(mDocument, null, stream);

        foreach (PackageFolder part in mDocument.GetParts())
        {
            // Excluded parts and parts of one fixed content type are left out; a part's
            // relationships are written only when it has any.
            if (!IsExcluded(part) && part.GetContentType() != StringTable.Get(1247110303))
            {
                if (part.GetRelationships().GetCount() > 0)
                    WriteRelationship(mDocument, part, stream);

                stream.Add(new NamedItem(part.GetName(), part.GetContentType()));
            }
        }

        string originName = GetSignatureName();
        PackageFolder originPart = FindOrAddPart(mDocument, originName, StringTable.Get(1247271227));

        string signaturePartName = GetPartName(mDocument);
        PackageFolder signaturePart = mDocument.AddPart(originPart, signaturePartName, StringTable.Get(1247318009), StringTable.Get(1247317929));

        MemoryStream signatureStream = BuildSignature(stream, signature);
        // Rewinds after BuildSignature has written, so the copy starts at the first byte.
        signatureStream.Position = 0;
        StreamBytes.CopyTo(signatureStream, signaturePart.GetStream());

        // Only a signature that is not detached gets a further part under the signature part,
        // which holds the encoded signature value.
        if (!mIsDigitalSignatureDetached)
        {
            string timestampName = GetTimestampName(mDocument);
            PackageFolder timestampPart = mDocument.AddPart(signaturePart, timestampName, StringTable.Get(1247110144), StringTable.Get(1247270978));
            byte[] signatureBytes = TextEncoder.GetBytes(signature.GetSignatureValue());
            timestampPart.GetStream().Write(signatureBytes, 0, signatureBytes.Length);
        }

        // All added parts are flushed together once, at the end.
        mDocument.FlushParts();
    }

    private static PackageFolder FindOrAddPart(Document3 document, string partName, string relationshipType)
    {
        // Looks up the target of the given relationship type from the package root; when one
        // exists, it is reused and partName is ignored.
        PackageFolder part = ((PackagePartRegistry)document).FindTargetPart(null, relationshipType);
        if (part == null)
        {
            part = document.AddPart(null, partName, StringTable.Get(1247110222), relationshipType);
        }
        return part;
    }

    #region Fields

    private readonly Document3 mDocument;
    private readonly bool mIsDigitalSignatureDetached;

    #endregion
}
