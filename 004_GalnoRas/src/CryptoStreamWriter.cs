/// <summary>
/// Feeds data into a signer and a digest and then builds a signature packet from both. The
/// constructor picks the signer and digest from the key and hash algorithm ids. Start must be
/// called before any write; it binds the private key, optionally paired with a random source, to
/// the signer. For type 1, each CR, LF or CRLF is written as CRLF, so every line-ending style
/// hashes alike; other types pass bytes unchanged. CreatePacket adds the type and a 4-byte creation
/// time in seconds, then stores the signature as one MPI for RSA or as DSA MPIs otherwise, with the
/// first two digest bytes.
/// </summary>
internal sealed class CryptoStreamWriter
{
    private CipherMode2 keyAlgorithm;
    private CipherParameters2 hashAlgorithm;
    private PrivateKeyHolder privateKey;
    private IBufferWriter3 signer;
    private IByteStream digest;
    private int signatureType;
    private byte lastByte;

    public CryptoStreamWriter(CipherMode2 keyAlgorithm, CipherParameters2 hashAlgorithm)
    {
        this.keyAlgorithm = keyAlgorithm;
        this.hashAlgorithm = hashAlgorithm;
        digest = ByteTransformer.CreateDigest(KeyBuilder.GetDigestName(hashAlgorithm));
        signer = MacFactory.CreateSigner(KeyBuilder.GetSignatureName(keyAlgorithm, hashAlgorithm));
    }

    public void Start(int type, PrivateKeyHolder key)
    {
        Start(type, key, null);
    }

    public void Start(int type, PrivateKeyHolder key, RandomSource2 random)
    {
        privateKey = key;
        signatureType = type;
        try
        {
            ICipherParameters parameters = key.GetPrivateKey();
            if (random != null)
            {
                parameters = new RandomPair(key.GetPrivateKey(), random);
            }
            signer.Init(true, parameters);
        }
        catch (InvalidKeyException2 e)
        {
            throw new NestedException("invalid key.", e);
        }
        digest.Flush();
        lastByte = 0;
    }

    public void WriteByte(byte value)
    {
        // type 1 is a canonical text document
        if (signatureType == 1)
        {
            WriteCanonicalByte(value);
            return;
        }
        WriteRawByte(value);
    }

    private void WriteCanonicalByte(byte value)
    {
        if (value == 13)
        {
            WriteLineBreak();
        }
        else if (value == 10)
        {
            if (lastByte != 13)
            {
                WriteLineBreak();
            }
        }
        else
        {
            WriteRawByte(value);
        }
        lastByte = value;
    }

    private void WriteLineBreak()
    {
        WriteRawByte(13);
        WriteRawByte(10);
    }

    private void WriteRawByte(byte value)
    {
        signer.Update(value);
        digest.WriteByte(value);
    }

    public void WriteBytes(byte[] data)
    {
        if (signatureType == 1)
        {
            for (int i = 0; i != data.Length; i++)
            {
                WriteCanonicalByte(data[i]);
            }
            return;
        }
        signer.Update(data, 0, data.Length);
        digest.WriteBytes(data, 0, data.Length);
    }

    public void WriteBytes(byte[] data, int offset, int length)
    {
        if (signatureType == 1)
        {
            int end = offset + length;
            for (int i = offset; i != end; i++)
            {
                WriteCanonicalByte(data[i]);
            }
            return;
        }
        signer.Update(data, offset, length);
        digest.WriteBytes(data, offset, length);
    }

    public SignatureStreamWriter CreateTransform(bool isNested)
    {
        return new SignatureStreamWriter(new EncodedRecord(signatureType, hashAlgorithm, keyAlgorithm, privateKey.GetSerialNumber(), isNested));
    }

    public Packet CreatePacket()
    {
        long creationTime = UnixTime.NowUnixMilliseconds() / 1000L;
        byte[] header = new byte[5];
        header[0] = (byte)signatureType;
        header[1] = (byte)(creationTime >> 24);
        header[2] = (byte)(creationTime >> 16);
        header[3] = (byte)(creationTime >> 8);
        header[4] = (byte)creationTime;
        signer.Update(header, 0, header.Length);
        digest.WriteBytes(header, 0, header.Length);

        byte[] signature = signer.Buffer();
        byte[] digestBytes = ByteTransformer.GetResult(digest);
        byte[] fingerprint = new byte[2];
        fingerprint[0] = digestBytes[0];
        fingerprint[1] = digestBytes[1];

        bool singleValue = keyAlgorithm == CipherMode2.RsaSign || keyAlgorithm == CipherMode2.RsaGeneral;
        MpiPacket[] values = singleValue ? KeyBuilder.ToSingleMpi(signature) : KeyBuilder.DsaSignatureToMpis(signature);
        return new Packet(new PacketData(3, signatureType, privateKey.GetSerialNumber(), keyAlgorithm, hashAlgorithm, creationTime * 1000L, fingerprint, values));
    }
}
