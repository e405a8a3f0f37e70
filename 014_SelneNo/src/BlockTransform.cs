/// <summary>
/// Rebuilds a block of values from the coefficient grid in header.GetWeights() with a two-pass
/// integer inverse transform. TransformBlock runs a 1-D kernel over every row, stores the rounded
/// rows in workMatrix and clamps them, then runs a second kernel down every column and writes the
/// results back into workMatrix. The kernels are a DCT butterfly network, an ADST of 4, 8 or 16
/// points, identity scaling, or a 4-point Walsh-Hadamard, and each works in place on the shared
/// workVector. Both buffers must therefore be set through their setters before TransformBlock is
/// called.
/// </summary>
internal sealed class BlockTransform {
    private readonly int[] cosineTable;
    private readonly int[] rowShiftTable;
    /// <summary>
    /// Scratch line for the 1-D kernels: TransformBlock loads a row or column into it, the kernel
    /// rewrites it in place, and the result is copied out. The 64-point DCT touches indices up to
    /// 63, so the line needs at least max(width, height) entries.
    /// </summary>
    private int[] workVector;
    /// <summary>
    /// Indexed [row][column]. It holds the row-pass output between the passes and the final output
    /// once TransformBlock returns.
    /// </summary>
    private int[][] workMatrix;
    public int[] GetWorkVector() {
        return workVector;
    }
    public void SetWorkVector(int[] value) {
        workVector = value;
    }
    public int[][] GetWorkMatrix() {
        return workMatrix;
    }
    public void SetWorkMatrix(int[][] value) {
        workMatrix = value;
    }
    /// <summary>
    /// Sums and products here and in the kernels sit in checked contexts, so an overflowing
    /// intermediate throws OverflowException instead of wrapping. sizeIndex chooses width and
    /// height through two lookup tables.
    /// </summary>
    public void TransformBlock(int sizeIndex, BlockContext context, EncodedBlock block, ImageHeader7 header) {
        int widthLog2 = LookupTables.GetByteTable20()[sizeIndex];
        int heightLog2 = LookupTables.GetByteTable21()[sizeIndex];
        // Both dimensions are powers of two; for example, widthLog2 3 and heightLog2 4 give an
        // 8-wide, 16-high block.
        int width = 1 << widthLog2;
        int height = 1 << heightLog2;
        // When colorSpace.boba() is true, both passes use shift 0 for their final rounding.
        // Otherwise rows shift by the per-size rowShiftTable entry and columns by 4.
        int rowShift = context.colorSpace.boba() ? 0 : rowShiftTable[sizeIndex];
        int columnShift = context.colorSpace.boba() ? 0 : 4;
        // rowRange and columnRange are bit widths for the HadamardStep clamps and for the clamp
        // after the row pass. columnRange never drops below 16, so if aebl() returns 2 the two
        // ranges are 10 and 16.
        int rowRange = checked(block.buea.aebl() + 8);
        int columnRange = System.Math.Max(checked(block.buea.aebl() + 6), 16);
        for (int row = 0; row < height; row = checked(row + 1)) {
            for (int column = 0; column < width; column = checked(column + 1)) {
                // Only the first 32 rows and columns of the weight grid are read. In a 64-wide
                // block, columns 32 to 63 of each row start as zero.
                if (row < 32 && column < 32) {
                    GetWorkVector()[column] = header.GetWeights()[row, column];
                } else {
                    GetWorkVector()[column] = 0;
                }
            }
            // When one side is exactly twice the other (e.g. 16x8), each input is multiplied by
            // 2896 and has 12 bits rounded away, a factor of 2896/4096, about 0.707. Square and
            // 4:1 blocks are left unscaled.
            if (System.Math.Abs(checked(widthLog2 - heightLog2)) == 1) {
                for (int i = 0; i < width; i = checked(i + 1)) {
                    GetWorkVector()[i] = BitMath.RoundedShiftRight(checked(GetWorkVector()[i] * 2896), 12);
                }
            }
            // The mode sets here differ from those in the column pass, so mode 1 uses DCT on rows
            // and ADST on columns, while mode 2 does the reverse. Modes outside both lists fall
            // through to identity scaling.
            if (context.colorSpace.boba()) {
                InverseWalshHadamard(2);
            } else if (header.GetMode() == 0 || header.GetMode() == 1 || header.GetMode() == 4 || header.GetMode() == 11) {
                InverseDct(widthLog2, rowRange);
            } else if (header.GetMode() == 2 || header.GetMode() == 3 || header.GetMode() == 5 || header.GetMode() == 6 || header.GetMode() == 7 || header.GetMode() == 8 || header.GetMode() == 13 || header.GetMode() == 15) {
                InverseAdst(widthLog2, rowRange);
            } else {
                InverseIdentity(widthLog2);
            }
            for (int column = 0; column < width; column = checked(column + 1)) {
                GetWorkMatrix()[row][column] = BitMath.RoundedShiftRight(GetWorkVector()[column], rowShift);
            }
        }
        // Every row-pass value is clamped to a signed columnRange-bit range before the column
        // pass; with columnRange 16 that range is -32768 to 32767.
        for (int row = 0; row < height; row = checked(row + 1)) {
            for (int column = 0; column < width; column = checked(column + 1)) {
                GetWorkMatrix()[row][column] = checked(BitMath.Clamp(0 - (1 << columnRange - 1), (1 << columnRange - 1) - 1, GetWorkMatrix()[row][column]));
            }
        }
        // Each column is gathered into workVector[0..height-1], transformed and written back over
        // the same column, so later columns still read row-pass values.
        for (int column = 0; column < width; column = checked(column + 1)) {
            for (int row = 0; row < height; row = checked(row + 1)) {
                GetWorkVector()[row] = GetWorkMatrix()[row][column];
            }
            if (context.colorSpace.boba()) {
                InverseWalshHadamard(0);
            } else if (header.GetMode() == 0 || header.GetMode() == 2 || header.GetMode() == 5 || header.GetMode() == 10) {
                InverseDct(heightLog2, columnRange);
            } else if (header.GetMode() == 1 || header.GetMode() == 3 || header.GetMode() == 4 || header.GetMode() == 6 || header.GetMode() == 7 || header.GetMode() == 8 || header.GetMode() == 12 || header.GetMode() == 14) {
                InverseAdst(heightLog2, columnRange);
            } else {
                InverseIdentity(heightLog2);
            }
            for (int row = 0; row < height; row = checked(row + 1)) {
                GetWorkMatrix()[row][column] = BitMath.RoundedShiftRight(GetWorkVector()[row], columnShift);
            }
        }
    }
    /// <summary>
    /// Reverses the low bitCount bits of value and ignores any higher bits. With bitCount 3, 1
    /// (001) becomes 4 (100) and 6 (110) becomes 3 (011).
    /// </summary>
    private static int ReverseBits(int bitCount, int value) {
        int result = 0;
        int bit = 0;
        while (bit < bitCount) {
            int current = value >> bit & 1;
            result = checked(result + (current << bitCount - 1 - bit));
            bit = checked(bit + 1);
        }
        return result;
    }
    /// <summary>
    /// Rotates the pair (workVector[first], workVector[second]) by angle, where 256 units make a
    /// full turn, multiplying by Cosine and Sine and removing 12 bits with RoundedShiftRight. With
    /// flip 1 it rotates and then swaps the two outputs; any other flip value leaves both entries
    /// unchanged.
    /// </summary>
    private void RotateButterfly(int first, int second, int angle, int flip, int range) {
        if (flip == 0) {
            // For angles congruent to 32 mod 64 (32, 96, 160, 224), sine and cosine have equal
            // magnitude, so each output is a sum or difference times one Cosine. For angle 32 this
            // gives first = (x - y)·cos and second = (x + y)·cos, the same result as the general
            // formula below.
            if ((checked(angle - 32) & 63) == 0) {
                int sum = (angle & 64) != 0 ? checked(GetWorkVector()[first] + GetWorkVector()[second]) : checked(GetWorkVector()[first] - GetWorkVector()[second]);
                int other = (angle & 64) != 0 ? checked(0 - GetWorkVector()[first] + GetWorkVector()[second]) : checked(GetWorkVector()[first] + GetWorkVector()[second]);
                // The product is an int computed under checked, so an overflow throws before the
                // value is stored as a double; the double is then cast straight back to int.
                double firstValue = checked(sum * Cosine(angle));
                double secondValue = checked(other * Cosine(angle));
                GetWorkVector()[first] = BitMath.RoundedShiftRight(checked((int)firstValue), 12);
                GetWorkVector()[second] = BitMath.RoundedShiftRight(checked((int)secondValue), 12);
                return;
            }
            double rotatedFirst = checked(GetWorkVector()[first] * Cosine(angle) - GetWorkVector()[second] * Sine(angle));
            double rotatedSecond = checked(GetWorkVector()[first] * Sine(angle) + GetWorkVector()[second] * Cosine(angle));
            GetWorkVector()[first] = BitMath.RoundedShiftRight(checked((int)rotatedFirst), 12);
            GetWorkVector()[second] = BitMath.RoundedShiftRight(checked((int)rotatedSecond), 12);
            return;
        }
        if (flip == 1) {
            RotateButterfly(first, second, angle, 0, range);
            int swap = GetWorkVector()[first];
            GetWorkVector()[first] = GetWorkVector()[second];
            GetWorkVector()[second] = swap;
        }
    }
    /// <summary>
    /// Sum/difference butterfly that saturates to a signed range-bit interval, so range 16 clamps
    /// to -32768..32767. With flip 0, first receives a + b and second receives a - b. With any
    /// other flip the roles swap: second gets b + a and first gets b - a.
    /// </summary>
    private void HadamardStep(int first, int second, int flip, int range) {
        if (flip == 0) {
            int firstValue = GetWorkVector()[first];
            int secondValue = GetWorkVector()[second];
            GetWorkVector()[first] = checked(BitMath.Clamp(0 - (1 << range - 1), (1 << range - 1) - 1, firstValue + secondValue));
            GetWorkVector()[second] = checked(BitMath.Clamp(0 - (1 << range - 1), (1 << range - 1) - 1, firstValue - secondValue));
            return;
        }
        HadamardStep(second, first, 0, range);
    }
    /// <summary>
    /// Treats cosineTable as a quarter wave read only at indices 0..64 and derives the other
    /// quadrants by symmetry. For example, angle 96 returns -cosineTable[32], and angle -32 masks
    /// to index 224 and returns cosineTable[32].
    /// </summary>
    private int Cosine(int angle) {
        int index = angle & 255;
        if (index >= 0) {
            if (index <= 64) {
                return cosineTable[index];
            }
        }
        if (index > 64 && index <= 128) {
            return checked(cosineTable[128 - index] * -1);
        }
        if (index > 128 && index <= 192) {
            return checked(cosineTable[index - 128] * -1);
        }
        return cosineTable[checked(256 - index)];
    }
    /// <summary>
    /// Shifts the angle back a quarter turn (64 units), so Sine(64) reads Cosine(0).
    /// </summary>
    private int Sine(int angle) {
        return Cosine(checked(angle - 64));
    }
    /// <summary>
    /// Reorders the first 2^sizeLog2 entries into bit-reversed order, reading from a full copy so
    /// no entry is overwritten before it is read. For sizeLog2 3, entry 1 takes old entry 4 and
    /// entry 3 takes old entry 6; entries past the block size keep their values.
    /// </summary>
    private void BitReversePermute(int sizeLog2) {
        int[] copy = new int[GetWorkVector().Length];
        System.Array.Copy(GetWorkVector(), copy, GetWorkVector().Length);
        for (int i = 0; i < 1 << sizeLog2; i = checked(i + 1)) {
            GetWorkVector()[i] = copy[ReverseBits(sizeLog2, i)];
        }
    }
    /// <summary>
    /// After the bit-reversed reordering, a fixed sequence of rotation and Hadamard stages runs,
    /// each guarded by the smallest size that needs it, and larger sizes add more stages. Each
    /// stage reads values written by earlier ones, so the order must be kept. A 4-point transform
    /// runs only the two unguarded stages.
    /// </summary>
    private void InverseDct(int sizeLog2, int range) {
        checked {
            BitReversePermute(sizeLog2);
            if (sizeLog2 == 6) {
                for (int i = 0; i < 16; i++) {
                    // This 64-point-only stage pairs entry 32+i with 63-i at angle 63 -
                    // 4·ReverseBits(4, i); for i = 1, ReverseBits gives 8 and the angle is 31.
                    RotateButterfly(32 + i, 63 - i, 63 - 4 * ReverseBits(4, i), 0, range);
                }
            }
            if (sizeLog2 >= 5) {
                for (int i = 0; i < 8; i++) {
                    RotateButterfly(16 + i, 31 - i, 6 + (ReverseBits(3, 7 - i) << 3), 0, range);
                }
            }
            if (sizeLog2 == 6) {
                for (int i = 0; i < 16; i++) {
                    HadamardStep(32 + i * 2, 33 + i * 2, i & 1, range);
                }
            }
            if (sizeLog2 >= 4) {
                for (int i = 0; i < 4; i++) {
                    RotateButterfly(8 + i, 15 - i, 12 + (ReverseBits(2, 3 - i) << 4), 0, range);
                }
            }
            if (sizeLog2 >= 5) {
                for (int i = 0; i < 8; i++) {
                    HadamardStep(16 + 2 * i, 17 + 2 * i, i & 1, range);
                }
            }
            if (sizeLog2 == 6) {
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 2; j++) {
                        RotateButterfly(62 - i * 4 - j, 33 + i * 4 + j, 60 - 16 * ReverseBits(2, i) + 64 * j, 1, range);
                    }
                }
            }
            if (sizeLog2 >= 3) {
                for (int i = 0; i < 2; i++) {
                    RotateButterfly(4 + i, 7 - i, 56 - 32 * i, 0, range);
                }
            }
            if (sizeLog2 >= 4) {
                for (int i = 0; i < 4; i++) {
                    HadamardStep(8 + 2 * i, 9 + 2 * i, i & 1, range);
                }
            }
            if (sizeLog2 >= 5) {
                for (int i = 0; i < 2; i++) {
                    for (int j = 0; j < 2; j++) {
                        RotateButterfly(30 - 4 * i - j, 17 + 4 * i + j, 24 + (j << 6) + (1 - i << 5), 1, range);
                    }
                }
            }
            if (sizeLog2 == 6) {
                for (int i = 0; i < 8; i++) {
                    for (int j = 0; j < 2; j++) {
                        HadamardStep(32 + i * 4 + j, 35 + i * 4 - j, i & 1, range);
                    }
                }
            }
            // This stage runs for every size: pair (0,1) rotates by 32 with the swap, and pair
            // (2,3) rotates by 48 without it.
            for (int i = 0; i < 2; i++) {
                RotateButterfly(2 * i, 2 * i + 1, 32 + 16 * i, 1 - i, range);
            }
            if (sizeLog2 >= 3) {
                for (int i = 0; i < 2; i++) {
                    HadamardStep(4 + 2 * i, 5 + 2 * i, i, range);
                }
            }
            if (sizeLog2 >= 4) {
                for (int i = 0; i < 2; i++) {
                    RotateButterfly(14 - i, 9 + i, 48 + 64 * i, 1, range);
                }
            }
            if (sizeLog2 >= 5) {
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 2; j++) {
                        HadamardStep(16 + 4 * i + j, 19 + 4 * i - j, i & 1, range);
                    }
                }
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 4; j++) {
                    if (sizeLog2 == 6) {
                        RotateButterfly(61 - i * 8 - j, 34 + i * 8 + j, 56 - i * 32 + (j >> 1) * 64, 1, range);
                    }
                }
            }
            // Also unguarded, this stage combines entry 0 with 3 and entry 1 with 2, completing
            // the 4-point core.
            for (int i = 0; i < 2; i++) {
                HadamardStep(i, 3 - i, 0, range);
            }
            if (sizeLog2 >= 3) {
                RotateButterfly(6, 5, 32, 1, range);
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 2; j++) {
                    if (sizeLog2 >= 4) {
                        HadamardStep(8 + 4 * i + j, 11 + 4 * i - j, i, range);
                    }
                }
            }
            for (int i = 0; i < 4; i++) {
                if (sizeLog2 >= 5) {
                    RotateButterfly(29 - i, 18 + i, 48 + (i >> 1) * 64, 1, range);
                }
            }
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    if (sizeLog2 == 6) {
                        HadamardStep(32 + 8 * i + j, 39 + 8 * i - j, i & 1, range);
                    }
                }
            }
            for (int i = 0; i < 4; i++) {
                if (sizeLog2 >= 3) {
                    HadamardStep(i, 7 - i, 0, range);
                }
            }
            for (int i = 0; i < 2; i++) {
                if (sizeLog2 >= 4) {
                    RotateButterfly(13 - i, 10 + i, 32, 1, range);
                }
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 4; j++) {
                    if (sizeLog2 >= 5) {
                        HadamardStep(16 + i * 8 + j, 23 + i * 8 - j, i, range);
                    }
                }
            }
            for (int i = 0; i < 8; i++) {
                if (sizeLog2 == 6) {
                    RotateButterfly(59 - i, 36 + i, i < 4 ? 48 : 112, 1, range);
                }
            }
            for (int i = 0; i < 8; i++) {
                if (sizeLog2 >= 4) {
                    HadamardStep(i, 15 - i, 0, range);
                }
            }
            for (int i = 0; i < 4; i++) {
                if (sizeLog2 >= 5) {
                    RotateButterfly(27 - i, 20 + i, 32, 1, range);
                }
            }
            for (int i = 0; i < 8; i++) {
                if (sizeLog2 == 6) {
                    HadamardStep(32 + i, 47 - i, 0, range);
                    HadamardStep(48 + i, 63 - i, 1, range);
                }
            }
            for (int i = 0; i < 16; i++) {
                if (sizeLog2 >= 5) {
                    HadamardStep(i, 31 - i, 0, range);
                }
            }
            for (int i = 0; i < 8; i++) {
                if (sizeLog2 == 6) {
                    RotateButterfly(55 - i, 40 + i, 32, 1, range);
                }
            }
            // The last 64-point stage folds each entry i in 0..31 with entry 63 - i.
            for (int i = 0; i < 32; i++) {
                if (sizeLog2 == 6) {
                    HadamardStep(i, 63 - i, 0, range);
                }
            }
        }
    }
    /// <summary>
    /// Reorders the first 2^sizeLog2 entries from a copy: odd i takes entry i-1 and even i takes
    /// entry size-1-i. For size 8 the new order is old entries 7, 0, 5, 2, 3, 4, 1, 6.
    /// </summary>
    private void AdstInputPermute(int sizeLog2) {
        int size = 1 << sizeLog2;
        int[] copy = new int[GetWorkVector().Length];
        System.Array.Copy(GetWorkVector(), copy, GetWorkVector().Length);
        for (int i = 0; i < size; i = checked(i + 1)) {
            int source = (i & 1) != 0 ? checked(i - 1) : checked(size - i - 1);
            GetWorkVector()[i] = copy[source];
        }
    }
    /// <summary>
    /// Forms a 4-bit source index from XORs of neighbouring bits of i and drops the low 4 -
    /// sizeLog2 bits, so the shift is valid for sizes up to 16. Odd output positions are negated.
    /// </summary>
    private void AdstOutputPermute(int sizeLog2) {
        int size = 1 << sizeLog2;
        int[] copy = new int[GetWorkVector().Length];
        System.Array.Copy(GetWorkVector(), copy, GetWorkVector().Length);
        for (int i = 0; i < size; i = checked(i + 1)) {
            int bit3 = i >> 3 & 1;
            int bit2 = i >> 2 & 1 ^ i >> 3 & 1;
            int bit1 = i >> 1 & 1 ^ i >> 2 & 1;
            // For sizeLog2 3, i = 1 gives 8 >> 1 = 4, so the output is -copy[4]; i = 2 gives 12 >>
            // 1 = 6, so the output is copy[6].
            int source = ((i & 1 ^ i >> 1 & 1) << 3 | bit1 << 2 | bit2 << 1 | bit3) >> checked(4 - sizeLog2);
            GetWorkVector()[i] = (i & 1) == 1 ? checked(0 - copy[source]) : copy[source];
        }
    }
    /// <summary>
    /// Computes the 4-point ADST with direct fixed-point multiplies. For inputs x0..x3, the outputs
    /// before the 12-bit rounding are 1321x0+3344x1+3803x2+2482x3, 2482x0+3344x1-1321x2-3803x3,
    /// 3344(x0-x2+x3) and 3803x0-3344x1+2482x2-1321x3.
    /// </summary>
    private void InverseAdst4(int range) {
        int[] products = new int[7];
        int[] output = new int[4];
        products[0] = checked(1321 * GetWorkVector()[0]);
        products[1] = checked(2482 * GetWorkVector()[0]);
        products[2] = checked(3344 * GetWorkVector()[1]);
        products[3] = checked(3803 * GetWorkVector()[2]);
        products[4] = checked(1321 * GetWorkVector()[2]);
        products[5] = checked(2482 * GetWorkVector()[3]);
        products[6] = checked(3803 * GetWorkVector()[3]);
        int combined = checked(GetWorkVector()[0] - GetWorkVector()[2] + GetWorkVector()[3]);
        products[0] = checked(products[0] + products[3]);
        products[1] = checked(products[1] - products[4]);
        // products[3] (3803·x2) has already been added into products[0], so the slot is reused for
        // 3344·x1 and products[2] for the combined term. Moving these lines earlier would lose
        // values.
        products[3] = products[2];
        products[2] = checked(3344 * combined);
        products[0] = checked(products[0] + products[5]);
        products[1] = checked(products[1] - products[6]);
        output[0] = checked(products[0] + products[3]);
        output[1] = checked(products[1] + products[3]);
        output[2] = products[2];
        output[3] = checked(products[0] + products[1]);
        output[3] = checked(output[3] - products[3]);
        GetWorkVector()[0] = BitMath.RoundedShiftRight(output[0], 12);
        GetWorkVector()[1] = BitMath.RoundedShiftRight(output[1], 12);
        GetWorkVector()[2] = BitMath.RoundedShiftRight(output[2], 12);
        GetWorkVector()[3] = BitMath.RoundedShiftRight(output[3], 12);
    }
    /// <summary>
    /// Reorders the input, rotates pairs at angles 60, 44, 28 and 12, then alternates Hadamard and
    /// rotation stages. It ends with rotations by 32 on pairs (2,3) and (6,7) and the signed output
    /// reorder.
    /// </summary>
    private void InverseAdst8(int range) {
        checked {
            AdstInputPermute(3);
            for (int i = 0; i < 4; i++) {
                RotateButterfly(2 * i, 2 * i + 1, 60 - 16 * i, 1, range);
            }
            for (int i = 0; i < 4; i++) {
                HadamardStep(i, 4 + i, 0, range);
            }
            for (int i = 0; i < 2; i++) {
                RotateButterfly(4 + 3 * i, 5 + i, 48 - 32 * i, 1, range);
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 2; j++) {
                    HadamardStep(4 * i + j, 2 + 4 * i + j, 0, range);
                }
            }
            for (int i = 0; i < 2; i++) {
                RotateButterfly(2 + 4 * i, 3 + 4 * i, 32, 1, range);
            }
            AdstOutputPermute(3);
        }
    }
    /// <summary>
    /// Uses the same layout as InverseAdst8 with one more rotation and Hadamard level; the
    /// first-stage angles run 62, 54, ..., 6.
    /// </summary>
    private void InverseAdst16(int range) {
        checked {
            AdstInputPermute(4);
            for (int i = 0; i < 8; i++) {
                RotateButterfly(2 * i, 2 * i + 1, 62 - 8 * i, 1, range);
            }
            for (int i = 0; i < 8; i++) {
                HadamardStep(i, 8 + i, 0, range);
            }
            for (int i = 0; i < 2; i++) {
                RotateButterfly(8 + 2 * i, 9 + 2 * i, 56 - 32 * i, 1, range);
                RotateButterfly(13 + 2 * i, 12 + 2 * i, 8 + 32 * i, 1, range);
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 4; j++) {
                    HadamardStep(8 * i + j, 4 + 8 * i + j, 0, range);
                }
            }
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 2; j++) {
                    RotateButterfly(4 + 8 * i + 3 * j, 5 + 8 * i + j, 48 - 32 * j, 1, range);
                }
            }
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 2; j++) {
                    HadamardStep(4 * i + j, 2 + 4 * i + j, 0, range);
                }
            }
            for (int i = 0; i < 4; i++) {
                RotateButterfly(2 + 4 * i, 3 + 4 * i, 32, 1, range);
            }
            AdstOutputPermute(4);
        }
    }
    /// <summary>
    /// Handles only 4, 8 and 16 points (sizeLog2 2, 3, 4); for any other size, workVector is left
    /// unchanged.
    /// </summary>
    private void InverseAdst(int sizeLog2, int range) {
        if (sizeLog2 == 2) {
            InverseAdst4(range);
            return;
        }
        if (sizeLog2 == 3) {
            InverseAdst8(range);
            return;
        }
        if (sizeLog2 == 4) {
            InverseAdst16(range);
        }
    }
    /// <summary>
    /// Applies a 4-point integer inverse Walsh-Hadamard by lifting on entries 0..3 only, after
    /// shifting each input right by shift (2 in the row pass, 0 in the column pass). Entry 1 is
    /// read into c and entry 3 into b. Input [4, 0, 0, 0] with shift 0 gives e = 2 and output [2,
    /// 2, 2, 2].
    /// </summary>
    private void InverseWalshHadamard(int shift) {
        int a = GetWorkVector()[0] >> shift;
        int c = GetWorkVector()[1] >> shift;
        int d = GetWorkVector()[2] >> shift;
        int b = GetWorkVector()[3] >> shift;
        a = checked(a + c);
        d = checked(d - b);
        int e = checked(a - d) >> 1;
        b = checked(e - b);
        c = checked(e - c);
        a = checked(a - b);
        d = checked(d + c);
        GetWorkVector()[0] = a;
        GetWorkVector()[1] = b;
        GetWorkVector()[2] = c;
        GetWorkVector()[3] = d;
    }
    /// <summary>
    /// Identity kernels only rescale: 4 points by 5793/4096 (about 1.414), 8 by 2, 16 by 11586/4096
    /// (about 2.829) and 32 by 4.
    /// </summary>
    private void Identity4() {
        for (int i = 0; i < 4; i = checked(i + 1)) {
            GetWorkVector()[i] = BitMath.RoundedShiftRight(checked(GetWorkVector()[i] * 5793), 12);
        }
    }
    private void Identity8() {
        for (int i = 0; i < 8; i = checked(i + 1)) {
            GetWorkVector()[i] = checked(GetWorkVector()[i] * 2);
        }
    }
    private void Identity16() {
        for (int i = 0; i < 16; i = checked(i + 1)) {
            GetWorkVector()[i] = BitMath.RoundedShiftRight(checked(GetWorkVector()[i] * 11586), 12);
        }
    }
    private void Identity32() {
        for (int i = 0; i < 32; i = checked(i + 1)) {
            GetWorkVector()[i] = checked(GetWorkVector()[i] * 4);
        }
    }
    /// <summary>
    /// sizeLog2 values 2 to 5 pick a scale; for 64 points or any other size, workVector is left as
    /// it is.
    /// </summary>
    private void InverseIdentity(int sizeLog2) {
        if (sizeLog2 == 2) {
            Identity4();
            return;
        }
        if (sizeLog2 == 3) {
            Identity8();
            return;
        }
        if (sizeLog2 == 4) {
            Identity16();
            return;
        }
        if (sizeLog2 == 5) {
            Identity32();
        }
    }
}
