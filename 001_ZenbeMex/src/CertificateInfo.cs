/*
 * Wraps a parsed ObjectConverter and reads the certificate chain, signed data, signer info,
 * signing and timestamp times and the certificate list from it. The constructor encodes the
 * chain's intermediate node into content and sets isAuthority from a signed attribute. It rethrows
 * any failure there as ParsingException. The Verify methods turn a CipherBase4 (through
 * SourceLoader) or a factory into an IValueProvider and pass it to EntryResolver.Verify. The
 * Validate methods throw CryptoException2 when their check returns false. Certificates are walked
 * in order, each SignerCertificate passing its next content type to the following one.
 */
using System;
using System.Text;

internal sealed partial class CertificateInfo : NodeResolverBase
{
    /// <summary>
    /// Parsed source that every accessor reads from; GetSourceInfo returns this same reference.
    /// </summary>
    private readonly ObjectConverter info;
    /// <summary>
    /// Encoding of the chain's intermediate node, or null when GetIntermediate returns null,
    /// because of the ?. in the constructor; CopyRawData hands out clones of it.
    /// </summary>
    private readonly byte[] content;
    /// <summary>
    /// Fixed by ComputeAuthority during construction and passed to every SignerCertificate that
    /// CollectSignerCertificates and FindExtension build.
    /// </summary>
    private readonly bool isAuthority;

    private string cachedText;
    private RawDataResult rawData;

    /// <summary>
    /// Lazy cache for GetHashCode; hashCode is written before this flag is set, so a thread that
    /// reads the flag as true also sees the stored value.
    /// </summary>
    private volatile bool hashComputed;
    private volatile int hashCode;

    /// <summary>
    /// ObjectConverter.GetInstance runs before the other constructor's try block, so exceptions
    /// from parsing the bytes are not rewrapped as ParsingException.
    /// </summary>
    public CertificateInfo(byte[] signature)
        : this(ObjectConverter.GetInstance(signature))
    {
    }

    public CertificateInfo(ObjectConverter contentInfo)
    {
        info = contentInfo;
        // Both the encoding and ComputeAuthority run inside this try; any exception, including a
        // ParsingException from ComputeAuthority, is replaced by a new ParsingException whose
        // message ends with the inner exception's text.
        try
        {
            NodeBase2 contentType = contentInfo.GetCertificateChain().GetIntermediate();
            content = contentType?.GetEncoded(StringTable2.Lookup(-2077904491));

            isAuthority = ComputeAuthority();
        }
        catch (Exception e)
        {
            throw new ParsingException(StringTable2.Lookup(-2077839236) + e);
        }
    }

    public ObjectConverter GetSourceInfo()
    {
        return info;
    }

    /// <summary>
    /// A version below 2, such as 1, gives null instead of the signed data layout, so callers must
    /// handle null.
    /// </summary>
    protected override OrderedMap2 GetIssuerChain()
    {
        if (info.GetVersion() < 2)
        {
            return null;
        }
        return info.GetSignedData().Layout();
    }

    /// <summary>
    /// VerifyAgainst and VerifyWith differ only in how the verifier is built; both go through
    /// VerifyTarget, which can throw ParsingException rather than return false.
    /// </summary>
    public bool VerifyAgainst(CipherBase4 cert)
    {
        return VerifyTarget(new SourceLoader(info.GetCertificateChain(), cert));
    }

    public bool VerifyWith(IValueProviderFactory param)
    {
        return VerifyTarget(param.CreateValueProvider(info.GetCertificateChain()));
    }

    /// <summary>
    /// Verifies over the signed attributes instead of the signer info: the content type attribute
    /// selects the verifier and the message digest attribute supplies the value checked.
    /// </summary>
    public bool VerifyChain(IValueProviderFactory param)
    {
        CompositeNode3 signedData = info.GetSignedData();

        OrderedMap2 signedAttrs = signedData.Layout();
        ContentTypeAttribute contentType = ContentTypeAttribute.FromAttributes(signedAttrs);
        MessageDigestAttribute digest = MessageDigestAttribute.FromAttributes(signedAttrs);

        IValueProvider verifier = param.CreateValueProvider(contentType.GetContentType());

        ArgumentList algIds = ArgumentList.GetInstance(signedData.Root());

        // The root sequence is rebuilt: an optional HeaderBlock at index 0 is kept, the element
        // right after it and the final element are dropped, and a tagged element holding the
        // filtered attributes is appended. With five elements and a HeaderBlock first, indices 0,
        // 2 and 3 are kept; without one, indices 1, 2 and 3 are kept.
        ItemList5 newSigAlgIds = new ItemList5();
        int i = 1;
        if (algIds[0] is HeaderBlock version)
        {
            newSigAlgIds.Add(version);
            i++;
        }

        for (int j = i; j < algIds.Count - 1; j++)
            newSigAlgIds.Add(algIds[j]);

        newSigAlgIds.Add(new CurveFactory(true, 0, signedAttrs.ToFiltered()));

        // The rebuilt sequence, wrapped in ValueCollection2, is what the verifier checks against
        // the attribute's digest.
        return EntryResolver.Verify(verifier, new ValueCollection2(newSigAlgIds), digest.GetDigest());
    }

