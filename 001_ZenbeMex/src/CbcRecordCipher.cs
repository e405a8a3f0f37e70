/*
 * Protects and recovers records with a block cipher, a MAC and block padding. The constructor
 * takes one key block from ShapeTests.DecryptPayload and slices it in a fixed order. The slices go
 * to the two MAC encoders, to the two IChunkWriter objects and, without explicit IVs, to their
 * IVs. It then builds one RecordWriter3 per direction. SealRecord and OpenRecord use these objects
 * for each record, and the length helpers follow the same layout to convert between payload and
 * record sizes. The macFirst flag switches every path between a MAC over the ciphertext, appended
 * after encryption, and a MAC over the plaintext, encrypted with it.
 */
using System;

internal sealed class CbcRecordCipher : IBufferReader, IIndexMapper
{
    /// <summary>
    /// Kept for its awvp source, which supplies the explicit IV bytes and the bytes behind the
    /// random padding length.
    /// </summary>
    protected readonly FormatProxy recordSource;
    /// <summary>
    /// A 256-byte buffer from awvp. VerifyPadding reads it as dummy padding so each check totals
    /// 256 comparisons, and OpenRecord passes it to WriteRecordPadded.
    /// </summary>
    protected readonly byte[] macScratch;
    /// <summary>
    /// macFirst means the MAC covers the ciphertext and is appended unencrypted; otherwise it
    /// covers the plaintext and is encrypted with it. hasExplicitIv puts a block-sized IV at the
    /// front of each record. checkFullPadding lets VerifyPadding accept up to 256 padding bytes
    /// instead of one block. useExtendedPadding lets SealRecord add extra padding blocks.
    /// </summary>
    protected readonly bool macFirst, hasExplicitIv, checkFullPadding, useExtendedPadding;
    protected readonly IChunkWriter readCipher, writeCipher;
    protected readonly RecordWriter3 readMac;
    protected readonly RecordWriter3 writeMac;
    /// <summary>
    /// These keys are passed to the MAC calls. A key for which ByteArrayHelper.acib holds turns off
    /// the inner content-type byte for that direction.
    /// </summary>
    protected readonly byte[] readMacKey, writeMacKey;
    /// <summary>
    /// When set, the real content type travels as the last non-zero byte inside the plaintext, and
    /// the outer type becomes 25.
    /// </summary>
    protected readonly bool readHasTypeByte, writeHasTypeByte;

