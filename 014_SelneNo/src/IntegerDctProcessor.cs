/// <summary>
/// Runs a separable two-dimensional integer inverse transform on one block. Transform2D passes each
/// row of stored coefficients through a one-dimensional inverse DCT, ADST, identity scaling or
/// Walsh-Hadamard step, clamps the intermediate values, then treats the columns the same way. Every
/// one-dimensional routine works in place on the shared coefficients buffer, mostly through Rotate
/// and Butterfly on pairs of entries, with products scaled by 4096. Callers must supply both
/// buffers through SetCoefficients and SetOutput before calling Transform2D, because the class
/// never allocates them.
/// </summary>
internal sealed class IntegerDctProcessor {

    /// <summary>
    /// Scratch line for the one-dimensional passes. It holds one row, then one column, so it needs
    /// at least max(width, height) entries.
    /// </summary>
    private int[] coefficients;

    /// <summary>
    /// Block indexed [row][column]. It needs at least height rows of width entries, and after
    /// Transform2D it holds the final values.
    /// </summary>
    private int[][] output;

    /// <summary>
    /// Cosine over a quarter turn in 65 steps, scaled by 4096: index 0 is 4096 and index 64 is 0.
    /// Cosine mirrors this table to cover a full turn of 256 steps.
    /// </summary>
    private readonly int[] cosineTable = new int[65]
    { 4096, 4095, 4091, 4085, 4076, 4065, 4052, 4036, 4017, 3996, 3973,
        3948, 3920, 3889, 3857, 3822, 3784, 3745, 3703, 3659, 3612, 3564,
        3513, 3461, 3406, 3349, 3290, 3229, 3166, 3102, 3035, 2967, 2896,
        2824, 2751, 2675, 2598, 2520, 2440, 2359, 2276, 2191, 2106, 2019,
        1931, 1842, 1751, 1660, 1567, 1474, 1380, 1285, 1189, 1092, 995,
        897, 799, 700, 601, 501, 401, 301, 201, 101,
        0
    };

    /// <summary>
    /// Right shift applied after the row pass, looked up by sizeIndex, so sizeIndex must lie in 0
    /// to 18.
    /// </summary>
    private readonly int[] rowShifts = new int[19]
    { 0, 1, 2, 2, 2, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 2,
        2, 2, 2
    };

    public IntegerDctProcessor(
        ) {
    }

    public int[] GetCoefficients() {
        return this.coefficients;
    }

    public void SetCoefficients(int[] value) {
        this.coefficients = value;
    }

    public int[][] GetOutput() {
        return this.output;
    }

    public void SetOutput(int[][] value) {
        this.output = value;
    }

