/*
 * Computes MD5 digests as a HashAlgorithm. HashCore hands input to _MD5Core, which fills a 64-byte
 * buffer; each full buffer becomes sixteen little-endian words for _MD5Transform, which updates
 * the four chaining words in _abcd. _count holds the message length in bits as a 64-bit value
 * split into low and high words. HashFinal calls PadAndFinish, which appends padding and the
 * length, runs the last transform and writes _abcd into _digest. Update hashes the first cbSize
 * bytes of an array the same way. Initialize resets the length and chaining words before a new
 * message.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// MD5 hash algorithm.
/// </summary>
internal sealed class Md5Hasher : HashAlgorithm
{
    /// <summary>
    /// Shared padding source: one 0x80 byte followed by zeros. PadAndFinish takes between 1 and 64
    /// bytes of it.
    /// </summary>
    private static byte[] _padding;
    /// <summary>
    /// Bit count of all bytes added so far, low word at index 0 and high word at index 1. The
    /// buffer fill position is also derived from it.
    /// </summary>
    private uint[] _count = new uint[2];
    private uint[] _abcd = new uint[4];
    /// <summary>
    /// Holds the partial block. Its fill level comes from _count and is not stored separately.
    /// </summary>
    private byte[] _buffer = new byte[64];
    /// <summary>
    /// Receives the final digest. HashFinal returns this array itself, so a later finish rewrites
    /// bytes a caller may still hold.
    /// </summary>
    private byte[] _digest = new byte[16];

    static Md5Hasher()
    {
        byte[] padding = new byte[64];
        padding[0] = 0x80;
        _padding = padding;
    }

    /// <summary>
    /// Create an MD5
    /// </summary>
    public Md5Hasher() : base()
    {
        // 128 bits is reported as the hash size, matching the 16 bytes of _digest.
        this.HashSizeValue = 128;
        Initialize();
    }

    /// <summary>
    /// Initializes an instance of MD5. 
    /// </summary>
    public override void Initialize()
    {
        // Clearing _count puts the buffer position back at 0, so bytes left in _buffer are
        // overwritten before they are used.
        Array.Clear(_count, 0, _count.Length);

        // The standard MD5 starting values for the four chaining words.
        _abcd[0] = (0x67452301);
        _abcd[1] = (0xefcdab89);
        _abcd[2] = (0x98badcfe);
        _abcd[3] = (0x10325476);
    }

    /// <summary>
    /// Implements the MD5 hash.  
    /// </summary>
    protected override void HashCore(byte[] input, int ibStart, int cbSize)
    {
        _MD5Core(input, ibStart, cbSize);
    }

    /// <summary>
    /// Returns the hash.
    /// </summary>
    protected override byte[] HashFinal()
    {
        PadAndFinish();
        return GetDigest();
    }

    private void _MD5Core(byte[] input, int ibStart, int cbSize)
    {
        // Bytes already buffered, mod 64. After 70 bytes, _count[0] is 560; 560 >> 3 = 70, and 70
        // & 63 = 6.
        int index = (int)(_count[0] >> 3) & 0x3f;

        // If adding the new bit count wraps the low word, the carry goes into the high word.
        if ((uint)(_count[0] + (cbSize << 3)) < _count[0])
        {
            _count[1]++;
        }

        _count[0] += (uint)(cbSize << 3);
        // Bits shifted out of cbSize << 3 go to the high word. For cbSize 0x20000000 the shift
        // wraps to 0, and cbSize >> 29 adds 1.
        _count[1] += (uint)(cbSize >> 29);

        var x = new uint[16];

        // Bytes are copied one at a time. A full block triggers a transform and resets the
        // position to 0, so any tail stays buffered for the next call or for padding.
        while (cbSize > 0)
        {
            _buffer[index++] = input[ibStart];
            if (index == 0x40)
            {
                for (int j = 0, i = 0; j < 0x10; j++, i += 4)
                {
                    // Each word is four buffer bytes, least significant first.
                    x[j] = (uint)(_buffer[i + 3] << 24 | _buffer[i + 2] << 16 | _buffer[i + 1] << 8 | _buffer[i]);
                }

                _MD5Transform(x);
                index = 0;
            }

            cbSize--;
            ibStart++;
        }
    }

    /// <summary>
    /// Adds the first bytes of the input to the hash.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="cbSize">The number of bytes to add.</param>
    public void Update(byte[] input, int cbSize)
    {
        // Same length and carry bookkeeping as _MD5Core, but input is always read from index 0.
        int index = (int)(_count[0] >> 3) & 0x3f;

        if ((uint)(_count[0] + (cbSize << 3)) < _count[0])
        {
            _count[1]++;
        }

        _count[0] += (uint)(cbSize << 3);
        _count[1] += (uint)(cbSize >> 29);

        int i;
        uint[] x = new uint[16];

        for (i = 0; i < cbSize; i++)
        {
            _buffer[index++] = input[i];
            if (index == 0x40)
            {
                int j = 0;
                int k = 0;
                while (j < 0x10)
                {
                    x[j] = (uint)(_buffer[k + 3] << 24 | _buffer[k + 2] << 16 | _buffer[k + 1] << 8 | _buffer[k]);
                    j++;
                    k += 4;
                }

                _MD5Transform(x);
                index = 0;
            }
        }
    }

    /// <summary>
    /// Pads the message, processes the last block and writes the digest.
    /// </summary>
    public void PadAndFinish()
    {
        // Pad the buffer until it holds 56 bytes, then process the last block
        // containing the bit count in its final 8 bytes.

        var x = new uint[16];
        // The length is captured before padding because the Update call below also adds the
        // padding bytes to _count.
        x[14] = _count[0];
        x[15] = _count[1];

        int index = (int)(_count[0] >> 3) & 0x3f;
        // Padding brings the buffer to 56 bytes so the last 8 can hold the length. At position 10
        // it adds 46 bytes. At position 60 it adds 60 bytes: 4 complete the current block, which
        // Update transforms, and the rest fill 56 bytes of the next block.
        int i = (index < 56) ? 56 - index : 120 - index;
        Update(_padding, i);

        int j = 0;
        int k = 0;
        // Only words 0..13 come from the buffer; words 14 and 15 already hold the length.
        while (j < 14)
        {
            x[j] = (uint)(_buffer[k + 3] << 24 | _buffer[k + 2] << 16 | _buffer[k + 1] << 8 | _buffer[k]);
            j++;
            k += 4;
        }

        _MD5Transform(x);
        // This must follow the last transform, since it copies the final _abcd.
        _MD5Digest();
    }

    // write out the digest.
    private void _MD5Digest()
    {
        int j = 0;
        int i = 0;
        while (j < 4)
        {
            // Each chaining word is written least significant byte first, a through d in order,
            // into the array GetDigest returns.
            GetDigest()[i] = (byte)_abcd[j];
            GetDigest()[i + 1] = (byte)(_abcd[j] >> 8);
            GetDigest()[i + 2] = (byte)(_abcd[j] >> 16);
            GetDigest()[i + 3] = (byte)(_abcd[j] >> 24);
            j++;
            i += 4;
        }
    }

    /* Basic MD5 step. Transform buffer based on in.
     */
    private void _MD5Transform(uint[] x)
    {
        // The rounds work on copies of the chaining words, which are added back at the end.
        uint a = _abcd[0];
        uint b = _abcd[1];
        uint c = _abcd[2];
        uint d = _abcd[3];

        // round 1
        a += ((c ^ d) & b ^ d) + 0xd76aa478 + x[0];
        // Each step adds a round function, a constant and a message word, then rotates left by the
        // step's amount using two shifts that together span 32 bits, then adds the neighbouring
        // word. Round 1 takes x[0]..x[15] in order. Its function ((c ^ d) & b) ^ d picks bits of c
        // where b is set and bits of d elsewhere.
        a = a << 7 | a >> 25;
        a += b;
        d += ((b ^ c) & a ^ c) + 0xe8c7b756 + x[1];
        d = d << 12 | d >> 20;
        d += a;
        c += ((a ^ b) & d ^ b) + 0x242070db + x[2];
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((d ^ a) & c ^ a) + 0xc1bdceee + x[3];
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((c ^ d) & b ^ d) + 0xf57c0faf + x[4];
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((b ^ c) & a ^ c) + 0x4787c62a + x[5];
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((a ^ b) & d ^ b) + 0xa8304613 + x[6];
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((d ^ a) & c ^ a) + 0xfd469501 + x[7];
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((c ^ d) & b ^ d) + 0x698098d8 + x[8];
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((b ^ c) & a ^ c) + 0x8b44f7af + x[9];
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((a ^ b) & d ^ b) + 0xffff5bb1 + x[10];
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((d ^ a) & c ^ a) + 0x895cd7be + x[11];
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((c ^ d) & b ^ d) + 0x6b901122 + x[12];
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((b ^ c) & a ^ c) + 0xfd987193 + x[13];
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((a ^ b) & d ^ b) + 0xa679438e + x[14];
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((d ^ a) & c ^ a) + 0x49b40821 + x[15];
        b = (b << 22) | (b >> 10);
        b += c;

        // round 2
        a += ((b ^ c) & d ^ c) + 0xf61e2562 + x[1];
        // Round 2's function ((b ^ c) & d) ^ c picks bits of b where d is set and bits of c
        // elsewhere. Its message words start at 1 and step by 5 mod 16.
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a ^ b) & c ^ b) + 0xc040b340 + x[6];
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d ^ a) & b ^ a) + 0x265e5a51 + x[11];
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c ^ d) & a ^ d) + 0xe9b6c7aa + x[0];
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b ^ c) & d ^ c) + 0xd62f105d + x[5];
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a ^ b) & c ^ b) + 0x02441453 + x[10];
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d ^ a) & b ^ a) + 0xd8a1e681 + x[15];
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c ^ d) & a ^ d) + 0xe7d3fbc8 + x[4];
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b ^ c) & d ^ c) + 0x21e1cde6 + x[9];
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a ^ b) & c ^ b) + 0xc33707d6 + x[14];
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d ^ a) & b ^ a) + 0xf4d50d87 + x[3];
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c ^ d) & a ^ d) + 0x455a14ed + x[8];
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b ^ c) & d ^ c) + 0xa9e3e905 + x[13];
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a ^ b) & c ^ b) + 0xfcefa3f8 + x[2];
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d ^ a) & b ^ a) + 0x676f02d9 + x[7];
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c ^ d) & a ^ d) + 0x8d2a4c8a + x[12];
        b = (b << 20) | (b >> 12);
        b += c;

        // round 3
        a += (c ^ d ^ b) + 0xfffa3942 + x[5];
        // Round 3 uses a plain XOR of the three other words. Its message words start at 5 and step
        // by 3 mod 16.
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + 0x8771f681 + x[8];
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + 0x6d9d6122 + x[11];
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + 0xfde5380c + x[14];
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + 0xa4beea44 + x[1];
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + 0x4bdecfa9 + x[4];
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + 0xf6bb4b60 + x[7];
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + 0xbebfbc70 + x[10];
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + 0x289b7ec6 + x[13];
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + 0xeaa127fa + x[0];
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + 0xd4ef3085 + x[3];
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + 0x04881d05 + x[6];
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + 0xd9d4d039 + x[9];
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + 0xe6db99e5 + x[12];
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + 0x1fa27cf8 + x[15];
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + 0xc4ac5665 + x[2];
        b = (b << 23) | (b >> 9);
        b += c;

        // round 4
        a += ((~d | b) ^ c) + 0xf4292244 + x[0];
        // Round 4's function is c XOR (b OR NOT d). Its message words start at 0 and step by 7 mod
        // 16.
        a = (a << 6) | (a >> 26);
        a += b;
        d += ((~c | a) ^ b) + 0x432aff97 + x[7];
        d = (d << 10) | (d >> 22);
        d += a;
        c += ((~b | d) ^ a) + 0xab9423a7 + x[14];
        c = (c << 15) | (c >> 17);
        c += d;
        b += ((~a | c) ^ d) + 0xfc93a039 + x[5];
        b = (b << 21) | (b >> 11);
        b += c;
        a += ((~d | b) ^ c) + 0x655b59c3 + x[12];
        a = (a << 6) | (a >> 26);
        a += b;
        d += ((~c | a) ^ b) + 0x8f0ccc92 + x[3];
        d = (d << 10) | (d >> 22);
        d += a;
        c += ((~b | d) ^ a) + 0xffeff47d + x[10];
        c = (c << 15) | (c >> 17);
        c += d;
        b += ((~a | c) ^ d) + 0x85845dd1 + x[1];
        b = (b << 21) | (b >> 11);
        b += c;
        a += ((~d | b) ^ c) + 0x6fa87e4f + x[8];
        a = (a << 6) | (a >> 26);
        a += b;
        d += ((~c | a) ^ b) + 0xfe2ce6e0 + x[15];
        d = (d << 10) | (d >> 22);
        d += a;
        c += ((~b | d) ^ a) + 0xa3014314 + x[6];
        c = (c << 15) | (c >> 17);
        c += d;
        b += ((~a | c) ^ d) + 0x4e0811a1 + x[13];
        b = (b << 21) | (b >> 11);
        b += c;
        a += ((~d | b) ^ c) + 0xf7537e82 + x[4];
        a = (a << 6) | (a >> 26);
        a += b;
        d += ((~c | a) ^ b) + 0xbd3af235 + x[11];
        d = (d << 10) | (d >> 22);
        d += a;
        c += ((~b | d) ^ a) + 0x2ad7d2bb + x[2];
        c = (c << 15) | (c >> 17);
        c += d;
        b += ((~a | c) ^ d) + 0xeb86d391 + x[9];
        b = (b << 21) | (b >> 11);
        b += c;

        // Adding the results to the starting values carries the state from block to block.
        _abcd[0] += a;
        _abcd[1] += b;
        _abcd[2] += c;
        _abcd[3] += d;
    }

    /// <summary>
    /// Gets the digest.
    /// </summary>
    /// <returns>The digest.</returns>
    public byte[] GetDigest()
    {
        return _digest;
    }

    /// <summary>
    /// Sets the digest.
    /// </summary>
    /// <param name="value">The digest.</param>
    public void SetDigest(byte[] value)
    {
        // Replacing the array changes where the next PadAndFinish writes the digest.
        _digest = value;
    }
}
