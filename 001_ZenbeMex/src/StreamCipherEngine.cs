/*
 * Produces 64-byte keystream blocks from a 16-word state held in sExpandedKey. InitializeState
 * loads words 0–3 through expandKey, key words into 4–11 and the 8-byte IV into 14–15.
 * ResetCounters zeroes words 12–13, which AdvanceCounter treats as a 64-bit block counter with its
 * low half first. SetKey runs MixState on the current state and writes the block into the array it
 * is given, so the counter must be advanced between blocks to get fresh output.
 */
using System;

/// <summary>
/// Stream cipher engine working on a 16-word state with a 64-bit block counter.
/// </summary>
internal sealed class StreamCipherEngine : CipherBase3 {
    public StreamCipherEngine() : base() { }
    public StreamCipherEngine(int rounds) : base(rounds) { }

    /// <summary>
    /// Gets the name of the algorithm
    /// </summary>
    public override string AlgorithmName {
        get {
            // The name is a table string followed by the round count, so 20 rounds end it in 20.
            return StringTable2.Lookup(-2078005073) + rounds.ToString();
        }
    }

    protected override void AdvanceCounter() {
        // Word 12 is the low half; when it wraps from 0xFFFFFFFF to 0, the carry goes into word
        // 13.
        uint temp = ++sExpandedKey[12];
        if (temp == 0) {
            sExpandedKey[13]++;
        }
    }

    /// <summary>
    /// Clear the counter value
    /// </summary>
    protected override void ResetCounters() {
        sExpandedKey[12] =
            sExpandedKey[13] = 0;
    }

    protected override void InitializeState(byte[] key, byte[] iv) {
        // A null key keeps the key words already in the state and only reloads the IV.
        if (key != null) {
            // Only 16- or 32-byte keys are accepted; any other length throws ArgumentException.
            if ((key.Length != 16) && (key.Length != 32)) {
                throw new ArgumentException(AlgorithmName
                                            + StringTable2.Lookup(-2078005030));
            }

            expandKey(key.Length, sExpandedKey, 0);
            EndianBitConverter.ReadUInt32RangeLittleEndian(key, 0, sExpandedKey, 4, 4);
            // For a 16-byte key the offset key.Length - 16 is 0, so the same 16 bytes fill words
            // 4–7 and 8–11; a 32-byte key splits its two halves across them.
            EndianBitConverter.ReadUInt32RangeLittleEndian(key, key.Length - 16, sExpandedKey, 8, 4);
        }

        // Reads 8 bytes, so iv must hold at least 8.
        EndianBitConverter.ReadUInt32RangeLittleEndian(iv, 0, sExpandedKey, 14, 2);
    }

    protected override void SetKey(byte[] key) {
        MixState(rounds, sExpandedKey, key);
    }

