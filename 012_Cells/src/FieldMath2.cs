/// <summary>
/// Does arithmetic on five-word uint arrays, with ten-word arrays holding double-length values. The
/// methods share one pattern: they run a raw step through BitVectorOps or ShiftOps, then apply a
/// correction when that step reports a carry, or when the top word is uint.MaxValue and bvpa
/// against Modulus holds. Five-word results are corrected with the constant 21389. Ten-word results
/// are checked against ReducedModulus and corrected with ReducedComplement. Products and squares go
/// into a ten-word buffer, and ReduceWide then folds that buffer back into five words.
/// </summary>
internal sealed class FieldMath2 {
    internal static readonly uint[] Modulus;
    internal static readonly uint[] ReducedModulus;
    private static readonly uint[] ReducedComplement;
    /// <summary>
    /// The top-word test comes after the carry test and is reached only when the step reported no
    /// carry.
    /// </summary>
    public static void AddMod(uint[] x, uint[] y, uint[] z) {
        if (BitVectorOps.bvox(x, y, z) != 0u || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus))) {
            ShiftOps.ypr(5, 21389u, z);
        }
    }
    public static void SubMod(uint[] xx, uint[] yy, uint[] zz) {
        if (ShiftOps.ypr(10, xx, yy, zz) != 0u || (zz[9] == uint.MaxValue && ShiftOps.ypx(10, zz, ReducedModulus))) {
            if (ShiftOps.ypr(ReducedComplement.Length, ReducedComplement, zz) != 0u) {
                ShiftOps.yps(10, zz, ReducedComplement.Length);
            }
        }
    }
    public static void AddModInPlace(uint[] x, uint[] z) {
        if (ShiftOps.yps(5, x, z) != 0u || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus))) {
            ShiftOps.ypr(5, 21389u, z);
        }
    }
    public static uint[] Reduce(BigNumber2 value) {
        uint[] z = BitVectorOps.bvox(value);
        if (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus)) {
            BitVectorOps.bvpc(Modulus, z);
        }
        return z;
    }
    /// <summary>
    /// For even x, ypr works on x directly. For odd x, Modulus is first added through bvox, and the
    /// carry word from that addition is passed to ypr together with the sum.
    /// </summary>
    public static void HalveMod(uint[] x, uint[] z) {
        if ((x[0] & 1u) == 0u) {
            ShiftOps.ypr(5, x, 0u, z);
            return;
        }
        uint carry = BitVectorOps.bvox(x, Modulus, z);
        ShiftOps.ypr(5, z, carry);
    }
    /// <summary>
    /// The full ten-word product is formed in a scratch buffer from bvoy() before ReduceWide folds
    /// it into z.
    /// </summary>
    public static void MultiplyMod(uint[] x, uint[] y, uint[] z) {
        uint[] product = BitVectorOps.bvoy();
        BitVectorOps.bvoz(x, y, product);
        ReduceWide(product, z);
    }
    public static void MultiplyModInto(uint[] x, uint[] y, uint[] zz) {
        if (BitVectorOps.bvpb(x, y, zz) != 0u || (zz[9] == uint.MaxValue && ShiftOps.ypx(10, zz, ReducedModulus))) {
            if (ShiftOps.ypr(ReducedComplement.Length, ReducedComplement, zz) != 0u) {
                ShiftOps.yps(10, zz, ReducedComplement.Length);
            }
        }
    }
    /// <summary>
    /// When bvoy(x) holds, z is set through bvoz instead of taking Modulus minus x.
    /// </summary>
    public static void NegateMod(uint[] x, uint[] z) {
        if (BitVectorOps.bvoy(x)) {
            BitVectorOps.bvoz(z);
            return;
        }
        BitVectorOps.bvpa(Modulus, x, z);
    }
    public static void ReduceWide(uint[] xx, uint[] z) {
        // Folds words 5 to 9 of xx into the low five words with the constant 21389, then folds the
        // returned carry in once more before the usual final check.
        ulong carry = BitVectorOps.bvox(21389u, xx, 5, xx, 0, z, 0);
        if (BitVectorOps.bvox(21389u, carry, z, 0) != 0u || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus))) {
            ShiftOps.ypr(5, 21389u, z);
        }
    }
    public static void MulSmallMod(uint x, uint[] z) {
        if ((x != 0u && BitVectorOps.bvox(21389u, x, z, 0) != 0u) || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus))) {
            ShiftOps.ypr(5, 21389u, z);
        }
    }
    public static void SquareMod(uint[] x, uint[] z) {
        uint[] square = BitVectorOps.bvoy();
        BitVectorOps.bvpb(x, square);
        ReduceWide(square, z);
    }
    /// <summary>
    /// The first squaring runs before the loop, so n = 3 gives three squarings, while n of 1, 0 or
    /// below gives exactly one.
    /// </summary>
    public static void SquareRepeated(uint[] x, int n, uint[] z) {
        uint[] square = BitVectorOps.bvoy();
        BitVectorOps.bvpb(x, square);
        ReduceWide(square, z);
        while (--n > 0) {
            BitVectorOps.bvpb(z, square);
            ReduceWide(square, z);
        }
    }
    /// <summary>
    /// A nonzero borrow from bvpa triggers ypt with the constant 21389 on z.
    /// </summary>
    public static void SubModChecked(uint[] x, uint[] y, uint[] z) {
        if (BitVectorOps.bvpa(x, y, z) != 0) {
            ShiftOps.ypt(5, 21389u, z);
        }
    }
    /// <summary>
    /// Only a nonzero result from ypv leads to ReducedComplement being applied to the ten words.
    /// </summary>
    public static void AddModChecked(uint[] xx, uint[] yy, uint[] zz) {
        if (ShiftOps.ypv(10, xx, yy, zz) != 0) {
            if (ShiftOps.ypy(ReducedComplement.Length, ReducedComplement, zz) != 0) {
                ShiftOps.ypr(10, zz, ReducedComplement.Length);
            }
        }
    }
    public static void DoubleMod(uint[] x, uint[] z) {
        if (ShiftOps.yps(5, x, 0u, z) != 0u || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Modulus))) {
            ShiftOps.ypr(5, 21389u, z);
        }
    }
}
