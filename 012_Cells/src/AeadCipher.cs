/*
 * Protects records with a block transform and a separate MAC, in either order and with either
 * per-record or key-derived IVs. The constructor splits one run of key material into MAC keys,
 * cipher keys and optional IVs, and assigns one half to encryption and the other to decryption.
 * Encrypt pads the data to whole blocks, may add extra padding blocks, and places the MAC before
 * or after encryption. Decrypt undoes these steps, checking length, block alignment, MAC and
 * padding. workBuffer is shared scratch space for CheckPadding and the MAC computed in Decrypt.
 */
using System;

internal sealed class AeadCipher : IBlockCodec
{
  protected readonly BaseMessage cipher;

  /// <summary>
  /// 256 bytes, filled once in the constructor. CheckPadding XORs over the part past the padding
  /// and writes to byte 0, and Decrypt passes the buffer to EncryptAndPad.
  /// </summary>
  protected readonly byte[] workBuffer;

  /// <summary>
  /// When true, every record starts with one cipher-block IV, and no IVs are taken from the key
  /// material.
  /// </summary>
  protected readonly bool hasExplicitNonce;

  /// <summary>
  /// When true, the MAC covers the encrypted bytes and is appended after them. When false, the MAC
  /// covers the plaintext and is encrypted with it.
  /// </summary>
  protected readonly bool macFirst;

  protected readonly IStreamTransform encryptor;

  protected readonly IStreamTransform decryptor;

  protected readonly CcmCipher encryptStream;

  protected readonly CcmCipher decryptStream;

    public AeadCipher(BaseMessage ctrDrbg, IStreamTransform forwardCipher, IStreamTransform reverseCipher, BlockCipher forwardMac, BlockCipher reverseMac, int seedLength)
    {
        this.cipher = ctrDrbg;
        this.workBuffer = new byte[256];
        ctrDrbg.Header().mvn(this.workBuffer);
        this.hasExplicitNonce = StreamIO.azea(ctrDrbg);
        this.macFirst = ctrDrbg.Keys().ykj;
        // Key material size. With MAC key lengths of 20, seedLength 16 and 16-byte blocks without
        // explicit IVs, this is 2*16 + 20 + 20 + 16 + 16 = 120.
        int length = 2 * seedLength + forwardMac.Length() + reverseMac.Length();
        if (!this.hasExplicitNonce)
            length += forwardCipher.GetPosition() + reverseCipher.GetPosition();
        byte[] seedMaterial = StreamIO.azdz(ctrDrbg, length);
        int srcPos1 = 0;
        // The slices are taken in a fixed order: forward MAC key, reverse MAC key, forward cipher
        // key, reverse cipher key, then the two IVs if they are derived.
        CcmCipher forwardMac1 = new CcmCipher(ctrDrbg, forwardMac, seedMaterial, srcPos1, forwardMac.Length());
        int srcPos2 = srcPos1 + forwardMac.Length();
        CcmCipher reverseMac1 = new CcmCipher(ctrDrbg, reverseMac, seedMaterial, srcPos2, reverseMac.Length());
        int srcPos3 = srcPos2 + reverseMac.Length();
        KeyBytes kParam1 = new KeyBytes(seedMaterial, srcPos3, seedLength);
        int srcPos4 = srcPos3 + seedLength;
        KeyBytes kParam2 = new KeyBytes(seedMaterial, srcPos4, seedLength);
        int srcPos5 = srcPos4 + seedLength;
        byte[] iv1;
        byte[] obj;
        if (this.hasExplicitNonce)
        {
            // These are zero-filled placeholders; Encrypt and Decrypt reinitialise the transforms
            // with each record's own IV.
            iv1 = new byte[forwardCipher.GetPosition()];
            obj = new byte[reverseCipher.GetPosition()];
        }
        else
        {
            iv1 = ByteUtil.mhc(seedMaterial, srcPos5, srcPos5 + forwardCipher.GetPosition());
            srcPos5 += forwardCipher.GetPosition();
            obj = ByteUtil.mhc(seedMaterial, srcPos5, srcPos5 + reverseCipher.GetPosition());
            srcPos5 += reverseCipher.GetPosition();
        }
        // Checks that the slices used exactly the requested length; any mismatch throws code 80.
        if (srcPos5 != length)
            throw new ProtocolException2((byte) 80);
        CipherParameters encryptParams;
        CipherParameters decryptParams;
        // If nrv() is true, the reverse MAC, cipher, key and IV encrypt and the forward ones
        // decrypt; otherwise the roles are swapped.
        if (ctrDrbg.nrv())
        {
            this.encryptStream = reverseMac1;
            this.decryptStream = forwardMac1;
            this.encryptor = reverseCipher;
            this.decryptor = forwardCipher;
            encryptParams = new CascadeStream((CipherParameters) kParam2, obj);
            decryptParams = new CascadeStream((CipherParameters) kParam1, iv1);
        }
        else
        {
            this.encryptStream = forwardMac1;
            this.decryptStream = reverseMac1;
            this.encryptor = forwardCipher;
            this.decryptor = reverseCipher;
            encryptParams = new CascadeStream((CipherParameters) kParam1, iv1);
            decryptParams = new CascadeStream((CipherParameters) kParam2, obj);
        }
        this.encryptor.Initialize(true, encryptParams);
        this.decryptor.Initialize(false, decryptParams);
    }

