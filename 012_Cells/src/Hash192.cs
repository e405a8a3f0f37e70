/*
 * Computes a 24-byte digest over a byte stream. Input is gathered into 64-bit little-endian words,
 * and every eight words (64 bytes) go through ProcessBlock. ProcessBlock runs three passes of
 * table-driven rounds over the three state words, with KeySchedule mixing the words between
 * passes. CopyTo pads the input, appends the bit length, emits the state and then resets through
 * Flush. GetNext and SetNext copy the full mid-stream state, so one prefix can be finished in more
 * than one way.
 */
using System;

internal sealed class Hash192 : BlockCipher, IChainable
{
    private static readonly long[] Table1;

    private static readonly long[] Table2;

    private static readonly long[] Table3;

    private static readonly long[] Table4;

    /// <summary>
    /// Eight message words make one 64-byte block. wordOffset counts how many are filled, and
    /// ProcessBlock zeroes all of them after use.
    /// </summary>
    private readonly long[] words = new long[8];

    /// <summary>
    /// The chaining state. Flush loads its fixed starting constants, and CopyTo writes it out
    /// little-endian as the 24-byte result.
    /// </summary>
    private long stateA, stateB, stateC;

    /// <summary>
    /// Total bytes fed in, which Finish turns into the bit length. It is advanced both by WriteByte
    /// and by the whole-word path of WriteBytes.
    /// </summary>
    private long byteCount;

    private int bufferOffset, wordOffset;

    /// <summary>
    /// Collects single bytes until eight are present. bufferOffset is its fill level.
    /// </summary>
    private byte[] buffer = new byte[8];

    public Hash192()
    {
        Flush();
    }

    /// <summary>
    /// Takes over another instance's whole progress through SetNext, so the two can then be fed and
    /// finished independently.
    /// </summary>
    public Hash192(Hash192 a):base()
    {
        SetNext(a);
    }

    public string Description() {
        return StringPool.Lookup(-188383635);
    }

    public int Length() {
        return 24;
    }

    public int Position() {
        return 64;
    }

    /// <summary>
    /// Reads eight bytes starting at b as a little-endian word: bytes 01 02 00 00 00 00 00 00 give
    /// 0x0201. It appends the word and runs a block once all eight words are filled. Clearing
    /// bufferOffset fits both callers, because WriteBytes calls this only while its byte buffer is
    /// empty.
    /// </summary>
    private void ProcessWord(byte[] a, int b) {
        words[wordOffset++] = ((long)(a[b + 7] & 255) << 56)
            | ((long)(a[b + 6] & 255) << 48)
            | ((long)(a[b + 5] & 255) << 40)
            | ((long)(a[b + 4] & 255) << 32)
            | ((long)(a[b + 3] & 255) << 24)
            | ((long)(a[b + 2] & 255) << 16)
            | ((long)(a[b + 1] & 255) << 8)
            | ((long)a[b] & 255);

        if (wordOffset == words.Length) {
            ProcessBlock();
        }
        bufferOffset = 0;
    }

    public void WriteByte(byte a) {
        buffer[bufferOffset++] = a;

        if (bufferOffset == buffer.Length) {
            ProcessWord(buffer, 0);
        }
        byteCount++;
    }

    /// <summary>
    /// Feeds bytes one at a time until the buffer is word-aligned, then takes whole words straight
    /// from a, then buffers the tail. Example: with 3 bytes already buffered and 20 new ones, 5
    /// complete the word, 8 go as one whole word and 7 are buffered. Exactly 8 left at the middle
    /// stage take the byte path instead, because the loop needs more than 8; the outcome is the
    /// same.
    /// </summary>
    public void WriteBytes(byte[] a, int b, int e) {
        while ( bufferOffset != 0 && e > 0) {
            WriteByte(a[b]);
            b++;
            e--;
        }

        while (e > buffer.Length) {
            ProcessWord(a, b);
            b += buffer.Length;
            e -= buffer.Length;
            byteCount += buffer.Length;
        }
        // buffer any remaining bytes
        while (e > 0) {
            WriteByte(a[b]);
            b++;
            e--;
        }
    }

