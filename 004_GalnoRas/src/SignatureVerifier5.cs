/*
 * Checks a document's signature fields against a list of verify options. Verify2 first marks every
 * option invalid, then, for each field that holds a signature, tries every still-unmatched digital
 * option against it. Contact, location, reason and certificate are compared, and a match records
 * the certificate on the option. Progress callbacks and cancellation can stop the loops early, and
 * the overall result comes from the option source's IsVerified.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

internal sealed class SignatureVerifier5 : TypeCache<SignatureVerifier5>, IVerifier
{
    /// <summary>
    /// Runs only for an option not yet valid and a field with a signature. Each criterion is
    /// checked only when it is set, so an option with no criteria matches any signed field.
    /// </summary>
    private bool VerifyDigitalSignature(GalnoRas.Signature.Options.DigitalVerifyOptions digitalVerifyOptions, DraneZo.Forms.SignatureField field)
    {
        bool flag = !digitalVerifyOptions.IsValid && field.Signature != null;
        if (flag)
        {
            DraneZo.Forms.Signature signature = field.Signature;
            // The option is marked valid up front and overwritten at the end with the final
            // outcome.
            digitalVerifyOptions.SetValid(true);
            if (!string.IsNullOrEmpty(digitalVerifyOptions.Contact))
            {
                // String criteria use exact, case-sensitive Equals; Location "X" never matches
                // "x".
                flag = digitalVerifyOptions.Contact.Equals(signature.ContactInfo);
            }
            if (flag && !string.IsNullOrEmpty(digitalVerifyOptions.Location))
            {
                flag = digitalVerifyOptions.Location.Equals(signature.Location);
            }
            if (flag && !string.IsNullOrEmpty(digitalVerifyOptions.Reason))
            {
                flag = digitalVerifyOptions.Reason.Equals(signature.Reason);
            }
            // The certificate matches only when both the serial number and the thumbprint strings
            // are equal.
            if (flag && digitalVerifyOptions.Certificate != null)
            {
                using Stream stream = field.ExtractCertificate();
                byte[] array = new byte[stream.Length];
                stream.Read(array, 0, (int)stream.Length);
                X509Certificate2 x509Certificate = new X509Certificate2(array);
                flag = x509Certificate.SerialNumber.Equals(digitalVerifyOptions.Certificate.SerialNumber) && x509Certificate.Thumbprint.Equals(digitalVerifyOptions.Certificate.Thumbprint);
                if (flag)
                {
                    GalnoRas.Signature.Domain.DigitalSignature item2 = new GalnoRas.Signature.Domain.DigitalSignature(x509Certificate);
                    // Only a fully matching field adds a DigitalSignature, once per option,
                    // because matched options are skipped afterwards.
                    digitalVerifyOptions.GetSignatures().Add(item2);
                }
            }
            digitalVerifyOptions.SetValid(flag);
        }
        return flag;
    }

    public bool Verify2(StyleSourceBinding container)
    {
        DraneZo.Document document = (container.GetDocument().GetNativeDocument() as DraneZo.Document);
        foreach (GalnoRas.Signature.Options.VerifyOptions item in container.GetSource().GetOptions())
        {
            // Resetting first keeps earlier runs from leaving options marked valid.
            item.SetValid(false);
        }
        DraneZo.Forms.Field[] fields = document.Form.Fields;
        for (int i = 0; i < fields.Length; i++)
        {
            DraneZo.Forms.SignatureField signatureField = fields[i] as DraneZo.Forms.SignatureField;
            if (signatureField != null && signatureField.Signature != null)
            {
                foreach (GalnoRas.Signature.Options.VerifyOptions item2 in container.GetSource().GetOptions())
                {
                    // Options that already matched are skipped, so the first matching field wins.
                    if (!item2.IsValid)
                    {
                        GalnoRas.Signature.Options.DigitalVerifyOptions digitalVerifyOptions = item2 as GalnoRas.Signature.Options.DigitalVerifyOptions;
                        if (digitalVerifyOptions != null)
                        {
                            VerifyDigitalSignature(digitalVerifyOptions, signatureField);
                        }
                    }
                    // A false progress result stops only the option loop for this field; the
                    // cancel check below ends the field loop.
                    if (!container.RaiseProcessProgress())
                    {
                        break;
                    }
                }
            }
            if (container.GetIsCanceled())
            {
                break;
            }
        }
        return container.GetSource().IsVerified();
    }

    public System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding container)
    {
        return container.GetSource().GetOptions();
    }

    /// <summary>
    /// Ignores all arguments and always reports false.
    /// </summary>
    public bool VerifyAt(StyleSourceBinding container, int index, object data, GalnoRas.Signature.Options.VerifyOptions options)
    {
        return false;
    }
}