    public CbcRecordCipher(FormatProxy tlsContext, IChunkWriter clientMac, IChunkWriter serverMac, IBufferedBytes aadEncoder, IBufferedBytes encryptThenMacAadEncoder, int macSize)
    {
        int pos;
        BodyBlock securityParameters = tlsContext.GetFillFormat();
        EffectFormat negotiatedVersion = securityParameters.ainc();
        // Versions matching the quaternary flag are refused with CodecException2 code 80 before
        // any state is set.
        if (ShapeTests.MatchesQuaternaryFlag(negotiatedVersion))
        {
            throw new CodecException2((short)80);
        }
        this.readMacKey = securityParameters.aimk();
        this.writeMacKey = securityParameters.aimj();
        this.readHasTypeByte = !ByteArrayHelper.acib(readMacKey);
        this.writeHasTypeByte = !ByteArrayHelper.acib(writeMacKey);
        this.recordSource = tlsContext;
        this.macScratch = tlsContext.GetOutlineFormat().awvp(256);
        this.macFirst = securityParameters.aimr();
        this.hasExplicitIv = ShapeTests.MatchesSecondaryFlag(negotiatedVersion);
        this.checkFullPadding = !negotiatedVersion.IsFirstCombining();
        // Extra random padding needs aimt(), a version at or above CombiningAcute, and either
        // MAC-over-ciphertext or aimw() being false.
        this.useExtendedPadding = securityParameters.aimt() && EffectFormat.CombiningAcute.IsLessOrEqual(negotiatedVersion) && (macFirst || !securityParameters.aimw());
        this.writeCipher = clientMac;
        this.readCipher = serverMac;
        bool isServer = tlsContext.IsVisible();
        // Roles decide the key material: when IsVisible() holds, the write side uses serverMac and
        // the read side clientMac; otherwise the reverse.
        IChunkWriter writeSeqNumGen = isServer ? serverMac : clientMac;
        IChunkWriter readSeqNumGen = isServer ? clientMac : serverMac;

        int deriveSizeOf = ((IByteBuffer)aadEncoder).Length();
        int encryptThenDeriveSizeOf = ((IByteBuffer)encryptThenMacAadEncoder).Length();

        // This is the total key block size. For example, with encoders of 20 bytes each, macSize
        // 16, no explicit IV and 16-byte IVs: 20 + 20 + 2*16 + 16 + 16 = 104.
        int additionalDataSize = 2 * macSize + encryptThenDeriveSizeOf + deriveSizeOf;
        if (!hasExplicitIv)
        {
            additionalDataSize += writeSeqNumGen.ariw() + readSeqNumGen.ariw();
        }

        // The slices are taken in this fixed order: first encoder, second encoder, macSize bytes
        // for the write side, then for the read side, then the IVs. Reordering changes which bytes
        // each object receives.
        byte[] out256 = ShapeTests.DecryptPayload(tlsContext, additionalDataSize);
        pos = 0;
        ((IByteBuffer)aadEncoder).Enqueue(out256, pos, ((IByteBuffer)aadEncoder).Length());
        pos += ((IByteBuffer)aadEncoder).Length();
        ((IByteBuffer)encryptThenMacAadEncoder).Enqueue(out256, pos, ((IByteBuffer)encryptThenMacAadEncoder).Length());
        pos += ((IByteBuffer)encryptThenMacAadEncoder).Length();
        writeSeqNumGen.ariw(out256, pos, macSize);
        pos += macSize;
        readSeqNumGen.ariw(out256, pos, macSize);
        pos += macSize;
        int writeSeqNumSize = writeSeqNumGen.ariw();
        int readSeqNumSize = readSeqNumGen.ariw();
        // With explicit IVs every record carries its own IV, so fresh arrays of the IV size are
        // passed and no key-block bytes are spent on IVs.
        if (hasExplicitIv)
        {
            writeSeqNumGen.arix(new byte[writeSeqNumSize], 0, writeSeqNumSize);
            readSeqNumGen.arix(new byte[readSeqNumSize], 0, readSeqNumSize);
        }
        else
        {
            writeSeqNumGen.arix(out256, pos, writeSeqNumSize);
            pos += writeSeqNumSize;
            readSeqNumGen.arix(out256, pos, readSeqNumSize);
            pos += readSeqNumSize;
        }
        // A mismatch means the slicing and the size computed above disagree; it raises code 80.
        if (pos != additionalDataSize)
        {
            throw new CodecException2((short)80);
        }
        // The encoders are also assigned by role: when IsVisible() holds, the writer uses the
        // second encoder and the reader the first.
        if (tlsContext.IsVisible())
        {
            this.writeMac = new RecordWriter3(tlsContext, encryptThenMacAadEncoder);
            this.readMac = new RecordWriter3(tlsContext, aadEncoder);
        }
        else
        {
            this.writeMac = new RecordWriter3(tlsContext, aadEncoder);
            this.readMac = new RecordWriter3(tlsContext, encryptThenMacAadEncoder);
        }
    }

    /// <summary>
    /// Gives an upper bound on an incoming record. It allows the 256-byte padding ceiling, an
    /// explicit IV, the type byte and the MAC, and ComputeSealedOffset rounds the sum to the read
    /// block size.
    /// </summary>
    public int GetPlaintextLength(int fragmentLength)
    {
        int encryptionOverhead = readCipher.ariw();
        int decryptionOverhead = readMac.GetPacketSize();
        int totalRecordSize = fragmentLength + (readHasTypeByte ? 1 : 0);
        return ComputeSealedOffset(encryptionOverhead, decryptionOverhead, 256, totalRecordSize);
    }

    /// <summary>
    /// This is the write-side counterpart of GetPlaintextLength. It caps the fragment at the
    /// smaller limit, and the padding allowance is 256 only with extended padding, otherwise one
    /// block.
    /// </summary>
    public int GetCiphertextLength(int maxHandshakeMessageSize, int maxFragmentLength)
    {
        maxFragmentLength = System.Math.Min(maxHandshakeMessageSize, maxFragmentLength);
        int encryptionOverhead = writeCipher.ariw();
        int decryptionOverhead = writeMac.GetPacketSize();
        int r = useExtendedPadding ? 256 : encryptionOverhead;
        int totalRecordSize = maxFragmentLength + (writeHasTypeByte ? 1 : 0);
        return ComputeSealedOffset(encryptionOverhead, decryptionOverhead, r, totalRecordSize);
    }