    public void Validate(CipherBase4 cert)
    {
        EnsureValid(new SourceLoader(info.GetCertificateChain(), cert));
    }

    public void ValidateWith(IValueProviderFactory param)
    {
        EnsureValid(param.CreateValueProvider(info.GetCertificateChain()));
    }

    /// <summary>
    /// Goes through VerifyChain, the attribute-based check, whereas Validate and ValidateWith go
    /// through VerifyTarget.
    /// </summary>
    public void ValidateOrThrow(IValueProviderFactory param)
    {
        if (!VerifyChain(param))
        {
            throw new CryptoException2(StringTable2.Lookup(-2077839201));
        }
    }

    protected void EnsureValid(IValueProvider verifier)
    {
        if (!VerifyTarget(verifier))
        {
            throw new CryptoException2(StringTable2.Lookup(-2077839147));
        }
    }

    /// <summary>
    /// First checks that the certificate chain agrees with the signed data's section. A mismatch
    /// throws ParsingException instead of returning false, and only after that check passes is the
    /// signer info verified.
    /// </summary>
    protected bool VerifyTarget(IValueProvider verifier)
    {
        CompositeNode3 signedData = info.GetSignedData();

        if (! EntryResolver.Verify(info.GetCertificateChain(), signedData.Section()))
            throw new ParsingException(StringTable2.Lookup(-2077838567));

        return EntryResolver.Verify(verifier, signedData, info.GetSignerInfo());
    }

    public int GetVersion()
    {
        return info.GetVersion();
    }

    public CertificateChain2 GetSubjectName()
    {
        return info.GetContentType();
    }

    public DateTime GetNotBefore()
    {
        return info.GetSigningTime().ToDateTime();
    }

    /// <summary>
    /// Null when the converter has no timestamp time.
    /// </summary>
    public DateTime? GetNotAfter()
    {
        return info.GetTimestampTime()?.ToDateTime();
    }

    /// <summary>
    /// Each SignerCertificate receives the content type the previous one produced, starting from
    /// GetSubjectName, so results depend on certificate order; the HashSet drops any that compare
    /// equal to one already added.
    /// </summary>
    private System.Collections.Generic.ISet<SignerCertificate> CollectSignerCertificates()
    {
        var certs = new System.Collections.Generic.HashSet<SignerCertificate>();

        var enumCerts = info.GetCertificates();
        var bouncyContentType = GetSubjectName();

        foreach (var cert in enumCerts)
        {
            var signerInfoStore = new SignerCertificate(cert, isAuthority, bouncyContentType);

            certs.Add(signerInfoStore);

            bouncyContentType = signerInfoStore.GetNextContentType();
        }

        return certs;
    }

    /// <summary>
    /// Builds SignerCertificates exactly as CollectSignerCertificates does, so the one returned
    /// carries the same threaded content type. It stops at the first certificate whose issuer
    /// serial equals the argument; no match gives null.
    /// </summary>
    public SignerCertificate FindExtension(BigNumber issuerAndSerialNumber)
    {
        var enumCerts = info.GetCertificates();
        var bouncyContentType = GetSubjectName();

        foreach (var cert in enumCerts)
        {
            var signerInfoStore = new SignerCertificate(cert, isAuthority, bouncyContentType);

            if (issuerAndSerialNumber.Equals(cert.GetIssuerInfo().GetIssuerAndSerial()))
                return signerInfoStore;

            bouncyContentType = signerInfoStore.GetNextContentType();
        }

        return null;
    }

    /// <summary>
    /// An empty set becomes null, which ToString checks before listing certificates.
    /// </summary>
    public System.Collections.Generic.ISet<SignerCertificate> GetExtensions()
    {
        var certificates = CollectSignerCertificates();
        if (certificates.Count > 0)
            return certificates;

        return null;
    }

    /// <summary>
    /// Any failure while encoding the signed data is rethrown as ParsingException carrying the
    /// exception's text.
    /// </summary>
    public byte[] GetPublicKeyBytes()
    {
        try
        {
            return info.GetSignedData().GetEncoded();
        }
        catch (Exception e)
        {
            throw new ParsingException(e.ToString());
        }
    }

