/*
 * Checks the digital signatures of a presentation against a list of verify options. Verify2 first
 * marks every option invalid. For each non-null signature, it then offers every still-invalid
 * DigitalVerifyOptions to IsMatch. IsMatch tests the signature's validity, time window, comments
 * and certificate, and on success records a wrapped copy in that option's signature list. A
 * matched option stays valid, so later signatures skip it and each Verify2 call adds at most one
 * signature per option.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class DigitalSignatureVerifier2 : TypeCache<DigitalSignatureVerifier2>, IVerifier
{
    private bool IsMatch(DigitalVerifyOptions options, Aspose.Slides.DigitalSignature signature)
    {
        // Only an option not yet matched and a signature that reports itself valid go on;
        // otherwise false is returned and the option is left untouched.
        bool ires = !options.IsValid && signature.IsValid;
        if (ires)
        {
            // The option is marked valid up front, and its final state is written back from ires
            // once every check has run.
            options.SetValid(true);

            if (ires && options.SignDateTimeFrom.HasValue)
            {
                // Both bounds and the sign time are rebuilt from date plus hour, minute and
                // second, so fractions of a second are dropped; for example a lower bound of
                // 10:00:00.700 and a sign time of 10:00:00.200 both become 10:00:00 and the check
                // passes.
                DateTime dateTimeFrom = options.SignDateTimeFrom.Value.Date;
                dateTimeFrom = dateTimeFrom.AddHours(options.SignDateTimeFrom.Value.Hour);
                dateTimeFrom = dateTimeFrom.AddMinutes(options.SignDateTimeFrom.Value.Minute);
                dateTimeFrom = dateTimeFrom.AddSeconds(options.SignDateTimeFrom.Value.Second);

                DateTime signTime = signature.SignTime.Date;
                signTime = signTime.AddHours(signature.SignTime.Hour);
                signTime = signTime.AddMinutes(signature.SignTime.Minute);
                signTime = signTime.AddSeconds(signature.SignTime.Second);
                ires = signTime >= dateTimeFrom;
            }

            // The upper bound is inclusive and is compared the same way, at whole seconds.
            if (ires && options.SignDateTimeTo.HasValue)
            {
                DateTime dateTimeTo = options.SignDateTimeTo.Value.Date;
                dateTimeTo = dateTimeTo.AddHours(options.SignDateTimeTo.Value.Hour);
                dateTimeTo = dateTimeTo.AddMinutes(options.SignDateTimeTo.Value.Minute);
                dateTimeTo = dateTimeTo.AddSeconds(options.SignDateTimeTo.Value.Second);

                DateTime signTime = signature.SignTime.Date;
                signTime = signTime.AddHours(signature.SignTime.Hour);
                signTime = signTime.AddMinutes(signature.SignTime.Minute);
                signTime = signTime.AddSeconds(signature.SignTime.Second);
                ires = signTime <= dateTimeTo;
            }

            // A null or empty comment in the options accepts any signature comment; otherwise the
            // match is exact and case-sensitive.
            if (ires && !string.IsNullOrEmpty(options.Comments))
            {
                ires = options.Comments.Equals(signature.Comments);
            }

            // If either side has no certificate this check is skipped and the signature can still
            // match; otherwise both serial number and thumbprint must be equal.
            if (ires && options.Certificate != null && signature.Certificate != null)
            {
                ires = signature.Certificate.SerialNumber.Equals(options.Certificate.SerialNumber) &&
                        signature.Certificate.Thumbprint.Equals(options.Certificate.Thumbprint);
            }

            if (ires)
            {
                // Only a signature that passed every check is wrapped and added to the option's
                // list.
                DigitalSignature digitalSign = new DigitalSignature(signature);
                options.GetSignatures().Add(digitalSign);
            }

            options.SetValid(ires);
        }

        return ires;
    }

    public bool Verify2(StyleSourceBinding context)
    {
        Aspose.Slides.Presentation presentation = context.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Slides.Presentation;
        foreach (VerifyOptions option in context.GetSource().cbzb())
        {
            // Every option starts invalid so results from an earlier run do not carry over.
            option.SetValid(false);
        }

        Aspose.Slides.IDigitalSignatureCollection digitalSignatureCollection = presentation.DigitalSignatures;
        if (digitalSignatureCollection != null)
        {
            foreach (Aspose.Slides.DigitalSignature digitalSignature in digitalSignatureCollection)
            {
                if (digitalSignature == null)
                {
                    continue;
                }

                foreach (VerifyOptions opt in context.GetSource().cbzb())
                {
                    // Options already matched by an earlier signature are skipped.
                    if (!opt.IsValid)
                    {
                        DigitalVerifyOptions options = opt as DigitalVerifyOptions;

                        if (options != null)
                        {
                            opt.SetValid(IsMatch(options: options, signature: digitalSignature));
                        }
                    }

                    // A false return from the progress call ends only the loop over options for
                    // this signature; the outer loop moves on to the next signature.
                    if (!context.RaiseProcessProgress())
                    {
                        break;
                    }
                }
            }
        }

        return context.GetSource().cbzj();
    }

    /// <summary>
    /// Returns the same option list that Verify2 iterates.
    /// </summary>
    public List<VerifyOptions> __nc18cba50c334babb823107f8(StyleSourceBinding context)
    {
        List<VerifyOptions> options = context.GetSource().cbzb();
        return options;
    }

    public bool VerifyAt(StyleSourceBinding context, int index, object signature, VerifyOptions options)
    {
        return false;
    }
}
