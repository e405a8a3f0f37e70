/*
 * Removes PDF signature fields whose certificate thumbprint matches a given signature. Both
 * Process overloads create a PdfFileSignature and fetch its signature names on the first candidate
 * only. They test each name through IsSignatureMatch, remove the first match, and dispose the
 * PdfFileSignature at the end if one was created. One overload works from the document's digital
 * signatures and records each removal on the operation. The other works from the preview's meta
 * infos and only counts removals.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DraneZo.Facades;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

/// <summary>
/// Removes digital signatures from PDF documents.
/// </summary>
internal sealed class SignatureRemover : TypeCache<SignatureRemover>, ISizeResolver
{
    /// <summary>
    /// Removes the digital signatures of the operation from the document.
    /// </summary>
    /// <param name="operation">The signature operation.</param>
    /// <returns>Number of removed signatures.</returns>
    public int Process(SignatureOperation2 operation)
    {
        int removed = 0;
        PdfSignatureHandler2 handler = operation as PdfSignatureHandler2;
        // An operation that is not a PDF handler removes nothing and returns 0.
        if (handler == null)
        {
            return removed;
        }

        PdfFileSignature pdfSignature = null;
        IList<string> names = null;
        foreach (DigitalSignature signature in operation.GetDocument2().GetDigitalSignatures())
        {
            pdfSignature = pdfSignature ?? new PdfFileSignature(handler.PdfDocument());
            // The name list is read once and reused for every later signature.
            names = names ?? pdfSignature.GetSignNames(true);
            string thumbprint = handler.GetThumbprint(signature);
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i];
                if (IsSignatureMatch(pdfSignature, name, thumbprint))
                {
                    pdfSignature.RemoveSignature(name);
                    SignatureMetaInfo metaInfo = FindMetaInfo(handler, signature);
                    operation.MarkDeleted(metaInfo);
                    removed++;
                    operation.AddSignature(signature);
                    // At most one signature field is removed per signature: the first one whose
                    // certificate matches.
                    break;
                }
            }
            // Cancellation is checked after each signature, so the signature in progress is
            // finished before the loop stops.
            if (operation.GetIsCanceled())
            {
                break;
            }
        }
        if (pdfSignature != null)
        {
            pdfSignature.Dispose();
        }
        return removed;
    }

    /// <summary>
    /// Removes the digital signatures listed in the preview from the document.
    /// </summary>
    /// <param name="preview">The preview processor.</param>
    /// <returns>Number of removed signatures.</returns>
    public int Process(PreviewProcessor preview)
    {
        int removed = 0;
        PdfPageSource2 source = preview as PdfPageSource2;
        if (source == null)
        {
            return removed;
        }

        PdfFileSignature pdfSignature = null;
        IList<string> names = null;
        foreach (SignatureMetaInfo metaInfo in preview.GetMetaInfos())
        {
            // Only digital meta infos that are DigitalSignatureMetaInfo instances are matched. All
            // others are ignored.
            if (metaInfo.SignatureType == SignatureType.Digital)
            {
                DigitalSignatureMetaInfo digitalMetaInfo = metaInfo as DigitalSignatureMetaInfo;
                if (digitalMetaInfo != null)
                {
                    pdfSignature = pdfSignature ?? new PdfFileSignature(source.PdfDocument());
                    names = names ?? pdfSignature.GetSignNames(true);
                    for (int i = 0; i < names.Count; i++)
                    {
                        string name = names[i];
                        if (IsSignatureMatch(pdfSignature, name, digitalMetaInfo.Thumbprint))
                        {
                            pdfSignature.RemoveSignature(name);
                            removed++;
                            break;
                        }
                    }
                }
            }
        }
        if (pdfSignature != null)
        {
            pdfSignature.Dispose();
        }
        return removed;
    }

    private SignatureMetaInfo FindMetaInfo(PdfSignatureHandler2 handler, DigitalSignature signature)
    {
        SignatureInfo signatureInfo = handler.GetSignatureCollection();
        // The meta info is looked up by the signature's SignatureId in the handler's collection.
        return signatureInfo.FindBySignatureId(signature.SignatureId);
    }

    private bool AreThumbprintsEqual(string left, string right)
    {
        // Null counts as empty, so null matches an empty thumbprint. Otherwise the comparison is
        // ordinal and case-sensitive, so "AB12" does not equal "ab12".
        return (left ?? "") == (right ?? "");
    }

    private bool IsSignatureMatch(PdfFileSignature pdfSignature, string name, string thumbprint)
    {
        bool result = !string.IsNullOrEmpty(name);
        if (result)
        {
            // Any exception while extracting or loading the certificate makes this name a
            // non-match, and removal continues with the other names.
            try
            {
                using (Stream stream = pdfSignature.ExtractCertificate(name))
                {
                    // The certificate is loaded with an empty password, and a null result counts
                    // as a non-match.
                    X509Certificate2 certificate = SignatureCertificateProvider.LoadCertificate(stream, string.Empty);
                    result = certificate != null;
                    if (result)
                    {
                        result = AreThumbprintsEqual(certificate.Thumbprint, thumbprint);
                    }
                }
            }
            catch
            {
                result = false;
            }
        }
        return result;
    }
}
