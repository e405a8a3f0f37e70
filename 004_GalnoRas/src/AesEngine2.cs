/*
 * Encrypts or decrypts single 16-byte blocks with AES, using 32-bit lookup tables. Initialize
 * expands a 16-, 24- or 32-byte key into one four-word round key per round plus one, and sets the
 * direction. When decrypting, it also applies the inverse column mix to the middle round keys.
 * Each Process call loads the block into the four state fields, runs the rounds for the chosen
 * direction and writes the fields back, so those steps share state and must run in that order. The
 * key schedule stays in place across calls.
 */
using System;

internal sealed class AesEngine2 : ICipher
{
    /// <summary>
    /// Static tables shared by all instances and indexed by single bytes. EncryptBlock uses sBox
    /// and t0–t3, DecryptBlock uses inverseSBox and tinv0–tinv3, and GenerateWorkingKey uses sBox
    /// and roundConstants.
    /// </summary>
    private static readonly byte[] sBox;
    private static readonly byte[] inverseSBox;
    private static readonly byte[] roundConstants;
    private static readonly uint[] t0;
    private static readonly uint[] t1;
    private static readonly uint[] t2;
    private static readonly uint[] t3;
    private static readonly uint[] tinv0;
    private static readonly uint[] tinv1;
    private static readonly uint[] tinv2;
    private static readonly uint[] tinv3;
    /// <summary>
    /// Set by GenerateWorkingKey to the key's word count plus six, so 10, 12 or 14.
    /// </summary>
    private int rounds;
    /// <summary>
    /// Round keys indexed [round, column], with rounds + 1 rows; null until Initialize, which
    /// Process checks first.
    /// </summary>
    private uint[,] workingKey;
    /// <summary>
    /// The four little-endian words of the block in flight: UnpackBlock fills them, the round
    /// methods rewrite them in place, and PackBlock writes them out.
    /// </summary>
    private uint c0;
    private uint c1;
    private uint c2;
    private uint c3;
    private bool forEncryption;

    /// <summary>
    /// Rotates right by count bits; with little-endian words, rotating by 8 moves each byte down
    /// one position, e.g. 0x44332211 becomes 0x11443322.
    /// </summary>
    private uint Shift(uint value, int count) 
    {
        return (value >> count) | (value << (32 - count)); 
    }

    /// <summary>
    /// Multiplies all four byte lanes by x in GF(2^8) at once. The first mask drops each byte's top
    /// bit so the shift cannot spill into the next lane. The second mask moves those top bits to
    /// the bottom of each lane, where multiplying by 27 turns each one into that lane's reduction
    /// XOR.
    /// </summary>
    private uint MultiplyByX(uint value) 
    {
        uint num = (value & 2139062143U) << 1;
        uint num2 = (value & 2155905152U) >> 7;
        return num ^ num2 * 27U;
    }

    /// <summary>
    /// Builds the 2x, 4x and 8x multiples of every byte and forms 9x as value ^ 8x. It then
    /// combines 14x, 11x, 13x and 9x with rotations to apply the inverse column mix to one word.
    /// </summary>
    private uint InverseMixColumn(uint value)
    {
        uint num = this.MultiplyByX(value);
        uint num2 = this.MultiplyByX(num);
        uint num3 = this.MultiplyByX(num2);
        uint num4 = value ^ num3;
        return num ^ num2 ^ num3 ^ this.Shift(num ^ num4, 8) ^ this.Shift(num2 ^ num4, 16) ^ this.Shift(num4, 24);
    }

    /// <summary>
    /// Passes each of the four bytes through sBox independently, keeping byte positions.
    /// </summary>
    private uint SubWord(uint value)
    {
        return (uint)(sBox[value & 255U] | sBox[(value >> 8) & 255U] << 8 | sBox[(value >> 16) & 255U] << 16 | sBox[(value >> 24) & 255U] << 24);
    }

