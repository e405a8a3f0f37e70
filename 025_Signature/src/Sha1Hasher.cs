/*
 * Computes a SHA-1 digest of a byte array in managed code. ComputeHash passes the input to
 * HashCore, which hashes every complete 64-byte block with HashBlock and keeps any remainder in
 * _buffer. HashFinal then pads that remainder with the message length, hashes the last one or two
 * blocks, and writes the five state words out as 20 big-endian bytes. The state is reset after
 * each call, so one instance can hash several arrays one after another.
 */
using System;
using System.Security.Cryptography;

internal sealed class Sha1Hasher
{
    /// <summary>
    /// Five 32-bit chaining words. Each HashBlock adds its result into them, and HashFinal
    /// serializes them as the digest.
    /// </summary>
    private readonly uint[] _hashState = new uint[5];
    /// <summary>
    /// Bytes already hashed in complete blocks. HashBlock adds 64 per block, and Padding adds the
    /// buffered tail to get the full message length.
    /// </summary>
    private long _count;
    /// <summary>
    /// Holds input bytes that did not fill a 64-byte block until more data or Padding consumes
    /// them.
    /// </summary>
    private readonly byte[] _buffer = new byte[BlockSize];
    /// <summary>
    /// Number of valid bytes in _buffer, from 0 to 63 between calls.
    /// </summary>
    private int _bufferLength;
    /// <summary>
    /// Message schedule of 80 words, rebuilt by HashBlock for each block.
    /// </summary>
    private readonly uint[] _expandedBuffer = new uint[ExpandedBufferLength];
    /// <summary>
    /// Last digest returned. A new array is allocated on each ComputeHash, so arrays returned
    /// earlier keep their bytes.
    /// </summary>
    private byte[] _hashValue;

    /// <summary>
    /// Starts from the initial state so ComputeHash can be called straight away.
    /// </summary>
    public Sha1Hasher()
    {
        this.InitializeState();
    }

    /// <summary>
    /// A null buffer throws ArgumentNullException. An empty array is valid and hashes as a
    /// zero-length message, giving one padding block.
    /// </summary>
    public byte[] ComputeHash(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        HashCore(buffer, 0, buffer.Length);
        this._hashValue = this.HashFinal();
        // Resetting after the digest is taken clears the count, buffer length and state words, so
        // the next call starts a fresh message instead of continuing this one.
        this.InitializeState();
        return this._hashValue;
    }

    /// <summary>
    /// Splits input into 64-byte blocks. It first tops up any partial block left in _buffer, then
    /// hashes whole blocks straight from rgb, then stores the tail for later.
    /// </summary>
    private void HashCore(byte[] rgb, int ibStart, int cbSize)
    {
        int left;
        if (_bufferLength != 0)
        {
            // If the new bytes cannot complete the buffered block they are only appended. For
            // example, with 10 bytes buffered and 30 new, 30 < 54, so the buffer grows to 40 and
            // nothing is hashed.
            if (cbSize < 64 - _bufferLength)
            {
                Array.Copy((Array) rgb, ibStart, (Array) this._buffer, _bufferLength, cbSize);
                _bufferLength += cbSize;
                return;
            }

            // Otherwise copy just enough bytes to reach 64, hash that block, and move ibStart and
            // cbSize past the consumed input.
            left = 64 - _bufferLength;
            Array.Copy((Array) rgb, ibStart, (Array) this._buffer, _bufferLength, left);
            this.HashBlock(this._buffer, 0);
            _bufferLength = 0;
            ibStart += left;
            cbSize -= left;
        }

        // cbSize - cbSize % 64 is the largest multiple of 64 that fits. For 150 bytes, blocks
        // start at offsets 0 and 64, and 22 bytes remain.
        for (left = 0; left < cbSize - cbSize % 64; left += 64)
        {
            this.HashBlock(rgb, ibStart + left);
        }

        if (cbSize % 64 != 0)
        {
            // The remainder starts right after the last whole block and is stored from index 0,
            // since the buffer is empty at this point.
            Array.Copy((Array) rgb, cbSize - cbSize % 64 + ibStart, (Array) this._buffer, 0, cbSize % 64);
            _bufferLength = cbSize % 64;
        }
    }

