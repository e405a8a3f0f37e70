/*
 * Checks a workbook's digital signatures against a set of verify options and marks each option
 * valid once some signature matches it. Verify first resets every option to invalid. It then tries
 * each non-null signature against every option that is still unmatched, and raises progress once
 * per option per signature. VerifyDigitalSignature starts from the library's own validity flag and
 * then narrows the match by a sign-time window, comments and certificate. The overall answer is
 * the option collection's IsValid.
 */
using Aspose.Cells;
using Aspose.Cells.DigitalSignatures;
using GalnoRas.Signature.Options;
using System;

internal sealed class CellsVerifier : SingletonBase<CellsVerifier>, IVerifier
{
    private bool VerifyDigitalSignature(CellsVerifyDigitalOptions verifyOptions, DigitalSignature signDocument)
    {
        // The result is true only for an option not yet matched and a signature the library
        // reports as valid. Anything else returns false without touching the option.
        bool result = !verifyOptions.IsValid && signDocument.IsValid;
        if (result)
        {
            // This marks the option valid for now. The final SetValid below overwrites it with the
            // outcome of the remaining checks.
            verifyOptions.SetValid(true);
            if (result && verifyOptions.SignDateTimeFrom.HasValue)
            {
                DateTime signDateTimeFrom = verifyOptions.SignDateTimeFrom.Value;
                // Rebuilding the value drops the sub-second part, so bounds compare to the whole
                // second. For example, a bound of 10:00:00.900 and a sign time of 10:00:00.100
                // both become 10:00:00, and the check passes.
                signDateTimeFrom = new DateTime(signDateTimeFrom.Date.Year, signDateTimeFrom.Month, signDateTimeFrom.Day, signDateTimeFrom.Hour, signDateTimeFrom.Minute, signDateTimeFrom.Second);
                DateTime signTime = signDocument.SignTime;
                signTime = new DateTime(signTime.Date.Year, signTime.Month, signTime.Day, signTime.Hour, signTime.Minute, signTime.Second);
                result = signTime >= signDateTimeFrom;
            }
            if (result && verifyOptions.SignDateTimeTo.HasValue)
            {
                DateTime signDateTimeTo = verifyOptions.SignDateTimeTo.Value;
                signDateTimeTo = new DateTime(signDateTimeTo.Date.Year, signDateTimeTo.Month, signDateTimeTo.Day, signDateTimeTo.Hour, signDateTimeTo.Minute, signDateTimeTo.Second);
                DateTime signTime2 = signDocument.SignTime;
                signTime2 = new DateTime(signTime2.Date.Year, signTime2.Month, signTime2.Day, signTime2.Hour, signTime2.Minute, signTime2.Second);
                result = (signTime2 <= signDateTimeTo);
            }
            // A null or empty Comments in the options skips this check. Otherwise the comparison
            // is an exact, case-sensitive string match.
            if (result && !string.IsNullOrEmpty(verifyOptions.Comments))
            {
                result = verifyOptions.Comments.Equals(signDocument.Comments);
            }
            // This check runs only when both sides have a certificate. If either is null, the
            // certificate is not compared and the earlier checks decide.
            if (result && verifyOptions.Certificate != null && signDocument.Certificate != null)
            {
                result = (signDocument.Certificate.SerialNumber.Equals(verifyOptions.Certificate.SerialNumber) && signDocument.Certificate.Thumbprint.Equals(verifyOptions.Certificate.Thumbprint));
            }
            verifyOptions.SetValid(result);
        }
        return result;
    }

    public bool Verify(VerifyOptionsHolder holder)
    {
        Workbook workbook = holder.GetDocument() as Workbook;
        foreach (VerifyOptions current in holder.VerifyOptions().GetItems())
        {
            // Resetting first keeps results from an earlier run from carrying over into this one.
            current.SetValid(false);
        }
        foreach (DigitalSignature digitalSignature in workbook.GetDigitalSignature())
        {
            if (digitalSignature != null)
            {
                foreach (VerifyOptions current2 in holder.VerifyOptions().GetItems())
                {
                    // An option needs only one matching signature, so options matched by an
                    // earlier signature are skipped.
                    if (!current2.IsValid)
                    {
                        CellsVerifyDigitalOptions cellsVerifyDigital = current2 as CellsVerifyDigitalOptions;
                        current2.SetValid(this.VerifyDigitalSignature(cellsVerifyDigital, digitalSignature));
                    }
                    holder.RaiseProgress();
                }
            }
        }
        return holder.VerifyOptions().IsValid;
    }
}