    private uint[,] GenerateWorkingKey(byte[] key, bool encrypting)
    {
        // Key length in words. An 18-byte key gives 4 words but fails the second test, since 16 ≠
        // 18; a 20-byte key gives 5 words, which the first test rejects.
        int num = key.Length / 4;
        if ((num != 4 && num != 6 && num != 8) || (num * 4 != key.Length))
        {
            throw new ArgumentException("Key length not 128/192/256 bits.");
        }

        // For a 16-byte key this gives 10 rounds and an 11×4 array of 44 words.
        this.rounds = num + 6;
        uint[,] array = new uint[this.rounds + 1, 4];
        int num2 = 0;
        // Copies the raw key words first; word n goes to row n/4, column n%4, so a 24-byte key
        // fills row 0 and half of row 1.
        for (int i = 0; i < key.Length; i += 4)
        {
            array[num2 >> 2, num2 & 3] = ByteOrderConverter.ReadUInt32LittleEndian(key, i);
            num2++;
        }

        // Each new word is the word num places back XORed with a transformed previous word. At
        // each multiple of num, the previous word is rotated, substituted and XORed with
        // roundConstants[i/num − 1]. For 32-byte keys, words 12, 20, 28 and so on get substitution
        // alone.
        for (int i = num; i < (this.rounds + 1) << 2; i++)
        {
            uint num3 = array[(i - 1) >> 2, (i - 1) & 3];
            if (i % num == 0)
            {
                num3 = this.SubWord(this.Shift(num3, 8)) ^ roundConstants[i / num - 1];
            } else if (num > 6 && i % num == 4)
            {
                num3 = this.SubWord(num3);
            }

            array[i >> 2, i & 3] = array[(i - num) >> 2, (i - num) & 3] ^ num3;
        }

        // Transforming keys 1 to rounds−1 lets DecryptBlock XOR them straight after its tinv
        // lookups; keys 0 and rounds are left as they are.
        if (!encrypting)
        {
            for (int i = 1; i < this.rounds; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    array[i, j] = this.InverseMixColumn(array[i, j]);
                }
            }
        }
        return array;
    }

    public void Initialize(bool encrypting, ICipherParameters parameters)
    {
        if (!(parameters is KeyParameter))
        {
            throw new ArgumentException("invalid parameter passed to AES init - " + parameters.GetType().ToString());
        }
        // Direction and schedule are set together, because a decryption schedule differs from an
        // encryption one.
        this.workingKey = this.GenerateWorkingKey(((KeyParameter)parameters).GetKeyCopy(), encrypting);
        this.forEncryption = encrypting;
    }

    public string Algorithm
    {
        get { return "AES"; }
    }

    public bool IsReusable
    {
        get { return false; }
    }

    public int BlockSize() { return 16; }

    /// <summary>
    /// Handles exactly one 16-byte block per call and returns 16; if either buffer lacks 16 bytes
    /// past its offset, it throws before any state changes.
    /// </summary>
    public int Process(byte[] input, int inOffset, byte[] output, int outOffset)
    {
        if (this.workingKey == null) throw new InvalidOperationException("AES engine not initialised");
        if (inOffset + 16 > input.Length) throw new DataLengthException("input buffer too short");
        if (outOffset + 16 > output.Length) throw new DataLengthException("output buffer too short");
        this.UnpackBlock(input, inOffset);
        if (this.forEncryption)
            this.EncryptBlock(this.workingKey);
        else
            this.DecryptBlock(this.workingKey);
        this.PackBlock(output, outOffset);
        return 16;
    }

    /// <summary>
    /// Each Process call is independent, and the working key persists until the next Initialize.
    /// </summary>
    public void Reset() { }

    private void UnpackBlock(byte[] bytes, int offset)
    {
        this.c0 = ByteOrderConverter.ReadUInt32LittleEndian(bytes, offset);
        this.c1 = ByteOrderConverter.ReadUInt32LittleEndian(bytes, offset + 4);
        this.c2 = ByteOrderConverter.ReadUInt32LittleEndian(bytes, offset + 8);
        this.c3 = ByteOrderConverter.ReadUInt32LittleEndian(bytes, offset + 12);
    }

    private void PackBlock(byte[] bytes, int offset)
    {
        ByteOrderConverter.WriteUInt32LittleEndian(this.c0, bytes, offset);
        ByteOrderConverter.WriteUInt32LittleEndian(this.c1, bytes, offset + 4);
        ByteOrderConverter.WriteUInt32LittleEndian(this.c2, bytes, offset + 8);
        ByteOrderConverter.WriteUInt32LittleEndian(this.c3, bytes, offset + 12);
    }

    private void EncryptBlock(uint[,] key)
    {
        this.c0 ^= key[0, 0];
        this.c1 ^= key[0, 1];
        this.c2 ^= key[0, 2];
        this.c3 ^= key[0, 3];
        int round = 1;
        uint r0, r1, r2, r3;
        // Each pass does two full rounds. With 10 rounds the loop covers rounds 1–8 and exits with
        // round = 9; the next four lines do round 9, and the sBox lines finish with key 10 and no
        // table mix.
        while (round < this.rounds - 1)
        {
            // The top byte needs no mask, because a shift by 24 already leaves 0–255; the source
            // word for each byte follows a diagonal across the state.
            r0 = t0[this.c0 & 255U] ^ t1[(this.c1 >> 8) & 255U] ^ t2[(this.c2 >> 16) & 255U] ^ t3[this.c3 >> 24] ^ key[round, 0];
            r1 = t0[this.c1 & 255U] ^ t1[(this.c2 >> 8) & 255U] ^ t2[(this.c3 >> 16) & 255U] ^ t3[this.c0 >> 24] ^ key[round, 1];
            r2 = t0[this.c2 & 255U] ^ t1[(this.c3 >> 8) & 255U] ^ t2[(this.c0 >> 16) & 255U] ^ t3[this.c1 >> 24] ^ key[round, 2];
            r3 = t0[this.c3 & 255U] ^ t1[(this.c0 >> 8) & 255U] ^ t2[(this.c1 >> 16) & 255U] ^ t3[this.c2 >> 24] ^ key[round++, 3];
            this.c0 = t0[r0 & 255U] ^ t1[(r1 >> 8) & 255U] ^ t2[(r2 >> 16) & 255U] ^ t3[r3 >> 24] ^ key[round, 0];
            this.c1 = t0[r1 & 255U] ^ t1[(r2 >> 8) & 255U] ^ t2[(r3 >> 16) & 255U] ^ t3[r0 >> 24] ^ key[round, 1];
            this.c2 = t0[r2 & 255U] ^ t1[(r3 >> 8) & 255U] ^ t2[(r0 >> 16) & 255U] ^ t3[r1 >> 24] ^ key[round, 2];
            this.c3 = t0[r3 & 255U] ^ t1[(r0 >> 8) & 255U] ^ t2[(r1 >> 16) & 255U] ^ t3[r2 >> 24] ^ key[round++, 3];
        }
        r0 = t0[this.c0 & 255U] ^ t1[(this.c1 >> 8) & 255U] ^ t2[(this.c2 >> 16) & 255U] ^ t3[this.c3 >> 24] ^ key[round, 0];
        r1 = t0[this.c1 & 255U] ^ t1[(this.c2 >> 8) & 255U] ^ t2[(this.c3 >> 16) & 255U] ^ t3[this.c0 >> 24] ^ key[round, 1];
        r2 = t0[this.c2 & 255U] ^ t1[(this.c3 >> 8) & 255U] ^ t2[(this.c0 >> 16) & 255U] ^ t3[this.c1 >> 24] ^ key[round, 2];
        r3 = t0[this.c3 & 255U] ^ t1[(this.c0 >> 8) & 255U] ^ t2[(this.c1 >> 16) & 255U] ^ t3[this.c2 >> 24] ^ key[round++, 3];
        this.c0 = sBox[r0 & 255U] ^ (uint)sBox[(r1 >> 8) & 255U] << 8 ^ (uint)sBox[(r2 >> 16) & 255U] << 16 ^ (uint)sBox[r3 >> 24] << 24 ^ key[round, 0];
        this.c1 = sBox[r1 & 255U] ^ (uint)sBox[(r2 >> 8) & 255U] << 8 ^ (uint)sBox[(r3 >> 16) & 255U] << 16 ^ (uint)sBox[r0 >> 24] << 24 ^ key[round, 1];
        this.c2 = sBox[r2 & 255U] ^ (uint)sBox[(r3 >> 8) & 255U] << 8 ^ (uint)sBox[(r0 >> 16) & 255U] << 16 ^ (uint)sBox[r1 >> 24] << 24 ^ key[round, 2];
        this.c3 = sBox[r3 & 255U] ^ (uint)sBox[(r0 >> 8) & 255U] << 8 ^ (uint)sBox[(r1 >> 16) & 255U] << 16 ^ (uint)sBox[r2 >> 24] << 24 ^ key[round, 3];
    }

    private void DecryptBlock(uint[,] key)
    {
        // Decryption walks down from the last key. With 10 rounds the loop does rounds 9–2 in
        // pairs, leaving round = 1 for the next four lines, and the inverseSBox lines finish with
        // key 0.
        this.c0 ^= key[this.rounds, 0];
        this.c1 ^= key[this.rounds, 1];
        this.c2 ^= key[this.rounds, 2];
        this.c3 ^= key[this.rounds, 3];
        int round = this.rounds - 1;
        uint r0, r1, r2, r3;
        while (round > 1)
        {
            r0 = tinv0[this.c0 & 255U] ^ tinv1[(this.c3 >> 8) & 255U] ^ tinv2[(this.c2 >> 16) & 255U] ^ tinv3[this.c1 >> 24] ^ key[round, 0];
            r1 = tinv0[this.c1 & 255U] ^ tinv1[(this.c0 >> 8) & 255U] ^ tinv2[(this.c3 >> 16) & 255U] ^ tinv3[this.c2 >> 24] ^ key[round, 1];
            r2 = tinv0[this.c2 & 255U] ^ tinv1[(this.c1 >> 8) & 255U] ^ tinv2[(this.c0 >> 16) & 255U] ^ tinv3[this.c3 >> 24] ^ key[round, 2];
            r3 = tinv0[this.c3 & 255U] ^ tinv1[(this.c2 >> 8) & 255U] ^ tinv2[(this.c1 >> 16) & 255U] ^ tinv3[this.c0 >> 24] ^ key[round--, 3];
            this.c0 = tinv0[r0 & 255U] ^ tinv1[(r3 >> 8) & 255U] ^ tinv2[(r2 >> 16) & 255U] ^ tinv3[r1 >> 24] ^ key[round, 0];
            this.c1 = tinv0[r1 & 255U] ^ tinv1[(r0 >> 8) & 255U] ^ tinv2[(r3 >> 16) & 255U] ^ tinv3[r2 >> 24] ^ key[round, 1];
            this.c2 = tinv0[r2 & 255U] ^ tinv1[(r1 >> 8) & 255U] ^ tinv2[(r0 >> 16) & 255U] ^ tinv3[r3 >> 24] ^ key[round, 2];
            this.c3 = tinv0[r3 & 255U] ^ tinv1[(r2 >> 8) & 255U] ^ tinv2[(r1 >> 16) & 255U] ^ tinv3[r0 >> 24] ^ key[round--, 3];
        }
        r0 = tinv0[this.c0 & 255U] ^ tinv1[(this.c3 >> 8) & 255U] ^ tinv2[(this.c2 >> 16) & 255U] ^ tinv3[this.c1 >> 24] ^ key[round, 0];
        r1 = tinv0[this.c1 & 255U] ^ tinv1[(this.c0 >> 8) & 255U] ^ tinv2[(this.c3 >> 16) & 255U] ^ tinv3[this.c2 >> 24] ^ key[round, 1];
        r2 = tinv0[this.c2 & 255U] ^ tinv1[(this.c1 >> 8) & 255U] ^ tinv2[(this.c0 >> 16) & 255U] ^ tinv3[this.c3 >> 24] ^ key[round, 2];
        r3 = tinv0[this.c3 & 255U] ^ tinv1[(this.c2 >> 8) & 255U] ^ tinv2[(this.c1 >> 16) & 255U] ^ tinv3[this.c0 >> 24] ^ key[round, 3];
        this.c0 = inverseSBox[r0 & 255U] ^ (uint)inverseSBox[(r3 >> 8) & 255U] << 8 ^ (uint)inverseSBox[(r2 >> 16) & 255U] << 16 ^ (uint)inverseSBox[r1 >> 24] << 24 ^ key[0, 0];
        this.c1 = inverseSBox[r1 & 255U] ^ (uint)inverseSBox[(r0 >> 8) & 255U] << 8 ^ (uint)inverseSBox[(r3 >> 16) & 255U] << 16 ^ (uint)inverseSBox[r2 >> 24] << 24 ^ key[0, 1];
        this.c2 = inverseSBox[r2 & 255U] ^ (uint)inverseSBox[(r1 >> 8) & 255U] << 8 ^ (uint)inverseSBox[(r0 >> 16) & 255U] << 16 ^ (uint)inverseSBox[r3 >> 24] << 24 ^ key[0, 2];
        this.c3 = inverseSBox[r3 & 255U] ^ (uint)inverseSBox[(r2 >> 8) & 255U] << 8 ^ (uint)inverseSBox[(r1 >> 16) & 255U] << 16 ^ (uint)inverseSBox[r0 >> 24] << 24 ^ key[0, 3];
    }
}