    public byte[] GetSerialNumber()
    {
        return info.GetSignatureValue();
    }

    public string GetIssuerName()
    {
        return info.GetCertificateChain().GetCertificate().GetIdentifier();
    }

    /// <summary>
    /// Returns a new copy of the content's raw bytes.
    /// </summary>
    public byte[] CopyRawData()
    {
        return ByteArrayHelper.Clone(content);
    }

    public CertificateChain GetSubjectInfo()
    {
        return info.GetCertificateChain();
    }

    public byte[] GetThumbprint()
    {
        return ByteArrayHelper.Clone(GetContentData().GetHash());
    }

    /// <summary>
    /// Returns whether the given <see cref="Object"/> is equal to the current.
    /// </summary>
    public override bool Equals(object other)
    {
        // Fast paths come first. When both hashes are cached and differ, the result is false.
        // Otherwise, when either rawData is null and this signer info is non-null, differing
        // signer info gives false. Every other route ends in the byte comparison of encoded
        // content, where null content on either side gives false, so two distinct instances
        // without content are never equal.
        if (ReferenceEquals(this, other))
            return true;

        CertificateInfo otherObj = other as CertificateInfo;

        if (otherObj == null)
            return false;

        ContextRef2 contentInfoAttrs;
        if (hashComputed && otherObj.hashComputed)
        {
            if (hashCode != otherObj.hashCode)
                return false;
        }
        else if (rawData == null || otherObj.rawData == null)
        {
            contentInfoAttrs = info.GetSignerInfo();
            if (contentInfoAttrs != null && !contentInfoAttrs.IsEqual(otherObj.info.GetSignerInfo()))
            {
                return false;
            }
        }

        byte[] thisContent = GetContentData().GetEncodedContent();
        byte[] otherContent = otherObj.GetContentData().GetEncodedContent();

        return thisContent != null && otherContent != null && ByteArrayHelper.AreEqual(thisContent, otherContent);
    }

    /// <summary>
    /// Returns a hash code for this object.
    /// </summary>
    public override int GetHashCode()
    {
        // Hashes the same encoded content that Equals compares, so instances Equals accepts hash
        // alike; two threads calling at once may both compute, storing the same value.
        if (! hashComputed)
        {
            byte[] thisContent = GetContentData().GetEncodedContent();

            hashCode = ByteArrayHelper.ComputeHashCode(thisContent);
            hashComputed = true;
        }

        return hashCode;
    }

