/// <summary>
/// High-level implementation of the Poly1305 MAC algorithm.
/// </summary>
/// <remarks> Poly1305 computes a 128-bit authenticator. <br />
/// Keys for Poly1305 <b>should</b> be unique and unpredictable. A key is used only once. </remarks>
internal sealed class Poly1305Hasher : IStreamWriter
{
    /// <summary>
    /// When null, key bytes 16-31 are added at the end directly. Otherwise those 16 bytes come from
    /// encrypting the nonce.
    /// </summary>
    private readonly IStreamDecoder cipher;

    private uint r0;
    private uint r1;
    private uint r2;
    private uint r3;
    private uint r4;
    private uint s1;
    private uint s2;
    private uint s3;
    private uint s4;
    private uint k0;
    private uint k1;
    private uint k2;
    private uint k3;

    /// <summary>
    /// Between calls currentBlockOffset stays in 0..15. Write and WriteByte process a block as soon
    /// as it reaches 16 bytes.
    /// </summary>
    private byte[] currentBlock = new byte[16];
    private int currentBlockOffset;
    /// <summary>
    /// The accumulator is held as five 26-bit limbs, so h = h0 + h1*2^26 + ... + h4*2^104.
    /// </summary>
    private uint h0;
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;

    /// <summary>
    /// Constructs a Poly1305 MAC, where the key passed to SetSink() will be used directly. Key and IV for cipher to be
    /// specified in the <see cref="ICipherParameters2" /> param.
    /// </summary>
    public Poly1305Hasher()
    {
        cipher = null;
    }

    /// <summary>
    /// Constructs a Poly1305 MAC, where an additional submac key is generated using the 128-bit key and 128-bit
    /// parameter passed to a block cipher.
    /// </summary>
    /// <param name="cipherKey">the cipher to generate the submac key with</param>
    /// <exception cref="System.ArgumentException">if cipher's block size is not 128-bit </exception>
    public Poly1305Hasher(IStreamDecoder cipherKey)
    {
        if (cipherKey.Size() != 16)
            throw new System.ArgumentException(StringTable.cgza(1246156876));

        cipher = cipherKey;
    }

    /// <summary>
    /// Initialises the Poly1305 MAC with a 32 byte key and, when a cipher is used, a 16 byte nonce.
    /// </summary>
    /// <param name="parameters">a <see cref="AesKey" /> with 32 bytes key and optional 16 bytes
    /// parameter for the submac, or the key itself when no cipher is used
    /// </param>
    public void SetSink(ICipherParameters2 parameters)
    {
        byte[] nonce = null;
        if (cipher != null)
        {
            AesKey param = parameters as AesKey;
            if (!(parameters is AesKey))
                throw new System.ArgumentException(StringTable.cgza(1246156828), StringTable.cgza(1246158815));

            nonce = param.azmz();
            parameters = param.aznb();
        }

        KeyMaterial6 ikParam = parameters as KeyMaterial6;
        if (ikParam == null)
            throw new System.ArgumentException(StringTable.cgza(1246158804));

        SetKey(ikParam, nonce);

        // Re-keying clears the accumulator, so a new key never continues an earlier message.
        Flush();
    }