    /// <summary>
    /// Returns the write-side payload capacity of a record of recordSize bytes; it is the same as
    /// SeekBy.
    /// </summary>
    public int GetWriteLength(int recordSize)
    {
        return SeekBy(recordSize);
    }

    /// <summary>
    /// Largest read-side payload that fits in recordSize bytes. Example with block 16, MAC 20,
    /// MAC-over-plaintext and explicit IV: 16672 is already whole blocks, minus 20, minus 1, minus
    /// 16 gives 16635, and one more comes off for a type byte.
    /// </summary>
    public int SeekTo(int recordSize)
    {
        int encryptionOverhead = readCipher.ariw();
        int decryptionOverhead = readMac.GetPacketSize();
        return ComputeMaxPayload(encryptionOverhead, decryptionOverhead, recordSize) - (readHasTypeByte ? 1 : 0);
    }

    /// <summary>
    /// Write-side counterpart of SeekTo, using the write cipher, write MAC and write type-byte
    /// flag.
    /// </summary>
    public int SeekBy(int recordSize)
    {
        int encryptionOverhead = writeCipher.ariw();
        int decryptionOverhead = writeMac.GetPacketSize();
        return ComputeMaxPayload(encryptionOverhead, decryptionOverhead, recordSize) - (writeHasTypeByte ? 1 : 0);
    }

    /// <summary>
    /// The buffer from contentOffset holds: optional IV, plaintext, optional type byte, MAC if over
    /// plaintext, and padding; with MAC-over-ciphertext the MAC follows the encrypted part. Bytes
    /// before contentOffset are left unwritten, and the result spans the whole buffer from 0.
    /// </summary>
    public ReadResult SealRecord(long seqNo, short type, EffectFormat recordVersion, int contentOffset, byte[] plaintext, int offset, int len)
    {
        byte[] outBuf;
        int pos;
        int enc_input_length = writeCipher.ariw();
        int ciphertext_limit, max_padding_increment, padding_length, i, random_padding_increment;
        byte[] mac;
        int computedCipherTextLength, output_length;
        int dec_output_length = writeMac.GetPacketSize();
        long l = (long) len + (writeHasTypeByte ? 1 : 0);

        computedCipherTextLength = (int)l;
        ciphertext_limit = computedCipherTextLength;

        // With MAC-over-plaintext the MAC is encrypted too, so it counts toward block alignment.
        if (!macFirst)
        {
            ciphertext_limit += dec_output_length;
        }

        // Padding reaches the next block boundary and is never zero. A limit of 120 with block 16
        // gives 16 - 8 = 8, and a limit already aligned gives a full block of 16.
        padding_length = enc_input_length - (int)(ciphertext_limit % enc_input_length);
        // Adds whole extra blocks while staying within 256 bytes. With padding 8 and block 16, up
        // to (256 - 8) / 16 = 15 blocks can be added.
        if (useExtendedPadding)
        {
            max_padding_increment = (256 - padding_length) / enc_input_length;
            random_padding_increment = GetRandomPadLength(max_padding_increment);
            padding_length += random_padding_increment * enc_input_length;
        }
        output_length = computedCipherTextLength + dec_output_length + padding_length;
        if (hasExplicitIv)
        {
            output_length += enc_input_length;
        }
        outBuf = new byte[contentOffset + output_length];
        pos = contentOffset;

        if (hasExplicitIv)
        {
            byte[] iv = recordSource.GetOutlineFormat().awvp(enc_input_length);
            Array.Copy(iv, 0, outBuf, pos, enc_input_length);
            pos += enc_input_length;
        }

        // The MAC over the plaintext starts here, after any IV.
        int plaintextPos = pos;
        Array.Copy(plaintext, offset, outBuf, pos, len);
        pos += len;

        short contentType = (short) type;

        if (writeHasTypeByte)
        {
            outBuf[pos++] = (byte) type;
            // Once the real type sits inside the plaintext, the MAC and the returned type use 25.
            contentType = 25;
        }
        if (!macFirst)
        {
            mac = writeMac.WriteRecordCore(seqNo, contentType, writeMacKey, outBuf, plaintextPos, computedCipherTextLength);
            Array.Copy(mac, 0, outBuf, pos, mac.Length);
            pos += mac.Length;
        }

        // Every padding byte, including the last one that OpenRecord reads as the length, holds
        // padding_length - 1.
        byte b = (byte) (padding_length - 1);
        for (i = 0; i < padding_length; ++i)
        {
            outBuf[pos++] = b;
        }

        //Encrypt and write final output
        writeCipher.ariw(outBuf, contentOffset, pos - contentOffset, outBuf, contentOffset);

        // With MAC-over-ciphertext the MAC covers everything encrypted, IV included, and is
        // appended in clear.
        if (macFirst)
        {
            mac = writeMac.WriteRecordCore(seqNo, contentType, writeMacKey, outBuf, contentOffset, pos - contentOffset);
            Array.Copy(mac, 0, outBuf, pos, mac.Length);
            pos += mac.Length;
        }

        // Any difference from the precomputed size raises code 80.
        if (pos != outBuf.Length)
        {
            throw new CodecException2((short)80);
        }
        // The range starts at 0, so it includes the contentOffset prefix.
        return new ReadResult(outBuf, 0, outBuf.Length, contentType);
    }

