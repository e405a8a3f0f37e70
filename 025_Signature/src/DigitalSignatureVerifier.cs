/*
 * Checks a Words document's digital signatures against each digital verify option. Verify first
 * marks every option invalid, then tries each non-null signature against every option that is
 * still invalid, so one matching signature is enough and later signatures never undo a match.
 * VerifySignatureOptions decides a single option and signature pair. The outcome is the combined
 * IsValid of data.VerifyOptions.
 */
using System;
using ZenbeMex;
using GalnoRas.Signature.Options;

/// <summary>
/// Verifies digital signatures of Words documents.
/// </summary>
internal sealed class DigitalSignatureVerifier : SingletonBase<DigitalSignatureVerifier>, IVerifier
{
    public bool Verify(VerifyOptionsHolder data)
    {
        #region Verify signatures

        Document document = data.GetDocument() as Document;
        foreach (VerifyOptions item in data.VerifyOptions.GetDigitalOptions())
        {
            item.SetValid(false);
        }
        foreach (DigitalSignature signature in document.DigitalSignatures)
        {
            if (signature != null)
            {
                foreach (VerifyOptions item in data.VerifyOptions.GetDigitalOptions())
                {
                    if (!item.IsValid)
                    {
                        WordsVerifyDigitalOptions verifySignatureOptions = item as WordsVerifyDigitalOptions;
                        item.SetValid(VerifySignatureOptions(verifySignatureOptions, signature));
                    }
                    // Progress is raised once per option for each non-null signature, including
                    // options already matched.
                    data.RaiseProgress();
                }
            }
        }
        return data.VerifyOptions.IsValid;

        #endregion
    }

    /// <summary>
    /// Verify signature options.
    /// </summary>
    private bool VerifySignatureOptions(WordsVerifyDigitalOptions options, DigitalSignature signature)
    {
        // Only an option not yet matched and a signature that reports itself valid can pass; from
        // the caller, the first part always holds.
        bool valid = !options.IsValid && signature.IsValid;
        if (valid)
        {
            options.SetValid(true);
            /// Check date signature has been created - if options set.
            if (valid && options.SignDateTimeFrom != null)
            {
                // Both times are rebuilt without milliseconds before comparing, so a signature
                // made at 10:00:00.200 still passes a lower bound of 10:00:00.900; the bound is
                // inclusive.
                DateTime from = options.SignDateTimeFrom.Value;
                from = new DateTime(from.Year, from.Month, from.Day, from.Hour, from.Minute, from.Second);
                DateTime created = signature.SignTime;
                created = new DateTime(created.Year, created.Month, created.Day, created.Hour, created.Minute, created.Second);
                valid = created >= from;
            }
            if (valid && options.SignDateTimeTo != null)
            {
                DateTime to = options.SignDateTimeTo.Value;
                to = new DateTime(to.Year, to.Month, to.Day, to.Hour, to.Minute, to.Second);
                DateTime created = signature.SignTime;
                created = new DateTime(created.Year, created.Month, created.Day, created.Hour, created.Minute, created.Second);
                valid = created <= to;
            }
            /// Check signature comments match - if option is specified.
            if (valid && !string.IsNullOrEmpty(options.Comments))
            {
                // An exact, case-sensitive match is needed; a null or empty option skips this
                // check.
                valid = options.Comments.Equals(signature.Comments);
            }
            /// Check certificate information has match - if options specified.
            if (valid && options.Certificate != null && signature.CertificateHolder != null && signature.CertificateHolder.Certificate != null)
            {
                valid = signature.CertificateHolder.Certificate.SerialNumber.Equals(options.Certificate.SerialNumber) && signature.CertificateHolder.Certificate.Thumbprint.Equals(options.Certificate.Thumbprint);
            }
            // The final result is written to the option here and again by the caller.
            options.SetValid(valid);
        }
        return valid;
    }
}