    /// <summary>
    /// Returns a string description of the object.
    /// </summary>
    public override string ToString()
    {
        // Writes version, subject, the two times and signature algorithm, then the converter's
        // signature value from GetSerialNumber in hex, 20 bytes per line: 45 bytes give bytes 0 to
        // 19, then lines for 20 to 39 and 40 to 44.
        StringBuilder builder = new StringBuilder(StringTable2.Lookup(-2077838512));

        builder.Append(GetVersion()).AppendLine();

        builder.Append(StringTable2.Lookup(-2077835751)).Append(GetSubjectName()).AppendLine();
        builder.Append(StringTable2.Lookup(-2077838478)).Append(GetNotBefore()).AppendLine();
        builder.Append(StringTable2.Lookup(-2077838436)).Append(GetNotAfter()).AppendLine();

        builder.Append(StringTable2.Lookup(-2077835645)).Append(GetSignatureAlgorithm()).AppendLine();

        byte[] fileBytes = GetSerialNumber();

        builder.Append(StringTable2.Lookup(-2077835603));
        builder.AppendLine(NumberParser2.ToHexString(fileBytes, 0, 20));
        for (var i = 20; i < fileBytes.Length; i += 20)
        {
            var numOfBytes = Math.Min(20, fileBytes.Length - i);

            builder.Append(StringTable2.Lookup(-2077835569));
            builder.AppendLine(NumberParser2.ToHexString(fileBytes, i, numOfBytes));
        }

        // Each signed attribute payload is converted with KeyConverter.ComputeThumbprint; five
        // keys get dedicated formatting (two as DateTimeText, one as AuthorityConstraints, two as
        // CertificateHolder2) and any other key is dumped with AsnDumper.
        var signedAttr = info.GetSignedData().Layout();
        if (signedAttr != null)
        {
            var attributes = signedAttr.GetKeys().GetEnumerator();

            bool hasAttributes = attributes.MoveNext();
            if (hasAttributes)
            {
                builder.AppendLine(StringTable2.Lookup(-2077838402));
            }

            // The do-while reads Current before checking MoveNext, so it runs only when the key set
            // holds at least one key.
            if (hasAttributes)
            do
            {
                var type = attributes.Current;
                var props = signedAttr.LookupValue(type);

                if (props.GetPayload() != null)
                {
                    var element = KeyConverter.ComputeThumbprint(props.GetPayload());

                    builder.Append(StringTable2.Lookup(-2077839088)).Append(props.GetFlag()).Append(StringTable2.Lookup(-2076506179));
                    // A formatting failure prints the key identifier with a fixed fallback text
                    // instead of ending the dump; the flag prefix written just above stays on that
                    // line. An attribute with a null payload adds only an empty line.
                    try
                    {
                        if (type.IsEqual(OrderedMap2.ConstantKey8))
                        {
                            builder.Append(new DateTimeText(HeaderBlock.GetInstance(element).GetValue())).AppendLine();
                        }
                        else if (type.IsEqual(OrderedMap2.ConstantKey12))
                        {
                            builder.Append(StringTable2.Lookup(-2077838375) + new DateTimeText(HeaderBlock.GetInstance(element).GetValue())).AppendLine();
                        }
                        else if (type.IsEqual(OrderedMap2.ConstantKey13))
                        {
                            builder.Append(AuthorityConstraints.GetInstance((ArgumentList)element)).AppendLine();
                        }
                        else if (type.IsEqual(OrderedMap2.ConstantKey16))
                        {
                            builder.Append(CertificateHolder2.GetInstance((ArgumentList)element)).AppendLine();
                        }
                        else if (type.IsEqual(OrderedMap2.ConstantKey22))
                        {
                            builder.Append(CertificateHolder2.GetInstance((ArgumentList)element)).AppendLine();
                        }
                        else
                        {
                            builder.Append(type.GetIdentifier());
                            builder.Append(StringTable2.Lookup(-2077839063)).Append(AsnDumper.Dump(element)).AppendLine();
                        }
                    }
                    catch (Exception)
                    {
                        builder.Append(type.GetIdentifier());
                        builder.Append(StringTable2.Lookup(-2077839063)).Append(StringTable2.Lookup(-2077839015)).AppendLine();
                    }
                }
                else
                {
                    builder.AppendLine();
                }
            }
            while (attributes.MoveNext());
        }

        // Appends each SignerCertificate in the HashSet's enumeration order.
        var certs = GetExtensions();
        if (certs != null)
        {
            foreach (var cert in certs)
            {
                builder.Append(cert);
                builder.AppendLine();
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// True as soon as any certificate in the array matches the issuer serial; a null array or no
    /// match gives false.
    /// </summary>
    public bool MatchesUsage(ContentItem2 attributes)
    {
        var existAttributes = info.GetCertificateArray();
        if (existAttributes != null)
        {
            var issuerAndSerialNumber = attributes.GetIssuerSerial();
            for (var i = 0; i < existAttributes.Length; i++)
            {
                if (existAttributes[i].GetIssuerInfo().Matches(issuerAndSerialNumber))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the same attribute key that ToString formats as AuthorityConstraints. No attribute
    /// means false, and a failure to parse it throws ParsingException, which the constructor wraps
    /// again.
    /// </summary>
    protected bool ComputeAuthority()
    {
        var signingTimeAttr = GetSignedAttribute(OrderedMap2.ConstantKey13);
        bool sigSigningTime = false;
        try
        {
            if (signingTimeAttr != null)
            {
                sigSigningTime = AuthorityConstraints.GetInstance(KeyConverter.ComputeThumbprint(signingTimeAttr)).IsAuthority();
            }
        }
        catch(Exception e)
        {
            throw new ParsingException(StringTable2.Lookup(-2077838392) + e );
        }

        return sigSigningTime;
    }

    internal byte[] GetHashBytes()
    {
        return GetContentData().GetHash();
    }

    /// <summary>
    /// Only IOException is caught and stored in the result next to null bytes; any other exception
    /// propagates.
    /// </summary>
    private static RawDataResult LoadRawData(ObjectConverter cmsInfo)
    {
        byte[] bytes = null;
        ParsingException ex = null;
        try
        {
            bytes = cmsInfo.GetEncoded(StringTable2.Lookup(-2077904491));
        }
        catch (System.IO.IOException e)
        {
            ex = new ParsingException(StringTable2.Lookup(-2077838817), e);
        }

        return new RawDataResult(bytes, ex);
    }

    /// <summary>
    /// Pairs the encoded bytes with the exception from LoadRawData, so a failure is kept rather
    /// than thrown.
    /// </summary>
    private sealed class RawDataResult
    {
        private readonly byte[] content;
        private readonly ParsingException exception;

        internal RawDataResult(byte[] content, ParsingException exception)
        {
            this.content = content;
            this.exception = exception;
        }
    }
}
