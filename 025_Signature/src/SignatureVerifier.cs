using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using DraneZo;
using DraneZo.Forms;

using GalnoRas.Signature.Options;

/// <summary>
/// PDF files digital signature verifier.
/// </summary>
internal sealed class SignatureVerifier : SingletonBase<SignatureVerifier>, IVerifier
{
    bool verifySignature(PDFVerifyDigitalOptions verifySignature, SignatureField field)
    {
        bool result = !verifySignature.IsValid && field.Signature != null;
        if (result)
        {
            DraneZo.Forms.Signature pdfSignature = field.Signature;
            verifySignature.SetValid(true);

            if (result && !string.IsNullOrEmpty(verifySignature.Contact))
                result = verifySignature.Contact.Equals(pdfSignature.ContactInfo);

            if (result && !string.IsNullOrEmpty(verifySignature.Location))
                result = verifySignature.Location.Equals(pdfSignature.Location);

            if (result && !string.IsNullOrEmpty(verifySignature.Reason))
                result = verifySignature.Reason.Equals(pdfSignature.Reason);

            if (result && verifySignature.Certificate != null)
            {
                using (Stream cerStream = field.ExtractCertificate())
                {
                    byte[] buff = new byte[cerStream.Length];
                    cerStream.Read(buff, 0, (int)cerStream.Length);
                    X509Certificate2 cer = new X509Certificate2(buff);

                    result = cer.SerialNumber.Equals(verifySignature.Certificate.SerialNumber) && 
                            cer.Thumbprint.Equals(verifySignature.Certificate.Thumbprint);
                }
            }
            verifySignature.SetValid(result);
        }
        return result;
    }

    /// <summary>
    /// Verify specified document.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>True if verified</returns>
    public bool Verify(VerifyOptionsHolder context)
    {
        Document pdfDocument = context.GetDocument() as Document;
                    
        foreach (VerifyOptions verifyCurrent in context.VerifyOptions.VerifySignatures)
            verifyCurrent.SetValid(false);

        //Iterate through all document fields and check them for signature entities
        foreach (DraneZo.Forms.Field field in pdfDocument.Form.Fields)
        {
            SignatureField signatureField = field as SignatureField;
            if (signatureField != null && signatureField.Signature != null)
            {
                foreach (VerifyOptions verifyCurrent in context.VerifyOptions.VerifySignatures)
                {
                    if (!verifyCurrent.IsValid)
                    {
                        PDFVerifyDigitalOptions verifySignatureInfo = verifyCurrent as PDFVerifyDigitalOptions;

                        verifySignature(verifySignatureInfo, signatureField);
                    }

                    context.RaiseProgress();
                }
            }
        }
        return context.VerifyOptions.IsValid;
    }
}
