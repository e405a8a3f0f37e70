/*
 * Computes 16-byte MD4 digests: HashCore buffers input until 64 bytes are available and runs
 * Transform on each full block, and HashFinal pads the message, appends its bit length, encodes
 * the four state words and resets the instance. Each ComputeHash overload pairs one HashCore call
 * with HashFinal, so each call hashes one message from a fresh state. All working arrays are
 * instance fields reused across calls, so an instance handles one message at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

internal sealed class HashComputer
{
    /// <summary>
    /// Chaining words updated by Transform after every 64-byte block and set to the MD4 starting
    /// values by Initialize.
    /// </summary>
    private uint[] state;
    /// <summary>
    /// Holds the bytes of an incomplete block between HashCore calls; its fill level is derived
    /// from count, not stored separately.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Message length in bits as a 64-bit value split in two words: count[0] holds the low 32 bits,
    /// count[1] the high ones.
    /// </summary>
    private uint[] count;
    private uint[] block;
    /// <summary>
    /// Returned directly by HashFinal, so a caller keeping the array sees its contents change on
    /// the next hash.
    /// </summary>
    private byte[] digest;
    public HashComputer()
    {
        this.state = new uint[4];
        this.count = new uint[2];
        this.buffer = new byte[64];
        this.digest = new byte[16];
        this.block = new uint[16];
        this.Initialize();
    }
    public byte[] ComputeHash(byte[] data)
    {
        return this.ComputeHash(data, 0, data.Length);
    }
    public byte[] ComputeHash(byte[] data, int offset, int length)
    {
        this.HashCore(data, offset, length);
        return this.HashFinal();
    }
    public byte[] ComputeHash(System.IO.Stream stream, int offset, int length)
    {
        this.HashCore(stream, offset, length);
        return this.HashFinal();
    }
    /// <summary>
/// Initialize the internal state variables.
/// </summary>
    private void Initialize()
    {
        this.count[0] = 0;
        this.count[1] = 0;
        this.state[0] = 0x67452301;
        this.state[1] = 0xefcdab89;
        this.state[2] = 0x98badcfe;
        this.state[3] = 0x10325476;
        Array.Clear(this.buffer, 0, 64);
        Array.Clear(this.block, 0, 16);
    }
    /// <summary>
/// Begin an md4 block operation.
/// </summary>
/// <param name="data">The buffer to process</param>
/// <param name="startIndex">The start offset of the bytes to process</param>
/// <param name="length">The number of bytes to process</param>
    internal void HashCore(byte[] data
, int startIndex, int length)
    {
        // Bytes already buffered equal the byte count modulo 64: with count[0] at 800 bits, 800 >>
        // 3 is 100 and 100 & 0x3F is 36, so index2 is 28 bytes needed to complete the block.
        int index = (int)(this.count[0] >> 3) & 0x3F;
        this.count[0] += (uint)(length << 3);
        //Overflow            
        if ((long)this.count[0] < (length << 3))
        {
            this.count[1]++;
        }
        // Adds the bits of the new bit count that do not fit in the low word; length >> 29 equals
        // (length * 8) >> 32.
        this.count[1] += (uint)(length >> 29);
        int index2 = 64 - index;
        var processed = 0;
        // A completed block is hashed from buffer, whole blocks are then hashed straight from
        // data, and the rest goes to buffer at index 0: with 28 needed and length 100, 28 fill the
        // block, 64 are hashed from data and 8 remain.
        if (length >= index2)
        {
            Array.Copy(data, startIndex, this.buffer, index, index2);
            this.Transform(this.state, this.buffer, 0);
            processed = index2;
            for (; processed + 63 < length; processed += 64)
            {
                this.Transform(this.state, data, startIndex + processed);
            }
            index = 0;
        }
        Array.Copy(data, startIndex + processed, this.buffer, index, length - processed);
    }
    internal void HashCore(System.IO.Stream stream
, int startIndex, int length)
    {
        long initialPosition = stream.Position;
        // When fewer than 1024 bytes remain after the position, reading moves to the last 1024
        // bytes of the stream, or to its start if shorter: Length 3000 at Position 2500 gives
        // Position 1976, Length 600 gives 0.
        if ((stream.Length - initialPosition) < ((long)1024))
        {
            stream.Position = stream.Length - (Math.Min(stream.Length, (long)1024));
        }

        int index = (int)(this.count[0] >> 3) & 0x3F;
        this.count[0] += (uint)(length << 3);
        //Overflow            
        if ((long)this.count[0] < (length << 3))
        {
            this.count[1]++;
        }
        this.count[1] += (uint)(length >> 29);
        int index2 = 64 - index;
        var i = 0;
        var array = new byte[64];
        if (length >= index2)
        {
            // ReadFully stops at the end of the stream, so a short stream leaves the unread part
            // of the target holding its earlier bytes instead of failing.
            ReadFully(stream, this.buffer, index, index2);

            this.Transform(this.state, this.buffer, 0);
            i = index2;
            for (; i + 63 < length; i += 64)
            {
                ReadFully(stream, array, 0, 64);
                this.Transform(this.state, array, 0);
            }
            index = 0;
        }
        array = new byte[length - i];
        ReadFully(stream, array, 0, array.Length);
        Array.Copy(array, 0, this.buffer, index, length - i);

        // restore the initial position
        stream.Position = initialPosition;
    }
    /// <summary>
/// Apply padding and return the Hash.
/// </summary>
/// <returns>The md4 result</returns>
    internal byte[] HashFinal()
    {
        // The bit count is encoded before padding because the two HashCore calls below advance
        // count themselves.
        var array = new byte[8];
        Encode(array, this.count);
        uint index = (this.count[0] >> 3) & 0x3fu;
        // Padding brings the buffered length to 56 modulo 64, leaving 8 bytes for the length:
        // index 36 needs 20 bytes, index 60 needs 60; num ranges from 1 to 64, so CreatePadding
        // never returns null here.
        var num = (int)((index < 56u) ? (56u - index) : (120u - index));
        this.HashCore(CreatePadding(num), 0, num);
        this.HashCore(array, 0, 8);
        Encode(this.digest, this.state);
        // Resets count, state and buffers for the next message; digest is left intact because it
        // is the value being returned.
        Initialize();
        return this.digest;
    }
    private static void ReadFully(System.IO.Stream stream, byte[] target, int offset, int count)
    {
        // Loops because Stream.Read may return fewer bytes than requested; a read of 0 means end
        // of stream and ends the loop early.
        while (count > 0)
        {
            int read = stream.Read(target, offset, count);
            if (read <= 0)
            {
                break;
            }
            offset += read;
            count -= read;
        }
    }
    /// <summary>
    /// Returns a zeroed array whose first byte is 0x80, the single 1 bit that starts MD4 padding,
    /// or null for a non-positive length.
    /// </summary>
    private static byte[] CreatePadding(int length
)
    {
        if ((length
            ) > 0)
        {
            var array = new byte[length
        ];

            array[0] = 0x80;
            return array;
        }

        return null;
    }
    private static uint F(uint x
, uint y, uint z)
    {
        return x & y | ~x & z;
    }
    private static uint G(uint x
, uint y, uint z)
    {
        return x & y | x & z | y & z;
    }
    private static uint H(uint x
, uint y, uint z)
    {
        return x ^ y ^ z;
    }
    private static uint RotateLeft(uint value
, byte shift)
    {
        return value << shift | value >> 32 - shift;
    }
    private static void Round1(ref uint a
, uint b, uint c, uint d, uint x, byte s)
    {
        a += F(b, c, d) + x;
        a = RotateLeft(a, s);
    }
    private static void Round2(ref uint a
, uint b, uint c, uint d, uint x, byte s)
    {
        a += G(b, c, d) + x + 0x5a827999u;
        a = RotateLeft(a, s);
    }
    private static void Round3(ref uint a
, uint b, uint c, uint d, uint x, byte s)
    {
        a += H(b, c, d) + x + 0x6ed9eba1u;
        a = RotateLeft(a, s);
    }
    /// <summary>
    /// Writes each word least significant byte first, output.Length / 4 words in all: 8 bytes take
    /// both count words, 16 bytes all four state words.
    /// </summary>
    private static void Encode(byte[] output
, uint[] input)
    {
        int num = 0;
        for (int i = 0; i < output
        .Length; i += 4)
        {
            output
            [i] = (byte)input[num];
            output
            [i + 1] = (byte)(input[num] >> 8);
            output
            [i + 2] = (byte)(input[num] >> 16);
            output
            [i + 3] = (byte)(input[num] >> 24);
            num++;
        }
    }
    /// <summary>
    /// Reads output.Length little-endian words from offset, so the source needs output.Length * 4
    /// bytes there; for block that is 64.
    /// </summary>
    private static void Decode(uint[] output, byte[] input, int offset)
    {
        int num = 0;
        for (int i = offset; num < output.Length; i += 4)
        {
            output[num] = input[i] | (uint)input[i + 1] << 8 | (uint)input[i + 2] << 16 | (uint)input[i + 3] << 24;
            num++;
        }
    }
    /// <summary>
    /// Works on local copies and adds them back into stateWords at the end, so each block's result
    /// combines with the chaining value it started from; round 1 takes words 0 to 15 in order,
    /// round 2 by columns 0, 4, 8, 12, round 3 in the order 0, 8, 4, 12, 2, 10.
    /// </summary>
    private void Transform(uint[] stateWords, byte[] data, int offset)
    {
        uint a2 = stateWords[0];
        uint b2 = stateWords[1];
        uint c2 = stateWords[2];
        uint d = stateWords[3];
        Decode(this.block, data, offset);
        Round1(ref a2, b2, c2, d, this.block[0], 3);
        Round1(ref d, a2, b2, c2, this.block[1], 7);
        Round1(ref c2, d, a2, b2, this.block[2], 11);
        Round1(ref b2, c2, d, a2, this.block[3], 19);
        Round1(ref a2, b2, c2, d, this.block[4], 3);
        Round1(ref d, a2, b2, c2, this.block[5], 7);
        Round1(ref c2, d, a2, b2, this.block[6], 11);
        Round1(ref b2, c2, d, a2, this.block[7], 19);
        Round1(ref a2, b2, c2, d, this.block[8], 3);
        Round1(ref d, a2, b2, c2, this.block[9], 7);
        Round1(ref c2, d, a2, b2, this.block[10], 11);
        Round1(ref b2, c2, d, a2, this.block[11], 19);
        Round1(ref a2, b2, c2, d, this.block[12], 3);
        Round1(ref d, a2, b2, c2, this.block[13], 7);
        Round1(ref c2, d, a2, b2, this.block[14], 11);
        Round1(ref b2, c2, d, a2, this.block[15], 19);
        Round2(ref a2, b2, c2, d, this.block[0], 3);
        Round2(ref d, a2, b2, c2, this.block[4], 5);
        Round2(ref c2, d, a2, b2, this.block[8], 9);
        Round2(ref b2, c2, d, a2, this.block[12], 13);
        Round2(ref a2, b2, c2, d, this.block[1], 3);
        Round2(ref d, a2, b2, c2, this.block[5], 5);
        Round2(ref c2, d, a2, b2, this.block[9], 9);
        Round2(ref b2, c2, d, a2, this.block[13], 13);
        Round2(ref a2, b2, c2, d, this.block[2], 3);
        Round2(ref d, a2, b2, c2, this.block[6], 5);
        Round2(ref c2, d, a2, b2, this.block[10], 9);
        Round2(ref b2, c2, d, a2, this.block[14], 13);
        Round2(ref a2, b2, c2, d, this.block[3], 3);
        Round2(ref d, a2, b2, c2, this.block[7], 5);
        Round2(ref c2, d, a2, b2, this.block[11], 9);
        Round2(ref b2, c2, d, a2, this.block[15], 13);
        Round3(ref a2, b2, c2, d, this.block[0], 3);
        Round3(ref d, a2, b2, c2, this.block[8], 9);
        Round3(ref c2, d, a2, b2, this.block[4], 11);
        Round3(ref b2, c2, d, a2, this.block[12], 15);
        Round3(ref a2, b2, c2, d, this.block[2], 3);
        Round3(ref d, a2, b2, c2, this.block[10], 9);
        Round3(ref c2, d, a2, b2, this.block[6], 11);
        Round3(ref b2, c2, d, a2, this.block[14], 15);
        Round3(ref a2, b2, c2, d, this.block[1], 3);
        Round3(ref d, a2, b2, c2, this.block[9], 9);
        Round3(ref c2, d, a2, b2, this.block[5], 11);
        Round3(ref b2, c2, d, a2, this.block[13], 15);
        Round3(ref a2, b2, c2, d, this.block[3], 3);
        Round3(ref d, a2, b2, c2, this.block[11], 9);
        Round3(ref c2, d, a2, b2, this.block[7], 11);
        Round3(ref b2, c2, d, a2, this.block[15], 15);
        stateWords[0] += a2;
        stateWords[1] += b2;
        stateWords[2] += c2;
        stateWords[3] += d;
    }
}