    /// <summary>
    /// Decrypts in place inside ciphertext and returns a segment of the same array, so the input
    /// bytes are overwritten.
    /// </summary>
    public ByteSegment OpenRecord(long seqNo, short type, EffectFormat recordVersion, byte[] ciphertext, int offset, int len)
    {
        int minLength = readCipher.ariw();
        int macSize = readMac.GetPacketSize();
        // Sets the minimum length. It is one block plus the MAC when the MAC follows the
        // ciphertext, otherwise the larger of one block and MAC plus one padding byte, plus a
        // block for an explicit IV. Shorter input raises code 50.
        int fixed_iv_length = minLength;
        if (macFirst)
        {
            fixed_iv_length += macSize;
        }
        else
        {
            fixed_iv_length = System.Math.Max(fixed_iv_length, macSize + 1);
        }
        if (hasExplicitIv)
        {
            fixed_iv_length += minLength;
        }
        if (len < fixed_iv_length)
        {
            throw new CodecException2((short)50);
        }
        int ciphertext_limit = len;
        if (macFirst)
        {
            ciphertext_limit -= macSize;
        }
        // The encrypted part must be whole blocks; otherwise it raises code 21.
        if (ciphertext_limit % minLength != 0)
        {
            throw new CodecException2((short)21);
        }
        // With MAC-over-ciphertext the MAC is checked before decrypting, and a mismatch raises
        // code 20.
        if (macFirst)
        {
            byte[] expected_mac = readMac.WriteRecordCore(seqNo, type, readMacKey, ciphertext, offset, len - macSize);
            if (!ArrayHelper.awyf(macSize, expected_mac, 0, ciphertext, offset + len - macSize))
            {
                throw new CodecException2((short)20);
            }
        }
        readCipher.ariw(ciphertext, offset, ciphertext_limit, ciphertext, offset);
        // Skips the decrypted IV block, which is not part of the plaintext.
        if (hasExplicitIv)
        {
            offset += minLength;
            ciphertext_limit -= minLength;
        }
        int padding_length = VerifyPadding(ciphertext, offset, ciphertext_limit, minLength, macFirst ? 0 : macSize);
        // VerifyPadding returns 0 for bad padding, a value valid padding (at least one byte) never
        // yields.
        bool decrypt_bad = padding_length == 0;
        int plaintext_length = ciphertext_limit - padding_length;
        byte[] expectedMac;
        // The MAC is still computed and compared when padding failed, and both failures end in the
        // same code 20.
        if (!macFirst)
        {
            plaintext_length -= macSize;
            expectedMac = readMac.WriteRecordPadded(seqNo, type, readMacKey, ciphertext, offset, plaintext_length, ciphertext_limit - macSize, macScratch);
            decrypt_bad |= !ArrayHelper.awyf(macSize, expectedMac, 0, ciphertext, offset + plaintext_length);
        }
        if (decrypt_bad)
        {
            throw new CodecException2((short)20);
        }

        short realType = (short)type;
        int plaintextOffset = plaintext_length;
        // Skips trailing zero bytes. The first non-zero byte from the end is the real type and is
        // left out of the returned length. Content made only of zeros raises code 10.
        if (readHasTypeByte)
        {
            int i;
            do
            {
                if (--plaintextOffset < 0)
                {
                    throw new CodecException2((short)10);
                }
                i = ciphertext[offset + plaintextOffset] & 0xFF;
            } while (i == 0);

            realType = (short) i;
        }
        return new ByteSegment(ciphertext, offset, plaintextOffset, realType);
    }

