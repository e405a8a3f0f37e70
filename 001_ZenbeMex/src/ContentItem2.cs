/*
 * Wraps a parsed structure with issuer, subject, validity dates, signature and extensions, and
 * exposes its fields. The constructor decodes three things once: the encoded signature-algorithm
 * parameters, the basic-constraints extension and the key-usage bits. Other extensions are decoded
 * on each call from the bytes the base class's GetNamesFor returns for an identifier. Validity
 * checks compare a time with the start and end dates, and signature checks pass a verifier built
 * from a key or factory to EntryResolver. Equality and hashing rest on the full encoding from
 * GetRawData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Wraps an encoded certificate structure and exposes its fields.
/// </summary>
internal sealed partial class ContentItem2 : NodeResolverBase
{
    private readonly IPositionHolder structure;
    /// <summary>
    /// Encoded parameters of the signature algorithm, or null when the algorithm has none.
    /// </summary>
    private readonly byte[] signatureParameters;
    private readonly BasicConstraints basicConstraints;
    /// <summary>
    /// Decoded key-usage bits, or null when the extension is absent; when present, the array has at
    /// least 9 entries.
    /// </summary>
    private readonly bool[] keyUsage;
    private string signatureAlgorithmName;
    private CipherBase4 publicKey;
    private RawCertificateData rawData;
    /// <summary>
    /// GetHashCode writes the hash before setting this flag, so a thread that sees the flag set
    /// also reads the stored hash.
    /// </summary>
    private volatile bool hashCodeComputed;
    private volatile int cachedHashCode;

    protected ContentItem2()
    {
    }

    public ContentItem2(byte[] d)
        : this(IPositionHolder.GetInstance((object)d))
    {
    }

    /// <summary>
    /// Each of the three decoding steps wraps any exception in a ProcessingException2 whose message
    /// is a looked-up prefix plus the original exception text. A malformed extension therefore
    /// makes construction fail instead of leaving a field unset.
    /// </summary>
    public ContentItem2(IPositionHolder d)
    {
        structure = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077836123));

        try
        {
            NodeBase2 parameters = d.GetSignatureAlgorithm().GetIntermediate();
            // The parameters are encoded with the same looked-up encoding name that CreateRawData
            // uses for the whole structure.
            signatureParameters = parameters?.GetEncoded(StringTable2.Lookup(-2077904491));
        }
        catch (Exception e)
        {
            throw new ProcessingException2(StringTable2.Lookup(-2077836078) + e);
        }

        try
        {
            ByteSource2 constraintsValue = GetNamesFor(OrderedMap2.ConstantKey7);
            if (constraintsValue != null)
            {
                // When the extension is absent, basicConstraints stays null and GetPathLength
                // reports -1.
                basicConstraints = BasicConstraints.GetInstance((object)KeyConverter.ComputeThumbprint(constraintsValue));
            }
        }
        catch (Exception e)
        {
            throw new ProcessingException2(StringTable2.Lookup(-2077836043) + e);
        }

        try
        {
            ByteSource2 usageValue = GetNamesFor(OrderedMap2.ConstantKey3);
            if (usageValue != null)
            {
                ContextRef2 bits = ContextRef2.FromObject((object)KeyConverter.ComputeThumbprint(usageValue));
                byte[] bytes = bits.GetBytesTrimmed();
                // The bit count is the byte length times 8 minus the count returned by Version().
                // For example, 2 bytes with Version() 7 give 9 bits.
                int length = bytes.Length * 8 - bits.Version();

                // The array is padded to at least 9 entries so the first nine positions can always
                // be indexed; padded entries stay false.
                keyUsage = new bool[length < 9 ? 9 : length];
                for (int i = 0; i != length; i++)
                {
                    // Bits are read most significant first. Bit i is mask 0x80 >> (i % 8) in byte
                    // i / 8, so i = 9 tests 0x40 in the second byte.
                    keyUsage[i] = (bytes[i / 8] & (0x80 >> (i % 8))) != 0;
                }
            }
            else
            {
                keyUsage = null;
            }
        }
        catch (Exception e)
        {
            throw new ProcessingException2(StringTable2.Lookup(-2077835517) + e);
        }
    }

    public IPositionHolder GetStructure()
    {
        return structure;
    }

    /// <summary>
    /// Checks whether the current UTC time lies within the validity period.
    /// </summary>
    public bool IsValidNow()
    {
        return IsValidAt(DateTime.UtcNow);
    }

    /// <summary>
    /// Checks whether the given time lies within the validity period.
    /// </summary>
    public bool IsValidAt(DateTime d)
    {
        // Both ends are inclusive, so a time equal to the start or end date counts as valid.
        return d.CompareTo(GetNotBefore()) >= 0 && d.CompareTo(GetNotAfter()) <= 0;
    }

    /// <summary>
    /// Throws if the current UTC time lies outside the validity period.
    /// </summary>
    public void ValidateNow()
    {
        ValidateAt(DateTime.UtcNow);
    }

    /// <summary>
    /// Throws if the given time lies outside the validity period.
    /// </summary>
    public void ValidateAt(DateTime d)
    {
        // The two failures use different exception types: a time past the end throws
        // ValidationException2, and a time before the start throws StorageException. The end check
        // runs first.
        if (d.CompareTo(GetNotAfter()) > 0)
        {
            throw new ValidationException2(StringTable2.Lookup(-2077835487) + structure.GetEndDate()?.ToString());
        }
        if (d.CompareTo(GetNotBefore()) < 0)
        {
            throw new StorageException(StringTable2.Lookup(-2077835453) + structure.GetStartDate()?.ToString());
        }
    }

    public int GetVersion()
    {
        return structure.GetVersion();
    }

    public BigNumber GetSerialNumber()
    {
        return structure.GetSerialNumber().GetValue();
    }

    public CertificateChain2 GetIssuer()
    {
        return structure.GetIssuer();
    }

    public CertificateChain2 GetSubject()
    {
        return structure.GetSubject();
    }

    public DateTime GetNotBefore()
    {
        return structure.GetStartDate().ToDateTime();
    }

    public DateTime GetNotAfter()
    {
        return structure.GetEndDate().ToDateTime();
    }

    public CertificateTemplate GetPublicKeyInfo()
    {
        return structure.GetCertificateInfo();
    }

    public byte[] GetPublicKeyBytes()
    {
        return structure.GetCertificateInfo().GetDerEncoded();
    }

    public byte[] GetSignatureBytes()
    {
        return structure.GetSignatureOctets();
    }

    public string GetAlgorithmName()
    {
        return structure.GetSignatureAlgorithm().GetCertificate().GetId();
    }

    public byte[] GetExtensionBytes()
    {
        return ByteArrayHelper.Clone(signatureParameters);
    }

    public CertificateChain GetSignatureAlgorithm()
    {
        return structure.GetSignatureAlgorithm();
    }

    public ContextRef2 GetIssuerUid()
    {
        return structure.GetIssuerUniqueId();
    }

    public ContextRef2 GetSubjectUid()
    {
        return structure.GetSubjectUniqueId();
    }

    public bool[] GetKeyUsage()
    {
        return ByteArrayHelper.Clone(keyUsage);
    }

    /// <summary>
    /// Returns null when the extension is absent. Otherwise each element of the decoded sequence
    /// becomes a ResourceKey2, and any decoding failure is rethrown as ProcessingException2 with
    /// the cause attached.
    /// </summary>
    public IList<ResourceKey2> GetExtensions()
    {
        ByteSource2 value = GetNamesFor(OrderedMap2.ConstantKey21);
        if (value == null)
        {
            return null;
        }

        try
        {
            ArgumentList sequence = ArgumentList.FromObject((object)KeyConverter.ComputeThumbprint(value));
            List<ResourceKey2> result = new List<ResourceKey2>();
            foreach (NodeBase2 item in sequence)
            {
                result.Add(ResourceKey2.GetInstance((object)item));
            }
            return result;
        }
        catch (Exception e)
        {
            throw new ProcessingException2(StringTable2.Lookup(-2077835424), e);
        }
    }

    /// <summary>
    /// Returns -1 when there are no basic constraints or they do not mark an authority. It returns
    /// int.MaxValue when an authority sets no path-length limit, and the stated limit otherwise.
    /// </summary>
    public int GetPathLength()
    {
        if (basicConstraints == null || !basicConstraints.IsAuthority())
        {
            return -1;
        }

        HeaderBlock pathLength = basicConstraints.GetPathLengthConstraint();
        if (pathLength == null)
        {
            return int.MaxValue;
        }

        return pathLength.GetIntValue();
    }

    public DataBlock2 GetSubjectAltNameData()
    {
        return FindExtensionData(OrderedMap2.ConstantKey6);
    }

    public DataBlock2 GetIssuerAltNameData()
    {
        return FindExtensionData(OrderedMap2.ConstantKey5);
    }

    public IList<IList<object>> GetSubjectAltNames()
    {
        return ReadExtensionEntries(OrderedMap2.ConstantKey6);
    }

    public IList<IList<object>> GetIssuerAltNames()
    {
        return ReadExtensionEntries(OrderedMap2.ConstantKey5);
    }

    protected DataBlock2 FindExtensionData(ResourceKey2 d)
    {
        ByteSource2 value = GetNamesFor(d);
        if (value == null)
        {
            return null;
        }

        return DataBlock2.GetInstance((object)KeyConverter.ComputeThumbprint(value));
    }

    /// <summary>
    /// Turns each name into a two-element list holding its type number and a value whose form
    /// depends on the type. Types 0, 3 and 5 give encoded bytes, 4 a CertificateChain2 string, 1, 2
    /// and 6 the contained name, 8 an identifier string, and 7 the octets formatted as an IP
    /// address. Any other type throws IOException, so one unknown name fails the whole call.
    /// </summary>
    protected IList<IList<object>> ReadExtensionEntries(ResourceKey2 d)
    {
        DataBlock2 names = FindExtensionData(d);
        if (names == null)
        {
            return null;
        }

        GeneralName[] items = names.GetNames();
        List<IList<object>> result = new List<IList<object>>(items.Length);
        foreach (GeneralName name in items)
        {
            List<object> entry = new List<object>(2);
            entry.Add(name.GetNameType());
            switch (name.GetNameType())
            {
                case 0:
                case 3:
                case 5:
                    entry.Add(name.GetEncoded());
                    break;
                case 4:
                    entry.Add(CertificateChain2.FromObject((object)name.GetNameValue()).ToString());
                    break;
                case 1:
                case 2:
                case 6:
                    entry.Add(((INamed)name.GetNameValue()).GetName());
                    break;
                case 8:
                    entry.Add(ResourceKey2.GetInstance((object)name.GetNameValue()).GetId());
                    break;
                case 7:
                    // The IPAddress constructor accepts only 4- or 16-byte arrays and throws for
                    // any other length.
                    IPAddress address = new IPAddress(ByteSource2.GetInstance((object)name.GetNameValue()).GetOctets());
                    entry.Add(address.ToString());
                    break;
                default:
                    throw new IOException(StringTable2.Lookup(-2077835340) + name.GetNameType().ToString());
            }
            result.Add(entry);
        }

        return result;
    }

    /// <summary>
    /// A version below 3 yields null here whatever the structure holds.
    /// </summary>
    protected override OrderedMap2 GetExtensionContainer()
    {
        if (structure.GetVersion() < 3)
        {
            return null;
        }

        return structure.GetExtensionMap();
    }

    public PairRecord GetSubjectKeyInfo()
    {
        return structure.GetSubjectPublicKeyInfo();
    }

    public byte[] GetThumbprint()
    {
        return ByteArrayHelper.Clone(GetRawData().GetHash());
    }

    /// <summary>
    /// Cheap checks run before the full comparison. If both hash codes are cached they must match;
    /// otherwise, when either raw data field is still null, differing signatures end the comparison
    /// early. Only then are the complete encodings compared, and a null encoding on either side
    /// makes the objects unequal.
    /// </summary>
    public override bool Equals(object other)
    {
        if ((object)this == other)
        {
            return true;
        }

        ContentItem2 that = other as ContentItem2;

        if (that == null)
        {
            return false;
        }

        if (hashCodeComputed && that.hashCodeComputed)
        {
            if (cachedHashCode != that.cachedHashCode)
            {
                return false;
            }
        }
        else if (rawData == null || that.rawData == null)
        {
            ContextRef2 signature = structure.GetSignature();
            if (signature != null && !signature.IsEqual((AsnObject)that.structure.GetSignature()))
            {
                return false;
            }
        }

        byte[] thisEncoding = GetRawData().GetEncoded();
        byte[] thatEncoding = that.GetRawData().GetEncoded();

        return thisEncoding != null && thatEncoding != null && ByteArrayHelper.AreEqual(thisEncoding, thatEncoding);
    }

    /// <summary>
    /// The hash is computed from the full encoding on the first call and cached in the volatile
    /// fields.
    /// </summary>
    public override int GetHashCode()
    {
        if (!hashCodeComputed)
        {
            byte[] thisEncoding = GetRawData().GetEncoded();
            cachedHashCode = ByteArrayHelper.ComputeHashCode(thisEncoding);
            hashCodeComputed = true;
        }

        return cachedHashCode;
    }

    /// <summary>
    /// The signature is printed in hex lines of 20 bytes, the last line possibly shorter. For
    /// example, a 50-byte signature gives lines of 20, 20 and 10 bytes.
    /// </summary>
    public override string ToString()
    {
        StringBuilder buf = new StringBuilder(StringTable2.Lookup(-2077835299));
        buf.Append(GetVersion()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835265)).Append(GetSerialNumber()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835751)).Append(GetIssuer()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835717)).Append(GetNotBefore()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835739)).Append(GetNotAfter()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835705)).Append(GetSubject()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835679)).Append(GetPublicKey()).AppendLine();
        buf.Append(StringTable2.Lookup(-2077835645)).Append(GetSignatureAlgorithmName()).AppendLine();

        byte[] signature = GetSignatureBytes();
        buf.Append(StringTable2.Lookup(-2077835603)).AppendLine(NumberParser2.ToHexString(signature, 0, 20));
        for (int i = 20; i < signature.Length; i += 20)
        {
            int count = Math.Min(20, signature.Length - i);
            buf.Append(StringTable2.Lookup(-2077835569)).AppendLine(NumberParser2.ToHexString(signature, i, count));
        }

        OrderedMap2 extensions = structure.GetExtensionMap();
        if (extensions != null)
        {
            // A manual enumerator is used so the heading line is written only when at least one
            // extension identifier exists.
            IEnumerator<ResourceKey2> e = extensions.GetExtensionOids().GetEnumerator();
            bool more = e.MoveNext();
            if (more)
            {
                buf.AppendLine(StringTable2.Lookup(-2077835543));
            }

            while (more)
            {
                ResourceKey2 oid = e.Current;
                CacheKey extension = extensions.GetExtension(oid);

                // An extension without a payload adds only an empty line.
                if (extension.GetPayload() != null)
                {
                    AsnObject value = KeyConverter.ComputeThumbprint(extension.GetPayload());
                    buf.Append(StringTable2.Lookup(-2077839088)).Append(extension.GetFlag()).Append(StringTable2.Lookup(-2076506179));
                    // Five identifiers get a dedicated formatter, and any other is dumped
                    // generically. If decoding or formatting fails, the identifier is printed with
                    // a fallback text so the whole string is still produced.
                    try
                    {
                        if (oid.IsEqual((AsnObject)OrderedMap2.ConstantKey7))
                        {
                            buf.Append(BasicConstraints.GetInstance((object)value));
                        }
                        else if (oid.IsEqual((AsnObject)OrderedMap2.ConstantKey3))
                        {
                            buf.Append(KeyUsageInfo.GetInstance((object)value));
                        }
                        else if (oid.IsEqual((AsnObject)PropertyKeys.CoreId))
                        {
                            buf.Append(new BitStringFormatter((ContextRef2)value));
                        }
                        else if (oid.IsEqual((AsnObject)PropertyKeys.CoreAuthor))
                        {
                            buf.Append(new Wrapper((NameHandle)(object)value));
                        }
                        else if (oid.IsEqual((AsnObject)PropertyKeys.CoreExtension))
                        {
                            buf.Append(new NamedWrapper2((NameHandle)(object)value));
                        }
                        else
                        {
                            buf.Append(oid.GetId());
                            buf.Append(StringTable2.Lookup(-2077839063)).Append(PolicyPrinter.Dump((NodeBase2)value));
                        }
                    }
                    catch (Exception)
                    {
                        buf.Append(oid.GetId());
                        buf.Append(StringTable2.Lookup(-2077839063)).Append(StringTable2.Lookup(-2077839015));
                    }
                }

                buf.AppendLine();
                more = e.MoveNext();
            }
        }

        return buf.ToString();
    }

    public bool IsValidFor(CipherBase4 d)
    {
        return VerifyAgainst(new SourceLoader(structure.GetSignatureAlgorithm(), d));
    }

    public bool IsValidFor(IValueProviderFactory d)
    {
        return VerifyAgainst(d.CreateValueProvider(structure.GetSignatureAlgorithm()));
    }

    public bool VerifyChain(CipherBase4 d)
    {
        return VerifyChain((IValueProviderFactory)new NameMatchPredicate(d));
    }

    /// <summary>
    /// Rebuilds the signed content from the info fields, keeping every field except index 2 and the
    /// last one. For 6 fields, indices 0, 1, 3 and 4 are kept. It then appends a CurveFactory built
    /// over extensions.ToFiltered() and checks the result against the signature value from the
    /// extensions' OidResolver. The verifier comes from the factory using the holder's algorithm.
    /// </summary>
    public bool VerifyChain(IValueProviderFactory d)
    {
        CertificateTemplate info = structure.GetCertificateInfo();
        OrderedMap2 extensions = info.GetExtra();
        CertificateHolder holder = CertificateHolder.CreateFromTagged(extensions);
        OidResolver resolver = OidResolver.GetInstance(extensions);
        IValueProvider verifier = d.CreateValueProvider(holder.GetHolder());

        ArgumentList fields = ArgumentList.FromObject((object)info.Encode());
        ItemList5 items = new ItemList5();
        for (int i = 0; i < fields.Count - 1; i++)
        {
            if (i != 2)
            {
                items.Add(fields[i]);
            }
        }
        items.Add(new CurveFactory(true, 3, (NodeBase2)extensions.ToFiltered()));

        return EntryResolver.Verify(verifier, (NodeBase2)new ValueCollection2(items), resolver.GetValue());
    }

    public void CheckValidFor(CipherBase4 d)
    {
        RequireVerifiedAgainst(new SourceLoader(structure.GetSignatureAlgorithm(), d));
    }

    public void CheckValidFor(IValueProviderFactory d)
    {
        RequireVerifiedAgainst(d.CreateValueProvider(structure.GetSignatureAlgorithm()));
    }

    public void RequireVerifiedChain(IValueProviderFactory d)
    {
        if (!VerifyChain(d))
        {
            throw new CryptoException2(StringTable2.Lookup(-2077839019));
        }
    }

    protected void RequireVerifiedAgainst(IValueProvider d)
    {
        if (!VerifyAgainst(d))
        {
            throw new CryptoException2(StringTable2.Lookup(-2077838968));
        }
    }

    /// <summary>
    /// Throws AppException, rather than returning false, when the outer signature algorithm and the
    /// one inside the info disagree. Otherwise it returns the result of verifying the info against
    /// the outer signature.
    /// </summary>
    protected bool VerifyAgainst(IValueProvider d)
    {
        CertificateTemplate info = structure.GetCertificateInfo();
        if (!EntryResolver.AlgorithmsMatch(structure.GetSignatureAlgorithm(), info.GetMode()))
        {
            throw new AppException(StringTable2.Lookup(-2077838889));
        }

        return EntryResolver.Verify(d, (NodeBase2)info, structure.GetSignature());
    }

    internal byte[] GetHashBytes()
    {
        return GetRawData().GetHash();
    }

    /// <summary>
    /// An IOException while encoding is stored with a null encoding rather than thrown, so creating
    /// the raw data itself does not fail.
    /// </summary>
    private static RawCertificateData CreateRawData(IPositionHolder d)
    {
        byte[] encoding = null;
        LayoutException error = null;
        try
        {
            encoding = d.GetEncoded(StringTable2.Lookup(-2077904491));
        }
        catch (IOException e)
        {
            error = new LayoutException(StringTable2.Lookup(-2077839342), e);
        }

        return new RawCertificateData(encoding, error);
    }

    private static CipherBase4 CreatePublicKey(IPositionHolder d)
    {
        return RecordFactory2.ParseReader(d.GetSubjectPublicKeyInfo());
    }

    /// <summary>
    /// Pairs an encoding with the LayoutException raised while producing it, if any.
    /// </summary>
    private sealed class RawCertificateData
    {
        private readonly byte[] encoding;
        private readonly LayoutException error;

        internal RawCertificateData(byte[] encoding, LayoutException error)
        {
            this.encoding = encoding;
            this.error = error;
        }
    }
}
