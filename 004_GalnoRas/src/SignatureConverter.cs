/*
 * Copies a spreadsheet library's digital signature into the project's own signature type, field by
 * field.
 */
using GalnoRas.Metadata.Standards.Signing;

internal sealed class SignatureConverter
{
    /// Gets native signature info.
    ///
    /// @param signature signature
    public DigitalSignature FromNorneToignature(Aspose.Cells.DigitalSignatures.DigitalSignature _signature)
    {
        DigitalSignature source = new DigitalSignature();
        source.SetComments(_signature.Comments);
        source.SetIsValid(new bool?(_signature.IsValid));
        source.SetSignTime(_signature.SignTime);
        // Without a certificate, the subject and raw data are left at whatever the new object
        // holds by default.
        if (_signature.Certificate != null) {
            source.SetCertificateSubject(_signature.Certificate.Subject);
            source.SetCertificateRawData(_signature.Certificate.RawData);
        }

        return source;
    }
}