    public CcmCipher GetEncryptStream() => this.encryptStream;

    public CcmCipher GetDecryptStream() => this.decryptStream;

    /// <summary>
    /// Gives the largest plaintext that fits in contentsLength bytes of record. The order of
    /// rounding and MAC subtraction follows macFirst. Example with 16-byte blocks, a 20-byte MAC,
    /// explicit IV and macFirst false: 100 - 16 = 84, rounded down to 80, minus 20 gives 60, and
    /// minus 1 gives 59.
    /// </summary>
    public int GetBlockSize(int contentsLength)
    {
        int num1 = this.encryptor.GetPosition();
        int num2 = this.encryptStream.GetMaxLength();
        int num3 = contentsLength;
        if (this.hasExplicitNonce)
            num3 -= num1;
        if (this.macFirst)
        {
            num3 -= num2;
            num3 -= num3 % num1;
        }
        else
        {
            num3 -= num3 % num1;
            num3 -= num2;
        }
        // Reserves the final padding-length byte.
        --num3;
        return num3;
    }

    public byte[] Encrypt(
    long seqNumber,
    byte type,
    byte[] plaintext,
    int plaintextOffset,
    int plaintextLength)
    {
        int blockSize = this.encryptor.GetPosition();
        int num1 = this.encryptStream.GetMaxLength();
        Channel securityParameters = this.cipher.Inbound();
        int num3 = plaintextLength;
        if (!this.macFirst)
            num3 += num1;
        // Padding that brings the data plus the length byte to a block multiple. For example, 30
        // bytes of plaintext and a 20-byte MAC give 50; 50 % 16 = 2, so num4 = 13, and 50 + 13 + 1
        // = 64.
        int num4 = blockSize - 1 - num3 % blockSize;
        if (this.macFirst || !this.cipher.Keys().yki)
        {
            if (!securityParameters.nyo() && !securityParameters.nyp())
            {
                // Caps extra blocks so num4 stays at most 255 and fits the single padding byte.
                // With num4 = 13 and 16-byte blocks, up to 15 extra blocks are allowed.
                int defaultMaxExtraPadBlocks = (255 - num4) / blockSize;
                int extraPadBlocks = this.GetPaddingLimit(this.cipher.Random(), defaultMaxExtraPadBlocks);
                num4 += extraPadBlocks * blockSize;
            }
        }
        // The MAC length is counted in both modes. For macFirst it is the space for the MAC
        // appended after encryption.
        int length = plaintextLength + num1 + num4 + 1;
        if (this.hasExplicitNonce)
            length += blockSize;
        byte[] array = new byte[length];
        int start;
        if (this.hasExplicitNonce)
        {
            byte[] iv = new byte[blockSize];
            // Fresh IV: produced by the same Header().mvn call that filled workBuffer, written as
            // the record's first block, and loaded into the encryptor.
            this.cipher.Header().mvn(iv);
            this.encryptor.Initialize(true, (CipherParameters) new CascadeStream((CipherParameters) null, iv));
            Array.Copy((Array) iv, 0, (Array) array, 0, blockSize);
            start = blockSize;
        }
        else
            start = 0;
        int num6 = start;
        Array.Copy((Array) plaintext, plaintextOffset, (Array) array, start, plaintextLength);
        int startPos = start + plaintextLength;
        if (!this.macFirst)
        {
            byte[] numArray = this.encryptStream.EncryptBlock(seqNumber, type, plaintext, plaintextOffset, plaintextLength);
            Array.Copy((Array) numArray, 0, (Array) array, startPos, numArray.Length);
            startPos += numArray.Length;
        }
        // Writes num4 + 1 bytes, each with the value num4, so the last byte also gives the padding
        // length.
        for (int index = 0; index <= num4; ++index)
            array[startPos++] = (byte) num4;
        int index1 = num6;
        // Encrypts in place, block by block, starting after the IV. The data up to startPos is a
        // whole number of blocks at this point.
        while (index1 < startPos)
        {
            this.encryptor.TransformBlock(array, index1, array, index1);
            index1 += blockSize;
        }
        if (this.macFirst)
        {
            // This MAC covers the IV and the ciphertext, from array index 0.
            byte[] numArray = this.encryptStream.EncryptBlock(seqNumber, type, array, 0, startPos);
            Array.Copy((Array) numArray, 0, (Array) array, startPos, numArray.Length);
            startPos += numArray.Length;
        }
        return array;
    }