    public void Transform2D(int sizeIndex, DecoderState4 state, BlockFrame frame, CoefficientResult result) {
        // zss and zst give log2 of the width and height for sizeIndex, as the shifts below show.
        int widthLog = BlockGeometry.zss()[sizeIndex];
        int heightLog = BlockGeometry.zst()[sizeIndex];
        int width = 1 << widthLog;
        int height = 1 << heightLog;
        // The Walsh-Hadamard path skips both output shifts; instead it applies its own input shift
        // inside InverseWalshHadamard.
        int rowShift = (state.Extension.acxw() ? 0 : this.rowShifts[sizeIndex]);
        int columnShift = (state.Extension.acxw() ? 0 : 4);
        // Row butterflies clamp to adee() + 8 bits, and columns clamp to adee() + 6 bits but never
        // fewer than 16. With adee() = 8 both ranges are 16 bits, so the limits are -32768 and
        // 32767.
        int rowRange = frame.cmiz.adee() + 8;
        int columnRange = System.Math.Max(frame.cmiz.adee() + 6, 16);
        for (int i = 0; i < height; ++i) {
            for (int j = 0; j < width; ++j) {
                // Only the top-left 32 by 32 corner of stored coefficients is read; positions
                // beyond it in 64-wide or 64-high blocks are fed in as zero.
                if (i < 32 && j < 32) {
                    this.GetCoefficients()[j] = result.aoeo()[i, j];
                } else {
                    this.GetCoefficients()[j] = 0;
                }
            }
            // For 2:1 blocks such as 16 by 8, each input is first multiplied by 2896/4096, which
            // is cosineTable[32] and about 0.707.
            if (System.Math.Abs(widthLog - heightLog) == 1) {
                for (int j = 0; j < width; ++j) {
                    this.GetCoefficients()[j] = IntMath2.RoundShift(this.GetCoefficients()[j] * 2896, 12);
                }
            }
            // The aoeq() code picks the row kernel, and the column kernel below groups the same
            // codes differently, so code 1, for example, means DCT on rows but ADST on columns.
            if (state.Extension.acxw()) {
                this.InverseWalshHadamard(2);
            } else if (result.aoeq() == 0 || result.aoeq() == 1 || result.aoeq() == 4 || result.aoeq() == 11) {
                this.InverseDct(widthLog, rowRange);
            } else if (result.aoeq() == 2 || result.aoeq() == 3 || result.aoeq() == 5 || result.aoeq() == 6 || result.aoeq() == 7 || result.aoeq() == 8 || result.aoeq() == 13 || result.aoeq() == 15) {
                this.InverseAdst(widthLog, rowRange);
            } else {
                this.InverseIdentity(widthLog);
            }
            for (int j = 0; j < width; ++j) {
                this.GetOutput()[i][j] = IntMath2.RoundShift(this.GetCoefficients()[j], rowShift);
            }
        }
        // Intermediate values are clamped to the signed columnRange-bit range before the column
        // pass reads them.
        for (int i = 0; i < height; ++i) {
            for (int j = 0; j < width; ++j) {
                this.GetOutput()[i][j] = IntMath2.Clamp(-(1 << columnRange - 1), (1 << columnRange - 1) - 1, this.GetOutput()[i][j]);
            }
        }
        // Columns are copied into the start of the same coefficients buffer, so the buffer must
        // also hold height entries.
        for (int j = 0; j < width; ++j) {
            for (int i = 0; i < height; ++i) {
                this.GetCoefficients()[i] = this.GetOutput()[i][j];
            }
            if (state.Extension.acxw()) {
                this.InverseWalshHadamard(0);
            } else if (result.aoeq() == 0 || result.aoeq() == 2 || result.aoeq() == 5 || result.aoeq() == 10) {
                this.InverseDct(heightLog, columnRange);
            } else if (result.aoeq() == 1 || result.aoeq() == 3 || result.aoeq() == 4 || result.aoeq() == 6 || result.aoeq() == 7 || result.aoeq() == 8 || result.aoeq() == 12 || result.aoeq() == 14) {
                this.InverseAdst(heightLog, columnRange);
            } else {
                this.InverseIdentity(heightLog);
            }
            for (int i = 0; i < height; ++i) {
                this.GetOutput()[i][j] = IntMath2.RoundShift(this.GetCoefficients()[i], columnShift);
            }
        }
    }

    /// <summary>
    /// Reverses the lowest bits bits of value: with bits 3, value 1 (001) gives 4 (100) and value 6
    /// (110) gives 3 (011).
    /// </summary>
    private static int ReverseBits(int bits, int value) {
        int reversed = 0;
        for (int i = 0; i < bits; ++i) {
            int bit = value >> i & 1;
            reversed += bit << bits - 1 - i;
        }
        return reversed;
    }

