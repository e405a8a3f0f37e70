/*
 * Wraps a Converter2 and gives typed read access to its fields, decoding two extension values once
 * in the constructor: an optional constraint read by GetMaxPathLength, and an optional bit string
 * unpacked into a bool array. Most getters delegate directly to the wrapped response. Validity
 * checks compare a date against GetNotBefore and GetNotAfter. GetSharedRecord and GetHashCode
 * compute their values lazily and cache them. WriteTo, reached directly or through AttachMetadata
 * and ApplyOptions, first checks that two algorithm descriptors match, then streams the raw data
 * into the supplied builder and fails unless the resulting verifier accepts GetSerialNumber().
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal sealed class CertificateData : ResourceAccessorBase
{
    private readonly Converter2 response;
    private readonly FormulaValue pathConstraint;

    /// <summary>
    /// Null when the constructor finds no second extension value; otherwise it holds one flag per
    /// encoded bit and always has at least 9 entries.
    /// </summary>
    private readonly bool[] keyUsage;

    /// <summary>
    /// Filled on first use by GetSharedRecord and guarded by syncRoot, so every caller gets the
    /// same instance once it is set.
    /// </summary>
    private FlaggedEquatable sharedRecord;

    private readonly object syncRoot = new object();

    protected CertificateData() { }

    public CertificateData(Converter2 resp)
    {
        this.response = resp;

        try
        {
            BlobValue value = afwm(new ObjectIdentifier(StringPool.Lookup(-188302274)));
            if (value != null)
            {
                // Stays null when the extension is absent, which makes GetMaxPathLength return -1.
                this.pathConstraint = FormulaValue.FromObject(StructureConverter.ToStructured(value));
            }
        }
        catch (Exception e)
        {
            // Any decoding failure becomes a BindingFailure whose message carries the original
            // exception's text; the exception itself is not kept as the inner exception.
            throw new BindingFailure(StringPool.Lookup(-188450793) + e.ToString());
        }

        try
        {
            BlobValue value = afwm(new ObjectIdentifier(StringPool.Lookup(-188302210)));
            if (value != null)
            {
                DerBitString x = DerBitString.FromObject(StructureConverter.ToStructured(value));
                byte[] list = x.GetBytes();
                // The bit count excludes the unused padding bits in the last byte, e.g. 2 bytes
                // with 7 pad bits give 2 * 8 - 7 = 9 flags.
                int total = list.Length * 8 - x.GetPadBits();
                // Short bit strings still get 9 slots, e.g. 1 byte with 1 pad bit gives total 7,
                // and entries 7 and 8 stay false.
                keyUsage = new bool[total < 9 ? 9 : total];

                for (int i = 0; i != total; i++)
                {
                    // Bits are read most significant first: for i = 9 the test is list[1] & (0x80
                    // >> 1), i.e. 0x40 of the second byte.
                    keyUsage[i] = (list[i / 8] & (0x80 >> (i % 8))) != 0;
                }
            }
            else
            {
                keyUsage = null;
            }
        }
        catch (Exception e)
        {
            throw new BindingFailure(StringPool.Lookup(-188450567) + e.ToString());
        }
    }


    public Converter2 GetSource()
    {
        return response;
    }

    public bool IsWithinValidity()
    {
        return IsValidAt(DateTime.UtcNow);
    }

    public bool IsValidAt(DateTime date)
    {
        // Both bounds are inclusive, so a date exactly equal to NotBefore or NotAfter counts as
        // valid.
        if (date.CompareTo(this.GetNotBefore()) >= 0 && date.CompareTo(this.GetNotAfter()) <= 0)
            return true;
        return false;
    }

    public void Touch()
    {
        ValidateAt(DateTime.UtcNow);
    }

    public void ValidateAt(DateTime date)
    {
        // A date past NotAfter is reported before NotBefore is checked, and each case throws a
        // different exception type whose message includes the matching time value.
        if (date.CompareTo(this.GetNotAfter()) > 0)
        {
            throw new MissingBindingException(StringPool.Lookup(-188450597) + response.bfob().lte());
        }
        if (date.CompareTo(this.GetNotBefore()) < 0)
        {
            throw new LoadFailure(StringPool.Lookup(-188450631) + response.bfoa().lte());
        }
    }

    public int GetFlags()
    {
        return response.bfnx();
    }

    public BigNumber2 GetKeyHash()
    {
        return response.bfny().abwx();
    }

    public AlternateKey GetOwner()
    {
        return response.bfnz();
    }

    public AlternateKey GetIssuer()
    {
        return response.bfoc();
    }

    public DateTime GetNotBefore()
    {
        return response.bfoa().ltf();
    }

    public DateTime GetNotAfter()
    {
        return response.bfob().ltf();
    }

    public byte[] GetRawData()
    {
        // These are the same bytes that WriteTo streams into the builder.
        return response.bfnw().TrySerialize();
    }

    public byte[] GetSerialNumber()
    {
        return response.bfog();
    }

    public string GetSubjectName()
    {
        return CipherFactory3.bfvd(response.bfoe().GetIdentifier());
    }

    public string GetSubjectText()
    {
        return response.bfoe().GetIdentifier().GetIdentifier();
    }

    public byte[] GetAlternateKey()
    {
        // Returns null when the descriptor has no parameters.
        if (response.bfoe().GetParameters() != null)
        {
            return response.bfoe().GetParameters().TrySerialize();
        }
        return null;
    }

    public DerBitString GetEncodedSet()
    {
        return response.bfnw().byas();
    }

    public DerBitString GetSecondaryEncoding()
    {
        return response.bfnw().byat();
    }

    public bool[] GetKeyUsageFlags()
    {
        // keyUsage is null when the extension was absent, and that null is passed to ByteUtil.mha.
        return ByteUtil.mha(keyUsage);
    }

    public IList ToStringList()
    {
        BlobValue extValue = afwm(new ObjectIdentifier(StringPool.Lookup(-188301474)));
        // A missing extension yields null rather than an empty list.
        if (extValue == null)
        {
            return null;
        }

        try
        {
            ElementSet extOids = ElementSet.FromObject(StructureConverter.ToStructured(extValue));
            IList result = StreamUtil.CreateArrayList();

            foreach (ObjectIdentifier oid in extOids)
            {
                result.Add(oid.GetIdentifier());
            }

            return result;
        }
        catch (Exception e)
        {
            // Unlike the constructor, this wraps the failure as an inner exception.
            throw new BindingFailure(StringPool.Lookup(-188450662), e);
        }
    }

    public int GetMaxPathLength()
    {
        // Returns -1 when there is no constraint or its flag is false, int.MaxValue when the flag
        // is set without a number, and otherwise the stored number.
        if (pathConstraint == null || !pathConstraint.GetBoolean())
        {
            return -1;
        }

        if (pathConstraint.GetDecimal() == null)
        {
            return int.MaxValue;
        }
        return pathConstraint.GetDecimal().anwg();
    }

    public ICollection GetExtensionValues()
    {
        return ParseEntries(StringPool.Lookup(-188302242));
    }

    public ICollection GetPolicyValues()
    {
        return ParseEntries(StringPool.Lookup(-188302290));
    }

    protected ICollection ParseEntries(string oid)
    {
        // Returns null when the extension is absent; parse errors here are not wrapped and
        // propagate unchanged.
        BlobValue extValue = afwm(new ObjectIdentifier(oid));
        if (extValue == null)
        {
            return null;
        }

        ElementList3 items = ElementList3.FromObject(StructureConverter.ToStructured(extValue));
        IList result = StreamUtil.CreateArrayList();
        foreach (AreaReference item in items.CopyItems())
        {
            IList entry = StreamUtil.CreateArrayList();
            // Each result element is a two-item list: the aajr() value followed by the string form
            // of aajs().
            entry.Add(item.aajr());
            entry.Add(item.aajs().ToString());
            result.Add(entry);
        }
        return result;
    }

    protected override AlertData GetSignatureInfo()
    {
        // Returns null whenever GetFlags() is below 3.
        if (response.bfnx() < 3)
        {
            return null;
        }
        return response.bfnw().byau();
    }

    public FlaggedEquatable GetSharedRecord()
    {
        lock (syncRoot)
        {
            if (sharedRecord != null)
            {
                return sharedRecord;
            }
        }

        // Computed outside the lock, so concurrent first calls may each run bjgh, but only the
        // first stored result is kept and returned to everyone.
        FlaggedEquatable record = hce.bjgh(response.bfod());
        lock (syncRoot)
        {
            if (sharedRecord == null)
            {
                sharedRecord = record;
            }
            return sharedRecord;
        }
    }

    public byte[] GetSourceBytes()
    {
        return response.TrySerialize();
    }

    public override bool Equals(Object o)
    {
        if (this == o)
        {
            return true;
        }

        CertificateData other = o as CertificateData;
        if (other == null)
        {
            return false;
        }

        // Cached hashes from both sides give a fast reject; without them the bfof() values are
        // compared instead, and full response equality decides in either case.
        if (this.hashComputed && other.hashComputed) {
            if (this.hashValue != other.hashValue) {
                return false;
            }
        } else {
            if (!response.bfof().Equals(other.response.bfof())) {
                return false;
            }
        }
        return this.response.Equals(other.response);

    }

    /// <summary>
    /// Volatile, and hashValue is written before hashComputed, so a reader that sees the flag set
    /// also sees the stored value.
    /// </summary>
    private volatile bool hashComputed = false;
    private volatile int hashValue = 0;
    public override int GetHashCode()
    {
        if (!hashComputed)
        {
            hashValue = response.GetHashCode();
            hashComputed = true;
        }
        return hashValue;
    }

    public override String ToString()
    {
        StringBuilder v = new StringBuilder();
        string newLine = StreamUtil.ayla;

        v.Append(StringPool.Lookup(-188449962)).Append(GetFlags()).Append(newLine);
        v.Append(StringPool.Lookup(-188449996)).Append(GetKeyHash()).Append(newLine);
        v.Append(StringPool.Lookup(-188450038)).Append(GetOwner()).Append(newLine);
        v.Append(StringPool.Lookup(-188449816)).Append(GetNotBefore()).Append(newLine);
        v.Append(StringPool.Lookup(-188449842)).Append(GetNotAfter()).Append(newLine);
        v.Append(StringPool.Lookup(-188449876)).Append(GetIssuer()).Append(newLine);
        v.Append(StringPool.Lookup(-188449918)).Append(GetSharedRecord()).Append(newLine);

        v.Append(StringPool.Lookup(-188450208)).Append(GetSubjectName()).Append(newLine);

        byte[] signature = GetSerialNumber();
        // The bytes are printed 20 per line, e.g. 45 bytes give lines for 0–19, 20–39 and 40–44
        // (length Math.Min(20, 5) = 5).
        v.Append(StringPool.Lookup(-188450234)).Append(ByteEncoder2.akkh(signature, 0, 20)).Append(newLine);
        for (int i = 20; i < signature.Length; i += 20)
        {
            int length = Math.Min(20, signature.Length - i);
            v.Append(StringPool.Lookup(-188450268)).Append(ByteEncoder2.akkh(signature, i, length)).Append(newLine);
        }

        Asn1Object obj;
        // Reads byau() directly, so extensions are listed regardless of the GetFlags() threshold
        // applied in GetSignatureInfo.
        AlertData tbs = response.bfnw().byau();
        if (null != tbs)
        {
            IEnumerator en = tbs.bpae().GetEnumerator();
            if (en.MoveNext())
            {
                v.Append(StringPool.Lookup(-188450246));
                do
                {
                    ObjectIdentifier oid = (ObjectIdentifier)en.Current;
                    EffectEntry ext = tbs.bpad(oid);
                    // Entries without an acai() value contribute only the trailing newline.
                    if (ext.acai() != null)
                    {
                        obj = StructureConverter.ToStructured(ext.acai());
                        v.Append(StringPool.Lookup(-188450273)).Append(ext.acah()).Append(StringPool.Lookup(-187833207));
                        try
                        {
                            // Five identifiers get dedicated formatters; any other identifier is
                            // dumped as its identifier followed by a generic tree dump.
                            if (oid.Equals(AlertData.bozb))
                            {
                                v.Append(FormulaValue.FromObject(obj));
                            }
                            else if (oid.Equals(AlertData.boyx))
                            {
                                v.Append(gyq.biii(obj));
                            }
                            else if (oid.Equals(KnownOids.RootChildOne))
                            {
                                v.Append(new hfz((DerBitString)(object)obj));
                            }
                            else if (oid.Equals(KnownOids.RootChildThree))
                            {
                                v.Append(new iyh((DescriptorBase2)(object)obj));
                            }
                            else if (oid.Equals(KnownOids.SecondChildOne))
                            {
                                v.Append(new DescriptionText((DescriptorBase2)(object)obj));
                            }
                            else
                            {
                                v.Append(oid.GetIdentifier());
                                v.Append(StringPool.Lookup(-188450108)).Append(ObjectTreeDumper.FormatEntry((SerializableBase)(object)obj));
                            }
                        }
                        catch (Exception)
                        {
                            // A value that fails to decode is still listed by identifier, followed
                            // by a fixed pooled text, so one bad extension does not abort
                            // ToString.
                            v.Append(oid.GetIdentifier());
                            v.Append(StringPool.Lookup(-188450108)).Append(StringPool.Lookup(-188450092));
                        }
                    }
                    v.Append(newLine);
                } while (en.MoveNext());
            }
        }
        return v.ToString();
    }

    public void AttachMetadata(FlaggedEquatable certstatus)
    {
        // Both AttachMetadata and ApplyOptions build a builder from response.bfoe() and then run
        // the same checks in WriteTo.
        WriteTo(new EncryptedFileStream(response.bfoe(), certstatus));
    }

    public void ApplyOptions(IValueResolver resolver)
    {
        WriteTo(resolver.Resolve(response.bfoe()));
    }

    public void WriteTo(EncryptedFileBase certBuilder)
    {
        // The bfoe() descriptor must match bfnw().byam() under IsSignerAuthorized before anything
        // is written.
        if (!IsSignerAuthorized(response.bfoe(), response.bfnw().byam()))
        {
            throw new LoadException(StringPool.Lookup(-188450088));
        }

        response.bfoe().GetParameters();

        Transport transport = certBuilder.Open();

        byte[] data = GetRawData();

        // The stream is closed before CreateContent is called, so the verifier runs on the
        // complete written data.
        transport.Stream().Write(data, 0, data.Length);
        StreamUtil.CloseStream(transport.Stream());

        // A false result from ljw on GetSerialNumber() raises CryptoException after the data has
        // been written.
        if (!((Verifier2)transport.CreateContent()).ljw(GetSerialNumber()))
        {
            throw new CryptoException(StringPool.Lookup(-188450145));
        }
    }

    private static bool IsSignerAuthorized(Algorithm cert, Algorithm signer)
    {
        // Different identifiers never match, whatever the parameters.
        if (!cert.GetIdentifier().Equals(signer.GetIdentifier()))
        {
            return false;
        }

        SerializableBase certParams = cert.GetParameters();
        SerializableBase signerParams = signer.GetParameters();

        // When both parameter sets are null or both are present, Object.Equals decides, and two
        // nulls count as equal.
        if ((certParams == null) == (signerParams == null))
        {
            return Object.Equals(certParams, signerParams);
        }
        else if (certParams != null)
        {
            // When only one side has parameters, the match holds only if that side's identity is a
            // DescribedBase.
            return certParams.GetIdentity() is DescribedBase;
        }
        else
        {
            return signerParams.GetIdentity() is DescribedBase;
        }
    }
}
