/*
 * Converts key objects to bytes and back, in one of two layouts. Some key types are written as
 * DER, either through the shared info encoder or as a hand-built integer sequence. Another type
 * uses a length-prefixed blob: a public section, then a padded private section guarded by a
 * repeated check value. FromBytes chooses the layout from the first byte, then from the element
 * count or from a type string inside the private section. It must read the fields in exactly the
 * order ToBytes writes them.
 */
using System;

internal static class CertificateCodec
{
    /// <summary>
    /// Prefix bytes that ToBytes writes at the start of the blob layout; FromBytes passes the same
    /// bytes to its reader's constructor.
    /// </summary>
    private static readonly byte[] AuthMagic = System.Text.Encoding.ASCII.GetBytes(StringTable2.Lookup(-2077784343));

    public static byte[] ToBytes(CipherBase4 key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077771501));
        }
        // These two types go through the shared info encoder instead of either hand-built layout
        // below.
        if (key is ShapeParameters || key is ValueKey)
        {
            return OptionsConverter.CreateInfo(key).ToAsnObject().GetEncoded();
        }
        BlobWriter privateWriter;
        if (key is KeyedReference)
        {
            KeyedReference source = key as KeyedReference;
            CompositeKey3 parameters = source.Identity();
            // Six integers: version 0, the three parameters, a derived public value and the
            // private value. FromBytes needs exactly six elements and a zero version.
            ItemList5 items = new ItemList5(6);
            items.Add(HeaderBlock.Zero);
            items.Add(new HeaderBlock(parameters.GetFirstKey()));
            items.Add(new HeaderBlock(parameters.GetSecondKey()));
            items.Add(new HeaderBlock(parameters.GetThirdKey()));
            ItemList5 sequence = items;
            // The third key raised to the private value, modulo the first key. For example, third
            // 2, private 5 and first 23 give 32 mod 23 = 9. FromBytes never reads this value back.
            BigNumber publicValue = parameters.GetThirdKey().ModPow(source.GetKey(), parameters.GetFirstKey());
            sequence.Add(new HeaderBlock(publicValue));
            sequence.Add(new HeaderBlock(source.GetKey()));
            byte[] result;
            try
            {
                result = new ValueCollection2(sequence).GetEncoded();
                return result;
            }
            catch (Exception ex)
            {
                // Any encoding failure is rethrown as InvalidOperationException with the inner
                // message appended, so the original exception type is lost.
                throw new InvalidOperationException(StringTable2.Lookup(-2077771512) + ex.Message);
            }
        }
        if (key is CipherKey)
        {
            CipherKey cipherKey = key as CipherKey;
            PictureRecord publicKey = cipherKey.GetPublicPart();
            BlobWriter writer = new BlobWriter();
            // Outer layout: prefix, the type string twice, an empty string, a count of 1, the
            // public blob, then the private block. FromBytes checks the first string, skips the
            // next two fields and requires the count to be 1.
            writer.WriteBytes(AuthMagic);
            writer.WriteString(StringTable2.Lookup(-2076936680));
            writer.WriteString(StringTable2.Lookup(-2076936680));
            writer.WriteString(string.Empty);
            writer.WriteUInt32(1u);
            byte[] array = PublicBlobCodec.ToBlob(publicKey);
            writer.WriteBlock(array);
            privateWriter = new BlobWriter();
            // The same random value is written twice; FromBytes rejects the private block when the
            // two reads differ.
            int num = KeyFactory.GetRandom().NextInt();
            privateWriter.WriteUInt32((uint)num);
            privateWriter.WriteUInt32((uint)num);
            privateWriter.WriteString(StringTable2.Lookup(-2077771432));
            byte[] b = publicKey.ToByteArray();
            privateWriter.WriteBlock(b);
            // Private bytes followed by public bytes. FromBytes requires this combined length to
            // equal CipherKey.KeySize + PictureRecord.KeySize.
            privateWriter.WriteBlock(ByteArrayHelper.Concat(cipherKey.GetKeyCopy(), b));
            privateWriter.WriteComment(string.Empty);
            // The private section is padded and then nested as a single block in the outer writer.
            writer.WriteBlock(privateWriter.GetPaddedBytes());
            return writer.GetBytes();
        }
        // Every other key type is rejected, and the message names its type.
        throw new ArgumentException(StringTable2.Lookup(-2077771442) + TypeNameFormatter2.FormatName(key) + StringTable2.Lookup(-2077771403));
    }

    public static CipherBase4 FromBytes(byte[] data)
    {
        CipherBase4 result = null;
        // 48 is 0x30, the DER SEQUENCE tag, so DER input takes this branch and everything else is
        // parsed as the blob layout. An empty array throws on this index.
        if (data[0] == 48)
        {
            ArgumentList sequence = ArgumentList.GetInstance(data);
            // Six integers with version 0 map to a KeyedReference. The indices match the order
            // written in ToBytes: 1..3 are parameters and 5 is the private value.
            if (sequence.Count == 6)
            {
                // Every element must be a HeaderBlock and element 0 must equal zero; element 4 is
                // ignored.
                if (AllHeaderBlocks(sequence) && ((HeaderBlock)sequence[0]).GetValue().Equals(BigIntegerHelpers.Zero))
                {
                    result = new KeyedReference(((HeaderBlock)sequence[5]).GetValue(), new CompositeKey3(((HeaderBlock)sequence[1]).GetValue(), ((HeaderBlock)sequence[2]).GetValue(), ((HeaderBlock)sequence[3]).GetValue()));
                }
            }
            else if (sequence.Count == 9)
            {
                // Nine integers with version 1 become a ShapeParameters built from the eight
                // values that EightPartSet extracts.
                if (AllHeaderBlocks(sequence) && ((HeaderBlock)sequence[0]).GetValue().Equals(BigIntegerHelpers.One))
                {
                    EightPartSet parts = EightPartSet.FromObject(sequence);
                    result = new ShapeParameters(parts.GetFirstPart(), parts.GetSecondPart(), parts.GetThirdPart(), parts.GetFourthPart(), parts.GetFifthPart(), parts.GetSixthPart(), parts.GetSeventhPart(), parts.GetEighthPart());
                }
            }
            else if (sequence.Count == 4 && sequence[3] is SourceStream && sequence[2] is SourceStream)
            {
                PrivateKeyStructure structure = PrivateKeyStructure.GetInstance(sequence);
                FieldCurve curve = FieldCurve.FromParameters(DomainParameterSet.GetInstance(structure.GetParameters()));
                result = new ValueKey(StringTable2.Lookup(-2077763907), structure.GetKey(), curve);
            }
        }
        else
        {
            ByteStreamReader reader = new ByteStreamReader(AuthMagic, data);
            string text = reader.ReadAsciiString();
            if (!StringTable2.Lookup(-2076936680).Equals(text))
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077771369));
            }
            reader.SkipBlock();
            reader.SkipBlock();
            if (reader.ReadInt32() != 1)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077771340));
            }
            // The public blob is parsed but its result is dropped; the key comes only from the
            // private section.
            PublicBlobCodec.FromBlob(reader.ReadBytes());
            byte[] array = reader.ReadBlock8();
            if (reader.HasMore())
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077771318));
            }
            ByteStreamReader privateReader = new ByteStreamReader(array);
            int num = privateReader.ReadInt32();
            int num2 = privateReader.ReadInt32();
            if (num != num2)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077771282));
            }
            string text2 = privateReader.ReadAsciiString();
            // The CipherKey branch; the skipped block holds the public bytes that ToBytes writes
            // before the combined key bytes.
            if (StringTable2.Lookup(-2077771432).Equals(text2))
            {
                privateReader.SkipBlock();
                byte[] array2 = privateReader.ReadBytes();
                if (array2.Length != CipherKey.KeySize + PictureRecord.KeySize)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2077771714));
                }
                result = new CipherKey(array2, 0);
            }
            else if (text2.StartsWith(StringTable2.Lookup(-2077771690)))
            {
                // The next string names a registered key. An unknown name, or a key with no
                // registered info, throws, and the message carries the type string or the key.
                ResourceKey2 curveKey = NameKeyRegistry.FindKeyByName(privateReader.ReadAsciiString()) ?? throw new InvalidOperationException(StringTable2.Lookup(-2077771710) + text2);
                GradientFill2 curveParameters = NameKeyRegistry.FindInfoByKey(curveKey);
                if (curveParameters == null)
                {
                    string arg = StringTable2.Lookup(-2077771672);
                    ResourceKey2 keyCopy = curveKey;
                    object arg2;
                    if (curveKey == null)
                    {
                        arg2 = null;
                    }
                    else
                    {
                        arg2 = keyCopy.ToString();
                    }
                    throw new InvalidOperationException(arg + arg2);
                }
                GradientFill2 foundParameters = curveParameters;
                privateReader.SkipBlock();
                result = new ValueKey(privateReader.ReadNonNegativeBlob(), new NamedFieldCurve(curveKey, foundParameters));
            }
            else if (text2.StartsWith(StringTable2.Lookup(-2077771628)))
            {
                // The six values are read in this order. The constructor takes the coefficient
                // last, and it needs two exponents that the blob does not store.
                BigNumber modulus = privateReader.ReadNonNegativeBlob();
                BigNumber publicExponent = privateReader.ReadNonNegativeBlob();
                BigNumber privateExponent = privateReader.ReadNonNegativeBlob();
                BigNumber coefficient = privateReader.ReadNonNegativeBlob();
                BigNumber firstPrime = privateReader.ReadNonNegativeBlob();
                BigNumber secondPrime = privateReader.ReadNonNegativeBlob();
                BigNumber firstReduced = firstPrime.Subtract(BigIntegerHelpers.One);
                BigNumber secondReduced = secondPrime.Subtract(BigIntegerHelpers.One);
                // Each derived exponent is the private exponent modulo one prime minus one. For
                // example, exponent 27 with primes 5 and 11 gives 27 mod 4 = 3 and 27 mod 10 = 7.
                BigNumber firstExponent = privateExponent.Mod(firstReduced);
                BigNumber secondExponent = privateExponent.Mod(secondReduced);
                result = new ShapeParameters(modulus, publicExponent, privateExponent, firstPrime, secondPrime, firstExponent, secondExponent, coefficient);
            }
            // Skips the trailing block, where ToBytes writes its comment; the private section must
            // then be fully consumed. A type string that matches no branch leaves result null.
            privateReader.SkipBlock();
            if (privateReader.HasMore())
            {
                throw new ArgumentException(StringTable2.Lookup(-2077771642));
            }
        }
        // A null here means no DER shape or type string matched, and it is reported as
        // ArgumentException.
        return result ?? throw new ArgumentException(StringTable2.Lookup(-2077771556));
    }

    /// <summary>
    /// Returns true only when every element is a HeaderBlock, which keeps the HeaderBlock casts in
    /// FromBytes valid; an empty list returns true.
    /// </summary>
    private static bool AllHeaderBlocks(ArgumentList items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (!(items[i] is HeaderBlock))
            {
                return false;
            }
        }
        return true;
    }
}
