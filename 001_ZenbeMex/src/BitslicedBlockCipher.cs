/*
 * Shared core of a 16-byte block cipher. Initialize takes a KeyParameter, records the direction
 * and stores the key as expanded by the subclass's ExpandKey. Transform then sends each block to
 * EncryptBlock or DecryptBlock, and it throws if Initialize has not run first. The protected
 * helpers work on a shared register set x0..x3: each SboxSlice method overwrites all four fields
 * with a nonlinear mix of its four word arguments, and LinearTransform rewrites them in place,
 * with InverseLinearTransform exactly undoing it.
 */
using System;

internal abstract class BitslicedBlockCipher : IHashSource {
    /// <summary>
    /// Chooses which block routine Transform calls. Only Initialize sets it.
    /// </summary>
    protected bool encrypting;
    /// <summary>
    /// Stays null until Initialize runs, and Transform treats null as not yet initialised.
    /// </summary>
    protected int[] workingKey;
    /// <summary>
    /// x0..x3 hold the four 32-bit words of block state between helper calls. Every SboxSlice
    /// method overwrites all four and the linear transforms read and rewrite all four, so results
    /// must be read before the next helper call.
    /// </summary>
    protected int x0;
    protected int x1;
    protected int x2;
    protected int x3;
    internal abstract int[] ExpandKey(byte[] key);
    internal abstract void EncryptBlock(byte[] input, int inOffset, byte[] output, int outOffset);
    internal abstract void DecryptBlock(byte[] input, int inOffset, byte[] output, int outOffset);
    internal BitslicedBlockCipher() {
    }
    /// <summary>
    /// 16 bytes is four 32-bit words, matching x0..x3. The same value is reported by GetHashSize
    /// and returned by Transform.
    /// </summary>
    protected static readonly int BlockSizeBytes = 16;
    /// <summary>
    /// A parameter that is not a KeyParameter throws ArgumentException before encrypting or
    /// workingKey change. Calling it again rekeys or switches direction, because both fields are
    /// simply replaced.
    /// </summary>
    public virtual void Initialize(bool forEncryption, ICipherParameters parameters) {
        if (!(parameters is KeyParameter)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077762407) + GetAlgorithmName() + StringTable2.Lookup(-2078004777) + TypeNameFormatter2.akeo(parameters));
        }
        encrypting = forEncryption;
        workingKey = ExpandKey(((KeyParameter)parameters).crcf());
    }
    public virtual string GetAlgorithmName() {
        return StringTable2.Lookup(-2077762370);
    }
    public virtual int GetHashSize() {
        return BlockSizeBytes;
    }
    /// <summary>
    /// Processes exactly one block per call and returns 16 on success.
    /// </summary>
    public int Transform(byte[] input, int inOffset, byte[] output, int outOffset) {
        if (workingKey == null) {
            throw new System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078004800));
        }
        // The input and output buffers, their offsets and the 16-byte size go to two argument
        // checks before either block routine runs.
        ArgumentChecks.daag(input, inOffset, BlockSizeBytes, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOffset, BlockSizeBytes, StringTable2.Lookup(-2076847580));
        if (encrypting) {
            EncryptBlock(input, inOffset, output, outOffset);
        } else {
            DecryptBlock(input, inOffset, output, outOffset);
        }
        return BlockSizeBytes;
    }
    /// <summary>
    /// Only AND, OR, XOR and NOT are used, so each of the 32 bit positions is computed
    /// independently. Bit i of w0..w3 is a 4-bit input and bit i of x0..x3 the 4-bit output, so one
    /// call applies the same 4-bit substitution to 32 columns at once. The arguments are value
    /// copies, so passing the current x0..x3 in is fine even though the fields are overwritten.
    /// </summary>
    protected void SboxSlice0(int w0, int w1, int w2, int w3) {
        int t1 = w0 ^ w3;
        int t2 = w2 ^ t1;
        int t3 = w1 ^ t2;
        // & binds tighter than ^, and ^ tighter than |, so this is (w0 & w3) ^ t3. x3 is read back
        // two lines later, so the order of the assignments matters.
        x3 = w0 & w3 ^ t3;
        int t4 = w0 ^ w1 & t1;
        x2 = t3 ^ (w2 | t4);
        int t5 = x3 & (t2 ^ t4);
        x1 = ~t2 ^ t5;
        x0 = t5 ^ ~t4;
    }
    /// <summary>
    /// Same column-wise scheme as SboxSlice0 with a different substitution, as in all the slices
    /// below. Here x2, x1 and x3 are each read after being written, so reordering the assignments
    /// changes the output.
    /// </summary>
    protected void SboxSlice1(int w0, int w1, int w2, int w3) {
        int t1 = ~w0;
        int t2 = w0 ^ w1;
        int t3 = w3 ^ (t1 | t2);
        int t4 = w2 ^ t3;
        x2 = t2 ^ t4;
        int t5 = t1 ^ w3 & t2;
        x1 = t3 ^ x2 & t5;
        x3 = w0 & t3 ^ (t4 | x1);
        x0 = x3 ^ (t4 ^ t5);
    }
    protected void SboxSlice2(int w0, int w1, int w2, int w3) {
        int t1 = w1 ^ ~w0;
        int t2 = w2 ^ (w0 | t1);
        x2 = w3 ^ t2;
        int t3 = w1 ^ (w3 | t1);
        int t4 = t1 ^ x2;
        x3 = t4 ^ t2 & t3;
        int t5 = t2 ^ t3;
        x1 = x3 ^ t5;
        x0 = t2 ^ t4 & t5;
    }
    protected void SboxSlice3(int w0, int w1, int w2, int w3) {
        int t1 = w1 ^ w3;
        int t2 = w0 ^ w1 & t1;
        int t3 = t1 ^ t2;
        x3 = w2 ^ t3;
        int t4 = w1 ^ t1 & t2;
        int t5 = x3 | t4;
        x1 = t2 ^ t5;
        int t6 = ~x1;
        int t7 = x3 ^ t4;
        x0 = t6 ^ t7;
        x2 = t3 ^ (t6 | t7);
    }
    protected void SboxSlice4(int w0, int w1, int w2, int w3) {
        int t1 = ~w0;
        int t2 = w1 ^ w3;
        int t3, t4;
        int t5 = w2 & t1;
        x0 = t2 ^ t5;
        t3 = w2 ^ t1;
        int t6 = w2 ^ x0;
        t4 = w1 & t6;
        x3 = t3 ^ t4;
        x2 = w0 ^ (w3 | t4) & (x0 | t3);
        x1 = t2 ^ x3 ^ x2 ^ (w3 | t1);
    }
    protected void SboxSlice5(int w0, int w1, int w2, int w3) {
        int t1 = w1 ^ w3;
        int t2, t3, t4, t5;
        int t6 = ~t1;
        t2 = w0 ^ w2;
        t3 = w2 ^ t1;
        int t7 = w1 & t3;
        x0 = t2 ^ t7;
        int t8 = w0 | t6;
        int t9 = w3 ^ t8;
        int t10 = t2 | t9;
        x3 = t1 ^ t10;
        t4 = ~t3;
        t5 = x0 | x3;
        x1 = t4 ^ t5;
        x2 = w3 & t4 ^ (t2 ^ t5);
    }
    protected void SboxSlice6(int w0, int w1, int w2, int w3) {
        int t1;
        int t2 = w0 ^ w1;
        int t10 = w0 & w2;
        int t3 = w0 | w3;
        t1 = w2 ^ w3;
        int t4, t5, t6;
        int t7 = t2 & t3;
        t4 = t10 | t7;
        x2 = t1 ^ t4;
        int t8 = w1 ^ t3;
        t5 = t4 ^ t8;
        int t9 = t1 & t5;
        x0 = t2 ^ t9;
        t6 = x2 & x0;
        x1 = t5 ^ t6;
        x3 = (w1 | w3) ^ (t1 ^ t6);
    }
    protected void SboxSlice7(int w0, int w1, int w2, int w3) {
        int t10 = w0 | w1;
        int t1 = w1 ^ w2;
        int t2, t3, t4, t5;
        int t6 = w1 & t1;
        t2 = w0 ^ t6;
        int t7 = w2 ^ t2;
        t3 = w3 | t2;
        x0 = t1 ^ t3;
        int t8 = t1 | t3;
        t4 = w3 ^ t8;
        x2 = t7 ^ t4;
        t5 = t10 ^ t4;
        int t9 = x0 & t5;
        x3 = t2 ^ t9;
        x1 = x3 ^ (x0 ^ t5);
    }
    protected void SboxSlice8(int w0, int w1, int w2, int w3) {
        int t1 = w0 ^ w3;
        int t2, t3, t4, t5;
        int t6 = w3 & t1;
        t2 = w2 ^ t6;
        t3 = w1 | t2;
        x3 = t1 ^ t3;
        t4 = ~w1;
        int t7 = t1 | t4;
        x0 = t2 ^ t7;
        int t8 = w0 & x0;
        t5 = t1 ^ t4;
        int t9 = t3 & t5;
        x2 = t8 ^ t9;
        x1 = w0 ^ t2 ^ t5 & x2;
    }
    protected void SboxSlice9(int w0, int w1, int w2, int w3) {
        int t1, t2, t3, t4;
        int t5 = w2 | w3;
        int t6 = w0 & t5;
        t1 = w1 ^ t6;
        int t7 = w0 & t1;
        t2 = w2 ^ t7;
        x1 = w3 ^ t2;
        t3 = ~w0;
        int t8 = t2 & x1;
        x3 = t1 ^ t8;
        int t9 = x1 | t3;
        t4 = w3 ^ t9;
        x0 = x3 ^ t4;
        x2 = t1 & t4 ^ (x1 ^ t3);
    }
    protected void SboxSlice10(int w0, int w1, int w2, int w3) {
        int t1;
        int t2 = ~w0;
        int t10 = w0 ^ w1;
        int t3 = w0 ^ w3;
        int t4;
        int t5 = w2 ^ t2;
        int t6 = t10 | t3;
        x0 = t5 ^ t6;
        t1 = w3 & x0;
        int t7 = t10 ^ x0;
        x1 = t1 ^ t7;
        int t8 = t2 | x0;
        int t9 = t10 | t1;
        t4 = t3 ^ t8;
        x2 = t9 ^ t4;
        x3 = w1 ^ t1 ^ x1 & t4;
    }
    protected void SboxSlice11(int w0, int w1, int w2, int w3) {
        int t1 = ~w2;
        int t2, t3, t4, t5;
        int t6 = w1 & t1;
        t2 = w3 ^ t6;
        t3 = w0 & t2;
        int t7 = w1 ^ t1;
        x3 = t3 ^ t7;
        t4 = w1 | x3;
        int t8 = w0 & t4;
        x1 = t2 ^ t8;
        t5 = w0 | w3;
        int t9 = t1 ^ t4;
        x0 = t5 ^ t9;
        x2 = w1 & t5 ^ (t3 | w0 ^ w2);
    }
    protected void SboxSlice12(int w0, int w1, int w2, int w3) {
        int t9 = ~w0;
        int t1;
        int t2 = w0 ^ w3;
        int t3 = w1 ^ t2;
        int t4, t5;
        int t6 = t9 | t2;
        t1 = w2 ^ t6;
        x1 = w1 ^ t1;
        int t7 = t2 | x1;
        t4 = w3 ^ t7;
        int t8 = t1 & t4;
        x2 = t3 ^ t8;
        t5 = t1 ^ t4;
        x0 = x2 ^ t5;
        x3 = ~t1 ^ t3 & t5;
    }
    protected void SboxSlice13(int w0, int w1, int w2, int w3) {
        int t1, t2;
        int t3 = ~w0;
        int t4 = w0 ^ w1;
        t1 = w2 ^ t4;
        int t5, t6;
        int t7 = w2 | t3;
        t2 = w3 ^ t7;
        x1 = t1 ^ t2;
        int t8 = t1 & t2;
        t5 = t4 ^ t8;
        int t9 = w1 | t5;
        x3 = t2 ^ t9;
        t6 = w1 | x3;
        x0 = t5 ^ t6;
        x2 = w3 & t3 ^ (t1 ^ t6);
    }
    protected void SboxSlice14(int w0, int w1, int w2, int w3) {
        int t1 = w1 ^ w2;
        int t2, t3, t4;
        int t5 = w2 & t1;
        t2 = w3 ^ t5;
        t3 = w0 ^ t2;
        int t6 = w3 | t1;
        int t7 = t3 & t6;
        x1 = w1 ^ t7;
        int t8 = t2 | x1;
        int t9 = w0 & t3;
        x3 = t1 ^ t9;
        t4 = t3 ^ t8;
        int t10 = x3 & t4;
        x2 = t2 ^ t10;
        x0 = ~t4 ^ x3 & x2;
    }
    protected void SboxSlice15(int w0, int w1, int w2, int w3) {
        int t1 = w2 | w0 & w1;
        int t2 = w3 & (w0 | w1);
        x3 = t1 ^ t2;
        int t3 = ~w3;
        int t4 = w1 ^ t2;
        int t5 = t4 | x3 ^ t3;
        x1 = w0 ^ t5;
        x0 = w2 ^ t4 ^ (w3 | x1);
        x2 = t1 ^ x1 ^ (x0 ^ w0 & x3);
    }
    /// <summary>
    /// Shifts here (t0 &lt;&lt; 3, x1 &lt;&lt; 7) are plain shifts that drop bits, not rotations,
    /// and they bind tighter than ^. x1 and x3 are finished first because the new x0 and x2 are
    /// built from them.
    /// </summary>
    protected void LinearTransform() {
        int t0 = BitOperations.RotateLeft(x0, 13);
        int t2 = BitOperations.RotateLeft(x2, 3);
        int t1 = x1 ^ t0 ^ t2;
        int t3 = x3 ^ t2 ^ t0 << 3;
        x1 = BitOperations.RotateLeft(t1, 1);
        x3 = BitOperations.RotateLeft(t3, 7);
        x0 = BitOperations.RotateLeft(t0 ^ x1 ^ x3, 5);
        x2 = BitOperations.RotateLeft(t2 ^ x3 ^ x1 << 7, 22);
    }
    /// <summary>
    /// Runs the forward steps backwards. The forward x0 is rotl(t0 ^ x1 ^ x3, 5), so rotr(x0, 5) ^
    /// x1 ^ x3 gives t0 back, and t2 is recovered the same way. Only then can the lossy shifted
    /// terms be recomputed and cancelled to rebuild x3 and x1, before the first rotations are
    /// undone.
    /// </summary>
    protected void InverseLinearTransform() {
        int t2 = BitOperations.RotateRight(x2, 22) ^ x3 ^ x1 << 7;
        int t0 = BitOperations.RotateRight(x0, 5) ^ x1 ^ x3;
        int t3 = BitOperations.RotateRight(x3, 7);
        int t1 = BitOperations.RotateRight(x1, 1);
        x3 = t3 ^ t2 ^ t0 << 3;
        x1 = t1 ^ t0 ^ t2;
        x2 = BitOperations.RotateRight(t2, 3);
        x0 = BitOperations.RotateRight(t0, 13);
    }
}