    /// <summary>
    /// Rotates the pair (x, y) at first and second by angle, counted in 1/256 of a turn: x' = x cos
    /// - y sin and y' = x sin + y cos, each passed through RoundShift by 12 bits. flip 1 does the
    /// same and then swaps the two results; any other flip value changes nothing.
    /// </summary>
    private void Rotate(int first, int second, int angle, int flip, int range) {
        if (flip == 0) {
            // When angle is 32 more than a multiple of 64, |cos| equals |sin|, so the same
            // products come from one multiply of a sum or difference. For angle 96, Cosine gives
            // -2896 and t0 = x + y, so x' = -2896(x + y), which matches x cos - y sin.
            if ((angle - 32 & 63) == 0) {
                int t0 = (((angle & 64) != 0) ? (this.GetCoefficients()[first] + this.GetCoefficients()[second]) : (this.GetCoefficients()[first] - this.GetCoefficients()[second]));
                int t1 = (((angle & 64) != 0) ? (-this.GetCoefficients()[first] + this.GetCoefficients()[second]) : (this.GetCoefficients()[first] + this.GetCoefficients()[second]));
                double r0 = t0 * this.Cosine(angle);
                double r1 = t1 * this.Cosine(angle);
                this.GetCoefficients()[first] = IntMath2.RoundShift((int)r0, 12);
                this.GetCoefficients()[second] = IntMath2.RoundShift((int)r1, 12);
            } else {
                double r0 = this.GetCoefficients()[first] * this.Cosine(angle) - this.GetCoefficients()[second] * this.Sine(angle);
                double r1 = this.GetCoefficients()[first] * this.Sine(angle) + this.GetCoefficients()[second] * this.Cosine(angle);
                this.GetCoefficients()[first] = IntMath2.RoundShift((int)r0, 12);
                this.GetCoefficients()[second] = IntMath2.RoundShift((int)r1, 12);
            }
        } else if (flip == 1) {
            this.Rotate(first, second, angle, 0, range);
            int temp = this.GetCoefficients()[first];
            this.GetCoefficients()[first] = this.GetCoefficients()[second];
            this.GetCoefficients()[second] = temp;
        }
    }

    /// <summary>
    /// With flip 0, first gets a + b and second gets a - b; any other flip gives first b - a and
    /// second a + b. Each result is clamped to a signed range-bit integer, so range 16 limits it to
    /// -32768..32767.
    /// </summary>
    private void Butterfly(int first, int second, int flip, int range) {
        if (flip == 0) {
            int left = this.GetCoefficients()[first];
            int right = this.GetCoefficients()[second];
            this.GetCoefficients()[first] = IntMath2.Clamp(-(1 << range - 1), (1 << range - 1) - 1, left + right);
            this.GetCoefficients()[second] = IntMath2.Clamp(-(1 << range - 1), (1 << range - 1) - 1, left - right);
        } else {
            this.Butterfly(second, first, 0, range);
        }
    }

    /// <summary>
    /// Masks angle to one turn of 256 steps and folds it onto the quarter table. Indices above 64
    /// up to 128 read 128 - index negated, above 128 up to 192 read index - 128 negated, and above
    /// 192 read 256 - index; angle 128 gives -4096 and angle 192 gives 0.
    /// </summary>
    private int Cosine(int angle) {
        int index = angle & 0xFF;
        return index >= 0 && index <= 64 ? this.cosineTable[index] : ((index <= 64 || index > 128) ? ((index <= 128 || index > 192) ? (this.cosineTable[256 - index] * 1) : (-this.cosineTable[index - 128])) : (-this.cosineTable[128 - index]));
    }

    /// <summary>
    /// Shifts by a quarter turn: Sine(64) is Cosine(0) = 4096, and Sine(0) is Cosine(-64), which
    /// masks to 192 and gives 0.
    /// </summary>
    private int Sine(int angle) {
        return this.Cosine(angle - 64);
    }

    private void ReverseOrder(int bits) {
        // Reads from a copy so that entries overwritten early are still available as sources; only
        // the first 2^bits entries move.
        int[] copy = new int[this.GetCoefficients().Length];
        System.Array.Copy(this.GetCoefficients(), copy, this.GetCoefficients().Length);
        for (int i = 0; i < 1 << bits; ++i) {
            this.GetCoefficients()[i] = copy[IntegerDctProcessor.ReverseBits(bits, i)];
        }
    }

