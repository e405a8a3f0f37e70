/// <summary>
/// Protects records with a stream cipher plus a keyed MAC. Encrypt tags the plaintext together with
/// the sequence number and record type, then encrypts plaintext and tag in one keystream run;
/// Decrypt reverses this and rejects records whose recomputed tag differs. The constructor slices
/// one block of session key material into two MAC keys and two cipher keys and assigns them to the
/// outbound and inbound directions by the side nrv() reports. With forceIVChecking set, each record
/// reinitializes its cipher with an IV built from its sequence number.
/// </summary>
internal sealed class AuthenticatedCipher2 : IBlockCodec {
    /// <summary>
    /// 会话上下文
    /// </summary>
    protected readonly BaseMessage Config;
    /// <summary>
    /// 第一个秘钥
    /// </summary>
    protected readonly IStreamCipher Encryptor;

    /// <summary>
    /// 第二个秘钥
    /// </summary>
    protected readonly IStreamCipher Decryptor;

    /// <summary>
    /// 第一个秘钥流
    /// </summary>
    protected readonly CcmCipher EncryptCipher;

    /// <summary>
    /// 第二个秘钥流。
    /// </summary>
    protected readonly CcmCipher DecryptCipher;

    /// <summary>
    /// 使用隐含的IV强制重写检查。
    /// </summary>
    protected readonly bool UseNonceBinding;

    /// <summary>
    ///  初始化
    /// </summary>
    public AuthenticatedCipher2(BaseMessage stream, IStreamCipher readCipher, IStreamCipher writeCipher, BlockCipher readMac, BlockCipher writeMac, int macSize, bool forceIVChecking) {
        this.Config = stream;
        this.UseNonceBinding = forceIVChecking;

        int offset = 0;
        // Layout of the key block: readMac key bytes, writeMac key bytes, then two macSize cipher
        // keys; e.g. macSize 32 with both Length() 32 gives 128 bytes split at offsets 0, 32, 64
        // and 96.
        int size = (2 * macSize) + readMac.Length() + writeMac.Length();
        byte[] buf = StreamIO.azdz(stream, size);

        CcmCipher streamCipherWithReadMac = new CcmCipher(stream, readMac, buf, offset, readMac.Length());
        offset += readMac.Length();

        CcmCipher streamCipherWithWriteMac = new CcmCipher(stream, writeMac, buf, offset, writeMac.Length());
        offset += writeMac.Length();

        KeyBytes readKey = new KeyBytes(buf, offset, macSize);
        offset += macSize;

        KeyBytes writeKey = new KeyBytes(buf, offset, macSize);
        offset += macSize;

        // Confirms the slices consumed exactly the requested block; otherwise the session fails
        // with code 80.
        if (offset != size) {
            throw new ProtocolException2(80);
        }

        bool isServer = stream.nrv();
        CipherParameters encryptKey;
        CipherParameters decryptKey;

        // The two sides swap roles, so the material one peer encrypts with is the material the
        // other decrypts with.
        if (isServer) {
            this.EncryptCipher = streamCipherWithWriteMac;
            this.DecryptCipher = streamCipherWithReadMac;
            this.Encryptor = writeCipher;
            this.Decryptor = readCipher;
            encryptKey = writeKey;
            decryptKey = readKey;
        } else {
            this.EncryptCipher = streamCipherWithReadMac;
            this.DecryptCipher = streamCipherWithWriteMac;
            this.Encryptor = readCipher;
            this.Decryptor = writeCipher;
            encryptKey = readKey;
            decryptKey = writeKey;
        }

        //if we are using implicit IV
        if (forceIVChecking) {
            //create the IV and wrap the cipher keys
            byte[] IV = new byte[8];
            // The keys are wrapped with an IV so the first Initialize already carries one;
            // ApplyNonce later replaces it for each record.
            encryptKey = new CascadeStream(encryptKey, IV);
            decryptKey = new CascadeStream(decryptKey, IV);
        }

        this.Encryptor.Initialize(true, encryptKey);
        this.Decryptor.Initialize(false, decryptKey);
    }

    /// <summary>
    /// 计算写入客户端档期块的扩展大小
    /// </summary>
    public int GetBlockSize(int size) {
        // Payload room left after reserving the tag; e.g. 100 bytes with a 16-byte tag leaves 84.
        int length = size;
        length -= EncryptCipher.GetMaxLength();
        return length;
    }

    /// <summary>
    /// 加密，然后标记输入
    /// </summary>
    public byte[] Encrypt(long seqNo, byte type, byte[] data, int offset, int length) {
        if (UseNonceBinding) {
            ApplyNonce(this.Encryptor, true, seqNo);
        }

        byte[] output = new byte[length + EncryptCipher.GetMaxLength()];

        //1.加密内容
        //2.创造 MAC
        Encryptor.TransformBlock(data, offset, length, output, 0);
        // The tag covers the plaintext; it is encrypted right after the data with the same cipher,
        // so the keystream continues where the data ended, matching Decrypt's single pass over
        // data and tag.
        byte[] mac = EncryptCipher.EncryptBlock(seqNo, type, data, offset, length);
        Encryptor.TransformBlock(mac, 0, mac.Length, output, length);

        return output;
    }

    /// <summary>
    /// 然后解密和验证 MAC
    /// </summary>
    public byte[] Decrypt(long seqNo, byte type, byte[] data, int offset, int inputLength) {
        if (UseNonceBinding) {
            ApplyNonce(this.Decryptor, false, seqNo);
        }

        int macSize = DecryptCipher.GetMaxLength();
        // Input shorter than a tag cannot hold one and fails with code 50.
        if (inputLength < macSize) {
            throw new ProtocolException2(50);
        }

        // The last macSize bytes are the encrypted tag; one TransformBlock over the whole input
        // decrypts data and tag together.
        int ptLength = inputLength - macSize;
        byte[] output = new byte[inputLength];

        //解密
        Decryptor.TransformBlock(data, offset, inputLength, output, 0);

        //验证 Mac
        VerifyTag(seqNo, type, output, ptLength, inputLength, output, 0, ptLength);

        //返回
        return ByteUtil.mhc(output, 0, ptLength);
    }

    protected void VerifyTag(long seqNo, byte type, byte[] data, int offset, int length, byte[] expectedMac, int expectedMacOff, int expectedMacLen) {
        byte[] receivedMac = ByteUtil.mhc(data, offset, length);
        byte[] computedMac = DecryptCipher.EncryptBlock(seqNo, type, expectedMac, expectedMacOff, expectedMacLen);
        // A mismatch fails with code 20, and no plaintext is returned.
        if (!ByteUtil.mhc(receivedMac, computedMac)) {
            throw new ProtocolException2(20);
        }
    }

    /// <summary>
    /// 以序列号作为初始向量重新初始化密码。
    /// </summary>
    protected void ApplyNonce(IStreamCipher cipher, bool forEncryption, long seqNo) {
        // The sequence number is written into an eight-byte IV and the cipher is reinitialized
        // with IV-only parameters, so each record number gets its own IV.
        byte[] IV = new byte[8];
        StreamIO.azeb(seqNo, IV, 0);
        cipher.Initialize(forEncryption, (CipherParameters)new CascadeStream(null, IV));
    }
}
