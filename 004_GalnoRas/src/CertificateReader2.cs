/*
 * Builds an encoded authority key identifier sequence from either a certificate or a bare public
 * key. FromCertificate uses the subject key identifier extension when it is present, and otherwise
 * falls back to the parsed public key. In both cases it adds the issuer as a general name and the
 * certificate's serial number. FromKey uses the key alone. Any exception raised along the way is
 * rethrown as a certificate or key exception.
 */
using System;

/// <summary>
/// Authority key identifier built from certificates or keys.
/// </summary>
internal sealed class CertificateReader2 : AuthorityKeyIdentifier
{
    private static EncodableSequence FromCertificate(AttributeHolder certificate)
    {
        try
        {
            var issuer = new GeneralName(CertificateNameExtractor.ExtractIssuer(certificate));
            // Only version 3 certificates are searched for the extension; every other version goes
            // straight to the public key path below.
            if (certificate.GetVersion() == 3)
            {
                var extension = certificate.GetExtensionValue(Asn1Extension.SubjectKeyIdentifier);
                if (extension != null)
                {
                    // The extension value is decoded and cast to an octet string, and its encoding
                    // becomes the key identifier; a failed cast is caught and rewrapped below.
                    var keyIdentifier = (DerOctets2)TagValueConverter.EncodeValue(extension);
                    return (EncodableSequence)new AuthorityKeyIdentifier(keyIdentifier.GetEncoded(), new GeneralNames(issuer), certificate.GetSerialNumber()).GetContent();
                }
            }

            var keyInfo = KeyParser.Parse(certificate.GetPublicKey());
            return (EncodableSequence)new AuthorityKeyIdentifier(keyInfo, new GeneralNames(issuer), certificate.GetSerialNumber()).GetContent();
        }
        catch (Exception e)
        {
            throw new CertificateException2("Exception extracting certificate details", e);
        }
    }

    private static EncodableSequence FromKey(FlagHolder key)
    {
        try
        {
            var keyInfo = KeyParser.Parse(key);
            return (EncodableSequence)new AuthorityKeyIdentifier(keyInfo).GetContent();
        }
        catch (Exception e)
        {
            throw new InvalidKeyException2("can't process key: " + e);
        }
    }
}
