/*
 * Turns an encoded key structure into a key object. The bytes or stream are wrapped as a
 * PairRecord, the algorithm key is taken from its first element, and a chain of aszc comparisons
 * picks the branch. Each branch reads parameters from the first element's GetIntermediate() and
 * key material from the second element. A key matching no branch is looked up in
 * CacheEntryData.ByKey, ModeDescriptor.empn and CipherSource.eytw, in that order, where a
 * ResolveKey overload checks the length; if no table matches, a RenderException2 carries the key
 * text.
 */
using System;
using System.IO;

internal static class RecordFactory2
{
    public static CipherBase4 ParseBytes(byte[] certificateBytes)
    {
        return ParseReader(PairRecord.From(certificateBytes));
    }

    public static CipherBase4 ParseStream(Stream certificateStream)
    {
        return ParseReader(PairRecord.From(AsnObject.aszc(certificateStream)));
    }

    public static CipherBase4 ParseReader(PairRecord seq)
    {
        CertificateChain cri = seq.GetFirst();
        ResourceKey2 seq1 = cri.GetCertificate();

        // These four keys take both values from a two-part second element and pass false as the
        // first constructor argument.
        if (seq1.aszc(Algorithms.ager) ||
            seq1.aszc(DateTypes.aibl) ||
            seq1.aszc(Algorithms.agfa) ||
            seq1.aszc(Algorithms.agex))
        {
            SegmentPair encoded = SegmentPair.FromObject(seq.GetSecondKey());
            return new KeyParameters2(false, encoded.First(), encoded.Second());
        }

        // Parameters come in two shapes and IsPkcs3Parameters decides which. Only the other shape
        // supplies a third value, an optional nonce and optional seed-and-counter validation data.
        if (seq1.aszc(ArrayKind.dcfb))
        {
            ArgumentList parameters = ArgumentList.FromObject(cri.GetIntermediate().zip());
            BigNumber y = icl.bxpj((object)seq.GetSecondKey()).bxpj().ewhl();

            if (IsPkcs3Parameters(parameters))
            {
                return CreateFromPkcs3(seq1, y, parameters);
            }

            KeyAgreementInfo domain = KeyAgreementInfo.FromObject(parameters);
            BigNumber p = domain.GetAlgorithm().ewhl();
            BigNumber g = domain.GetPublicKey().ewhl();
            BigNumber q = domain.GetParameters().ewhl();
            BigNumber j = null;
            if (domain.GetNonce() != null)
            {
                j = domain.GetNonce().ewhl();
            }

            KeyEntry validation = null;
            TwoPartData validationParams = domain.GetSupplement();
            // Validation data is optional; when present, its trimmed seed bytes and its counter,
            // converted with axji, build a KeyEntry.
            if (validationParams != null)
            {
                byte[] seed = validationParams.GetFirst().GetBytesTrimmed();
                BigNumber counter = validationParams.GetSecond().ewhl();
                validation = new KeyEntry(seed, counter.axji());
            }

            return new FieldRecord(y, new RangeDescriptor2(p, g, q, j, validation));
        }

        if (seq1.aszc(Algorithms.agfi))
        {
            ArgumentList parameters = ArgumentList.FromObject(cri.GetIntermediate().zip());
            HeaderBlock publicValue = (HeaderBlock)seq.GetSecondKey();
            return CreateFromPkcs3(seq1, publicValue.ewhl(), parameters);
        }

        // The intermediate node is read as an IntegerPair, and its two values become the
        // DualKeyPair.
        if (seq1.aszc(BoolKinds.euyd))
        {
            IntegerPair elGamalParams = IntegerPair.FromObject(cri.GetIntermediate());
            return new jgv(((HeaderBlock)seq.GetSecondKey()).ewhl(), new DualKeyPair(elGamalParams.First(), elGamalParams.Second()));
        }

        if (seq1.aszc(ArrayKind.dceu) ||
            seq1.aszc(BoolKinds.euyb))
        {
            HeaderBlock publicValue = (HeaderBlock)seq.GetSecondKey();
            NodeBase2 dsaParameters = cri.GetIntermediate();
            // Parameters stay null when the identifier carries none, and the key is then built
            // without them.
            CompositeKey3 parameters = null;
            if (dsaParameters != null)
            {
                TripleValueSet values = TripleValueSet.FromObject(dsaParameters.zip());
                parameters = new CompositeKey3(values.GetFirst(), values.GetSecond(), values.GetThird());
            }

            return new ValidatedBound(publicValue.ewhl(), parameters);
        }

        if (seq1.aszc(ArrayKind.dcdk))
        {
            FieldCurve curve = FieldCurve.etrb(plr.djyu((object)cri.GetIntermediate()));
            Expression3 point = curve.etrb().DecodePoint(seq.GetSecond().GetBytesTrimmed());
            return new ScopedIdentity(StringTable2.Lookup(-2077763907), point, curve);
        }

        // This is the only branch that returns null, which happens when FontFamilyRegistry has no
        // entry for the parameter set.
        if (seq1.aszc(StyleIdentifiers.bock))
        {
            ResourceKey2 paramSet = ElementPair.FromObject(cri.GetIntermediate()).GetFirst();
            GradientFill2 ecParameters = FontFamilyRegistry.GetLookup(paramSet);
            if (ecParameters == null)
            {
                return null;
            }

            ByteSource2 keyData;
            try
            {
                keyData = (ByteSource2)seq.GetSecondKey();
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828981), ex);
            }