    public byte[] Decrypt(
    long seqNumber,
    byte type,
    byte[] record,
    int recordOffset,
    int recordLength)
    {
        int num = this.decryptor.GetPosition();
        int length = this.decryptStream.GetMaxLength();
        // Smallest legal record. For example, with 16-byte blocks, a 20-byte MAC, macFirst false
        // and explicit IVs: max(16, 21) + 16 = 37 bytes.
        int minRecordSize = num;
        if (this.macFirst)
            minRecordSize += length;
        else if (length + 1 > minRecordSize)
            minRecordSize = length + 1;
        if (this.hasExplicitNonce)
            minRecordSize += num;
        if (recordLength < minRecordSize)
            throw new ProtocolException2((byte) 50);
        int len1 = recordLength;
        if (this.macFirst)
            len1 -= length;
        // Only the encrypted part, without a trailing MAC, must be a whole number of blocks;
        // otherwise code 21 is thrown.
        if (len1 % num != 0)
            throw new ProtocolException2((byte) 21);
        // In this mode the MAC is checked before any decryption. It covers everything except the
        // last `length` bytes.
        if (this.macFirst)
        {
            int num2 = recordOffset + recordLength;
            byte[] receivedMac = ByteUtil.mhc(record, num2 - length, num2);
            if (!ByteUtil.mhc(this.decryptStream.EncryptBlock(seqNumber, type, record, recordOffset, recordLength - length), receivedMac))
                throw new ProtocolException2((byte) 20);
        }
        if (this.hasExplicitNonce)
        {
            // The first block of the record is the IV. It is then skipped for decryption and for
            // the returned plaintext.
            this.decryptor.Initialize(false, (CipherParameters) new CascadeStream((CipherParameters) null, record, recordOffset, num));
            recordOffset += num;
            len1 -= num;
        }
        int index1 = 0;
        // Decrypts in place, so the caller's record buffer is overwritten.
        while (index1 < len1)
        {
            this.decryptor.TransformBlock(record, recordOffset + index1, record, recordOffset + index1);
            index1 += num;
        }
        // Returns the padding length including the length byte, or 0 when the padding is rejected.
        int num3 = this.CheckPadding(record, recordOffset, len1, num, this.macFirst ? 0 : length);
        bool flag = num3 == 0;
        int len2 = len1 - num3;
        // The MAC sits just before the padding. If the padding was rejected, len2 drops only the
        // MAC, and the MAC is still computed, so both failures lead to the one exception below.
        if (!this.macFirst)
        {
            len2 -= length;
            int num2 = len2;
            int num4 = recordOffset + num2;
            byte[] objB = ByteUtil.mhc(record, num4, num4 + length);
            int index2 = num2;
            int len3 = len1 - length;
            byte[] objA = this.decryptStream.EncryptAndPad(seqNumber, type, record, recordOffset, index2, len3, this.workBuffer);
            flag |= !ByteUtil.mhc(objA, objB);
        }
        if (flag)
            throw new ProtocolException2((byte) 20);
        // Returns a new copy of only the plaintext bytes.
        return ByteUtil.mhc(record, recordOffset, recordOffset + len2);
    }

    /// <summary>
    /// Returns the padding length (last byte + 1), or 0 if it is too long or any padding byte
    /// differs from the last byte. In every path, the loops together touch 256 bytes: the padding
    /// bytes first, then workBuffer from that count up to 256. The result is XORed into
    /// workBuffer[0]. Example: len 64, last byte 13, macSize 20 gives 14 bytes to check, since 20 +
    /// 14 ≤ 64.
    /// </summary>
    protected int CheckPadding(byte[] data, int off, int len, int blockSize, int macSize)
  {
    int index1 = off + len;
    byte num1 = data[index1 - 1];
    int num2 = (int) num1 + 1;
    int num3 = 0;
    int num4 = 0;
    // When azdz(cipher) is true, the padding may not exceed one block. The padding plus the MAC
    // must also fit in len.
    if (StreamIO.azdz(this.cipher) && num2 > blockSize || macSize + num2 > len)
    {
      num2 = 0;
    }
    else
    {
      int index2 = index1 - num2;
      do
      {
        num4 |= (int) (byte) ((int) data[index2++] ^ (int) num1);
      }
      while (index2 < index1);
      num3 = num2;
      if (num4 != 0)
        num2 = 0;
    }
    byte[] numArray = this.workBuffer;
    while (num3 < 256)
      num4 |= (int) (byte) ((int) numArray[num3++] ^ (int) num1);
    numArray[0] = (byte) ((uint) numArray[0] ^ (uint) (byte) num4);
    return num2;
  }

  /// <summary>
  /// Chooses extra padding blocks as the number of trailing zero bits of nonceGen.ageg(), capped at
  /// maxExtraPadBlocks. For example, 40 (binary 101000) gives 3.
  /// </summary>
  protected int GetPaddingLimit(RandomSource3 nonceGen, int maxExtraPadBlocks)
  {
    int num = nonceGen.ageg();
    return Math.Min(this.CountTrailingZeros(num), maxExtraPadBlocks);
  }

  protected int CountTrailingZeros(int x)
  {
    // Zero has no set bit, so it counts as all 32 bits.
    if (x == 0)
      return 32;
    uint num = unchecked ((uint) x);
    int num2 = 0;
    while (((int) num & 1) == 0)
    {
      ++num2;
      num >>= 1;
    }
    return num2;
  }
}
