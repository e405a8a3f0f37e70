/*
 * Computes a SHA-1 digest of a byte array. ComputeHash feeds the input to Update, which hashes
 * each full 64-byte block with ProcessBlock and keeps any remainder in buffer. PrivateFinality
 * then has Padding append the marker and bit length, and packs the five state words into 20 bytes.
 * The fields state, count, buffer, available and x carry the running hash between these steps, so
 * Init must reset them after each digest and one instance works on one hash at a time.
 */
using System;

internal sealed class Sha1Hasher
{
    /// <summary>
    /// Holds the five chaining words; Init sets the SHA-1 starting values and each block adds into
    /// them.
    /// </summary>
    private uint[] state;
    /// <summary>
    /// Counts the bytes already hashed by ProcessBlock, padding blocks included; Padding adds the
    /// buffered remainder to it to get the message length.
    /// </summary>
    private long count;
    private byte[] buffer;
    /// <summary>
    /// Number of valid bytes at the front of buffer, from 0 to 63.
    /// </summary>
    private int available;
    /// <summary>
    /// Holds the 80-word message schedule, which is reused for every block instead of being
    /// reallocated.
    /// </summary>
    private uint[] x;
    /// <summary>
    /// Holds the last digest; ComputeHash returns this same array.
    /// </summary>
    private byte[] dig;

    public Sha1Hasher()
    {
        state = new uint[5];
        buffer = new byte[64];
        x = new uint[80];
        Init();
    }

    /// <summary>
    /// Empty input is accepted: Update does nothing, and the padding alone forms one 64-byte block.
    /// Init runs after finalizing so that the next call starts from the initial state.
    /// </summary>
    public byte[] ComputeHash(byte[] input)
    {
        if (input == null)
            throw new ArgumentNullException("input");
        Update(input, 0, input.Length);
        dig = PrivateFinality();
        Init();
        return dig;
    }

    /// <summary>
    /// Splits the input into whole 64-byte blocks and a tail. With 100 bytes and an empty buffer,
    /// bytes 0 to 63 are hashed and bytes 64 to 99 are copied to buffer, leaving available at 36.
    /// </summary>
    private void Update(byte[] b, int offset, int len)
    {
        int bufOffset;
        // Bytes left over from an earlier call are topped up first. If the new data still does not
        // complete the block, it is only appended and nothing is hashed.
        if (available != 0)
        {
            if (len < 64 - available)
            {
                Array.Copy(b, offset, buffer, available, len);
                available += len;
                return;
            }

            bufOffset = 64 - available;
            Array.Copy(b, offset, buffer, available, bufOffset);

            ProcessBlock(buffer, 0);
            available = 0;
            offset += bufOffset;
            len -= bufOffset;
        }

        bufOffset = 0;
        // len - len % 64 is the largest multiple of 64 not above len, so only complete blocks are
        // hashed here.
        for (; bufOffset < len - (len % 64); bufOffset += 64)
            ProcessBlock(b, offset + bufOffset);

        if ((len % 64) != 0)
        {
            Array.Copy(b, len - (len % 64) + offset, buffer, 0, (len % 64));
            available = (len % 64);
        }
    }

