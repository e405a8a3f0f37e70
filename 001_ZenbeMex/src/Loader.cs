/// <summary>
/// Turns an encoded structure that carries an algorithm identifier into one of several key or blob
/// objects, choosing the branch by that identifier. The byte-array and stream overloads wrap their
/// input as a ByteSink and pass it to the third overload. Each branch reads the content in the
/// shape its identifier calls for. An identifier that matches no branch ends in a general
/// exception.
/// </summary>
internal static class Loader
{
    public static CipherBase4 Load(byte[] d)
    {
        return Loader.Load(ByteSink.GetInstance((object)d));
    }

    public static CipherBase4 Load(global::System.IO.Stream d)
    {
        // The stream is first parsed into an object, then wrapped.
        return Loader.Load(ByteSink.GetInstance((object)AsnObject.FromStream(d)));
    }

    public static CipherBase4 Load(ByteSink d)
    {
        ResourceKey2 algorithm;
        // Branches are tested in order and the first match wins, so reordering them can change
        // which type is built.
        algorithm = d.GetAlgorithmInfo().GetAlgorithm();
        if (algorithm.IsEqual((AsnObject)Algorithms.EncryptedDocumentId))
        {
            ContextRef2 attributes;
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            attributes = d.GetAttributes();
            // The content needs at least four bytes, and its first four, read big-endian, must
            // equal 1. Otherwise the branch throws ArgumentException, and the payload handed on
            // starts at offset 4.
            if (content.Length >= 4)
            {
                if (EndianBitConverter.ReadUInt32BigEndianAt(content, 0) == 1u)
                {
                    ValueRecord3 record;
                    byte[] attributeBytes;
                    record = null;
                    if (attributes != null)
                    {
                        attributeBytes = attributes.ToByteArray();
                        // The attribute encoding also skips its first four bytes. Example: a
                        // 20-byte encoding parses 16 bytes from offset 4. Without attributes, the
                        // record stays null.
                        record = ValueRecord3.Parse(attributeBytes, 4, attributeBytes.Length - 4);
                    }

                    return EncryptedDocument2.Create(content, 4, content.Length - 4, record);
                }
            }

            throw new global::System.ArgumentException(StringTable2.Lookup(-2077818401));
        }
        else if (algorithm.MatchesId(KeySource.EncryptionKeyId))
        {
            CipherParameters parameters;
            parameters = CipherParameters.GetInstance((object)d.GetContent());
            // The content is read as one parameter set, and its five parts go to the blob in
            // order.
            return new EncryptionKeyBlob(EnumValueMappings.GetEncryptionKeyKind(algorithm), parameters.GetFirst(), parameters.GetSecond(), parameters.GetThird(), parameters.GetFourth(), parameters.GetFifth());
        }
        else if (algorithm.MatchesId(KeySource.ByteBlobId))
        {
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            return new ByteBlob(EnumValueMappings.GetByteBlobKind(algorithm), content);
        }
        else if (algorithm.MatchesId(KeySource.ProtectedBlobId) || algorithm.MatchesId(KeySource.ProtectedBlobAltId))
        {
            NodeBase2 content;
            content = d.GetContent();
            GlyphKind kind;
            kind = EnumValueMappings.GetGlyphKind(algorithm);
            // Two encodings are accepted. A structured list yields both keys plus the signer's
            // data and header; anything else is read as a plain byte string.
            if (content is ArgumentList)
            {
                EncryptionInfo3 info;
                SignerInfo signer;
                info = EncryptionInfo3.FromObject((object)(ArgumentList)content);
                signer = info.GetSigner();
                return new ProtectedBlob(kind, info.GetPrimaryKey(), info.GetSecondaryKey(), signer.GetData(), signer.GetHeader());
            }
            else
            {
                ByteSource2 source;
                source = ByteSource2.GetInstance((object)content);
                return new ProtectedBlob(kind, source.GetBytes());
            }
        }
        else if (algorithm.MatchesId(KeySource.DataSourceId))
        {
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            return new DataSource2(EnumValueMappings.GetDataSourceKind(algorithm), content);
        }
        else if (algorithm.MatchesId(KeySource.KeyDataId))
        {
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            return new KeyDataBlob(EnumValueMappings.GetKeyDataKind(algorithm), content);
        }
        else if (algorithm.MatchesId(KeySource.TripleId))
        {
            CipherProfile profile;
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            profile = EnumValueMappings.GetCipherProfile(algorithm);
            byte[] first;
            byte[] second;
            byte[] third;
            // The content is split by the profile's key size k into bytes from 0 to k, from k to
            // 2k, and from 2k to the end. Example: k = 32 and 100 bytes give parts of 32, 32 and
            // 36 bytes.
            first = ByteArrayHelper.CopyRange(content, 0, profile.GetKeyBytes());
            second = ByteArrayHelper.CopyRange(content, profile.GetKeyBytes(), 2 * profile.GetKeyBytes());
            third = ByteArrayHelper.CopyRange(content, 2 * profile.GetKeyBytes(), content.Length);
            return new SerializedBytesTriple(profile, first, second, third);
        }
        else if (algorithm.MatchesId(KeySource.PayloadId))
        {
            byte[] content;
            content = ByteSource2.GetInstance((object)d.GetContent()).GetBytes();
            return new EmbeddedPayload(EnumValueMappings.GetPayloadKind(algorithm), content);
        }
        else if (algorithm.IsEqual((AsnObject)KeySource.FileSourceIdA) || algorithm.IsEqual((AsnObject)KeySource.FileSourceIdB) || algorithm.IsEqual((AsnObject)KeySource.FileSourceIdC))
        {
            ByteSource2 rhs;
            AlignMode mode;
            ChecksumInfo checksum;
            rhs = ByteSource2.GetInstance((object)d.GetContent());
            mode = EnumValueMappings.GetAlignMode(algorithm);
            // The checksum stays null when the structure has no attributes.
            checksum = null;
            ContextRef2 attributes;
            attributes = d.GetAttributes();
            if (attributes != null)
            {
                checksum = ChecksumFactory.Create(mode, attributes);
            }

            return new FileSource(mode, rhs.GetBytes(), checksum);
        }
        else if (algorithm.IsEqual((AsnObject)KeySource.KeyParametersIdA) || algorithm.IsEqual((AsnObject)KeySource.KeyParametersIdB))
        {
            ArgumentList items;
            KeyAlgorithm2 keyAlgorithm;
            items = ArgumentList.GetInstance((object)d.GetContent());
            keyAlgorithm = EnumValueMappings.GetKeyAlgorithm(algorithm);
            int version;
            // Item 0 must report version 1, or an IOException is thrown with the version appended.
            // Items 1 to 3 are read as byte strings, and missing attributes pass null.
            version = HeaderBlock.GetInstance((object)items[0]).GetVersion();
            if (version != 1)
            {
                throw new global::System.IO.IOException(StringTable2.Lookup(-2077818375) + version.ToString());
            }

            return new KeyParameters3(keyAlgorithm, ByteSource2.GetInstance((object)items[1]).GetBytes(), ByteSource2.GetInstance((object)items[2]).GetBytes(), ByteSource2.GetInstance((object)items[3]).GetBytes(), d.GetAttributes()?.ToByteArray());
        }
        else if (algorithm.MatchesId(KeySource.PreparedCipherId))
        {
            PixelFormat3 format;
            format = EnumValueMappings.GetPixelFormat(algorithm);
            // A null format skips this branch and falls through to the final exception.
            if (format != null)
            {
                int blockWidth;
                blockWidth = format.GetBlockWidth();
                // The raw encoding must be longer than the block width, and the decoded content
                // must be a byte string of exactly that width. Any exception inside the try is
                // swallowed, so every failure ends in the same ArgumentException naming the
                // format.
                if (d.GetRawContent().GetLength() > blockWidth)
                {
                    try
                    {
                        ByteSource2 data;
                        data = (object)d.GetContent() as ByteSource2;
                        if (data != null && data.GetLength() == blockWidth)
                        {
                            return KeyPreparedCipher.Create(format, data.GetBytes());
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                }

                throw new global::System.ArgumentException(StringTable2.Lookup(-2077818851) + format.GetName() + StringTable2.Lookup(-2077818866));
            }
        }

        // Reached when no identifier matches or when the prepared-cipher format is null.
        throw new global::System.Exception(StringTable2.Lookup(-2077818829));
    }
}
