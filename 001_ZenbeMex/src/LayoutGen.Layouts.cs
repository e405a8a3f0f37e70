/// <summary>
/// Multiplies or squares 16-word unsigned integers into 32-word results by splitting each input
/// into two 8-word halves, and XORs fixed 512-bit blocks held as 16 uints or 8 ulongs. The multiply
/// paths follow a Karatsuba-style three-product split. Both half products go straight into the
/// result, and their sum is folded into the middle words. A product of half differences then
/// corrects the middle, and the carries gathered along the way are pushed into the top words last.
/// The XOR helpers are unrolled by four, and their offset variants read and write at any start
/// index, so callers must supply arrays long enough past each offset.
/// </summary>
internal static class BlockOps
{
    public static void ComputeMac(uint[] x, uint[] y, uint[] result)
    {
        // Low halves x[0..8)·y[0..8) fill result[0..16); word 0 is least significant, since
        // carries are later pushed upward from word 24.
        BigIntArithmetic.Multiply(x, y, result);
        // High halves x[8..16)·y[8..16) fill result[16..32), so result now holds L + H·2^256 with
        // no overlap between the two products.
        BigIntArithmetic.MultiplyAt(x, 8, y, 8, result, 16);
        // Adds the two inner 8-word blocks into each other so each holds the sum of L's upper half
        // and H's lower half; the carry returned here belongs above word 24.
        uint carryHigh = BigIntArithmetic.AddToEachOther(result, 8, result, 16);
        // With this and the next addition, L + H ends up added in at word 8 without a separate
        // buffer; the carry out of the offset-8 block, plus the earlier one, is passed as carry-in
        // to the offset-16 addition, and everything spilling past word 24 collects in carryHigh.
        uint carryMid = carryHigh + BigIntArithmetic.AddTo(result, 0, result, 8, 0u);
        carryHigh += BigIntArithmetic.AddTo(result, 24, result, 16, carryMid);
        uint[] product;
        uint[] diffX = BigIntArithmetic.Create();
        uint[] diffY = BigIntArithmetic.Create();
        // Each Diff stores the absolute difference of a number's high and low halves and returns a
        // flag for its sign, so the product of the two differences is negative exactly when the
        // two flags differ.
        bool negative = BigIntArithmetic.Diff(x, 8, x, 0, diffX, 0) != BigIntArithmetic.Diff(y, 8, y, 0, diffY, 0);
        product = BigIntArithmetic.CreateWide();
        BigIntArithmetic.Multiply(diffX, diffY, product);
        // The middle needs L + H − (xh−xl)(yh−yl): when that product is negative, subtracting it
        // means adding its magnitude, otherwise the magnitude is subtracted; SubtractFrom's int
        // result is cast to uint so it sums into carryHigh with unsigned wraparound.
        carryHigh += negative
            ? ArrayFactory.AddTo(16, product, 0, result, 8)
            : (uint)ArrayFactory.SubtractFrom(16, product, 0, result, 8);
        // Pushes the collected carry into the 32-word result, starting at word 24.
        ArrayFactory.AddWordAt(32, carryHigh, result, 24);
    }

    public static void ComputeMacPair(uint[] x, uint[] result)
    {
        // Same split as ComputeMac with x as both factors, so the half products become squares.
        BigIntArithmetic.Square(x, result);
        BigIntArithmetic.SquareAt(x, 8, result, 16);
        uint carryHigh = BigIntArithmetic.AddToEachOther(result, 8, result, 16);
        uint carryMid = carryHigh + BigIntArithmetic.AddTo(result, 0, result, 8, 0u);
        carryHigh += BigIntArithmetic.AddTo(result, 24, result, 16, carryMid);
        uint[] diff = BigIntArithmetic.Create();
        BigIntArithmetic.Diff(x, 8, x, 0, diff, 0);
        uint[] square = BigIntArithmetic.CreateWide();
        // A squared difference is never negative, so no sign flag is needed and the correction is
        // always a subtraction.
        BigIntArithmetic.Square(diff, square);
        carryHigh += (uint)ArrayFactory.SubtractFrom(16, square, 0, result, 8);
        ArrayFactory.AddWordAt(32, carryHigh, result, 24);
    }

    public static void XorBlocks(uint[] left, uint[] right, uint[] target)
    {
        // Four passes of four words cover the 16 words of a block.
        for (int i = 0; i < 16; i += 4)
        {
            target[i] = left[i] ^ right[i];
            target[i + 1] = left[i + 1] ^ right[i + 1];
            target[i + 2] = left[i + 2] ^ right[i + 2];
            target[i + 3] = left[i + 3] ^ right[i + 3];
        }
    }

