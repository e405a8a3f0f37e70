/*
 * Reads XML digital signatures from a stream into a DigitalSignatureCollection and checks whether
 * each one is valid. If the root element already has the signature name, it is read as one
 * signature. Otherwise each matching child of the container element is copied into its own UTF-8
 * memory stream and read separately. ReadSignature takes the signed-info text, walks the elements
 * for references, key bytes, signature value, images and timing and info objects, and then checks
 * the signed info and every reference. The result is the AND of all these checks. Problems are
 * reported through an optional warning callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal sealed class SignatureReader
{
    private readonly IWarningCallback warningCallback;

    /// <summary>
    /// Private, so instances come only from the two static entry points, which share one reading
    /// path.
    /// </summary>
    private SignatureReader(IWarningCallback callback)
    {
        warningCallback = callback;
    }

    /// <summary>
    /// Built once. ParseDateTime accepts a timestamp that matches any one of these five formats.
    /// </summary>
    private static readonly string[] DateFormats = new string[]
    {
        StringTable2.Lookup(-2076595735),
        StringTable2.Lookup(-2076897194),
        StringTable2.Lookup(-2076897237),
        StringTable2.Lookup(-2076596204),
        StringTable2.Lookup(-2076596171)
    };

    /// <summary>
    /// Passes a null certificate, so verification uses a certificate built from the key bytes found
    /// in each signature.
    /// </summary>
    internal static void ReadSignatures(Stream stream, IStreamFactory2 provider,
        DigitalSignatureCollection signatures,
        IWarningCallback callback)
    {
        SignatureReader parser = new SignatureReader(callback);
        parser.ReadAllSignatures(stream, null, provider, signatures);
    }

    internal static void ReadSignaturesWithKey(Stream stream, CertificateInfo2 certificate, IStreamFactory2 provider,
        DigitalSignatureCollection signatures,
        IWarningCallback callback)
    {
        SignatureReader parser = new SignatureReader(callback);
        parser.ReadAllSignatures(stream, certificate, provider, signatures);
    }

    /// <summary>
    /// A null stream adds nothing. Children of the container whose names do not match are skipped
    /// without a warning.
    /// </summary>
    private void ReadAllSignatures(Stream stream, CertificateInfo2 certificate, IStreamFactory2 provider,
        DigitalSignatureCollection signatures)
    {
        if (stream == null)
            return;

        XmlReaderWrapper reader = new XmlReaderWrapper(stream);
        if (reader.GetLocalName() == StringTable2.Lookup(-2076835496))
        {
            signatures.AddSignature(ReadSignature(stream, certificate, provider));
            return;
        }

        bool read = reader.ReadUntilElement(StringTable2.Lookup(-2076587019));
        while (read && !reader.IsEndElement(StringTable2.Lookup(-2076587019)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076835496))
            {
                string signatureData = reader.ReadElementValue();
                // The element text is encoded back into its own stream so that ReadSignature can
                // open fresh readers over just this signature.
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(signatureData));
                signatures.AddSignature(ReadSignature(ms, certificate, provider));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// The same stream is wrapped by new XmlReaderWrapper instances here, in ReadSignedInfoXml and
    /// in FindElementById, so each helper starts its own pass over it.
    /// </summary>
    private DigitalSignature ReadSignature(Stream stream, CertificateInfo2 certificate, IStreamFactory2 provider)
    {
        DigitalSignature signature = new DigitalSignature(DigitalSignatureType.XmlDsig);
        XmlReaderWrapper reader;
        string element;

        PackageWriter3 opcSignedInfoValidator = new PackageWriter3(provider);
        byte[] publicKey = null;

        // Null when the first element reached is not the signed-info element; verification below
        // then depends on StringHelper.IsValid accepting this text.
        string idString = ReadSignedInfoXml(stream);
        string nonOpcReferenceUri = string.Empty;

        reader = new XmlReaderWrapper(stream);
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076835496)))
        {
            element = reader.GetLocalName();
            if (element == StringTable2.Lookup(-2076596140))
            {
                nonOpcReferenceUri = reader.GetAttribute(StringTable2.Lookup(-2076590462), string.Empty);
            }
            else if (element == StringTable2.Lookup(-2076592398))
            {
                EntryKey reference = new EntryKey(reader);
                opcSignedInfoValidator.Add(reference);
                // A reference with this one URI raises the signature's level to XAdEsEpes,
                // whatever the other references are.
                if (reference.GetUri() == StringTable2.Lookup(-2076596004))
                    signature.SetXmlDsigLevel(XmlDsigLevel.XAdEsEpes);
            }
            else if (element == StringTable2.Lookup(-2076596098))
            {
                publicKey = Convert.FromBase64String(reader.ReadText());
            }
            else if (element == StringTable2.Lookup(-2076596128))
            {
                signature.SetSignatureValue(Convert.FromBase64String(reader.ReadText()));
            }
            else if (element == StringTable2.Lookup(-2076596085))
            {
                string objectId = reader.GetAttribute(StringTable2.Lookup(-2076897764), string.Empty);
                // Object elements with any other id do not set an image.
                if (objectId == StringTable2.Lookup(-2076595974))
                    signature.SetValidImage(Convert.FromBase64String(reader.ReadText()));
                else if (objectId == StringTable2.Lookup(-2076595988))
                    signature.SetInvalidImage(Convert.FromBase64String(reader.ReadText()));
            }
            else if (element == StringTable2.Lookup(-2076596090))
            {
                this.ReadObject(reader, signature);
            }
            else if (element == StringTable2.Lookup(-2076596050))
            {
                signature.SetSignTime(ParseDateTime(reader.ReadText()));
            }
        }

        if (StringHelper.IsValid(idString))
        {
            // A certificate passed in by the caller takes precedence over one built from the key
            // bytes read above.
            certificate = certificate ?? CryptoFactory2.CreateCertificate(publicKey);
            signature.SetCertificateInfo(certificate);

            bool isValid = VerifySignedInfo(idString, nonOpcReferenceUri, certificate, signature.SignatureValue);
            // &= evaluates every reference even after one has failed, so each EntryKey gets its
            // own validity flag set.
            foreach (EntryKey so in opcSignedInfoValidator)
                isValid &= so.IsPackagePart()
                    ? VerifyPackageReference(so, provider)
                    : VerifyInternalReference(so, stream);

            signature.SetIsValid(isValid);

            if (!signature.IsValid)
                Warn(WarningType.UnexpectedContent, WarningSource.Unknown, StringTable2.Lookup(-2076353283));
        }

        return signature;
    }

    /// <summary>
    /// Returns the inner XML of the element that follows, if that element is the signed-info
    /// element.
    /// </summary>
    private static string ReadSignedInfoXml(Stream stream)
    {
        XmlReaderWrapper reader = new XmlReaderWrapper(stream);
        reader.ReadUntilElement(StringTable2.Lookup(-2076835496));
        if (reader.GetLocalName() != StringTable2.Lookup(-2076595436))
            return null;
        return reader.ReadElementValue();
    }

    /// <summary>
    /// Canonicalizes the signed-info text and checks the signature over it. An unrecognized
    /// algorithm (CipherId.None) is passed on only for RSA keys; for any other key type the result
    /// is false.
    /// </summary>
    private bool VerifySignedInfo(string idString, string nonOpcReferenceUri, CertificateInfo2 certificate, byte[] signature)
    {
        byte[] expectedHash = Canonicalize(idString);
        CipherId hashAlgorithm = GetCipherId(nonOpcReferenceUri);
        if (hashAlgorithm == CipherId.None && CryptoFactory2.GetKeyType(certificate) != KeyType.Rsa)
            return false;

        return CryptoFactory2.VerifySignature(certificate, hashAlgorithm, expectedHash, signature);
    }

    /// <summary>
    /// The input bytes are hashed with the named algorithm, and the resulting hash is held in
    /// publicKey. An algorithm that maps to CipherId.None always fails.
    /// </summary>
    private bool VerifyDigest(byte[] expectedHash, string hashAlgString, byte[] signature)
    {
        CipherId hashAlgorithm = GetCipherId(hashAlgString);
        if (hashAlgorithm == CipherId.None)
            return false;

        byte[] publicKey = BlobHasher.ComputeHash(CryptoFactory2.CreateHashAlgorithm(hashAlgorithm), expectedHash);
        // The stored digest must have the same length as the computed hash, and every byte must
        // match.
        return signature.Length == publicKey.Length && ArrayUtil2.AreEqual(signature, publicKey, signature.Length);
    }

    /// <summary>
    /// Opens the referenced package part through the provider and applies the reference's
    /// transforms before hashing. The outcome is stored on the reference and also returned.
    /// </summary>
    private bool VerifyPackageReference(EntryKey signedInfo, IStreamFactory2 provider)
    {
        MemoryStream ms = signedInfo.GetTransforms().Apply(provider.CreateStream(signedInfo));
        signedInfo.SetIsValid(VerifyDigest(
            ms.ToArray(),
            signedInfo.GetDigestMethod(),
            Convert.FromBase64String(signedInfo.GetDigestValue())));

        return signedInfo.IsValid();
    }

    /// <summary>
    /// Looks up the same-document element that the URI points to, canonicalizes its XML and
    /// compares digests. The reference fails without hashing if no such element is found.
    /// </summary>
    private bool VerifyInternalReference(EntryKey signedInfo, Stream stream)
    {
        string hash = FindElementById(stream, signedInfo.GetUri());
        signedInfo.SetIsValid(
            StringHelper.IsValid(hash) &&
            VerifyDigest(
                Canonicalize(hash),
                signedInfo.GetDigestMethod(),
                Convert.FromBase64String(signedInfo.GetDigestValue())));

        return signedInfo.IsValid();
    }

    /// <summary>
    /// Wraps the text in a filter with a fixed root name, so the bytes that are hashed come from
    /// the filter's output and not from the raw string.
    /// </summary>
    private static byte[] Canonicalize(string text)
    {
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
        XmlPassthroughFilter filter = new XmlPassthroughFilter();
        filter.SetRootName(StringTable2.Lookup(-2076595397));
        return filter.Convert(stream).ToArray();
    }

    /// <summary>
    /// Three groups of URIs map to SHA-512, SHA-256 and SHA-1. A fourth known group maps to None
    /// without a warning, and any other value logs a warning that includes the URI before also
    /// returning None.
    /// </summary>
    private CipherId GetCipherId(string nonOpcReferenceUri)
    {
        if (nonOpcReferenceUri == StringTable2.Lookup(-2076595374) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076772091))
            return CipherId.Sha512;

        if (nonOpcReferenceUri == StringTable2.Lookup(-2076595302) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076784917) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076595294))
            return CipherId.Sha256;

        if (nonOpcReferenceUri == StringTable2.Lookup(-2076595224) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076595649) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076772009))
            return CipherId.Sha1;

        if (nonOpcReferenceUri == StringTable2.Lookup(-2076595634) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076595616) ||
            nonOpcReferenceUri == StringTable2.Lookup(-2076595526))
            return CipherId.None;

        Warn(WarningType.UnexpectedContent, WarningSource.Unknown,
            string.Format(StringTable2.Lookup(-2076595492), nonOpcReferenceUri));
        return CipherId.None;
    }

    /// <summary>
    /// Substring(1) drops the first character of the URI, so "#abc" looks for id "abc". The scan
    /// repeats over the element name that is current when the reader opens, and returns the inner
    /// XML of the first match, or null if there is none.
    /// </summary>
    private static string FindElementById(Stream stream, string uri)
    {
        string targetId = uri.Substring(1);
        XmlReaderWrapper reader = new XmlReaderWrapper(stream);
        string element = reader.GetLocalName();
        while (reader.ReadUntilElement(element))
        {
            string id = reader.GetAttribute(StringTable2.Lookup(-2076897764), string.Empty);
            if (StringHelper.IsValid(id) && id == targetId)
                return reader.ReadElementValue();
        }

        return null;
    }

    /// <summary>
    /// Reads the children of the object element. The properties, signature info and timestamp
    /// children are handled, and any other child logs a warning and is skipped.
    /// </summary>
    private void ReadObject(XmlReaderWrapper reader, DigitalSignature signature)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076596090)))
        {
            string element = reader.GetLocalName();
            if (element == StringTable2.Lookup(-2076595479))
                ReadSignatureProperties(reader, signature);
            else if (element == StringTable2.Lookup(-2076594915))
                ReadSignatureInfo(reader, signature);
            else if (element == StringTable2.Lookup(-2076983762))
                signature.SetSignTime(ParseDateTime(reader.ReadText()));
            else
                SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Only the timestamp child is read here; every other child logs a warning and is skipped.
    /// </summary>
    private void ReadSignatureProperties(XmlReaderWrapper reader, DigitalSignature signature)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076595479)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076909841))
                signature.SetSignTime(ParseDateTime(reader.ReadText()));
            else
                SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Unknown children are skipped silently here, unlike in ReadObject. Blank GUID text gives
    /// Guid.Empty, while non-blank text that is not a GUID makes the Guid constructor throw
    /// FormatException.
    /// </summary>
    private static void ReadSignatureInfo(XmlReaderWrapper reader, DigitalSignature signature)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076594915)))
        {
            string item = reader.GetLocalName();
            if (item == StringTable2.Lookup(-2076594937))
            {
                signature.SetComments(reader.ReadText());
            }
            else if (item == StringTable2.Lookup(-2076594897))
            {
                string str = reader.ReadText();
                signature.SetSetupId(StringHelper.IsValid(str) ? new Guid(str) : Guid.Empty);
            }
            else if (item == StringTable2.Lookup(-2076594855))
            {
                signature.SetSignatureText(reader.ReadText());
            }
            else if (item == StringTable2.Lookup(-2076594867))
            {
                // True only when the text equals this exact value; any other text, including a
                // different casing, gives false.
                signature.SetIsSignatureLine(reader.ReadText() == StringTable2.Lookup(-2076934533));
            }
            else if (item == StringTable2.Lookup(-2076594843))
            {
                string str = reader.ReadText();
                // Blank text leaves the image null and is not base64-decoded.
                signature.SetSignatureImage(StringHelper.IsValid(str) ? Convert.FromBase64String(str) : null);
            }
            else if (item == StringTable2.Lookup(-2076594765))
            {
                string str = reader.ReadText();
                signature.SetProviderId(StringHelper.IsValid(str) ? new Guid(str) : Guid.Empty);
            }
            else if (item == StringTable2.Lookup(-2076594808))
            {
                signature.SetWindowsVersion(reader.ReadText());
            }
            else if (item == StringTable2.Lookup(-2076594831))
            {
                signature.SetOfficeVersion(reader.ReadText());
            }
            else if (item == StringTable2.Lookup(-2076594727))
            {
                signature.SetApplicationVersion(reader.ReadText());
            }
            else if (item == StringTable2.Lookup(-2076594705))
            {
                signature.SetHorizontalResolution(reader.ReadInt());
            }
            else if (item == StringTable2.Lookup(-2076594752))
            {
                signature.SetVerticalResolution(reader.ReadInt());
            }
            else if (item == StringTable2.Lookup(-2076595180))
            {
                signature.SetColorDepth(reader.ReadInt());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Throws FormatException when the text matches none of DateFormats. AdjustToUniversal converts
    /// a time that carries an offset into UTC.
    /// </summary>
    private static DateTime ParseDateTime(string dt)
    {
        return DateTime.ParseExact(dt, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
    }

    /// <summary>
    /// Does nothing when no callback was supplied, so warnings are optional.
    /// </summary>
    private void Warn(WarningType level, WarningSource source, string description)
    {
        if (warningCallback != null)
            warningCallback.Warning(new WarningInfo(level, source, description));
    }

    private void SkipUnknownElement(XmlReaderWrapper reader)
    {
        // The element name is read before SkipToEnd, so the warning names the element being
        // skipped.
        string desc = string.Format(StringTable2.Lookup(-2076595141), reader.GetLocalName());
        this.Warn(WarningType.UnexpectedContent, WarningSource.Unknown, desc);
        reader.SkipToEnd();
    }
}