    /// <summary>
    /// XORs the message word into stateC. The bytes of stateC at positions 0, 2, 4 and 6 index the
    /// tables for a value subtracted from stateA, and the bytes at 1, 3, 5 and 7 give a value added
    /// to stateB, which is then multiplied by b. RoundB and RoundC do the same with the three
    /// states rotated.
    /// </summary>
    private void RoundA(long a, long b) {
        this.stateC ^= a;

            this.stateA -= (Table1[(int) stateC & 0xff] 
               ^ Table2[(int) (stateC >> 0x10) & 0xff]
          ^ Table3[(int) (stateC >> 0x20) & 0xff]
          ^ Table4[(int) (stateC >> 0x30) & 0xff]);

            this.stateB += (Table4[(int) (stateC >> 0x8) & 0xff]
          ^ Table3[(int) (stateC >> 0x18) & 0xff]
           ^ Table2[(int) (stateC >> 0x28) & 0xff]
           ^ Table1[(int) (stateC >> 0x38) & 0xff]);

            this.stateB *= b;
    }

    private void RoundB(long a, long b) {
        this.stateA ^= a;

            this.stateB -= (Table1[(int) stateA & 0xff]
          ^ Table2[(int) (stateA >> 0x10) & 0xff]
          ^ Table3[(int) (stateA >> 0x20) & 0xff]
          ^ Table4[(int) (stateA >> 0x30) & 0xff]);

            this.stateC += (Table4[(int) (stateA >> 0x8) & 0xff]
          ^ Table3[(int) (stateA >> 0x18) & 0xff]
          ^ Table2[(int) (stateA >> 0x28) & 0xff]
          ^ Table1[(int) (stateA >> 0x38) & 0xff]);

            this.stateC *= b;
    }

    private void RoundC(long a, long b) {
        this.stateB ^= a;

            this.stateC -= (Table1[(int) stateB & 0xff]
          ^ Table2[(int) (stateB >> 0x10) & 0xff]
          ^ Table3[(int) (stateB >> 0x20) & 0xff]
          ^ Table4[(int) (stateB >> 0x30) & 0xff]);

            this.stateA += (Table4[(int) (stateB >> 0x8) & 0xff]
          ^ Table3[(int) (stateB >> 0x18) & 0xff]
          ^ Table2[(int) (stateB >> 0x28) & 0xff]
          ^ Table1[(int) (stateB >> 0x38) & 0xff]);

            this.stateA *= b;
    }

    /// <summary>
    /// Mixes the eight words in place between passes. Each word takes in the one before it, with
    /// fixed constants at both ends and shifts of 19 and 23 bits, so later passes use words that
    /// depend on the whole block.
    /// </summary>
    private void KeySchedule() {
        this.words[0] -= this.words[7] ^ unchecked((long)(0xA5A5A5A5A5A5A5A5L));
        this.words[1] ^= this.words[0];
        this.words[2] += this.words[1];
        this.words[3] -= this.words[2] ^ ~this.words[1] << 19;
        this.words[4] ^= this.words[3];
        this.words[5] += this.words[4];
        // The ulong cast makes this a logical shift that fills with zeros instead of copying the
        // sign bit.
        this.words[6] -= this.words[5] ^ (long)((ulong)~this.words[4] >> 23);
        this.words[7] ^= this.words[6];
        this.words[0] += this.words[7];
        this.words[1] -= this.words[0] ^ ~this.words[7] << 19;
        this.words[2] ^= this.words[1];
        this.words[3] += this.words[2];
        this.words[4] -= this.words[3] ^ (long)((ulong)~this.words[2] >> 23);
        this.words[5] ^= this.words[4];
        this.words[6] += this.words[5];
        this.words[7] -= this.words[6] ^ unchecked((long)(0x0123456789ABCDEFL));
    }