    /// <summary>
    /// Inverse DCT for 2^sizeLog points, sizeLog 2 to 6: bit-reversed input followed by rotation
    /// and butterfly stages. Each stage reads what the previous one wrote, so the order is fixed.
    /// Stages guarded by sizeLog apply only to larger sizes; a 4-point transform runs just the
    /// reordering, the rotations on pairs (2i, 2i + 1) and the butterflies on (i, 3 - i).
    /// </summary>
    private void InverseDct(int sizeLog, int range) {
        this.ReverseOrder(sizeLog);
        if (sizeLog == 6) {
            for (int j = 0; j < 16; ++j) {
                this.Rotate(32 + j, 63 - j, 63 - 4 * IntegerDctProcessor.ReverseBits(4, j), 0, range);
            }
        }
        if (sizeLog >= 5) {
            for (int l = 0; l < 8; ++l) {
                this.Rotate(16 + l, 31 - l, 6 + (IntegerDctProcessor.ReverseBits(3, 7 - l) << 3), 0, range);
            }
        }
        if (sizeLog == 6) {
            for (int m = 0; m < 16; ++m) {
                this.Butterfly(32 + m * 2, 33 + m * 2, m & 1, range);
            }
        }
        if (sizeLog >= 4) {
            for (int n = 0; n < 4; ++n) {
                this.Rotate(8 + n, 15 - n, 12 + (IntegerDctProcessor.ReverseBits(2, 3 - n) << 4), 0, range);
            }
        }
        if (sizeLog >= 5) {
            for (int i = 0; i < 8; ++i) {
                this.Butterfly(16 + 2 * i, 17 + 2 * i, i & 1, range);
            }
        }
        if (sizeLog == 6) {
            for (int i = 0; i < 4; ++i) {
                for (int j = 0; j < 2; ++j) {
                    this.Rotate(62 - i * 4 - j, 33 + i * 4 + j, 60 - 16 * IntegerDctProcessor.ReverseBits(2, i) + 64 * j, 1, range);
                }
            }
        }
        if (sizeLog >= 3) {
            for (int i = 0; i < 2; ++i) {
                this.Rotate(4 + i, 7 - i, 56 - 32 * i, 0, range);
            }
        }
        if (sizeLog >= 4) {
            for (int i = 0; i < 4; ++i) {
                this.Butterfly(8 + 2 * i, 9 + 2 * i, i & 1, range);
            }
        }
        if (sizeLog >= 5) {
            for (int i = 0; i < 2; ++i) {
                for (int j = 0; j < 2; ++j) {
                    this.Rotate(30 - 4 * i - j, 17 + 4 * i + j, 24 + (j << 6) + (1 - i << 5), 1, range);
                }
            }
        }
        if (sizeLog == 6) {
            for (int i = 0; i < 8; ++i) {
                for (int j = 0; j < 2; ++j) {
                    this.Butterfly(32 + i * 4 + j, 35 + i * 4 - j, i & 1, range);
                }
            }
        }
        // Pair (0,1) rotates by 32 with flip 1 and pair (2,3) rotates by 48 with flip 0; these run
        // for every size.
        for (int i = 0; i < 2; ++i) {
            this.Rotate(2 * i, 2 * i + 1, 32 + 16 * i, 1 - i, range);
        }
        if (sizeLog >= 3) {
            for (int i = 0; i < 2; ++i) {
                this.Butterfly(4 + 2 * i, 5 + 2 * i, i, range);
            }
        }
        if (sizeLog >= 4) {
            for (int i = 0; i < 2; ++i) {
                this.Rotate(14 - i, 9 + i, 48 + 64 * i, 1, range);
            }
        }
        if (sizeLog >= 5) {
            for (int i = 0; i < 4; ++i) {
                for (int j = 0; j < 2; ++j) {
                    this.Butterfly(16 + 4 * i + j, 19 + 4 * i - j, i & 1, range);
                }
            }
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 4; ++j) {
                if (sizeLog == 6) {
                    this.Rotate(61 - i * 8 - j, 34 + i * 8 + j, 56 - i * 32 + (j >> 1) * 64, 1, range);
                }
            }
        }
        for (int i = 0; i < 2; ++i) {
            this.Butterfly(i, 3 - i, 0, range);
        }
        if (sizeLog >= 3) {
            this.Rotate(6, 5, 32, 1, range);
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 2; ++j) {
                if (sizeLog >= 4) {
                    this.Butterfly(8 + 4 * i + j, 11 + 4 * i - j, i, range);
                }
            }
        }
        for (int i = 0; i < 4; ++i) {
            if (sizeLog >= 5) {
                this.Rotate(29 - i, 18 + i, 48 + (i >> 1) * 64, 1, range);
            }
        }
        for (int i = 0; i < 4; ++i) {
            for (int j = 0; j < 4; ++j) {
                if (sizeLog == 6) {
                    this.Butterfly(32 + 8 * i + j, 39 + 8 * i - j, i & 1, range);
                }
            }
        }
        for (int i = 0; i < 4; ++i) {
            if (sizeLog >= 3) {
                this.Butterfly(i, 7 - i, 0, range);
            }
        }
        for (int i = 0; i < 2; ++i) {
            if (sizeLog >= 4) {
                this.Rotate(13 - i, 10 + i, 32, 1, range);
            }
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 4; ++j) {
                if (sizeLog >= 5) {
                    this.Butterfly(16 + i * 8 + j, 23 + i * 8 - j, i, range);
                }
            }
        }
        for (int i = 0; i < 8; ++i) {
            if (sizeLog == 6) {
                this.Rotate(59 - i, 36 + i, (i < 4) ? 48 : 112, 1, range);
            }
        }
        for (int i = 0; i < 8; ++i) {
            if (sizeLog >= 4) {
                this.Butterfly(i, 15 - i, 0, range);
            }
        }
        for (int i = 0; i < 4; ++i) {
            if (sizeLog >= 5) {
                this.Rotate(27 - i, 20 + i, 32, 1, range);
            }
        }
        for (int i = 0; i < 8; ++i) {
            if (sizeLog == 6) {
                this.Butterfly(32 + i, 47 - i, 0, range);
                this.Butterfly(48 + i, 63 - i, 1, range);
            }
        }
        for (int i = 0; i < 16; ++i) {
            if (sizeLog >= 5) {
                this.Butterfly(i, 31 - i, 0, range);
            }
        }
        for (int i = 0; i < 8; ++i) {
            if (sizeLog == 6) {
                this.Rotate(55 - i, 40 + i, 32, 1, range);
            }
        }
        for (int i = 0; i < 32; ++i) {
            if (sizeLog == 6) {
                this.Butterfly(i, 63 - i, 0, range);
            }
        }
    }

    /// <summary>
    /// Reorders input for the ADST: odd positions take the entry just before them, and even
    /// positions mirror from the end. For 8 points the result is x7, x0, x5, x2, x3, x4, x1, x6.
    /// </summary>
    private void PermuteAdstInput(int sizeLog) {
        int count = 1 << sizeLog;
        int[] copy = new int[this.GetCoefficients().Length];
        System.Array.Copy(this.GetCoefficients(), copy, this.GetCoefficients().Length);
        for (int i = 0; i < count; ++i) {
            int source = ((i & 1) != 0) ? (i - 1) : (count - i - 1);
            this.GetCoefficients()[i] = copy[source];
        }
    }

    /// <summary>
    /// Takes the Gray code of i, i ^ (i &gt;&gt; 1), reverses its four bits and drops 4 - sizeLog
    /// low bits, so sizeLog must not exceed 4; odd positions are negated. For 8 points, i = 1 gives
    /// 8, source 4, stored as -x4, and i = 2 gives 12, source 6.
    /// </summary>
    private void PermuteAdstOutput(int sizeLog) {
        int count = 1 << sizeLog;
        int[] copy = new int[this.GetCoefficients().Length];
        System.Array.Copy(this.GetCoefficients(), copy, this.GetCoefficients().Length);
        for (int i = 0; i < count; ++i) {
            int bit3 = i >> 3 & 1;
            int bit2 = (i >> 2 & 1) ^ (i >> 3 & 1);
            int bit1 = (i >> 1 & 1) ^ (i >> 2 & 1);
            int reversed = ((i & 1) ^ (i >> 1 & 1)) << 3 | bit1 << 2 | bit2 << 1 | bit3;
            int source = reversed >> 4 - sizeLog;
            this.GetCoefficients()[i] = (((i & 1) == 1) ? (-copy[source]) : copy[source]);
        }
    }

    /// <summary>
    /// Four-point ADST computed from seven fixed products rather than rotations. All inputs are
    /// read before any entry is written, and each output is a sum of products passed through
    /// RoundShift by 12; the third output is 3344 × (x0 - x2 + x3).
    /// </summary>
    private void InverseAdst4(int range) {
        int[] products = new int[7];
        int[] sums = new int[4];
        products[0] = 1321 * this.GetCoefficients()[0];
        products[1] = 2482 * this.GetCoefficients()[0];
        products[2] = 3344 * this.GetCoefficients()[1];
        products[3] = 3803 * this.GetCoefficients()[2];
        products[4] = 1321 * this.GetCoefficients()[2];
        products[5] = 2482 * this.GetCoefficients()[3];
        products[6] = 3803 * this.GetCoefficients()[3];
        int difference = this.GetCoefficients()[0] - this.GetCoefficients()[2] + this.GetCoefficients()[3];
        // products[3] is reused: once its value is folded into products[0] it is replaced by x1's
        // product, and products[2] is then recomputed from difference.
        products[0] += products[3];
        products[1] -= products[4];
        products[3] = products[2];
        products[2] = 3344 * difference;
        products[0] += products[5];
        products[1] -= products[6];
        sums[0] = products[0] + products[3];
        sums[1] = products[1] + products[3];
        sums[2] = products[2];
        sums[3] = products[0] + products[1];
        sums[3] -= products[3];
        this.GetCoefficients()[0] = IntMath2.RoundShift(sums[0], 12);
        this.GetCoefficients()[1] = IntMath2.RoundShift(sums[1], 12);
        this.GetCoefficients()[2] = IntMath2.RoundShift(sums[2], 12);
        this.GetCoefficients()[3] = IntMath2.RoundShift(sums[3], 12);
    }

    /// <summary>
    /// Permutes the input, rotates adjacent pairs, alternates butterflies and rotations over wider
    /// spans, then permutes and negates the output.
    /// </summary>
    private void InverseAdst8(int range) {
        this.PermuteAdstInput(3);
        for (int i = 0; i < 4; ++i) {
            this.Rotate(2 * i, 2 * i + 1, 60 - 16 * i, 1, range);
        }
        for (int i = 0; i < 4; ++i) {
            this.Butterfly(i, 4 + i, 0, range);
        }
        for (int i = 0; i < 2; ++i) {
            this.Rotate(4 + 3 * i, 5 + i, 48 - 32 * i, 1, range);
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 2; ++j) {
                this.Butterfly(4 * i + j, 2 + 4 * i + j, 0, range);
            }
        }
        for (int i = 0; i < 2; ++i) {
            this.Rotate(2 + 4 * i, 3 + 4 * i, 32, 1, range);
        }
        this.PermuteAdstOutput(3);
    }

    /// <summary>
    /// Follows the same structure as the 8-point version with one more butterfly and rotation
    /// level.
    /// </summary>
    private void InverseAdst16(int range) {
        this.PermuteAdstInput(4);
        for (int i = 0; i < 8; ++i) {
            this.Rotate(2 * i, 2 * i + 1, 62 - 8 * i, 1, range);
        }
        for (int i = 0; i < 8; ++i) {
            this.Butterfly(i, 8 + i, 0, range);
        }
        for (int i = 0; i < 2; ++i) {
            this.Rotate(8 + 2 * i, 9 + 2 * i, 56 - 32 * i, 1, range);
            this.Rotate(13 + 2 * i, 12 + 2 * i, 8 + 32 * i, 1, range);
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 4; ++j) {
                this.Butterfly(8 * i + j, 4 + 8 * i + j, 0, range);
            }
        }
        for (int i = 0; i < 2; ++i) {
            for (int j = 0; j < 2; ++j) {
                this.Rotate(4 + 8 * i + 3 * j, 5 + 8 * i + j, 48 - 32 * j, 1, range);
            }
        }
        for (int i = 0; i < 4; ++i) {
            for (int j = 0; j < 2; ++j) {
                this.Butterfly(4 * i + j, 2 + 4 * i + j, 0, range);
            }
        }
        for (int i = 0; i < 4; ++i) {
            this.Rotate(2 + 4 * i, 3 + 4 * i, 32, 1, range);
        }
        this.PermuteAdstOutput(4);
    }

    /// <summary>
    /// Only sizeLog 2, 3 and 4 are handled; any other size leaves the buffer as it was.
    /// </summary>
    private void InverseAdst(int sizeLog, int range) {
        switch (sizeLog) {
        case 2:
            this.InverseAdst4(range);
            break;
        case 3:
            this.InverseAdst8(range);
            break;
        case 4:
            this.InverseAdst16(range);
            break;
        }
    }

    /// <summary>
    /// Four-point Walsh-Hadamard step on entries 0 to 3 only, each first shifted right by shift (2
    /// on rows, 0 on columns). It uses only adds, subtracts and one halving. Inputs are read into
    /// a, c, d, b but written back in the order a, b, c, d.
    /// </summary>
    private void InverseWalshHadamard(int shift) {
        int a = this.GetCoefficients()[0] >> shift;
        int c = this.GetCoefficients()[1] >> shift;
        int d = this.GetCoefficients()[2] >> shift;
        int b = this.GetCoefficients()[3] >> shift;
        a += c;
        d -= b;
        int e = a - d >> 1;
        b = e - b;
        c = e - c;
        a -= b;
        d += c;
        this.GetCoefficients()[0] = a;
        this.GetCoefficients()[1] = b;
        this.GetCoefficients()[2] = c;
        this.GetCoefficients()[3] = d;
    }

    /// <summary>
    /// Scales each entry by 5793/4096, about 1.414, through RoundShift.
    /// </summary>
    private void Identity4() {
        for (int i = 0; i < 4; ++i) {
            this.GetCoefficients()[i] = IntMath2.RoundShift(this.GetCoefficients()[i] * 5793, 12);
        }
    }

    private void Identity8() {
        for (int i = 0; i < 8; ++i) {
            this.GetCoefficients()[i] *= 2;
        }
    }

    /// <summary>
    /// Scales each entry by 11586/4096, about 2.83, through RoundShift.
    /// </summary>
    private void Identity16() {
        for (int i = 0; i < 16; ++i) {
            this.GetCoefficients()[i] = IntMath2.RoundShift(this.GetCoefficients()[i] * 11586, 12);
        }
    }

    private void Identity32() {
        for (int i = 0; i < 32; ++i) {
            this.GetCoefficients()[i] *= 4;
        }
    }

    /// <summary>
    /// Any sizeLog outside 2 to 5 leaves the entries unchanged.
    /// </summary>
    private void InverseIdentity(int sizeLog) {
        switch (sizeLog) {
        case 2:
            this.Identity4();
            break;
        case 3:
            this.Identity8();
            break;
        case 4:
            this.Identity16();
            break;
        case 5:
            this.Identity32();
            break;
        }
    }
}
