/*
 * Computes SHA-1 digests of byte arrays. HashCore streams input in 64-byte blocks, compressing
 * each full block into the five-word state with ProcessCore and keeping any remainder in a buffer.
 * FinalizeHash pads that remainder with the bit length and emits the state as 20 big-endian bytes.
 * ComputeHash runs HashCore, FinalizeHash and Reset in that order, so one instance can hash many
 * inputs in turn. All working state lives in instance fields, so one instance cannot serve
 * concurrent calls.
 */
using System;

class Sha1Hasher
{
    /// <summary>
    /// Five 32-bit chaining words; the final digest is read from these.
    /// </summary>
    private uint[] stateRatio;
    /// <summary>
    /// Bytes already compressed; it stays a multiple of 64 between calls, which ProcessFinalBlock
    /// relies on.
    /// </summary>
    private long count;
    /// <summary>
    /// Partial block waiting for more input; only its first bufferSize bytes are valid.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Ranges from 0 to 63 between calls.
    /// </summary>
    private int bufferSize;
    /// <summary>
    /// Message schedule, fully rewritten for each block.
    /// </summary>
    private uint[] w;
    /// <summary>
    /// Last digest from ComputeHash; the same array is handed to the caller.
    /// </summary>
    private byte[] hash;
    
    public Sha1Hasher()
    {
        stateRatio = new uint[5];
        buffer = new byte[64];
        w = new uint[80];
        // Sets the initial state, so the instance is ready without an explicit Reset.
        Reset();
    }
    
    public byte[] ComputeHash(byte[] inputBytes)
    {
        if (inputBytes == null)
        {
            // A null array is rejected before any state changes.
            throw new ArgumentNullException(StringDecoder.DecodeString(312820252));
        }
        // Any bytes left buffered by earlier HashCore calls are included in this digest.
        HashCore(inputBytes, 0, inputBytes.Length);
        hash = FinalizeHash();
        // Clears the count, buffer length and state so the next call starts a new hash.
        Reset();
        return hash;
    }
    
    public void HashCore(byte[] array, int ibStart, int required)
    {
        // First top up a partly filled buffer, compressing it once it holds 64 bytes.
        if (bufferSize != 0)
        {
            // Too few bytes to complete the block: append them and wait; for example, bufferSize
            // 60 with 3 new bytes gives 63.
            if (required < 64 - bufferSize)
            {
                Array.Copy(array, ibStart, buffer, bufferSize, required);
                bufferSize += required;
                return;
            }
            // Example: bufferSize 60 with 10 bytes copies 4, compresses the block, and leaves 6 to
            // handle below.
            int num = 64 - bufferSize;
            Array.Copy(array, ibStart, buffer, bufferSize, num);
            ProcessCore(buffer, 0);
            bufferSize = 0;
            ibStart += num;
            required -= num;
        }
        // Whole blocks are compressed straight from the caller's array; for example, 150 bytes
        // gives blocks at offsets 0 and 64.
        for (int i = 0; i < required - required % 64; i += 64)
        {
            ProcessCore(array, ibStart + i);
        }
        // The tail that does not fill a block, 22 bytes in the 150 example, is saved at the start
        // of the buffer.
        if (required % 64 != 0)
        {
            Array.Copy(array, required - required % 64 + ibStart, buffer, 0, required % 64);
            bufferSize = required % 64;
        }
    }
    