    /// <summary>
    /// Padding hashes the final one or two blocks, after which state holds the result. Each word is
    /// written most significant byte first, so a word of 0x67452301 gives the bytes 67 45 23 01.
    /// </summary>
    private byte[] PrivateFinality()
    {
        byte[] digest = new byte[20];
        Padding(buffer, 0, available);
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 4; j++)
                digest[i * 4 + j] = (byte) (state[i] >> ((3 - j) * 8));
        return digest;
    }

    /// <summary>
    /// Resets count and available and loads the five SHA-1 starting words. Buffer and x are not
    /// cleared, because available limits what is read from buffer and every block rewrites all 80
    /// words of x.
    /// </summary>
    private void Init()
    {
        count = 0;
        available = 0;
        state[0] = 0x67452301;
        state[1] = 0xefcdab89;
        state[2] = 0x98badcfe;
        state[3] = 0x10325476;
        state[4] = 0xc3d2e1f0;
    }

    /// <summary>
    /// Reads 64 bytes from block starting at offset, so the caller must supply that many.
    /// </summary>
    private void ProcessBlock(byte[] block, int offset)
    {
        count += 64;

        // Loads 16 words big-endian: the bytes 01 02 03 04 become 0x01020304.
        for (int i = 0; i < 16; i++)
        {
            int off = offset + (i << 2);
            x[i] = ((uint) block[off]) << 24 |
                   ((uint) block[off + 1]) << 16 |
                   ((uint) block[off + 2]) << 8 |
                   ((uint) block[off + 3]);
        }
        // Expands the schedule to 80 words; each new word is the XOR of the words 3, 8, 14 and 16
        // places back, rotated left by one bit.
        for (int i = 16; i < 80;)
        {
            uint tmp = x[i - 3] ^ x[i - 8] ^ x[i - 14] ^ x[i - 16];
            uint tmpl = tmp << 1;
            uint tmpr = tmp >> (32 - 1);
            x[i++] = tmpl | tmpr;
        }
        // The 80 steps are written out with the variables renamed in rotation instead of shifted.
        // Each step adds into one variable and rotates another left by 30, cycling through e, d,
        // c, b and a.
        uint a, b, c, d, e;
        a = state[0];
        b = state[1];
        c = state[2];
        d = state[3];
        e = state[4];

        // Steps 0 to 19 use the choice function, written as ((c ^ d) & b) ^ d, which takes c's bit
        // where b has a 1 and d's bit elsewhere.
        e += (((a << 5) | (a >> (32 - 5))) + (((c ^ d) & b) ^ d) + 0x5a827999 + x[0]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (((b ^ c) & a) ^ c) + 0x5a827999 + x[1]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (((a ^ b) & e) ^ b) + 0x5a827999 + x[2]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (((e ^ a) & d) ^ a) + 0x5a827999 + x[3]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (((d ^ e) & c) ^ e) + 0x5a827999 + x[4]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (((c ^ d) & b) ^ d) + 0x5a827999 + x[5]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (((b ^ c) & a) ^ c) + 0x5a827999 + x[6]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (((a ^ b) & e) ^ b) + 0x5a827999 + x[7]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (((e ^ a) & d) ^ a) + 0x5a827999 + x[8]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (((d ^ e) & c) ^ e) + 0x5a827999 + x[9]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (((c ^ d) & b) ^ d) + 0x5a827999 + x[10]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (((b ^ c) & a) ^ c) + 0x5a827999 + x[11]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (((a ^ b) & e) ^ b) + 0x5a827999 + x[12]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (((e ^ a) & d) ^ a) + 0x5a827999 + x[13]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (((d ^ e) & c) ^ e) + 0x5a827999 + x[14]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (((c ^ d) & b) ^ d) + 0x5a827999 + x[15]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (((b ^ c) & a) ^ c) + 0x5a827999 + x[16]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (((a ^ b) & e) ^ b) + 0x5a827999 + x[17]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (((e ^ a) & d) ^ a) + 0x5a827999 + x[18]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (((d ^ e) & c) ^ e) + 0x5a827999 + x[19]);
        c = (c << 30) | (c >> (32 - 30));

        // Steps 20 to 39 use the XOR of the three middle variables with the second round constant.
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0x6ed9eba1 + x[20]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0x6ed9eba1 + x[21]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0x6ed9eba1 + x[22]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0x6ed9eba1 + x[23]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0x6ed9eba1 + x[24]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0x6ed9eba1 + x[25]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0x6ed9eba1 + x[26]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0x6ed9eba1 + x[27]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0x6ed9eba1 + x[28]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0x6ed9eba1 + x[29]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0x6ed9eba1 + x[30]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0x6ed9eba1 + x[31]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0x6ed9eba1 + x[32]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0x6ed9eba1 + x[33]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0x6ed9eba1 + x[34]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0x6ed9eba1 + x[35]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0x6ed9eba1 + x[36]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0x6ed9eba1 + x[37]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0x6ed9eba1 + x[38]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0x6ed9eba1 + x[39]);
        c = (c << 30) | (c >> (32 - 30));

        // Steps 40 to 59 use the majority function: each bit is 1 where at least two of the three
        // inputs have a 1.
        e += (((a << 5) | (a >> (32 - 5))) + ((b & c) | (b & d) | (c & d)) + 0x8f1bbcdc + x[40]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + ((a & b) | (a & c) | (b & c)) + 0x8f1bbcdc + x[41]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + ((e & a) | (e & b) | (a & b)) + 0x8f1bbcdc + x[42]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + ((d & e) | (d & a) | (e & a)) + 0x8f1bbcdc + x[43]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + ((c & d) | (c & e) | (d & e)) + 0x8f1bbcdc + x[44]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + ((b & c) | (b & d) | (c & d)) + 0x8f1bbcdc + x[45]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + ((a & b) | (a & c) | (b & c)) + 0x8f1bbcdc + x[46]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + ((e & a) | (e & b) | (a & b)) + 0x8f1bbcdc + x[47]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + ((d & e) | (d & a) | (e & a)) + 0x8f1bbcdc + x[48]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + ((c & d) | (c & e) | (d & e)) + 0x8f1bbcdc + x[49]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + ((b & c) | (b & d) | (c & d)) + 0x8f1bbcdc + x[50]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + ((a & b) | (a & c) | (b & c)) + 0x8f1bbcdc + x[51]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + ((e & a) | (e & b) | (a & b)) + 0x8f1bbcdc + x[52]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + ((d & e) | (d & a) | (e & a)) + 0x8f1bbcdc + x[53]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + ((c & d) | (c & e) | (d & e)) + 0x8f1bbcdc + x[54]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + ((b & c) | (b & d) | (c & d)) + 0x8f1bbcdc + x[55]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + ((a & b) | (a & c) | (b & c)) + 0x8f1bbcdc + x[56]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + ((e & a) | (e & b) | (a & b)) + 0x8f1bbcdc + x[57]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + ((d & e) | (d & a) | (e & a)) + 0x8f1bbcdc + x[58]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + ((c & d) | (c & e) | (d & e)) + 0x8f1bbcdc + x[59]);
        c = (c << 30) | (c >> (32 - 30));

        // Steps 60 to 79 use XOR again, with the last round constant.
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0xca62c1d6 + x[60]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0xca62c1d6 + x[61]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0xca62c1d6 + x[62]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0xca62c1d6 + x[63]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0xca62c1d6 + x[64]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0xca62c1d6 + x[65]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0xca62c1d6 + x[66]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0xca62c1d6 + x[67]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0xca62c1d6 + x[68]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0xca62c1d6 + x[69]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0xca62c1d6 + x[70]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0xca62c1d6 + x[71]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0xca62c1d6 + x[72]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0xca62c1d6 + x[73]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0xca62c1d6 + x[74]);
        c = (c << 30) | (c >> (32 - 30));
        e += (((a << 5) | (a >> (32 - 5))) + (b ^ c ^ d) + 0xca62c1d6 + x[75]);
        b = (b << 30) | (b >> (32 - 30));
        d += (((e << 5) | (e >> (32 - 5))) + (a ^ b ^ c) + 0xca62c1d6 + x[76]);
        a = (a << 30) | (a >> (32 - 30));
        c += (((d << 5) | (d >> (32 - 5))) + (e ^ a ^ b) + 0xca62c1d6 + x[77]);
        e = (e << 30) | (e >> (32 - 30));
        b += (((c << 5) | (c >> (32 - 5))) + (d ^ e ^ a) + 0xca62c1d6 + x[78]);
        d = (d << 30) | (d >> (32 - 30));
        a += (((b << 5) | (b >> (32 - 5))) + (c ^ d ^ e) + 0xca62c1d6 + x[79]);
        c = (c << 30) | (c >> (32 - 30));

        // Adding instead of assigning carries the previous state into the next block. Like every
        // step above, this relies on unchecked uint addition wrapping modulo 2^32.
        state[0] += a;
        state[1] += b;
        state[2] += c;
        state[3] += d;
        state[4] += e;
    }

    /// <summary>
    /// Builds the padded tail: the leftover bytes, a 0x80 byte, zeros, and then the message length
    /// in bits as 8 big-endian bytes, sized to end on a 64-byte boundary.
    /// </summary>
    private void Padding(byte[] lastBlock, int offset, int bytesInLastBlock)
    {
        // This local count shadows the field and holds the full message length in bytes; the field
        // counts only whole hashed blocks and is a multiple of 64.
        long count = this.count + bytesInLastBlock;
        // Brings data, marker and zeros up to 56 mod 64, and needs at least 1 byte for the 0x80
        // marker. With 3 bytes, padding is 53 and the tail is 64 bytes. With 60 bytes, 56 - 60 =
        // -4 becomes 60 and the tail is 128 bytes; with 56 bytes, 0 becomes 64.
        int padding = 56 - ((int) (count % 64));
        if (padding < 1)
            padding += 64;

        var lastBuffer = new byte[bytesInLastBlock + padding + 8];

        for (int i = 0; i < bytesInLastBlock; i++)
            lastBuffer[i] = lastBlock[i + offset];

        lastBuffer[bytesInLastBlock] = 0x80;

        for (int i = bytesInLastBlock + 1; i < bytesInLastBlock + padding; i++)
            lastBuffer[i] = 0;

        // Taken from the local count before ProcessBlock below adds to the field, so 3 bytes gives
        // 24.
        long bitCount = count * 8;

        WriteLength(bitCount, lastBuffer, bytesInLastBlock + padding);

        ProcessBlock(lastBuffer, 0);

        // The tail is either 64 or 128 bytes long, so a second block is hashed only in the
        // 128-byte case.
        if (bytesInLastBlock + padding + 8 == 128)
            ProcessBlock(lastBuffer, 64);
    }

    /// <summary>
    /// Writes val as 8 bytes, most significant first, into buf[off] through buf[off + 7]; 24
    /// becomes seven zero bytes followed by 0x18.
    /// </summary>
    internal void WriteLength(long val, byte[] buf, int off)
    {
        buf[off++] = (byte) (val >> 56);
        buf[off++] = (byte) (val >> 48);
        buf[off++] = (byte) (val >> 40);
        buf[off++] = (byte) (val >> 32);
        buf[off++] = (byte) (val >> 24);
        buf[off++] = (byte) (val >> 16);
        buf[off++] = (byte) (val >> 8);
        buf[off] = (byte) val;
    }
}