            // The key must be exactly 2·pLen bytes. Each half is reversed and placed after a
            // leading 4, giving 1 + 2·pLen bytes: key[1] is bCompressed[31] through key[32] =
            // bCompressed[0], and key[33] is bCompressed[63] through key[64] = bCompressed[32].
            int pLen = 32;
            int l = 2 * pLen;
            byte[] bCompressed = keyData.cqyw();

            if (bCompressed.Length != l)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828901));
            }

            byte[] key = new byte[1 + l];
            key[0] = 4;

            for (int k = 1; k <= pLen; k++)
            {
                key[k] = bCompressed[pLen - k];
                key[k + pLen] = bCompressed[l - k];
            }

            Expression3 point = ecParameters.PatternType().DecodePoint(key);
            return new ScopedIdentity(StringTable2.Lookup(-2077972671), point, paramSet);
        }

        if (seq1.aszc(StyleIdentifiers.DerivedStyle11))
        {
            ElementPair algParameters = ElementPair.FromObject(cri.GetIntermediate());
            ByteSource2 keyData;
            try
            {
                keyData = (ByteSource2)seq.GetSecondKey();
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828887), ex);
            }

            byte[] keyBytes = keyData.cqyw();
            return new RangeLimit(new BigNumber(1, keyBytes, false), algParameters.GetFirst());
        }

        if (seq1.aszc(NamedStyles.aito) ||
            seq1.aszc(XmlNamespaces.leafNamespace))
        {
            return new wfq(GetPublicKeyBytes(seq));
        }

        if (seq1.aszc(NamedStyles.aitp))
        {
            return new FixedBlock(GetPublicKeyBytes(seq));
        }

        if (seq1.aszc(NamedStyles.QuaternaryStyle) ||
            seq1.aszc(HashOids.akna))
        {
            return new PictureRecord(GetPublicKeyBytes(seq));
        }

        if (seq1.aszc(NamedStyles.aitr))
        {
            return new BlockCipher(GetPublicKeyBytes(seq));
        }

        if (seq1.aszc(ListTypes.ewsm) ||
            seq1.aszc(ListTypes.ewsn) ||
            seq1.aszc(ListTypes.ewsr) ||
            seq1.aszc(ListTypes.ewss))
        {
            ElementPair gostParameters = ElementPair.FromObject(cri.GetIntermediate());
            ResourceKey2 paramSet = gostParameters.GetFirst();
            // The domain is built from the parameter set plus the second and third parameter
            // entries.
            VmGroupHolder ecDomain = new VmGroupHolder(new PolicyWrapper(paramSet, FontFamilyRegistry.GetLookup(paramSet)), paramSet, gostParameters.GetSecond(), gostParameters.GetThird());

            ByteSource2 keyData;
            try
            {
                keyData = (ByteSource2)seq.GetSecondKey();
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828293), ex);
            }

            int pLen = 32;

            // Only ListTypes.ewsn uses 64-byte halves; the other three use 32, so the expected
            // length is 128 or 64 bytes. The halves are reversed as in the branch above.
            if (seq1.aszc(ListTypes.ewsn))
            {
                pLen = 64;
            }

            int l = 2 * pLen;
            byte[] bCompressed = keyData.cqyw();

            if (bCompressed.Length != l)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077828277));
            }

            byte[] key = new byte[1 + l];
            key[0] = 4;

            for (int k = 1; k <= pLen; k++)
            {
                key[k] = bCompressed[pLen - k];
                key[k + pLen] = bCompressed[l - k];
            }

            return new ScopedIdentity(ecDomain.etrb().DecodePoint(key), (FieldCurve)ecDomain);
        }

        CacheEntryData entry;

        if (CacheEntryData.ByKey.TryGetValue(seq1, out entry))
        {
            return ResolveKey(entry, seq.GetSecond());
        }

        ModeDescriptor mode;

        if (ModeDescriptor.empn.TryGetValue(seq1, out mode))
        {
            return ResolveKey(mode, seq.GetSecond());
        }

        CipherSource source;

        if (CipherSource.eytw.TryGetValue(seq1, out source))
        {
            return ResolveKey(source, seq.GetSecond());
        }

        string message = StringTable2.Lookup(-2077818758);
        string oidText = seq1 == null ? null : seq1.ToString();
        throw new RenderException2(message + oidText);
    }

    /// <summary>
    /// Requires HasNoPadding(). An exact length match uses the bytes as they are. A longer value is
    /// tried as an encoded ByteSource2 whose own length equals the expected one; any exception
    /// there is swallowed, so the call ends in the ArgumentException naming d.
    /// </summary>
    internal static BoxRecord ResolveKey(CacheEntryData d, ContextRef2 e)
    {
        if (e.HasNoPadding())
        {
            int expectedLength = d.GetScope().abaz();
            int length = e.GetByteCount();

            if (length == expectedLength)
            {
                return BoxRecord.bnqk(d, e.GetBytes());
            }

            if (length > expectedLength)
            {
                try
                {
                    ByteSource2 inner = AsnObject.aszc(e.GetDataStream()) as ByteSource2;
                    if (inner != null && inner.cqyx() == expectedLength)
                    {
                        return BoxRecord.bnqk(d, inner.cqyw());
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077818851) + d.GetName() + StringTable2.Lookup(-2077818717));
    }

    /// <summary>
    /// Only an exact length match is accepted; nothing is unwrapped.
    /// </summary>
    internal static BlockHandle ResolveKey(ModeDescriptor d, ContextRef2 e)
    {
        if (e.HasNoPadding())
        {
            int expectedLength = d.GetHandler().dubz();

            if (e.GetByteCount() == expectedLength)
            {
                return BlockHandle.amor(d, e.GetBytes());
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077818851) + d.GetName() + StringTable2.Lookup(-2077818717));
    }

    private static byte[] GetPublicKeyBytes(PairRecord e)
    {
        return e.GetSecond().GetBytes();
    }

    internal static SymmetricDecryptor ResolveKey(CipherSource d, ContextRef2 e)
    {
        if (e.HasNoPadding())
        {
            int expectedLength = d.eyuf().egga();
            int length = e.GetByteCount();
            if (length == expectedLength)
            {
                return SymmetricDecryptor.dihv(d, e.GetBytes());
            }

            // Here the wrapped content must be exactly expectedLength plus four bytes long.
            // ByteArrayHelper.achz is called with the range from offset 4 to the end, which is
            // expectedLength bytes.
            if (length > expectedLength)
            {
                try
                {
                    ByteSource2 inner = AsnObject.aszc(e.GetDataStream()) as ByteSource2;
                    if (inner != null && inner.cqyx() == 4 + expectedLength)
                    {
                        byte[] et = inner.cqyw();

                        byte[] wk = ByteArrayHelper.achz(et, 4, et.Length);

                        return SymmetricDecryptor.dihv(d, wk);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077818851) + d.eyuc() + StringTable2.Lookup(-2077818717));
    }

    /// <summary>
    /// Exactly two elements always count as this form, and more than three never do. With three,
    /// the third value must not exceed the number BigNumber.axja derives from the first value's
    /// axjc().
    /// </summary>
    private static bool IsPkcs3Parameters(ArgumentList d)
    {
        if (d.Count == 2)
        {
            return true;
        }
        if (d.Count > 3)
        {
            return false;
        }

        HeaderBlock lengthValue = HeaderBlock.ewhj((object)d[2]);
        HeaderBlock primeValue = HeaderBlock.ewhj((object)d[0]);

        return lengthValue.ewhl().CompareTo(BigNumber.axja(primeValue.ewhl().axjc())) <= 0;
    }

    /// <summary>
    /// Only the first two values and the length go into RangeDescriptor2; a missing length becomes
    /// 0, and the algorithm key d is kept on the FieldRecord.
    /// </summary>
    private static FieldRecord CreateFromPkcs3(ResourceKey2 d, BigNumber e, ArgumentList x)
    {
        RangePair dhParameters = RangePair.FromObject(x);
        BigNumber lengthValue = dhParameters.GetOptional();
        int length = lengthValue == null ? 0 : lengthValue.axji();
        RangeDescriptor2 parameters = new RangeDescriptor2(dhParameters.GetFirst(), dhParameters.GetSecond(), (BigNumber)null, length);

        return new FieldRecord(e, parameters, d);
    }
}
