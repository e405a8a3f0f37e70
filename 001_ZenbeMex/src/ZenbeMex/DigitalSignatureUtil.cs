using System;
using System.IO;

namespace ZenbeMex
{
    /// <summary>
    /// Contains methods for working with digital signatures.
    /// </summary>
    public static class DigitalSignatureUtil
    {
        /// <summary>
        /// Digitally signs a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports four file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX),
        /// Flat OPC XML (FlatOpc), Microsoft Word 97-2003 (DOC, DOT) and OpenDocument Text (ODT).</para>
        /// </remarks>
        /// <param name="srcFileName">Path to a file to be signed.</param>
        /// <param name="dstFileName">Path to an output signed file.</param>
        /// <param name="certHolder">A holder of a certificate and its private key.</param>
        /// <param name="signOptions">Contains optional signing options. If null passed, 
        /// default settings are used.</param>
        public static void Sign(string srcFileName, string dstFileName, CertificateHolder certHolder,
            SignOptions signOptions)
        {
            Validator.CheckNotNull(srcFileName, "039573E1ABB26A4688FDCA73572B3F29");
            Validator.CheckNotNull(dstFileName, "A0B1D5B6BC97EF499DA3C8AB384023E4");

            // The source is opened with ReadWrite sharing, so a file that is open elsewhere can
            // still be read. OpenOrCreate does not truncate the destination; each format branch
            // truncates it before saving.
            using (FileStream srcStream = File.Open(srcFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream dstStream = File.Open(dstFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                Sign(srcStream, dstStream, certHolder, signOptions);
        }

        /// <summary>
        /// Digitally signs a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports four file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX),
        /// Flat OPC XML (FlatOpc), Microsoft Word 97-2003 (DOC, DOT) and OpenDocument Text (ODT).</para>
        /// </remarks>
        /// <param name="srcFileName">Path to a file to be signed.</param>
        /// <param name="dstFileName">Path to an output signed file.</param>
        /// <param name="certHolder">A holder of a certificate and its private key.</param>
        public static void Sign(string srcFileName, string dstFileName, CertificateHolder certHolder)
        {
            Sign(srcFileName, dstFileName, certHolder, null);
        }

        /// <summary>
        /// Digitally signs a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports four file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX),
        /// Flat OPC XML (FlatOpc), Microsoft Word 97-2003 (DOC, DOT) and OpenDocument Text (ODT).</para>
        /// </remarks>
        /// <param name="srcStream">Stream of file to be signed.</param>
        /// <param name="dstStream">Output stream of signed document.</param>
        /// <param name="certHolder">A holder of a certificate and its private key.</param>
        public static void Sign(Stream srcStream, Stream dstStream, CertificateHolder certHolder)
        {
            Sign(srcStream, dstStream, certHolder, null);
        }

        /// <summary>
        /// Digitally signs a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports four file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX),
        /// Flat OPC XML (FlatOpc), Microsoft Word 97-2003 (DOC, DOT) and OpenDocument Text (ODT).</para>
        /// </remarks>
        /// <param name="srcStream">Stream of file to be signed.</param>
        /// <param name="dstStream">Output stream of signed document.</param>
        /// <param name="certHolder">A holder of a certificate and its private key.</param>
        /// <param name="signOptions">Contains optional signing options. If null passed, 
        /// default settings are used.</param>
        public static void Sign(Stream srcStream, Stream dstStream, CertificateHolder certHolder,
            SignOptions signOptions)
        {
            Validator.CheckNotNull(srcStream, "F7358375C10F2247B41BBC293A652D4B");
            Validator.CheckNotNull(dstStream, "38BAD9F1E07CA445AB694C615164F8D8");
            Validator.CheckNotNull(certHolder, "1EAB20FE9C7A1748B5048389ADD7EC75");

            // The streams belong to the caller and are not closed here. Flushing makes sure
            // buffered output reaches the destination before the call returns.
            InternalSign(srcStream, dstStream, certHolder, signOptions);
            dstStream.Flush();
        }

        private static void InternalSign(Stream srcStream, Stream dstStream, CertificateHolder certHolder,
            SignOptions signOptions)
        {
            DigitalSignature digitalSignature = new DigitalSignature(certHolder);

            // Options are applied before dispatching on format, so every format gets the same
            // signature settings. Null options leave the defaults.
            if (signOptions != null)
                signOptions.ApplyTo(digitalSignature);

            /* Select Sign method depending on the type of file */
            if (FileFormatDetector.IsFlatOpc(srcStream))
            {
                // The stream is rewound because the flat OPC check has already read from it.
                srcStream.Position = 0;
                InternalSign(srcStream, dstStream, digitalSignature, true);
            }
            else
            {
                // Flat OPC is tested separately, before this detector runs, so only packaged and
                // binary formats reach the switch.
                FileFormatDetector detector = new FileFormatDetector();
                FileFormatInfo fileFormatInfo = detector.Detect(srcStream);

                switch (fileFormatInfo.LoadFormat)
                {
                    case LoadFormat.Doc:
                    case LoadFormat.Dot:
                    {
                        OleCompoundFile compoundFile = new OleCompoundFile(srcStream);

                        // A legacy binary file keeps CryptoApi signing only when it already
                        // reports that type. Every other case is signed as XmlDsig.
                        DigitalSignatureType signatureType = fileFormatInfo.GetSignatureType() == DigitalSignatureType.CryptoApi
                            ? DigitalSignatureType.CryptoApi
                            : DigitalSignatureType.XmlDsig;
                        DocSignatureWriter.Sign(compoundFile, digitalSignature, signatureType);

                        // Truncation is needed because an existing destination opened with
                        // OpenOrCreate may be longer than the new content.
                        dstStream.SetLength(0);
                        compoundFile.Save(dstStream);

                        break;
                    }

                    case LoadFormat.Docx:
                    case LoadFormat.Docm:
                    case LoadFormat.Dotx:
                    {
                        // An encrypted OOXML file is a compound file wrapping the package. It is
                        // decrypted, signed and encrypted again. Without options, a null password
                        // is passed on.
                        if (fileFormatInfo.IsEncrypted)
                        {
                            string decryptionPassword = signOptions == null ? null : signOptions.DecryptionPassword;

                            InternalSign(fileFormatInfo.GetCompoundFile(), dstStream, digitalSignature, decryptionPassword);
                        }
                        else
                            InternalSign(srcStream, dstStream, digitalSignature, false);

                        break;
                    }

                    case LoadFormat.Odt:
                        InternalSignOdt(srcStream, dstStream, digitalSignature);
                        break;

                    default:
                        // Any detected format not listed above ends here.
                        throw new InvalidOperationException("We should never get here, unless a new format is not supported.");
                }
            }
        }

        /// <summary>
        /// Returns signatures that were made over the specified file.
        /// </summary>
        /// <param name="fileName">Path to a file to get signatures for.</param>
        /// <returns>A collection of <see cref="DigitalSignature"/> objects that were made
        /// over the specified file. An empty collection is returned if no signatures were made.</returns>
        public static DigitalSignatureCollection LoadSignatures(string fileName)
        {
            // Others may read the file at the same time but may not write to it.
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                return LoadSignatures(stream);
        }

        /// <summary>
        /// Returns signatures that were made over the specified file.
        /// </summary>
        /// <param name="stream">Stream of file to get signatures for.</param>
        /// <returns>A collection of <see cref="DigitalSignature"/> objects that were made
        /// over the specified file. An empty collection is returned if no signatures were made.</returns>
        public static DigitalSignatureCollection LoadSignatures(Stream stream)
        {
            // Flat OPC signatures are read straight from the package. All other formats load a
            // full Document just to reach its signatures.
            if (FileFormatDetector.IsFlatOpc(stream))
                return InternalLoadSignaturesFlatOpc(stream);

            FileFormatDetector detector = new FileFormatDetector();
            FileFormatInfo fileFormatInfo = detector.Detect(stream);

            switch (fileFormatInfo.LoadFormat)
            {
                case LoadFormat.Doc:
                case LoadFormat.Dot:
                case LoadFormat.Docx:
                case LoadFormat.Docm:
                case LoadFormat.Dotx:
                case LoadFormat.Odt:
                {
                    // The stream is parsed as a complete document, so the cost grows with the
                    // document's size, not with its number of signatures.
                    Document doc = new Document(stream, null, false);
                    return doc.DigitalSignatures;
                }
            }

            // Formats outside the list throw instead of returning an empty collection.
            throw new InvalidOperationException("We should never get here, unless a new format is not supported.");
        }

        /// <summary>
        /// Removes all signatures from a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports two file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX)
        /// and Microsoft Word 97-2003 (DOC, DOT).</para>
        /// </remarks>
        /// <param name="srcFileName">Path to a signed file.</param>
        /// <param name="dstFileName">Path to an output unsigned file.</param>
        public static void RemoveAllSignatures(string srcFileName, string dstFileName)
        {
            using(FileStream srcStream = File.Open(srcFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using(FileStream dstStream = File.Open(dstFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                RemoveAllSignatures(srcStream, dstStream);
        }

        /// <summary>
        /// Removes all signatures from a file and outputs the result into another file.
        /// </summary>
        /// <remarks>
        /// <para>Supports two file formats: Microsoft Word OOXML (DOCX, DOCM, DOTX)
        /// and Microsoft Word 97-2003 (DOC, DOT).</para>
        /// </remarks>
        /// <param name="srcStream">Stream of signed file.</param>
        /// <param name="dstStream">Output stream of unsigned document.</param>
        public static void RemoveAllSignatures(Stream srcStream, Stream dstStream)
        {
            FileFormatDetector detector = new FileFormatDetector();
            FileFormatInfo fileFormatInfo = detector.Detect(srcStream);

            switch (fileFormatInfo.LoadFormat)
            {
                case LoadFormat.Doc:
                case LoadFormat.Dot:
                {
                    OleCompoundFile compoundFile = new OleCompoundFile(srcStream);

                    // Both the CryptoApi signature stream and the XmlDsig storage are removed, so
                    // neither kind of signature survives.
                    compoundFile.GetRootStorage().Remove(DocSignatureNames.SignaturesStream);
                    compoundFile.GetRootStorage().Remove(DocSignatureNames.XmlSignaturesStorage);

                    // The document is written from the start and the stream is cut to the written
                    // length afterwards. Otherwise a shorter result would keep trailing bytes from
                    // a longer file already at the destination.
                    dstStream.Position = 0;
                    compoundFile.Save(dstStream);
                    dstStream.SetLength(dstStream.Position);

                    break;
                }

                case LoadFormat.Docx:
                case LoadFormat.Docm:
                case LoadFormat.Dotx:
                {
                    OpcPackage package = new OpcPackage(srcStream);

                    // The signature origin is found through a root relationship of type
                    // "_xmlsignatures". When there is none, the package is saved unchanged.
                    PackagePart signaturesOrigin = package.GetRelatedPart(null, "_xmlsignatures");

                    if (signaturesOrigin != null)
                    {
                        // Each signature part the origin references is deleted first, then the
                        // origin part itself.
                        foreach (Relationship relationship in signaturesOrigin.GetRelationships())
                        {
                            string partName = signaturesOrigin.GetTargetName(relationship);
                            package.GetParts().Remove(partName);
                        }

                        package.GetParts().Remove(signaturesOrigin.GetName());

                        // The root relationship is dropped and the content types are rebuilt, so
                        // the saved package no longer refers to the deleted parts.
                        Relationship originRelationship = package.GetRelationships().FindByType("_xmlsignatures");
                        package.GetRelationships().Remove(originRelationship.GetId());
                        package.UpdateContentTypes();
                    }

                    dstStream.Position = 0;
                    package.Save(dstStream);
                    dstStream.SetLength(dstStream.Position);

                    break;
                }

                default:
                    throw new InvalidOperationException("We should never get here, unless a new format is not supported.");
            }
        }

        /// <summary>
        /// Returns the decrypted package bytes in memory. A compound file without an encrypted
        /// package throws.
        /// </summary>
        internal static MemoryStream DecryptPackage(OleCompoundFile compoundFile, string password)
        {
            OoxmlEncryption encryption = new OoxmlEncryption(compoundFile);

            if (encryption.HasEncryptedPackage())
                return encryption.Decrypt(password);

            throw new UnsupportedFileFormatException(
                "Failed to generate digest for the given certificate and its crypto provider. The unmanaged pointer to the given crypto provider was null.");
        }

        internal static string GetHashAlgorithmOid(CryptoApiSignVerifier.HashAlgorithmId value)
        {
            switch (value)
            {
                case CryptoApiSignVerifier.HashAlgorithmId.Sha1:
                    return "1.0.1.1.1.0.0.0";
                case CryptoApiSignVerifier.HashAlgorithmId.Sha256:
                    return "1.0.1.1.2.0.0.0";
                default:
                    throw new InvalidOperationException(string.Format("Unsupported digest algorithm id: {0}.", value));
            }
        }

        internal static string GetHashAlgorithmOid(SignatureFormat format)
        {
            // XmlDsig maps to SHA-256; every other format maps to SHA-1.
            var hashAlgorithm = format == SignatureFormat.XmlDsig ? CryptoApiSignVerifier.HashAlgorithmId.Sha256 : CryptoApiSignVerifier.HashAlgorithmId.Sha1;
            return GetHashAlgorithmOid(hashAlgorithm);
        }

        private static void InternalSign(Stream srcStream, Stream dstStream, DigitalSignature digitalSignature, bool isFlatOpc)
        {
            OpcPackage package = new OpcPackage(srcStream);

            SigningProvider provider;
            // Zipped and flat packages differ only in the signing provider. Both are saved through
            // the same package object.
            if (!isFlatOpc)
                provider = new SigningProviderOoxml(package);
            else
                provider = new SigningProviderFlatOpc(package);

            provider.Sign(digitalSignature);

            // The destination is truncated because it may hold older, longer content.
            dstStream.SetLength(0);
            package.Save(dstStream);
        }

        private static void InternalSignOdt(Stream srcStream, Stream dstStream, DigitalSignature digitalSignature)
        {
            OdfPackage package = new OdfPackage(srcStream);

            SigningProviderOdt provider = new SigningProviderOdt(package);

            provider.Sign(digitalSignature);

            // The destination is truncated because it may hold older, longer content.
            dstStream.SetLength(0);
            package.Save(dstStream, "application/vnd.oasis.opendocument.text");
        }

        private static void InternalSign(OleCompoundFile compoundFile, Stream dstStream, DigitalSignature digitalSignature,
            string decryptionPassword)
        {
            // Both the decrypted package and its signed copy are held entirely in memory.
            MemoryStream zipStream = DecryptPackage(compoundFile, decryptionPassword);
            MemoryStream signedZipStream = new MemoryStream();
            InternalSign(zipStream, signedZipStream, digitalSignature, false);
            // The package is encrypted again with the same password, so the output opens with the
            // same password as the input.
            OleCompoundFile signedPackage = OoxmlEncryption.Encrypt(signedZipStream, decryptionPassword);

            dstStream.SetLength(0);
            signedPackage.Save(dstStream);
        }

        private static DigitalSignatureCollection InternalLoadSignaturesFlatOpc(Stream srcStream)
        {
            // The stream is rewound because the flat OPC check has already read from it.
            srcStream.Position = 0;

            OpcPackage package = new OpcPackage(srcStream);
            DigitalSignatureCollection signatureCollection = new DigitalSignatureCollection();

            // Find the signature origin part related to the root of the package.
            PackagePart signaturesOrigin = package.GetRelatedPart(null, "_xmlsignatures");
            if (signaturesOrigin != null)
            {
                // Iterate over each signature part referenced by the origin part.
                foreach (Relationship relationship in signaturesOrigin.GetRelationships())
                {
                    string signatureName = signaturesOrigin.GetTargetName(relationship);

                    PackagePart signaturePart = package.GetPart(signatureName);

                    // The signature part itself holds the XML signature data.
                    byte[] signBuffer = signaturePart.GetData().ToArray();
                    XmlDom signDoc = XmlDomLoader.Load(signBuffer);

                    // Each signature read is added to the one shared collection.
                    XmlSignatureReader.ReadSignature(signaturePart.GetUri(), signDoc, new OpcPartResolver(package),
                        signatureCollection, null);
                }
            }

            return signatureCollection;
        }
    }
}