    /// <summary>
    /// Pads and hashes the buffered tail, then writes each state word most significant byte first.
    /// A word 0x01020304 becomes bytes 01 02 03 04 in its four-byte slot.
    /// </summary>
    private byte[] HashFinal()
    {
        byte[] array = new byte[20];
        this.Padding(_buffer, 0, _bufferLength);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                array[i * 4 + j] = (byte) (_hashState[i] >> 8 * (3 - j));
            }
        }

        return array;
    }

    private void InitializeState()
    {
        // Clears the counters along with the state words, which is what lets ComputeHash reuse the
        // instance.
        this._count = 0L;
        this._bufferLength = 0;
        // These five words are the standard SHA-1 initial hash values.
        this._hashState[0] = 1732584193u;
        this._hashState[1] = 4023233417u;
        this._hashState[2] = 2562383102u;
        this._hashState[3] = 271733878u;
        this._hashState[4] = 3285377520u;
    }

    /// <summary>
    /// Compresses one 64-byte block starting at ibStart into _hashState. data must hold at least 64
    /// bytes from that offset.
    /// </summary>
    private void HashBlock(byte[] data, int ibStart)
    {
        // Counted before the work is done, so Padding only sees blocks hashed before it runs.
        _count += 64L;
        int i;
        // Reads the block as sixteen big-endian 32-bit words.
        for (i = 0; i < 16; i++)
        {
            int num = ibStart + 4 * i;
            this._expandedBuffer[i] = (uint) (data[num] << 24 | data[num + 1] << 16 | data[num + 2] << 8 | data[num + 3]);
        }

        // Each later word is the XOR of the words 3, 8, 14 and 16 positions back, rotated left by
        // one bit. The two shifts joined by OR form that rotation.
        for (i = 16; i < 80; i++)
        {
            uint num3 = this._expandedBuffer[i - 3] ^ this._expandedBuffer[i - 8] ^ this._expandedBuffer[i - 14] ^ this._expandedBuffer[i - 16];
            uint num4 = num3 << 1;
            uint num5 = num3 >> 0x1f;
            this._expandedBuffer[i] = num4 | num5;
        }

        // Working copies a to e of the state. The 80 steps below are unrolled, and the locals swap
        // roles instead of moving values each step. After every five steps the roles return to
        // their starting places, so after 80 steps num2, num6, num7, num8 and num9 again line up
        // with state words 0 to 4.
        uint num2 = this._hashState[0];
        uint num6 = this._hashState[1];
        uint num7 = this._hashState[2];
        uint num8 = this._hashState[3];
        uint num9 = this._hashState[4];
        // Steps 0 to 19: the updated value gains a rotated left by 5, the choose function ((c ^ d)
        // & b) ^ d, the first round constant and one schedule word. The choose function takes c's
        // bit where b has a one bit and d's bit elsewhere.
        num9 += (num2 << 5 | num2 >> 0x1b) + ((num7 ^ num8) & num6 ^ num8) + 1518500249u + this._expandedBuffer[0];
        // After each step, b is rotated left by 30 bits.
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + ((num6 ^ num7) & num2 ^ num7) + 1518500249u + this._expandedBuffer[1];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + ((num2 ^ num6) & num9 ^ num6) + 1518500249u + this._expandedBuffer[2];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + ((num9 ^ num2) & num8 ^ num2) + 1518500249u + this._expandedBuffer[3];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + ((num8 ^ num9) & num7 ^ num9) + 1518500249u + this._expandedBuffer[4];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + ((num7 ^ num8) & num6 ^ num8) + 1518500249u + this._expandedBuffer[5];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + ((num6 ^ num7) & num2 ^ num7) + 1518500249u + this._expandedBuffer[6];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + ((num2 ^ num6) & num9 ^ num6) + 1518500249u + this._expandedBuffer[7];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + ((num9 ^ num2) & num8 ^ num2) + 1518500249u + this._expandedBuffer[8];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + ((num8 ^ num9) & num7 ^ num9) + 1518500249u + this._expandedBuffer[9];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + ((num7 ^ num8) & num6 ^ num8) + 1518500249u + this._expandedBuffer[10];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + ((num6 ^ num7) & num2 ^ num7) + 1518500249u + this._expandedBuffer[11];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + ((num2 ^ num6) & num9 ^ num6) + 1518500249u + this._expandedBuffer[12];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + ((num9 ^ num2) & num8 ^ num2) + 1518500249u + this._expandedBuffer[13];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + ((num8 ^ num9) & num7 ^ num9) + 1518500249u + this._expandedBuffer[14];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + ((num7 ^ num8) & num6 ^ num8) + 1518500249u + this._expandedBuffer[15];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + ((num6 ^ num7) & num2 ^ num7) + 1518500249u + this._expandedBuffer[16];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + ((num2 ^ num6) & num9 ^ num6) + 1518500249u + this._expandedBuffer[17];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + ((num9 ^ num2) & num8 ^ num2) + 1518500249u + this._expandedBuffer[18];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + ((num8 ^ num9) & num7 ^ num9) + 1518500249u + this._expandedBuffer[19];
        num7 = num7 << 30 | num7 >> 2;
        // Steps 20 to 39 use the parity function b ^ c ^ d with the second round constant.
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 1859775393u + this._expandedBuffer[20];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 1859775393u + this._expandedBuffer[21];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 1859775393u + this._expandedBuffer[22];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 1859775393u + this._expandedBuffer[23];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 1859775393u + this._expandedBuffer[24];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 1859775393u + this._expandedBuffer[25];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 1859775393u + this._expandedBuffer[26];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 1859775393u + this._expandedBuffer[27];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 1859775393u + this._expandedBuffer[28];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 1859775393u + this._expandedBuffer[29];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 1859775393u + this._expandedBuffer[30];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 1859775393u + this._expandedBuffer[31];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 1859775393u + this._expandedBuffer[32];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 1859775393u + this._expandedBuffer[33];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 1859775393u + this._expandedBuffer[34];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 1859775393u + this._expandedBuffer[35];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 1859775393u + this._expandedBuffer[36];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 1859775393u + this._expandedBuffer[37];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 1859775393u + this._expandedBuffer[38];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 1859775393u + this._expandedBuffer[39];
        num7 = num7 << 30 | num7 >> 2;
        // Steps 40 to 59 use the majority function, which sets a bit wherever at least two of b, c
        // and d have it set, with the third constant.
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 & num7 | num6 & num8 | num7 & num8) + 2400959708u + this._expandedBuffer[40];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 & num6 | num2 & num7 | num6 & num7) + 2400959708u + this._expandedBuffer[41];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 & num2 | num9 & num6 | num2 & num6) + 2400959708u + this._expandedBuffer[42];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 & num9 | num8 & num2 | num9 & num2) + 2400959708u + this._expandedBuffer[43];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 & num8 | num7 & num9 | num8 & num9) + 2400959708u + this._expandedBuffer[44];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 & num7 | num6 & num8 | num7 & num8) + 2400959708u + this._expandedBuffer[45];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 & num6 | num2 & num7 | num6 & num7) + 2400959708u + this._expandedBuffer[46];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 & num2 | num9 & num6 | num2 & num6) + 2400959708u + this._expandedBuffer[47];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 & num9 | num8 & num2 | num9 & num2) + 2400959708u + this._expandedBuffer[48];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 & num8 | num7 & num9 | num8 & num9) + 2400959708u + this._expandedBuffer[49];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 & num7 | num6 & num8 | num7 & num8) + 2400959708u + this._expandedBuffer[50];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 & num6 | num2 & num7 | num6 & num7) + 2400959708u + this._expandedBuffer[51];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 & num2 | num9 & num6 | num2 & num6) + 2400959708u + this._expandedBuffer[52];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 & num9 | num8 & num2 | num9 & num2) + 2400959708u + this._expandedBuffer[53];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 & num8 | num7 & num9 | num8 & num9) + 2400959708u + this._expandedBuffer[54];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 & num7 | num6 & num8 | num7 & num8) + 2400959708u + this._expandedBuffer[55];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 & num6 | num2 & num7 | num6 & num7) + 2400959708u + this._expandedBuffer[56];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 & num2 | num9 & num6 | num2 & num6) + 2400959708u + this._expandedBuffer[57];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 & num9 | num8 & num2 | num9 & num2) + 2400959708u + this._expandedBuffer[58];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 & num8 | num7 & num9 | num8 & num9) + 2400959708u + this._expandedBuffer[59];
        num7 = num7 << 30 | num7 >> 2;
        // Steps 60 to 79 return to the parity function with the fourth constant.
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 3395469782u + this._expandedBuffer[60];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 3395469782u + this._expandedBuffer[61];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 3395469782u + this._expandedBuffer[62];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 3395469782u + this._expandedBuffer[63];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 3395469782u + this._expandedBuffer[64];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 3395469782u + this._expandedBuffer[65];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 3395469782u + this._expandedBuffer[66];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 3395469782u + this._expandedBuffer[67];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 3395469782u + this._expandedBuffer[68];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 3395469782u + this._expandedBuffer[69];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 3395469782u + this._expandedBuffer[70];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 3395469782u + this._expandedBuffer[71];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 3395469782u + this._expandedBuffer[72];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 3395469782u + this._expandedBuffer[73];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 3395469782u + this._expandedBuffer[74];
        num7 = num7 << 30 | num7 >> 2;
        num9 += (num2 << 5 | num2 >> 0x1b) + (num6 ^ num7 ^ num8) + 3395469782u + this._expandedBuffer[75];
        num6 = num6 << 30 | num6 >> 2;
        num8 += (num9 << 5 | num9 >> 0x1b) + (num2 ^ num6 ^ num7) + 3395469782u + this._expandedBuffer[76];
        num2 = num2 << 30 | num2 >> 2;
        num7 += (num8 << 5 | num8 >> 0x1b) + (num9 ^ num2 ^ num6) + 3395469782u + this._expandedBuffer[77];
        num9 = num9 << 30 | num9 >> 2;
        num6 += (num7 << 5 | num7 >> 0x1b) + (num8 ^ num9 ^ num2) + 3395469782u + this._expandedBuffer[78];
        num8 = num8 << 30 | num8 >> 2;
        num2 += (num6 << 5 | num6 >> 0x1b) + (num7 ^ num8 ^ num9) + 3395469782u + this._expandedBuffer[79];
        num7 = num7 << 30 | num7 >> 2;
        // Each working value is added into the chaining state. uint addition wraps modulo 2^32 in
        // the default unchecked context, as the algorithm requires.
        this._hashState[0] += num2;
        this._hashState[1] += num6;
        this._hashState[2] += num7;
        this._hashState[3] += num8;
        this._hashState[4] += num9;
    }

    /// <summary>
    /// Builds the final one or two blocks: the buffered tail, a single 0x80 byte, zeros, then the
    /// 64-bit message length in bits, so the total is a multiple of 64 bytes.
    /// </summary>
    private void Padding(byte[] inputBuffer, int ibStart, int inputCount)
    {
        int num;
        byte[] numArray;
        int i;
        int j;
        // Total message length in bytes: complete blocks already hashed plus the buffered tail.
        long num2 = this._count + inputCount;
        // num is the space for the marker byte and zeros before the length field. A 3-byte message
        // gives 53, so 3 + 53 + 8 = 64 and one block is hashed.
        num = 56 - (int) (num2 % 64L);
        // When the tail leaves no room for the 0x80 byte, an extra block is added. A 60-byte
        // message gives -4 + 64 = 60, so 60 + 60 + 8 = 128 and two blocks are hashed. A 56-byte
        // message gives 0 + 64 = 64.
        if (num < 1)
        {
            num += 0x40;
        }

        numArray = new byte[inputCount + num + 8];
        for (i = 0; i < (uint) inputCount; i++)
        {
            numArray[i] = inputBuffer[i + ibStart];
        }

        numArray[inputCount] = 0x80;
        for (j = inputCount + 1; j < inputCount + num; j++)
        {
            numArray[j] = 0;
        }

        // Shifting left by 3 turns the byte count into bits, so 3 bytes become 24.
        long value = num2 << 3;
        // The length fills the last 8 bytes of the padded array.
        WriteBigEndianLength(value, numArray, inputCount + num);
        this.HashBlock(numArray, 0);
        // The array is always 64 or 128 bytes long, so a second block is hashed only in the
        // 128-byte case.
        if (inputCount + num + 8 == 128)
        {
            this.HashBlock(numArray, 0x40);
        }
    }

    /// <summary>
    /// Writes value as 8 bytes at offset through offset + 7, most significant first. The value 24
    /// becomes seven zero bytes followed by 0x18.
    /// </summary>
    internal void WriteBigEndianLength(long value, byte[] array, int offset)
    {
        array[offset++] = (byte) (value >> 0x38);
        array[offset++] = (byte) (value >> 0x30);
        array[offset++] = (byte) (value >> 40);
        array[offset++] = (byte) (value >> 0x20);
        array[offset++] = (byte) (value >> 0x18);
        array[offset++] = (byte) (value >> 0x10);
        array[offset++] = (byte) (value >> 8);
        array[offset] = (byte) (value >> 0);
    }

    private const int BlockSize = 0x40;
    private const int ExpandedBufferLength = 80;
}