    protected byte[] FinalizeHash()
    {
        byte[] obj = new byte[20];
        // Pads and compresses the buffered tail before the state is read.
        ProcessFinalBlock(buffer, 0, bufferSize);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Each word is written most significant byte first, so 0x01020304 becomes 01 02 03
                // 04.
                obj[i * 4 + j] = (byte)(stateRatio[i] >> 8 * (3 - j));
            }
        }

        return obj;
    }

    protected void Reset()
    {
        // Old buffer bytes are not cleared; a zero bufferSize makes them ignored.
        count = 0L;
        bufferSize = 0;
        // The five standard SHA-1 initial chaining values.
        stateRatio[0] = 1732584193u;
        stateRatio[1] = 4023233417u;
        stateRatio[2] = 2562383102u;
        stateRatio[3] = 271733878u;
        stateRatio[4] = 3285377520u;
    }

    private void ProcessCore(byte[] array, int k)
    {
        // The block is counted even when called from ProcessFinalBlock; the total is read there
        // before these calls.
        count += 64L;
        // Loads 16 big-endian words from the 64 bytes at offset k; the caller must supply at least
        // 64 bytes there.
        for (int i = 0; i < 16; i++)
        {
            int num = k + i * 4;
            w[i] = ((uint)array[num] << 24) | ((uint)array[num+1] << 16) | ((uint)array[num+2] << 8) | (array[num + 3]);
        }
        // Expands the schedule to 80 words, each the XOR of four earlier words rotated left by one
        // bit.
        for (int i = 16; i < 80; i++)
        {
            uint num2 = w[i - 3] ^ w[i - 8] ^ w[i - 14] ^ w[i - 16];
            // The OR with the top bit shifted down completes the one-bit rotation.
            w[i] = num2 << 1 | ((num2 >> 31) & 1);
        }
        // Work on copies so the state changes only through the additions at the end.
        uint p00 = stateRatio[0];
        uint p2 = stateRatio[1];
        uint p3 = stateRatio[2];
        uint p4 = stateRatio[3];
        uint p5 = stateRatio[4];
        // Steps 0 to 19 use the choose function with the first round constant. The 80 steps are
        // unrolled, so instead of shifting the five variables each step, the code renames their
        // roles and rotates one of them by 30 bits.
        p5 += ((p00 << 5) | (p00 >> 27)) + (((p3 ^ p4) & p2) ^ p4) + 1518500249u + w[0];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (((p2 ^ p3) & p00) ^ p3) + 1518500249u + w[1];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (((p00 ^ p2) & p5) ^ p2) + 1518500249u + w[2];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (((p5 ^ p00) & p4) ^ p00) + 1518500249u + w[3];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (((p4 ^ p5) & p3) ^ p5) + 1518500249u + w[4];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (((p3 ^ p4) & p2) ^ p4) + 1518500249u + w[5];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (((p2 ^ p3) & p00) ^ p3) + 1518500249u + w[6];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (((p00 ^ p2) & p5) ^ p2) + 1518500249u + w[7];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (((p5 ^ p00) & p4) ^ p00) + 1518500249u + w[8];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (((p4 ^ p5) & p3) ^ p5) + 1518500249u + w[9];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (((p3 ^ p4) & p2) ^ p4) + 1518500249u + w[10];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (((p2 ^ p3) & p00) ^ p3) + 1518500249u + w[11];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (((p00 ^ p2) & p5) ^ p2) + 1518500249u + w[12];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (((p5 ^ p00) & p4) ^ p00) + 1518500249u + w[13];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (((p4 ^ p5) & p3) ^ p5) + 1518500249u + w[14];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (((p3 ^ p4) & p2) ^ p4) + 1518500249u + w[15];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (((p2 ^ p3) & p00) ^ p3) + 1518500249u + w[16];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (((p00 ^ p2) & p5) ^ p2) + 1518500249u + w[17];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (((p5 ^ p00) & p4) ^ p00) + 1518500249u + w[18];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (((p4 ^ p5) & p3) ^ p5) + 1518500249u + w[19];
        p3 = (p3 << 30) | (p3 >> 2);
        // Steps 20 to 39 use the XOR of three variables with the second constant.
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 1859775393u + w[20];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 1859775393u + w[21];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 1859775393u + w[22];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 1859775393u + w[23];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 1859775393u + w[24];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 1859775393u + w[25];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 1859775393u + w[26];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 1859775393u + w[27];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 1859775393u + w[28];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 1859775393u + w[29];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 1859775393u + w[30];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 1859775393u + w[31];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 1859775393u + w[32];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 1859775393u + w[33];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 1859775393u + w[34];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 1859775393u + w[35];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 1859775393u + w[36];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 1859775393u + w[37];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 1859775393u + w[38];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 1859775393u + w[39];
        p3 = (p3 << 30) | (p3 >> 2);
        // Steps 40 to 59 use the majority function with the third constant.
        p5 += ((p00 << 5) | (p00 >> 27)) + ((p2 & p3) | (p2 & p4) | (p3 & p4)) + 2400959708u + w[40];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + ((p00 & p2) | (p00 & p3) | (p2 & p3)) + 2400959708u + w[41];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + ((p5 & p00) | (p5 & p2) | (p00 & p2)) + 2400959708u + w[42];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + ((p4 & p5) | (p4 & p00) | (p5 & p00)) + 2400959708u + w[43];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + ((p3 & p4) | (p3 & p5) | (p4 & p5)) + 2400959708u + w[44];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + ((p2 & p3) | (p2 & p4) | (p3 & p4)) + 2400959708u + w[45];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + ((p00 & p2) | (p00 & p3) | (p2 & p3)) + 2400959708u + w[46];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + ((p5 & p00) | (p5 & p2) | (p00 & p2)) + 2400959708u + w[47];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + ((p4 & p5) | (p4 & p00) | (p5 & p00)) + 2400959708u + w[48];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + ((p3 & p4) | (p3 & p5) | (p4 & p5)) + 2400959708u + w[49];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + ((p2 & p3) | (p2 & p4) | (p3 & p4)) + 2400959708u + w[50];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + ((p00 & p2) | (p00 & p3) | (p2 & p3)) + 2400959708u + w[51];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + ((p5 & p00) | (p5 & p2) | (p00 & p2)) + 2400959708u + w[52];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + ((p4 & p5) | (p4 & p00) | (p5 & p00)) + 2400959708u + w[53];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + ((p3 & p4) | (p3 & p5) | (p4 & p5)) + 2400959708u + w[54];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + ((p2 & p3) | (p2 & p4) | (p3 & p4)) + 2400959708u + w[55];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + ((p00 & p2) | (p00 & p3) | (p2 & p3)) + 2400959708u + w[56];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + ((p5 & p00) | (p5 & p2) | (p00 & p2)) + 2400959708u + w[57];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + ((p4 & p5) | (p4 & p00) | (p5 & p00)) + 2400959708u + w[58];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + ((p3 & p4) | (p3 & p5) | (p4 & p5)) + 2400959708u + w[59];
        p3 = (p3 << 30) | (p3 >> 2);
        // Steps 60 to 79 use XOR again with the fourth constant.
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 3395469782u + w[60];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 3395469782u + w[61];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 3395469782u + w[62];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 3395469782u + w[63];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 3395469782u + w[64];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 3395469782u + w[65];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 3395469782u + w[66];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 3395469782u + w[67];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 3395469782u + w[68];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 3395469782u + w[69];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 3395469782u + w[70];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 3395469782u + w[71];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 3395469782u + w[72];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 3395469782u + w[73];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 3395469782u + w[74];
        p3 = (p3 << 30) | (p3 >> 2);
        p5 += ((p00 << 5) | (p00 >> 27)) + (p2 ^ p3 ^ p4) + 3395469782u + w[75];
        p2 = (p2 << 30) | (p2 >> 2);
        p4 += ((p5 << 5) | (p5 >> 27)) + (p00 ^ p2 ^ p3) + 3395469782u + w[76];
        p00 = (p00 << 30) | (p00 >> 2);
        p3 += ((p4 << 5) | (p4 >> 27)) + (p5 ^ p00 ^ p2) + 3395469782u + w[77];
        p5 = (p5 << 30) | (p5 >> 2);
        p2 += ((p3 << 5) | (p3 >> 27)) + (p4 ^ p5 ^ p00) + 3395469782u + w[78];
        p4 = (p4 << 30) | (p4 >> 2);
        p00 += ((p2 << 5) | (p2 >> 27)) + (p3 ^ p4 ^ p5) + 3395469782u + w[79];
        p3 = (p3 << 30) | (p3 >> 2);
        // Adding the block result into the state chains the blocks; uint additions wrap modulo
        // 2^32 as SHA-1 needs, but they would throw in a checked context.
        stateRatio[0] += p00;
        stateRatio[1] += p2;
        stateRatio[2] += p3;
        stateRatio[3] += p4;
        stateRatio[4] += p5;
    }

    private void ProcessFinalBlock(byte[] buffer, int ibStart, int cbSize)
    {
        // Total message length in bytes; count is a multiple of 64 and cbSize is below 64, so num
        // % 64 equals cbSize.
        long num = count + cbSize;
        // The padding bytes (0x80, then zeros) bring the length to 56 mod 64, leaving 8 bytes for
        // the length. At least one padding byte is needed for the 0x80, so 0 becomes 64.
        int num2 = 56 - (int)(num % 64L);
        if (num2 < 1)
        {
            num2 += 64;
        }
        // The padded array is always 64 or 128 bytes: a 20-byte tail gives 20 + 36 + 8 = 64, and a
        // 60-byte tail gives 60 + 60 + 8 = 128.
        byte[] array = new byte[cbSize + num2 + 8];
        for (int i = 0; i < cbSize; i++)
        {
            array[i] = buffer[i + ibStart];
        }
        // The 0x80 byte marks the end of the message; for empty input it is the first byte.
        array[cbSize] = 128;
        for (int j = cbSize + 1; j < cbSize + num2; j++)
        {
            array[j] = 0;
        }
        // The length is stored in bits, so 3 message bytes give 24.
        long value = num << 3;
        WriteBitLength(value, array, cbSize + num2);
        ProcessCore(array, 0);
        // A second block is compressed only when the padding spilled past 64 bytes.
        if (cbSize + num2 + 8 == 128)
        {
            ProcessCore(array, 64);
        }
    }

    /// <summary>
    /// Writes the 64-bit length big-endian into the eight bytes starting at pos; 24 becomes seven
    /// zero bytes, then 0x18.
    /// </summary>
    internal void WriteBitLength(long length, byte[] array, int pos)
    {
        array[pos++] = (byte)(length >> 56);
        array[pos++] = (byte)(length >> 48);
        array[pos++] = (byte)(length >> 40);
        array[pos++] = (byte)(length >> 32);
        array[pos++] = (byte)(length >> 24);
        array[pos++] = (byte)(length >> 16);
        array[pos++] = (byte)(length >> 8);
        array[pos] = (byte)length;
    }
}
