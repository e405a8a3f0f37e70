internal static partial class GammaLut
{
    /// <summary>
    /// Maps a gamma-encoded byte i to round(4095 * (i/255)^0.8), so 0 gives 0 and 255 gives 4095;
    /// InitGammaTables fills it once.
    /// </summary>
    private static readonly short[] gammaToLinear;
    /// <summary>
    /// Holds 33 knots, i = 0..32, of round(255 * (i*128/4095)^1.25), the inverse curve; knot 32 is
    /// 255, and InterpolateGamma blends between neighbouring knots.
    /// </summary>
    private static readonly int[] linearToGamma;
    static GammaLut()
    {
        GammaLut.gammaToLinear = new short[256];
        GammaLut.linearToGamma = new int[33];
        GammaLut.InitGammaTables();
    }
    /// <summary>
    /// Converts packed samples (alpha in bits 24-31) into luma, chroma and, when any alpha byte is
    /// below 255, alpha output in a new DecodingState. Rows are handled in pairs in parallel, each
    /// pair giving two luma rows and one chroma row. A ditherStrength above zero switches the fixed
    /// rounding to random rounding.
    /// </summary>
    public static DecodingState ProcessBlock(System.Collections.Generic.IList<int> samples, int stride, int height, float ditherStrength, MemoryTracker tracker)
    {
        GammaLut.TileWorker worker = new GammaLut.TileWorker();
        worker.stride = stride;
        worker.samples = samples;
        // Scans every sample once; if none has alpha below 255, the alpha path is skipped for all
        // rows.
        worker.hasAlpha = GammaLut.HasTransparency(worker.samples, 0);
        worker.state = new DecodingState(tracker);
        worker.state.Begin(worker.stride, height, FrameFlag.Yuv420);
        worker.state.SetReady(worker.hasAlpha);
        worker.dither = null;
        if (ditherStrength > 0f)
        {
            worker.dither = new LaggedFibonacciRandom(ditherStrength);
        }
        worker.interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        // A height of 5 gives halfHeight 2: pairs 0-1 and 2-3 run in parallel, and row 4 is left
        // for the odd-row step below.
        int halfHeight = height >> 1;
        ParallelRunner.ParallelForRange(0, halfHeight, new Action1<int>(worker.ProcessRow));
        if ((height & 1) != 0)
        {
            // The start of the last row, 2 * halfHeight rows into samples; chroma positions use
            // halfHeight directly because pairs 0..halfHeight-1 have used the lower ones.
            int offset = 2 * halfHeight * worker.stride;
            // Rechecks alpha from this offset to the end of the list, which here covers only the
            // last row.
            bool hasAlpha = GammaLut.HasTransparency(worker.samples, offset);
            GammaLut.ConvertLumaRow(worker.samples, offset, halfHeight * 2 * worker.state.GetOffsets()[0], worker.dither, worker.state);
            if (hasAlpha)
            {
                hasAlpha &= GammaLut.ExtractAlpha(worker.samples, offset, 0, worker.stride, 1, worker.state.GetOffsets()[3] * halfHeight * 2, worker.state);
            }
            if (hasAlpha)
            {
                GammaLut.ConvertChromaWithAlpha(worker.samples, offset, worker.state.GetOffsets()[1] * halfHeight, worker.state.GetOffsets()[2] * halfHeight, worker.dither, worker.state);
            }
            else
            {
                GammaLut.ConvertChroma(worker.samples, offset, worker.state.GetOffsets()[1] * halfHeight, worker.state.GetOffsets()[2] * halfHeight, worker.dither, worker.state);
            }
        }
        return worker.state;
    }
    /// <summary>
    /// Tests the top byte of each sample from start to the end of the list and stops at the first
    /// one below 255; an empty range returns false.
    /// </summary>
    private static bool HasTransparency(System.Collections.Generic.IList<int> samples, int start)
    {
        for (int i = start; i < samples.Count; i++)
        {
            if ((byte)(samples[i] >> 24) < 255)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Multiplies by the bkuh entry for index and divides by 2^17 with an arithmetic shift.
    /// </summary>
    private static int ScaleByTable(int value, int index)
    {
        return value * ArithmeticTables.bkuh[index] >> 17;
    }
    private static void InitGammaTables()
    {
        int maxLinear = 4095;
        double linearStep = 128.0 / (double)maxLinear;
        double inverse255 = 0.00392156862745098;
        int i = 0;
        while (i <= 255)
        {
            GammaLut.gammaToLinear[i] = (short)(System.Math.Pow(inverse255 * (double)i, 0.8) * (double)maxLinear + 0.5);
            i++;
        }
        i = 0;
        while (i <= 32)
        {
            GammaLut.linearToGamma[i] = (int)(255.0 * System.Math.Pow(linearStep * (double)i, 1.25) + 0.5);
            i++;
        }
    }
    /// <summary>
    /// The top bits pick a knot and the low 9 bits a position between it and the next, giving a
    /// result scaled by 512; inputs must stay below 32 * 512 = 16384 so that index + 1 stays within
    /// the 33 knots.
    /// </summary>
    private static int InterpolateGamma(int value)
    {
        int index = value >> 9;
        int fraction = value & 511;
        int low = GammaLut.linearToGamma[index];
        int result = GammaLut.linearToGamma[index + 1] * fraction + low * (512 - fraction);
        if (index + 1 >= 33)
        {
            throw new System.Exception(StringTable.GetString(1522766453));
        }
        return result;
    }
    /// <summary>
    /// Adding 64 and shifting by 7 divides the 512-scaled result by 128, so the output is four
    /// times a gamma byte. For example, two 255s in GammaAverage2 sum to 8190, shifted to 16380,
    /// giving index 31 and fraction 508. Then 255*508 + 245*4 = 130520, and (130520 + 64) &gt;&gt;
    /// 7 = 1020 = 4 * 255.
    /// </summary>
    private static int LinearToGamma(int value, int shift)
    {
        return GammaLut.InterpolateGamma(value << shift) + 64 >> 7;
    }
    /// <summary>
    /// Sums the four linear values, each times its weight, rescales by the table entry for
    /// totalWeight, then converts back with no extra shift.
    /// </summary>
    private static int WeightedLinearToGamma(byte first, byte second, byte third, byte fourth, byte firstWeight, byte secondWeight, byte thirdWeight, byte fourthWeight, int totalWeight)
    {
        return GammaLut.LinearToGamma(GammaLut.ScaleByTable((int)firstWeight * (int)GammaLut.gammaToLinear[(int)first] + (int)secondWeight * (int)GammaLut.gammaToLinear[(int)second] + (int)thirdWeight * (int)GammaLut.gammaToLinear[(int)third] + (int)fourthWeight * (int)GammaLut.gammaToLinear[(int)fourth], totalWeight), 0);
    }
    /// <summary>
    /// With dither, the fixed half-step rounding of 131072 (2^17 against the 2^18 divisor in
    /// ClipChroma) is replaced by 18 random bits.
    /// </summary>
    private static int DitheredRgbToU(int red, int green, int blue, LaggedFibonacciRandom dither)
    {
        if (dither != null)
        {
            return GammaLut.RgbToU(red, green, blue, dither.NextBits(18));
        }
        return GammaLut.RgbToU(red, green, blue, 131072);
    }
    private static int DitheredRgbToV(int red, int green, int blue, LaggedFibonacciRandom dither)
    {
        if (dither != null)
        {
            return GammaLut.RgbToV(red, green, blue, dither.NextBits(18));
        }
        return GammaLut.RgbToV(red, green, blue, 131072);
    }
    /// <summary>
    /// Reads red, green and blue from bits 16-23, 8-15 and 0-7; alpha is ignored here.
    /// </summary>
    private static byte PixelToLuma(int pixel, LaggedFibonacciRandom dither)
    {
        byte red = (byte)(pixel >> 16);
        byte green = (byte)(pixel >> 8);
        byte blue = (byte)pixel;
        if (dither != null)
        {
            return GammaLut.RgbToY(red, green, blue, dither.NextBits(16));
        }
        return GammaLut.RgbToY(red, green, blue, 32768);
    }
    /// <summary>
    /// Doubling the two-sample sum puts it on the same input scale as four summed samples, so the
    /// result lands on the same four-times scale as GammaAverage4.
    /// </summary>
    private static int GammaAverage2(byte first, byte second)
    {
        return GammaLut.LinearToGamma((int)GammaLut.gammaToLinear[(int)first] + (int)GammaLut.gammaToLinear[(int)second], 1);
    }
    private static int Sum2(byte first, byte second)
    {
        return (int)first + (int)second;
    }
    private static int GammaAverage4(byte first, byte second, byte third, byte fourth)
    {
        return GammaLut.LinearToGamma((int)GammaLut.gammaToLinear[(int)first] + (int)GammaLut.gammaToLinear[(int)second] + (int)GammaLut.gammaToLinear[(int)third] + (int)GammaLut.gammaToLinear[(int)fourth], 0);
    }
    private static int Sum4(byte first, byte second, byte third, byte fourth)
    {
        return GammaLut.Sum2(first, second) + GammaLut.Sum2(third, fourth);
    }
    private static int ClipChroma(int value, int rounding)
    {
        // Adds the rounding plus 33554432 (128 << 18), so the result centres on 128 after the
        // 18-bit shift, and anything outside 0..255 is clamped by sign. Grey input, with red =
        // green = blue, has coefficients summing to zero in both RgbToU and RgbToV, so (131072 +
        // 33554432) >> 18 gives 128.
        value = value + rounding + 33554432 >> 18;
        if ((value & -256) != 0)
        {
            if (value >= 0)
            {
                return 255;
            }
            return 0;
        }
        return value;
    }
    private static int RgbToU(int red, int green, int blue, int rounding)
    {
        return GammaLut.ClipChroma(-9719 * red - 19081 * green + 28800 * blue, rounding);
    }
    private static int RgbToV(int red, int green, int blue, int rounding)
    {
        return GammaLut.ClipChroma(28800 * red - 24116 * green - 4684 * blue, rounding);
    }
    /// <summary>
    /// Uses fixed-point weights over 2^16 plus 1048576 (16 &lt;&lt; 16). With the default rounding,
    /// black maps to 16 and white (255, 255, 255) to (56318 * 255 + 32768 + 1048576) &gt;&gt; 16 =
    /// 235.
    /// </summary>
    private static byte RgbToY(byte red, byte green, byte blue, int rounding)
    {
        return (byte)(16839 * (int)red + 33059 * (int)green + 6420 * (int)blue + rounding + 1048576 >> 16);
    }
    /// <summary>
    /// Carries the shared inputs of one ProcessBlock call into ParallelForRange; all row pairs use
    /// the same state, samples and dither.
    /// </summary>
    private sealed class TileWorker
    {
        public SelneNo.Multithreading.IInterruptMonitor interruptMonitor;
        public bool hasAlpha;
        public int stride;
        public DecodingState state;
        public System.Collections.Generic.IList<int> samples;
        public LaggedFibonacciRandom dither;
        public TileWorker()
        {
        }
        /// <summary>
        /// Handles source rows 2*row and 2*row+1; luma and alpha positions advance by two output
        /// rows per pair, chroma by one.
        /// </summary>
        internal void ProcessRow(int row)
        {
            // Checked once per row pair, so an interrupt stops work at the next pair that starts.
            if (this.interruptMonitor != null && this.interruptMonitor.IsInterrupted)
            {
                throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
            }
            int top;
            bool rowHasAlpha = this.hasAlpha;
            top = 2 * row * this.stride;
            int lumaOffset = row * 2 * this.state.GetOffsets()[0];
            int uOffset = row * this.state.GetOffsets()[1];
            int vOffset = row * this.state.GetOffsets()[2];
            int alphaOffset = row * 2 * this.state.GetOffsets()[3];
            // The dither generator is shared by all row pairs, so draws from it are serialised.
            lock ((object)this.dither ?? new object())
            {
                // With no dither, each call locks a new object, so row pairs do not wait on each
                // other.
                GammaLut.ConvertLumaRow(this.samples, top, lumaOffset, this.dither, this.state);
                GammaLut.ConvertLumaRow(this.samples, (2 * row + 1) * this.stride, lumaOffset + this.state.GetOffsets()[0], this.dither, this.state);
                // rowHasAlpha starts from the whole-image result and is cleared when ExtractAlpha
                // returns false, which switches this pair to ConvertChroma.
                if (this.hasAlpha)
                {
                    rowHasAlpha &= GammaLut.ExtractAlpha(this.samples, top, this.stride, this.stride, 2, alphaOffset, this.state);
                }
                if (rowHasAlpha)
                {
                    GammaLut.ConvertChromaWithAlpha(this.samples, top, uOffset, vOffset, this.dither, this.state);
                    return;
                }
                GammaLut.ConvertChroma(this.samples, top, uOffset, vOffset, this.dither, this.state);
            }
        }
    }
}