    /// <summary>
    /// Same as XorBlocks but each array is indexed from its own offset, so all three may be parts
    /// of larger arrays.
    /// </summary>
    public static void XorBlocksAt(uint[] left, int leftOffset, uint[] right, int rightOffset, uint[] target, int targetOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[targetOffset + i] = left[leftOffset + i] ^ right[rightOffset + i];
            target[targetOffset + i + 1] = left[leftOffset + i + 1] ^ right[rightOffset + i + 1];
            target[targetOffset + i + 2] = left[leftOffset + i + 2] ^ right[rightOffset + i + 2];
            target[targetOffset + i + 3] = left[leftOffset + i + 3] ^ right[rightOffset + i + 3];
        }
    }

    public static void XorBlocks64(ulong[] left, ulong[] right, ulong[] target)
    {
        // The ulong form covers the same 512 bits in 8 words, so the loop runs twice.
        for (int i = 0; i < 8; i += 4)
        {
            target[i] = left[i] ^ right[i];
            target[i + 1] = left[i + 1] ^ right[i + 1];
            target[i + 2] = left[i + 2] ^ right[i + 2];
            target[i + 3] = left[i + 3] ^ right[i + 3];
        }
    }

    public static void XorBlocks64At(ulong[] left, int leftOffset, ulong[] right, int rightOffset, ulong[] target, int targetOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[targetOffset + i] = left[leftOffset + i] ^ right[rightOffset + i];
            target[targetOffset + i + 1] = left[leftOffset + i + 1] ^ right[rightOffset + i + 1];
            target[targetOffset + i + 2] = left[leftOffset + i + 2] ^ right[rightOffset + i + 2];
            target[targetOffset + i + 3] = left[leftOffset + i + 3] ^ right[rightOffset + i + 3];
        }
    }

    public static void XorInPlace(uint[] left, uint[] right, uint[] target)
    {
        for (int i = 0; i < 16; i += 4)
        {
            // Folds both inputs into the existing target words instead of overwriting them.
            target[i] ^= left[i] ^ right[i];
            target[i + 1] ^= left[i + 1] ^ right[i + 1];
            target[i + 2] ^= left[i + 2] ^ right[i + 2];
            target[i + 3] ^= left[i + 3] ^ right[i + 3];
        }
    }

    public static void XorInPlaceAt(uint[] left, int leftOffset, uint[] right, int rightOffset, uint[] target, int targetOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[targetOffset + i] ^= left[leftOffset + i] ^ right[rightOffset + i];
            target[targetOffset + i + 1] ^= left[leftOffset + i + 1] ^ right[rightOffset + i + 1];
            target[targetOffset + i + 2] ^= left[leftOffset + i + 2] ^ right[rightOffset + i + 2];
            target[targetOffset + i + 3] ^= left[leftOffset + i + 3] ^ right[rightOffset + i + 3];
        }
    }

    public static void XorInPlace64(ulong[] left, ulong[] right, ulong[] target)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[i] ^= left[i] ^ right[i];
            target[i + 1] ^= left[i + 1] ^ right[i + 1];
            target[i + 2] ^= left[i + 2] ^ right[i + 2];
            target[i + 3] ^= left[i + 3] ^ right[i + 3];
        }
    }

    public static void XorInPlace64At(ulong[] left, int leftOffset, ulong[] right, int rightOffset, ulong[] target, int targetOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[targetOffset + i] ^= left[leftOffset + i] ^ right[rightOffset + i];
            target[targetOffset + i + 1] ^= left[leftOffset + i + 1] ^ right[rightOffset + i + 1];
            target[targetOffset + i + 2] ^= left[leftOffset + i + 2] ^ right[rightOffset + i + 2];
            target[targetOffset + i + 3] ^= left[leftOffset + i + 3] ^ right[rightOffset + i + 3];
        }
    }

    /// <summary>
    /// Two-operand form: target ^= source over 16 words.
    /// </summary>
    public static void XorIntoTarget(uint[] source, uint[] target)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[i] ^= source[i];
            target[i + 1] ^= source[i + 1];
            target[i + 2] ^= source[i + 2];
            target[i + 3] ^= source[i + 3];
        }
    }

    public static void XorIntoTargetAt(uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[targetOffset + i] ^= source[sourceOffset + i];
            target[targetOffset + i + 1] ^= source[sourceOffset + i + 1];
            target[targetOffset + i + 2] ^= source[sourceOffset + i + 2];
            target[targetOffset + i + 3] ^= source[sourceOffset + i + 3];
        }
    }

    public static void XorIntoTarget64(ulong[] source, ulong[] target)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[i] ^= source[i];
            target[i + 1] ^= source[i + 1];
            target[i + 2] ^= source[i + 2];
            target[i + 3] ^= source[i + 3];
        }
    }

    public static void XorIntoTarget64At(ulong[] source, int sourceOffset, ulong[] target, int targetOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[targetOffset + i] ^= source[sourceOffset + i];
            target[targetOffset + i + 1] ^= source[sourceOffset + i + 1];
            target[targetOffset + i + 2] ^= source[sourceOffset + i + 2];
            target[targetOffset + i + 3] ^= source[sourceOffset + i + 3];
        }
    }
}