    /// <summary>
    /// Runs three passes of eight rounds with multipliers 5, 7 and 9, and the round order keeps
    /// rotating across passes. The saved starting state is then folded back in by XOR, subtraction
    /// and addition, so the result depends on both the earlier state and the rounds.
    /// </summary>
    private void ProcessBlock() {
        var a = stateA;
        var b = stateB;
        var e = stateC;

        RoundA(words[0], 5L);
        RoundB(words[1], 5L);
        RoundC(words[2], 5L);
        RoundA(words[3], 5L);
        RoundB(words[4], 5L);
        RoundC(words[5], 5L);
        RoundA(words[6], 5L);
        RoundB(words[7], 5L);

        KeySchedule();

        RoundC(words[0], 7L);
        RoundA(words[1], 7L);
        RoundB(words[2], 7L);
        RoundC(words[3], 7L);
        RoundA(words[4], 7L);
        RoundB(words[5], 7L);
        RoundC(words[6], 7L);
        RoundA(words[7], 7L);

        KeySchedule();

        RoundB(words[0], 9L);
        RoundC(words[1], 9L);
        RoundA(words[2], 9L);
        RoundB(words[3], 9L);
        RoundC(words[4], 9L);
        RoundA(words[5], 9L);
        RoundB(words[6], 9L);
        RoundC(words[7], 9L);

        stateA ^= a;
        stateB -= b;
        stateC += e;

        // The zeroed words matter to Finish, which writes only words[7] and relies on the unfilled
        // words being zero.
        wordOffset = 0;
        var f = 0;
        while (f != words.Length) {
            words[f] = 0L;
            f++;
        }
    }

    private void UnpackWord(long a, byte[] b, int e) {
        b[e + 7] = (byte) (unchecked((long)((ulong)a >> 56)));
        b[e + 6] = (byte) (unchecked((long)((ulong)a >> 48)));
        b[e + 5] = (byte) (unchecked((long)((ulong)a >> 40)));
        b[e + 4] = (byte) (unchecked((long)((ulong)a >> 32)));
        b[e + 3] = (byte) (unchecked((long)((ulong)a >> 24)));
        b[e + 2] = (byte) (unchecked((long)((ulong)a >> 16)));
        b[e + 1] = (byte) (unchecked((long)((ulong)a >> 8)));
        b[e] = (byte) (a);
    }

    private void ProcessLength(long a) {
        this.words[7] = a;
    }

    /// <summary>
    /// The bit count is taken before padding, because the padding bytes go through WriteByte and
    /// would raise byteCount; 3 bytes give 24. Padding is one 0x01 byte, then zeros up to the next
    /// 8-byte boundary, so 3 input bytes get 0x01 and four zeros. The length then overwrites
    /// words[7], and the block is processed however full it is.
    /// </summary>
    private void Finish() {
        var a = unchecked((long)((ulong)(byteCount << 3)));
        WriteByte(unchecked((byte)(1)));
        while (bufferOffset != 0) {
            WriteByte(unchecked((byte)(0)));
        }
        ProcessLength(a);
        ProcessBlock();
    }

    /// <summary>
    /// Finishes the hash and writes stateA, stateB and stateC little-endian to a[b] through a[b +
    /// 23], so a needs 24 free bytes from b. It then resets. To keep a running hash, call GetNext
    /// first.
    /// </summary>
    public int CopyTo(byte[] a, int b) {
        Finish();
        UnpackWord(stateA, a, b);
        UnpackWord(stateB, a, b + 8);
        UnpackWord(stateC, a, b + 16);
        Flush();
        return 24;
    }

    public void Flush() {
        stateA = unchecked((long)0x0123456789ABCDEF);
        stateB = unchecked((long)0xFEDCBA9876543210);
        stateC = unchecked((long)0xF096A5B4C3B2E187);

        wordOffset = 0;
        var a = 0;
        while (a != words.Length) {
            words[a] = 0L;
            a++;
        }
        bufferOffset = 0;
        var b = 0;
        while (b != buffer.Length) {
            buffer[b] = 0;
            b++;
        }
        byteCount = 0L;
    }

    public IChainable GetNext() {
        return new Hash192(this);
    }

    /// <summary>
    /// Copies every field from the given instance into this one; the cast throws
    /// InvalidCastException for any other IChainable. The arrays are copied element by element, so
    /// the two instances do not share storage.
    /// </summary>
    public void SetNext(IChainable a) {
        Hash192 sh = (Hash192)a;

        stateA = sh.stateA;
        stateB = sh.stateB;
        stateC = sh.stateC;
        Array.Copy(sh.words, 0, words, 0, sh.words.Length);
        wordOffset = sh.wordOffset;
        Array.Copy(sh.buffer, 0, buffer, 0, sh.buffer.Length);
        bufferOffset = sh.bufferOffset;
        byteCount = sh.byteCount;
    }
}