    /// <summary>
    /// Rekey and ResetState are not supported and always raise code 80.
    /// </summary>
    public void Rekey()
    {
        throw new CodecException2((short)80);
    }

    public void ResetState()
    {
        throw new CodecException2((short)80);
    }

    public bool HasMore()
    {
        return false;
    }

    /// <summary>
    /// Reads the last byte as v, so the padding length is v + 1, between 1 and 256. Each padding
    /// byte must equal v; for example, a last byte of 7 means the final 8 bytes must all be 7.
    /// </summary>
    protected int VerifyPadding(byte[] buf, int offset, int len, int blocksize, int macSize)
    {
        byte record_type;
        int dec_result;
        byte bad;

        int end = offset + len;
        record_type = buf[end - 1];

        int padding_length = (((int) record_type) & 0xFF) + 1;
        dec_result = 0;
        bad = 0;

        // Make sure there's enough room for the padding and the MAC.
        int maxPadding = System.Math.Min(checkFullPadding ? 256 : blocksize, len - macSize);
        // The cap is 256 with checkFullPadding, otherwise one block, and never more than len -
        // macSize, so the MAC still fits.
        if (padding_length > maxPadding)
        {
            padding_length = 0;
        }
        else
        {
            int pos = end - padding_length;
            // Differences are ORed into bad instead of returning at the first mismatch.
            do
            {
                bad |= (byte) (buf[pos++] ^ record_type);
            }
            while (pos < end);

            dec_result = padding_length;
            if (bad != 0)
            {
                padding_length = 0;
            }
        }

        // Always check up to 256 bytes so that the time taken does not depend on the padding.
        byte[] dummyPaddingBuffer = macScratch;
        // Continues over macScratch from where the real check stopped. Padding of 8 gives 8 real
        // and 248 dummy comparisons, and an oversized value starts this loop at 0.
        while (dec_result < 256)
        {
            bad |= (byte) (dummyPaddingBuffer[dec_result++] ^ record_type);
        }
        // Folding bad into the buffer uses the loop's result; this changes macScratch[0] on every
        // call.
        dummyPaddingBuffer[0] ^= bad;
        // return the padding length, or 0 if the padding is invalid
        return padding_length;
    }

    /// <summary>
    /// Counts trailing zero bits in 4 bytes from awvp read little-endian, capped at data_length.
    /// Low bits ...1000 give 3, and a zero value gives 32 before the cap.
    /// </summary>
    protected int GetRandomPadLength(int data_length)
    {
        byte[] ff = recordSource.GetOutlineFormat().awvp(4);
        return System.Math.Min(BitOperations.TrailingZeroCount((int)EndianBitConverter.ReadUInt32LittleEndianAt(ff, 0)), data_length);
    }

    /// <summary>
    /// Adds the padding allowance, any explicit IV and extraPadding, then adds the MAC outside the
    /// block rounding (MAC-over-ciphertext) or inside it. Example with block 16 and MAC 20: 256 +
    /// 16 + 16384 = 16656, plus 20 is 16676, which rounds down to 16672.
    /// </summary>
    protected int ComputeSealedOffset(int enc_input_length, int dec_input_length, int inputSize, int extraPadding)
    {
        int totalSize = inputSize;
        if (hasExplicitIv)
        {
            totalSize += enc_input_length;
        }
        totalSize += extraPadding;
        if (macFirst)
        {
            totalSize -= totalSize % enc_input_length;
            totalSize += dec_input_length;
        }
        else
        {
            totalSize += dec_input_length;
            totalSize -= totalSize % enc_input_length;
        }
        return totalSize;
    }

    /// <summary>
    /// Inverts ComputeSealedOffset for an output budget. It removes the MAC and rounds to whole
    /// blocks, in the order the MAC sits relative to encryption, then reserves the padding-length
    /// byte and the IV.
    /// </summary>
    protected int ComputeMaxPayload(int enc_input_length, int dec_input_length, int available_output_length)
    {
        int byteCount = available_output_length;
        if (macFirst)
        {
            byteCount -= dec_input_length;
            byteCount -= byteCount % enc_input_length;
        }
        else
        {
            byteCount -= byteCount % enc_input_length;
            byteCount -= dec_input_length;
        }

        byteCount -= 1;     //Make room for the padding length byte.
        if (hasExplicitIv)
        {
            byteCount -= enc_input_length;     //Make room for our IV
        }
        return byteCount;
    }
}
