using System;
using System.Text;

/// <summary>
/// Converts keys to byte blobs and back. DER sequences are used for keyed-reference, RSA and curve
/// keys, and a prefixed binary layout for cipher blocks.
/// </summary>
internal static class KeyBlobCodec
{
    //==========================================
    private static readonly byte[] blobPrefix = Encoding.ASCII.GetBytes(jqq.cgza(1246139302));

    //------------------------------------------
    public static byte[] Encode(AsymmetricKey key)
    {
        if (key == null)
            throw new ArgumentNullException(jqq.cgza(1246139272));

        // RSA and curve keys are encoded entirely through fnj.
        if (key is RsaKey || key is CurveParams)
            return fnj.bjwz(key).ctie().ToByteArray();

        if (key is KeyedReference keyRef)
        {
            ThreePartKey parts = keyRef.cezz();

            // Six integers: a leading constant, the three parts, a derived value, then the target.
            // Decode reads items 1–3 and 5 and ignores item 4.
            ItemList items = new ItemList(6);
            items.acer(IntegerValue.dbxa);
            items.acer(new IntegerValue(parts.GetFirstPart()));
            items.acer(new IntegerValue(parts.GetSecondPart()));
            items.acer(new IntegerValue(parts.GetThirdPart()));

            BigNumber2 derived = parts.GetFirstPart().eugn(keyRef.GetTarget(), parts.GetFirstPart());
            items.acer(new IntegerValue(derived));
            items.acer(new IntegerValue(keyRef.GetTarget()));

            // Encoding failures surface as InvalidOperationException carrying only the original
            // message text.
            try
            {
                return new ItemList2(items).ToByteArray();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(jqq.cgza(1246139269) + ex.Message);
            }
        }
        else if (key is CipherBlock block)
        {
            lun cipherInfo = block.byra();

            // The field order must match Decode: prefix, a version string, two fields Decode
            // skips, method 1, key info, then the header blob.
            erp writer = new erp();
            writer.bavd(blobPrefix);
            writer.bavc(jqq.cgza(1247103498));
            writer.bavc(jqq.cgza(1247103498));
            writer.bavc(string.Empty);
            writer.bavc(1u);
            byte[] keyInfo = pbq.dhks(cipherInfo);
            writer.bavc(keyInfo);

            erp header = new erp();
            int keyLength = ObjectFactory.CreateDefault().bcoz();
            // The length is written twice, and Decode rejects blobs whose two copies differ.
            header.bavc((uint)keyLength);
            header.bavc((uint)keyLength);
            header.bavc(jqq.cgza(1246139221));
            byte[] salt = cipherInfo.crka();
            header.bavc(salt);
            // Decode requires this field to be exactly CipherBlock.BlockSize + lun.crjy bytes
            // long.
            header.bavc(ByteUtil.bxfz(block.ToByteArray(), salt));
            header.bavd(string.Empty);
            writer.bavc(header.bavd());

            return writer.bavc();
        }
        else
            throw new ArgumentException(jqq.cgza(1246139195) +
                    StringUtil.GetTypeName(key) + jqq.cgza(1246139170));
    }
    //-----------
    public static AsymmetricKey Decode(byte[] data)
    {
        AsymmetricKey result = null;

        // 0x30 is the DER SEQUENCE tag. An empty array throws IndexOutOfRangeException here,
        // before any format check.
        if (data[0] == 0x30)
        {
            ValueList2 items = ValueList2.brye(data);
            // Item counts select the key type: 6 for a keyed reference, 9 for RSA, 4 for a curve.
            // Any other count, or a header mismatch, leaves result null.
            if (items.Count == 6)
            {
                if (AreAllIntegers(items))
                {
                    IntegerValue header = (IntegerValue)items[0];
                    if (header.dbxj().Equals(BigMath.cqix))
                    {
                        KeyedReference keyRef = new KeyedReference(((IntegerValue)items[5]).dbxj(), new ThreePartKey(
                            ((IntegerValue)items[1]).dbxj(), ((IntegerValue)items[2]).dbxj(), ((IntegerValue)items[3]).dbxj()));
                        result = keyRef;
                    }
                }
            }
            else if (items.Count == 9)
            {
                if (AreAllIntegers(items))
                {
                    IntegerValue header = (IntegerValue)items[0];
                    if (header.dbxj().Equals(BigMath.cqix))
                    {
                        tmb parts = tmb.eftf(items);
                        result = new RsaKey(parts.eftf(), parts.eftg(), parts.efth(),
                                    parts.efti(), parts.eftj(), parts.eftk(), parts.eftl(), parts.eftm());
                    }
                }
            }
            else if (items.Count == 4)
            {
                if (items[3] is ValueSource2 && items[2] is ValueSource2)
                {
                    DerBitString bitString = DerBitString.FromObject(items);

                    FontSpecKey spec = FontSpecKey.FromFontSource(FontSource3.cxmg(bitString.GetTagInfo()));
                    CurveParams curve = new CurveParams(jqq.cgza(1246159850), bitString.GetEncodedValue(), spec);
                    result = curve;
                }
            }
        }
        else
        {
            lpz reader = new lpz(blobPrefix, data);

            string blobVersion = reader.cqlx();
            if (!jqq.cgza(1247103498).Equals(blobVersion))
                throw new InvalidOperationException(jqq.cgza(1246139148));

            reader.cqma();
            reader.cqma();

            int cryptoMethod = reader.cqlw();
            if (cryptoMethod != 1)
                throw new InvalidOperationException(jqq.cgza(1246139105));

            // The key info is parsed and its result is discarded.
            pbq.dhks(reader.cqlz());
            byte[] headerData = reader.cqmb();

            if (reader.cqme())
                throw new InvalidOperationException(jqq.cgza(1246139079));

            lpz headerReader = new lpz(headerData);

            int keyLength = headerReader.cqlw();
            int encodedKeyLength = headerReader.cqlw();
            if (keyLength != encodedKeyLength)
                throw new InvalidOperationException(jqq.cgza(1246139035));

            string algorithm = headerReader.cqlx();

            // An unrecognized algorithm leaves result null, but the trailing read and check below
            // still run.
            if (jqq.cgza(1246139221).Equals(algorithm))
            {
                headerReader.cqma();
                byte[] saltBlob = headerReader.cqlz();
                if (saltBlob.Length != CipherBlock.BlockSize + lun.crjy)
                    throw new InvalidOperationException(jqq.cgza(1246138987));

                result = new CipherBlock(saltBlob, 0);
            }
            else if (algorithm.StartsWith(jqq.cgza(1246138947)))
            {
                ItemKey2 methodKey = sxu.ecjb(headerReader.cqlx()) ??
                        throw new InvalidOperationException(jqq.cgza(1246138943) + algorithm);

                ContentWrapper provider = sxu.LookupByValue(methodKey) ??
                        throw new InvalidOperationException(jqq.cgza(1246138917) + methodKey);

                headerReader.cqma();
                CurveParams curve = new CurveParams(headerReader.cqmd(), new CurveFactory(methodKey, provider));
                result = curve;
            }
            else if (algorithm.StartsWith(jqq.cgza(1246138881)))
            {
                BigNumber2 first = headerReader.cqmd();
                BigNumber2 second = headerReader.cqmd();
                BigNumber2 third = headerReader.cqmd();
                BigNumber2 fourth = headerReader.cqmd();
                BigNumber2 fifth = headerReader.cqmd();
                BigNumber2 sixth = headerReader.cqmd();

                // The fifth and sixth values are each reduced by BigMath.cqiy, then combined with
                // the third to give the two derived values.
                BigNumber2 fifthReduced = fifth.euhc(BigMath.cqiy);
                BigNumber2 sixthReduced = sixth.euhc(BigMath.cqiy);

                BigNumber2 firstDerived = third.euhb(fifthReduced);
                BigNumber2 secondDerived = third.euhb(sixthReduced);

                RsaKey rsaKey = new RsaKey(first, second, third, fifth, sixth, firstDerived, secondDerived, fourth);

                result = rsaKey;
            }

            headerReader.cqma();

            if (headerReader.cqme())
                throw new ArgumentException(jqq.cgza(1246138867));
        }

        // A null result becomes ArgumentException, so this method never returns null.
        return result ?? throw new ArgumentException(jqq.cgza(1246138825));
    }
    //-----------
    private static bool AreAllIntegers(ValueList2 items)
    {
        // An empty list counts as all integers, but callers pass only 6 or 9 items.
        int i, cnt = items.Count;
        for (i = 0; i < cnt; i++)
        {
            if (!(items[i] is IntegerValue))
                return false;
        }

        return true;
    }
}