    /// <summary>
    /// Works on local copies, so exp is not changed; iV receives the 64-byte output and must hold
    /// at least 64 bytes.
    /// </summary>
    internal static void MixState(int rounds, uint[] exp, byte[] iV) {
        // load the state
        uint a = exp[0];
        uint b = exp[1];
        uint c = exp[2];
        uint d = exp[3];
        uint e = exp[4 + 0];
        uint f = exp[4 + 1];
        uint g = exp[4 + 2];
        uint h = exp[4 + 3];
        uint i = exp[4 * 2 + 0];
        uint j = exp[4 * 2 + 1];
        uint k = exp[4 * 2 + 2];
        uint l = exp[4 * 2 + 3];
        uint m = exp[4 * 3 + 0];
        uint n = exp[4 * 3 + 1];
        uint o = exp[4 * 3 + 2];
        uint p = exp[4 * 3 + 3];

        // Each pass does two rounds: a column round on (a,e,i,m), (b,f,j,n), (c,g,k,o), (d,h,l,p),
        // then a diagonal round on (a,f,k,p), (b,g,l,m), (c,h,i,n), (d,e,j,o). Each step adds,
        // XORs and rotates left by 16, 12, 8 and 7. With 20 rounds that is 10 passes; an odd count
        // such as 7 still runs 4 passes.
        for (int round = rounds; round > 0; round -= 2) {
            a += e;
            m = BitOperations.RotateLeft(m ^ a, 16);
            b += f;
            n = BitOperations.RotateLeft(n ^ b, 16);
            i += m;
            e = BitOperations.RotateLeft(e ^ i, 12);
            j += n;
            f = BitOperations.RotateLeft(f ^ j, 12);
            c += g;
            o = BitOperations.RotateLeft(o ^ c, 16);
            d += h;
            p = BitOperations.RotateLeft(p ^ d, 16);
            k += o;
            g = BitOperations.RotateLeft(g ^ k, 12);
            l += p;
            h = BitOperations.RotateLeft(h ^ l, 12);
            a += e;
            m = BitOperations.RotateLeft(m ^ a, 8);
            b += f;
            n = BitOperations.RotateLeft(n ^ b, 8);
            i += m;
            e = BitOperations.RotateLeft(e ^ i, 7);
            j += n;
            f = BitOperations.RotateLeft(f ^ j, 7);
            c += g;
            o = BitOperations.RotateLeft(o ^ c, 8);
            d += h;
            p = BitOperations.RotateLeft(p ^ d, 8);
            k += o;
            g = BitOperations.RotateLeft(g ^ k, 7);
            l += p;
            h = BitOperations.RotateLeft(h ^ l, 7);
            a += f;
            p = BitOperations.RotateLeft(p ^ a, 16);
            b += g;
            m = BitOperations.RotateLeft(m ^ b, 16);
            c += h;
            n = BitOperations.RotateLeft(n ^ c, 16);
            d += e;
            o = BitOperations.RotateLeft(o ^ d, 16);
            k += p;
            f = BitOperations.RotateLeft(f ^ k, 12);
            l += m;
            g = BitOperations.RotateLeft(g ^ l, 12);
            i += n;
            h = BitOperations.RotateLeft(h ^ i, 12);
            j += o;
            e = BitOperations.RotateLeft(e ^ j, 12);
            a += f;
            p = BitOperations.RotateLeft(p ^ a, 8);
            b += g;
            m = BitOperations.RotateLeft(m ^ b, 8);
            c += h;
            n = BitOperations.RotateLeft(n ^ c, 8);
            d += e;
            o = BitOperations.RotateLeft(o ^ d, 8);
            k += p;
            f = BitOperations.RotateLeft(f ^ k, 7);
            l += m;
            g = BitOperations.RotateLeft(g ^ l, 7);
            i += n;
            h = BitOperations.RotateLeft(h ^ i, 7);
            j += o;
            e = BitOperations.RotateLeft(e ^ j, 7);
        }

        // Each working word is added back to its starting word before output, and the sixteen sums
        // are written little-endian at byte offsets 0 through 60.
        EndianBitConverter.WriteUInt32LittleEndianAt(a + exp[0], iV, 0);
        EndianBitConverter.WriteUInt32LittleEndianAt(b + exp[1], iV, 4);
        EndianBitConverter.WriteUInt32LittleEndianAt(c + exp[2], iV, 8);
        EndianBitConverter.WriteUInt32LittleEndianAt(d + exp[3], iV, 12);
        EndianBitConverter.WriteUInt32LittleEndianAt(e + exp[4], iV, 16);
        EndianBitConverter.WriteUInt32LittleEndianAt(f + exp[5], iV, 20);
        EndianBitConverter.WriteUInt32LittleEndianAt(g + exp[6], iV, 24);
        EndianBitConverter.WriteUInt32LittleEndianAt(h + exp[7], iV, 28);
        EndianBitConverter.WriteUInt32LittleEndianAt(i + exp[8], iV, 32);
        EndianBitConverter.WriteUInt32LittleEndianAt(j + exp[9], iV, 36);
        EndianBitConverter.WriteUInt32LittleEndianAt(k + exp[10], iV, 40);
        EndianBitConverter.WriteUInt32LittleEndianAt(l + exp[11], iV, 44);
        EndianBitConverter.WriteUInt32LittleEndianAt(m + exp[12], iV, 48);
        EndianBitConverter.WriteUInt32LittleEndianAt(n + exp[13], iV, 52);
        EndianBitConverter.WriteUInt32LittleEndianAt(o + exp[14], iV, 56);
        EndianBitConverter.WriteUInt32LittleEndianAt(p + exp[15], iV, 60);
    }
}
