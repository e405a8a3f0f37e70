/*
 * Checks a signing certificate against each certificate option attached to a binding's source,
 * writing expiry and match results onto that option, then reports the source's own overall
 * verification state. GetVerifyOptions hands back the source's option list unchanged, and VerifyAt
 * always returns false.
 */
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

internal sealed class CertificateOptionsVerifier : TypeCache<CertificateOptionsVerifier>, IVerifier
{
    public bool Verify2(StyleSourceBinding keyResult)
    {
        CertificateVerifyOptions certVerify = default;
        // When the binding is not a SignatureCertificate, no option is touched and the result
        // comes straight from the source's existing state.
        SignatureCertificate key = keyResult as SignatureCertificate;

        if (key != null)
        {
            foreach (VerifyOptions verifyOption in keyResult.GetSource().GetOptions())
            {
                certVerify = verifyOption as CertificateVerifyOptions;

                if (certVerify != null)
                {
                    X509Certificate2 cert2 = key.SigningCertificate;
                    // Expiry is recorded apart from validity, so an expired certificate can still
                    // pass the match checks; NotAfter is converted to UTC before it is compared
                    // with the current UTC time.
                    certVerify.SetExpired(cert2.NotAfter.ToUniversalTime() < DateTime.UtcNow);
                    // Issuer, serial number, subject and thumbprint are tested in that order with
                    // the option's match type; each later test runs only while IsValid is still
                    // true, so the first mismatch leaves IsValid false.
                    certVerify.SetValid(BarcodeVerifier2.IsTextMatch(cert2.Issuer, certVerify.Issuer, certVerify.MatchType));
                    if (certVerify.IsValid)
                    {
                        certVerify.SetValid(BarcodeVerifier2.IsTextMatch(cert2.SerialNumber, certVerify.SerialNumber, certVerify.MatchType));
                        if (certVerify.IsValid)
                        {
                            certVerify.SetValid(BarcodeVerifier2.IsTextMatch(cert2.Subject, certVerify.Subject, certVerify.MatchType));
                            if (certVerify.IsValid)
                            {
                                certVerify.SetValid(BarcodeVerifier2.IsTextMatch(cert2.Thumbprint, certVerify.Thumbprint, certVerify.MatchType));
                                // Chain validation through X509Certificate2.Verify is opt-in and
                                // runs only after all four text matches succeed.
                                if (certVerify.IsValid && certVerify.PerformChainValidation)
                                {
                                    certVerify.SetValid(cert2.Verify());
                                }
                            }
                        }
                    }
                }
            }
        }

        return keyResult.GetSource().IsVerified();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        List<VerifyOptions> options = binding.GetSource().GetOptionList();
        return options;
    }

    public bool VerifyAt(StyleSourceBinding binding, int index, object value, VerifyOptions options)
    {
        return false;
    }
}
