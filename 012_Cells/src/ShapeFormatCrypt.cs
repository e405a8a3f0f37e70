/*
 * Reads shape records from a tagged field stream, and pads and unpads data blocks around an inner
 * cipher. The padding layout (a masked seed, a parameter hash, zero fill, a 0x01 marker and the
 * message) matches OAEP padding, with MGF1-style mask generation using a 4-byte big-endian
 * counter. Apply must be called before Offset, Count or Transform, because it sets the direction
 * flag and the random source that those members use.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;

using System.Drawing.Design;
using System.Security.Cryptography;

internal sealed class ShapeData2
{
    internal RecordReader7 Header;
    internal Header2 Anchor;
    internal ShapeExtra Frame;
    internal string Label;
    internal bool Visible;
    internal Header2 Offset;
    internal bool Locked;
    internal string Caption;
    internal Header2 Origin;
    internal Header2 Extent;
    internal Header2 Bounds;
    internal bool Enabled;
    internal bool Hidden;

    /// <summary>
    /// Falls back to FillStyle6.Default when either the header or its fill is missing.
    /// </summary>
    internal FillStyle6 ResolveFill()
    {
        if (Header != null)
        {
            if (Header.Fill != null)
                return Header.Fill;
        }
        return FillStyle6.Default;
    }

    /// <summary>
    /// Dereferences Header directly, so Header must have been read first.
    /// </summary>
    internal PointData GetOutline()
    {
        return Header.Body;
    }

    /// <summary>
    /// Reads a length prefix, then loops over tagged fields until a field number of 0. Each known
    /// field number fills one member, a repeated field overwrites the earlier value, and unknown
    /// fields are skipped so newer data still loads.
    /// </summary>
    internal void ReadFields(ByteReader2 pc)
    {
        pc.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = pc.ReadTagWire();
            switch (token.FieldNumber)
            {
                default:
                    pc.SkipField(token.Tag);
                    break;
                case 0:
                    return;
                case 1:
                    Header = RecordReader7.Read(pc);
                    break;
                case 2:
                    Anchor = Header2.Read(pc);
                    break;
                case 3:
                    Frame = ShapeExtra.Read(pc);
                    break;
                case 4:
                    Label = pc.ReadString();
                    break;
                case 5:
                    Visible = pc.ReadBool();
                    break;
                case 6:
                    Offset = Header2.Read(pc);
                    break;
                case 7:
                    Locked = pc.ReadBool();
                    break;
                case 8:
                    Caption = pc.ReadString();
                    break;
                case 9:
                    Origin = Header2.Read(pc);
                    break;
                case 10:
                    Extent = Header2.Read(pc);
                    break;
                case 11:
                    Bounds = Header2.Read(pc);
                    break;
                case 12:
                    Enabled = pc.ReadBool();
                    break;
                case 13:
                    Hidden = pc.ReadBool();
                    break;
            }
        }
    }
}

internal sealed class CfbCipherStream : ICipherTransform
{
    private byte[] paramHash;
    private BlockCipher maskDigest;
    private ICipherTransform engine;
    private RandomSource3 random;
    private bool forEncryption;

    /// <summary>
    /// paramHash is sized to the hash digest's output length and filled with the digest of
    /// encodingParams, or of no input when encodingParams is null. Encoding embeds this value and
    /// decoding compares against it.
    /// </summary>
    public CfbCipherStream(ICipherTransform cipher, BlockCipher hashDigest, BlockCipher mgfDigest, byte[] encodingParams)
    {
        engine = cipher;
        maskDigest = mgfDigest;
        paramHash = new byte[hashDigest.Length()];
        hashDigest.Flush();
        if (encodingParams != null)
        {
            hashDigest.WriteBytes(encodingParams, 0, encodingParams.Length);
        }
        hashDigest.CopyTo(paramHash, 0);
    }

    public ICipherTransform InnerStream()
    {
        return engine;
    }

    public string Label()
    {
        return engine.Label() + StringPool.Lookup(-188387025);
    }

    /// <summary>
    /// A wrapper parameter provides the random source; otherwise a new RandomSource3 is created.
    /// The inner engine is set up first, then the direction flag is recorded for Offset, Count and
    /// Transform.
    /// </summary>
    public void Apply(bool encrypting, CipherParameters parameters)
    {
        if (parameters is AuthOptionsWrapper)
        {
            AuthOptionsWrapper wrapper = (AuthOptionsWrapper)parameters;
            random = wrapper.GetRandom();
        }
        else
        {
            random = new RandomSource3();
        }
        engine.Apply(encrypting, parameters);
        forEncryption = encrypting;
    }

    /// <summary>
    /// When encrypting, this returns the largest message size: the engine's size minus the 0x01
    /// marker and two hash lengths. For example, with an engine size of 127 and a 20-byte hash, it
    /// returns 127 − 1 − 40 = 86.
    /// </summary>
    public int Offset()
    {
        int size = engine.Offset();
        if (forEncryption)
        {
            return size - 1 - 2 * paramHash.Length;
        }
        return size;
    }

    /// <summary>
    /// When decrypting, the same overhead is subtracted from the engine's count; when encrypting,
    /// the engine's value is passed through unchanged.
    /// </summary>
    public int Count()
    {
        int size = engine.Count();
        if (forEncryption)
        {
            return size;
        }
        return size - 1 - 2 * paramHash.Length;
    }

    public byte[] Transform(byte[] input, int inOff, int inLen)
    {
        if (forEncryption)
        {
            return EncodeBlock(input, inOff, inLen);
        }
        else
        {
            return DecodeBlock(input, inOff, inLen);
        }
    }

    /// <summary>
    /// Example with a 20-byte hash and Offset() = 86: the block is 127 bytes. A 10-byte message
    /// fills bytes 117 to 126, byte 116 is 0x01, bytes 20 to 39 hold paramHash, and the bytes
    /// between stay zero.
    /// </summary>
    private byte[] EncodeBlock(byte[] input, int inOff, int inLen)
    {
        ArgumentGuard.ThrowIf(inLen > Offset(), StringPool.Lookup(-188387016));

        byte[] block = new byte[Offset() + 1 + (2 * paramHash.Length)];

        Array.Copy(input, inOff, block, block.Length - inLen, inLen);
        block[block.Length - inLen - 1] = 0x01;
        Array.Copy(paramHash, 0, block, paramHash.Length, paramHash.Length);

        int i;
        // A fresh random seed the length of the hash is expanded into a mask covering everything
        // after the seed slot, and that mask is XORed into the block.
        byte[] seed = RandomSource3.NextBytes(random, paramHash.Length);
        byte[] mask = MaskGenerator(seed, 0, seed.Length, block.Length - paramHash.Length);

        for (i = paramHash.Length; i != block.Length; i++)
        {
            block[i] ^= mask[i - paramHash.Length];
        }

        Array.Copy(seed, 0, block, 0, paramHash.Length);

        // The seed slot is then masked with a value derived from the already-masked remainder.
        // Decoding depends on this order, because it must undo the two steps in reverse.
        mask = MaskGenerator(block, paramHash.Length, block.Length - paramHash.Length, paramHash.Length);

        for (int j = 0; j != paramHash.Length; j++)
        {
            block[j] ^= mask[j];
        }
        return engine.Transform(block, 0, block.Length);
    }

    /// <summary>
    /// Reverses EncodeBlock. It first unmasks the seed using the masked remainder, then unmasks the
    /// remainder using the recovered seed, then checks the hash, the zero run and the 0x01 marker
    /// before returning the bytes after the marker.
    /// </summary>
    private byte[] DecodeBlock(byte[] input, int inOff, int inLen)
    {
        byte[] block;
        byte[] data = engine.Transform(input, inOff, inLen);

        block = new byte[engine.Count()];

        int i = 0;
        int j = 0;
        bool wrongData = block.Length < (2 * paramHash.Length + 1);

        // Output shorter than the block is right-aligned, keeping any leading zero bytes. Longer
        // output is truncated and marked as wrong data.
        if (data.Length <= block.Length)
        {
            Array.Copy(data, 0, block, block.Length - data.Length, data.Length);
        }
        else
        {
            Array.Copy(data, 0, block, 0, block.Length);
            wrongData = true;
        }

        byte[] mask = MaskGenerator(block, paramHash.Length, block.Length - paramHash.Length, paramHash.Length);

        for (i = 0; i != paramHash.Length; i++)
        {
            block[i] ^= mask[i];
        }

        mask = MaskGenerator(block, 0, paramHash.Length, block.Length - paramHash.Length);

        for (j = paramHash.Length; j != block.Length; j++)
        {
            block[j] ^= mask[j - paramHash.Length];
        }

        bool hashWrong = false;

        for (int k = 0; k != paramHash.Length; k++)
        {
            if (paramHash[k] != block[paramHash.Length + k])
            {
                hashWrong = true;
            }
        }

        int start = block.Length;

        // Finds the first non-zero byte after the seed and hash. start stays at block.Length if
        // every byte is zero.
        for (int index = 2 * paramHash.Length; index != block.Length; index++)
        {
            if ((block[index] != 0) & (start == block.Length))
            {
                start = index;
            }
        }

        bool startWrong = (start > (block.Length - 1)) || (block[start] != 0x01);

        start++;

        // The checks are combined with non-short-circuit operators, so all of them are evaluated
        // before one failure decision. The block is zeroed before the exception is thrown.
        if (hashWrong | wrongData | startWrong)
        {
            ByteUtil.Fill(block, (byte)0);

            throw new CryptoException2(StringPool.Lookup(-188387054));
        }

        byte[] output = new byte[block.Length - start];
        Array.Copy(block, start, output, 0, output.Length);
        return output;
    }

    /// <summary>
    /// Writes value in big-endian order into the first four bytes of buffer.
    /// </summary>
    private void WriteCounter(int value, byte[] buffer)
    {
        buffer[0] = (byte)(value >> 24);
        buffer[1] = (byte)(value >> 16);
        buffer[2] = (byte)(value >> 8);
        buffer[3] = (byte)(value);
    }

    /// <summary>
    /// Builds maskLength bytes by hashing source plus a counter for each digest-sized chunk. For
    /// example, a length of 107 with a 20-byte digest uses counters 0 to 4 for 100 bytes, then
    /// counter 5 for the last 7 bytes.
    /// </summary>
    private byte[] MaskGenerator(byte[] source, int offset, int length, int maskLength)
    {
        byte[] mask = new byte[maskLength];
        byte[] hashBuffer = new byte[maskDigest.Length()];
        byte[] counter = new byte[4];
        int i;

        maskDigest.Flush();

        for (i = 0; i < maskLength / hashBuffer.Length; i++)
        {
            WriteCounter(i, counter);
            maskDigest.WriteBytes(source, offset, length);
            maskDigest.WriteBytes(counter, 0, counter.Length);
            maskDigest.CopyTo(hashBuffer, 0);
            Array.Copy(hashBuffer, 0, mask, i * hashBuffer.Length, hashBuffer.Length);
        }

        if ((i * hashBuffer.Length) < maskLength)
        {
            WriteCounter(i, counter);
            maskDigest.WriteBytes(source, offset, length);
            maskDigest.WriteBytes(counter, 0, counter.Length);
            maskDigest.CopyTo(hashBuffer, 0);
            Array.Copy(hashBuffer, 0, mask, i * hashBuffer.Length, mask.Length - (i * hashBuffer.Length));
        }

        return mask;
    }
}