    private void SetKey(KeyMaterial6 keyParam, byte[] nonce)
    {
        byte[] k = keyParam.eiav();

        if (k.Length != 32)
            throw new System.ArgumentException(StringTable.cgza(1246160697));

        if (cipher != null)
        {
            if (nonce == null || nonce.Length != 16)
                throw new System.ArgumentException(StringTable.cgza(1246158773));
        }

        uint t0 = ByteWordConverter.bxnm(k, 0), t1 = ByteWordConverter.bxnm(k, 4), t2 = ByteWordConverter.bxnm(k, 8), t3 = ByteWordConverter.bxnm(k, 12);

        // NOTE: The masking of the kept bits is included in the clampedR constants below
        r0 = (t0) & 0x03FFFFFFU;
        // The masks split r into 26-bit limbs and clear the clamped bits together. r4 keeps only
        // 20 bits, so r < 2^124.
        r1 = ((t0 >> 26) | (t1 << 6)) & 0x03FFFF03U;
        r2 = ((t1 >> 20) | (t2 << 12)) & 0x03FFC0FFU;
        r3 = ((t2 >> 14) | (t3 << 18)) & 0x03F03FFFU;
        r4 = ((t3 >> 8)) & 0x000FFFFFU;

        // Because 2^130 is 5 modulo 2^130-5, a product landing at 2^130 or above folds back times
        // 5. Precomputing s = 5r keeps that fold out of the loop; r limbs are below 2^26, so 5r
        // fits in a uint.
        s1 = r1 * 5U;
        s2 = r2 * 5U;
        s3 = r3 * 5U;
        s4 = r4 * 5U;

        if (cipher == null)
        {
            k0 = ByteWordConverter.bxnm(k, 16);
            k1 = ByteWordConverter.bxnm(k, 20);
            k2 = ByteWordConverter.bxnm(k, 24);
            k3 = ByteWordConverter.bxnm(k, 28);
        }
        else
        {
            var tmp = new byte[16];
            cipher.Initialize(true, new KeyMaterial6(k, 16, 16));
            // The encrypted nonce supplies the four words added to the final tag.
            cipher.ProcessBlock(nonce, 0, tmp, 0);

            k0 = ByteWordConverter.bxnm(tmp, 0);
            k1 = ByteWordConverter.bxnm(tmp, 4);
            k2 = ByteWordConverter.bxnm(tmp, 8);
            k3 = ByteWordConverter.bxnm(tmp, 12);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string ReadText()
    {
        if (cipher != null)
            return StringTable.cgza(1246158735) + cipher.AlgorithmName();

        return StringTable.cgza(1246158719);
    }

    public int GetPosition()
    {
        // Always 16, the number of bytes Read writes.
        return 16;
    }

    public void WriteByte(byte input)
    {
        currentBlock[currentBlockOffset++] = input;

        if (currentBlockOffset == 16)
        {
            ProcessBlock(currentBlock, 0);
            currentBlockOffset = 0;
        }
    }

    public void Write(byte[] input, int offset, int length)
    {
        ArgumentChecker.efme(input, offset, length, StringTable.cgza(1247082355));

        int partialLen = 16 - currentBlockOffset;

        // The strict comparison matters: when length equals partialLen, the block is completed and
        // processed below. That keeps currentBlockOffset below 16.
        if (length < partialLen)
        {
            System.Array.Copy(input, offset, currentBlock, currentBlockOffset, length);
            currentBlockOffset += length;
            return;
        }

        int inOff = 0;

        if (currentBlockOffset > 0)
        {
            System.Array.Copy(input, offset, currentBlock, currentBlockOffset, partialLen);
            inOff = partialLen;
            ProcessBlock(currentBlock, 0);
        }

        // Full blocks are read straight from input without copying. Only a tail shorter than 16
        // bytes is buffered.
        while (inOff <= length - 16)
        {
            ProcessBlock(input, offset + inOff);
            inOff += 16;
        }

        int remainingLen = length - inOff;
        System.Array.Copy(input, offset + inOff, currentBlock, 0, remainingLen);
        currentBlockOffset = remainingLen;
    }

    private void ProcessBlock(byte[] buffer, int offset)
    {
        uint t0 = ByteWordConverter.bxnm(buffer, offset);
        uint t1 = ByteWordConverter.bxnm(buffer, offset + 4);
        uint t2 = ByteWordConverter.bxnm(buffer, offset + 8);
        uint t3 = ByteWordConverter.bxnm(buffer, offset + 12);

        h0 += (t0) & 0x03FFFFFFU;
        h1 += ((t1 << 6) | (t0 >> 26)) & 0x03FFFFFFU;
        h2 += ((t2 << 12) | (t1 >> 20)) & 0x03FFFFFFU;
        h3 += ((t3 << 18) | (t2 >> 14)) & 0x03FFFFFFU;
        // The 1 << 24 in limb 4 is 2^128, the pad bit appended to every full 16-byte block.
        h4 += (1U << 24) | ((t3 >> 8));

        ulong tp0, tp1, tp2, tp3, tp4;
        // Each output limb sums five products; terms whose weight would reach 2^130 use s (5r)
        // instead of r.
        tp0 = (ulong)h0 * r0 + (ulong)h1 * s4 + (ulong)h2 * s3 + (ulong)h3 * s2 + (ulong)h4 * s1;
        tp1 = (ulong)h0 * r1 + (ulong)h1 * r0 + (ulong)h2 * s4 + (ulong)h3 * s3 + (ulong)h4 * s2;
        tp2 = (ulong)h0 * r2 + (ulong)h1 * r1 + (ulong)h2 * r0 + (ulong)h3 * s4 + (ulong)h4 * s3;
        tp3 = (ulong)h0 * r3 + (ulong)h1 * r2 + (ulong)h2 * r1 + (ulong)h3 * r0 + (ulong)h4 * s4;
        tp4 = (ulong)h0 * r4 + (ulong)h1 * r3 + (ulong)h2 * r2 + (ulong)h3 * r1 + (ulong)h4 * r0;

        h0 = (uint)tp0 & 0x03FFFFFFU;
        tp1 += (tp0 >> 26);
        h1 = (uint)tp1 & 0x03FFFFFFU;
        tp2 += (tp1 >> 26);
        h2 = (uint)tp2 & 0x03FFFFFFU;
        tp3 += (tp2 >> 26);
        h3 = (uint)tp3 & 0x03FFFFFFU;
        tp4 += (tp3 >> 26);
        h4 = (uint)tp4 & 0x03FFFFFFU;
        // The carry out of limb 4 has weight 2^130 and is folded into h0 times 5. h1 may keep a
        // small excess, which Read removes.
        h0 += (uint)(tp4 >> 26) * 5U;
        h1 += (h0 >> 26);
        h0 &= 0x03FFFFFFU;
    }

    public int Read(byte[] output, int offset)
    {
        ArgumentChecker.efmf(output, offset, 16, StringTable.cgza(1247080644));

        if (currentBlockOffset > 0)
        {
            if (currentBlockOffset < 16)
            {
                // A short final block gets 0x01 and then zeros. For 3 leftover bytes, byte 3
                // becomes 1 and bytes 4-15 become 0.
                currentBlock[currentBlockOffset++] = 1;
                while (currentBlockOffset < 16)
                    currentBlock[currentBlockOffset++] = 0;

                // This cancels the 2^128 that ProcessBlock adds, because the 0x01 byte already
                // marks the end.
                h4 -= (1U << 24);
            }

            ProcessBlock(currentBlock, 0);
        }

        // This computes h+5 with full carries. If h4 >> 26 is 1, h is at least 2^130-5 and
        // (h+5)-2^130 is the reduced value.
        h0 += 5;
        h1 += (h0 >> 26);
        h0 &= 0x03FFFFFFU;
        h2 += (h1 >> 26);
        h1 &= 0x03FFFFFFU;
        h3 += (h2 >> 26);
        h2 &= 0x03FFFFFFU;
        h4 += (h3 >> 26);
        h3 &= 0x03FFFFFFU;
        // The term (h4 >> 26) - 1 is 0 when h needed reducing. Otherwise it is -1, so the -5
        // undoes the +5 above.
        long tp0 = (((int)((h4 >> 26) - 1)) * 5) + k0 + (h0 | (h1 << 26));
        ByteWordConverter.bxni((uint)tp0, output, offset);
        // Each word carries into the next through tp >> 32. The carry out of the last word is
        // dropped, giving a sum mod 2^128.
        long tp1 = (tp0 >> 32) + k1 + (h1 >> 6 | h2 << 20);
        ByteWordConverter.bxni((uint)tp1, output, offset + 4);
        long tp2 = (tp1 >> 32) + k2 + (h2 >> 12 | h3 << 14);
        ByteWordConverter.bxni((uint)tp2, output, offset + 8);
        long tp3 = (tp2 >> 32) + k3 + (h3 >> 18 | h4 << 8);
        ByteWordConverter.bxni((uint)tp3, output, offset + 12);

        // The key stays set; only the message state is cleared for the next message.
        Flush();
        return 16;
    }

    /// <summary>
    /// Resets the MAC back to the same state as it was after the SetSink() call.
    /// </summary>
    public void Flush()
    {
        // r, s and k are kept. Old bytes in currentBlock are ignored because the offset is back to
        // 0.
        currentBlockOffset = 0;
        h0 = h1 = h2 = h3 = h4 = 0;
    }
}
