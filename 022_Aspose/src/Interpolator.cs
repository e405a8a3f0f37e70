/*
 * Evaluates a function stored as a grid of packed samples. Load reads grid sizes, domain, encode,
 * decode and range arrays, bits per sample and sample bytes from a GlyphTable. Transform maps each
 * input coordinate into grid index space, and Interpolate blends the surrounding grid points. For
 * each output, the 2^n corner samples are read bit by bit, scaled through decode or range,
 * weighted multilinearly, and the sum is clipped to range. Missing encode or decode arrays fall
 * back to defaults, while missing sizes, domain, range or sample data make Transform throw.
 */
#pragma warning disable CS1591

using System;


internal sealed class Interpolator : CurveSampler
{
    private readonly ResourceRegistry registry;
    private double[] domain;
    private int[] sizes;
    private int bitsPerSample;
    private int order;
    private double[] encode;
    private double[] decode;
    private byte[] sampleData;
    private double[] range;

    public Interpolator(GlyphTable a, ResourceRegistry b)
    {
        acna = 0;
        registry = b;
        Load(a);
    }

    /// <summary>
    /// Each entry is optional: a missing or differently typed child leaves its field null or zero.
    /// Array elements are cast with as, so an element of an unexpected type becomes null and the
    /// call made on it throws.
    /// </summary>
    private void Load(GlyphTable a)
    {
        NamedChildren children = a.wur();
        sampleData = a.ascq();
        ArrayObject sizeArray = children.GetChild(StringTable.DecodeString(2109502314)) as ArrayObject;
        if (sizeArray != null)
        {
            int count = sizeArray.aifi().Length;
            sizes = new int[count];
            for (int i = 0; i < count; i++)
            {
                sizes[i] = (sizeArray.aifi()[i] as ColorSpaceType2).oog();
            }
        }
        ArrayObject domainArray = children.GetChild(StringTable.DecodeString(2109498502)) as ArrayObject;
        if (domainArray != null)
        {
            int j = domainArray.aifi().Length;
            domain = new double[j];
            for (int k = 0; k < j; k++)
            {
                domain[k] = (domainArray.aifi()[k] as NumericValue3).GetValue();
            }
        }
        ColorSpaceType2 bitsValue = children.GetChild(StringTable.DecodeString(2109502097)) as ColorSpaceType2;
        if (bitsValue != null)
        {
            bitsPerSample = bitsValue.oog();
        }
        ColorSpaceType2 orderValue = children.GetChild(StringTable.DecodeString(2109502085)) as ColorSpaceType2;
        if (orderValue != null)
        {
            order = orderValue.oog();
        }
        ArrayObject encodeArray = children.GetChild(StringTable.DecodeString(2109502129)) as ArrayObject;
        if (encodeArray != null)
        {
            int l = encodeArray.aifi().Length;
            encode = new double[l];
            for (int m = 0; m < l; m++)
            {
                encode[m] = (encodeArray.aifi()[m] as NumericValue3).GetValue();
            }
        }
        ArrayObject decodeArray = children.GetChild(StringTable.DecodeString(2109502114)) as ArrayObject;
        if (decodeArray != null)
        {
            int n = decodeArray.aifi().Length;
            decode = new double[n];
            for (int num = 0; num < n; num++)
            {
                decode[num] = (decodeArray.aifi()[num] as NumericValue3).GetValue();
            }
        }
        ArrayObject rangeArray = children.GetChild(StringTable.DecodeString(2109505179)) as ArrayObject;
        if (rangeArray != null)
        {
            int rangeCount = rangeArray.aifi().Length;
            range = new double[rangeCount];
            for (int num2 = 0; num2 < rangeCount; num2++)
            {
                range[num2] = (rangeArray.aifi()[num2] as NumericValue3).GetValue();
            }
        }
    }

    /// <summary>
    /// Requires b, the number of outputs, to be positive and the input array to hold at least one
    /// value per grid dimension. Domain is read in pairs, two entries per dimension.
    /// </summary>
    internal override double[] Transform(EvaluationContext a, int b)
    {
        double[] array = a.ovj();
        if (array == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109505207));
        }
        if (sizes == null || domain == null || sampleData == null || range == null)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109502127));
        }
        int num = sizes.Length;
        if (array.Length < num)
        {
            throw new ArgumentException(StringTable.DecodeString(2109502202), StringTable.DecodeString(2109505207));
        }
        if (b <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109502002));
        }
        double[] array2 = new double[num];
        for (int i = 0; i < num; i++)
        {
            double v = domain[i * 2];
            double right = domain[i * 2 + 1];
            double num2 = Clamp(array[i], System.Math.Min(v, right), System.Math.Max(v, right));
            double v2;
            double right2;
            // Without a usable encode pair, the input maps onto the full index span 0..size-1. For
            // domain [0,1], size 5 and input 0.3 this gives 1.2.
            if (encode != null && encode.Length >= (i + 1) * 2)
            {
                v2 = encode[i * 2];
                right2 = encode[i * 2 + 1];
            }
            else
            {
                v2 = 0.0;
                right2 = (double)(sizes[i] - 1);
            }
            array2[i] = MapRange(num2, v, right, v2, right2);
            // Clamped again because an encode pair can map a value outside the grid.
            array2[i] = Clamp(array2[i], 0.0, (double)(sizes[i] - 1));
        }
        return Interpolate(array2, b);
    }

    /// <summary>
    /// For each dimension the position is split into a lower index, an upper index and a fraction;
    /// 1.2 gives 1, 2 and 0.2. At the last grid point both indices clamp to the same value and the
    /// fraction is forced to 0, so all the weight goes to that point.
    /// </summary>
    private double[] Interpolate(double[] a, int b)
    {
        int num = sizes.Length;
        int[] array = new int[num];
        int[] array2 = new int[num];
        double[] array3 = new double[num];
        for (int i = 0; i < num; i++)
        {
            double num2 = a[i];
            int num3 = (int)System.Math.Floor(num2);
            int num4 = num3 + 1;
            num3 = Clamp(num3, 0, sizes[i] - 1);
            num4 = Clamp(num4, 0, sizes[i] - 1);
            array[i] = num3;
            array2[i] = num4;
            array3[i] = num2 - System.Math.Floor(num2);
            if (num3 == num4)
            {
                array3[i] = 0.0;
            }
        }
        double[] array4 = new double[b];
        // Each of the 2^n corners is a bit pattern over the dimensions. Bit l set picks the upper
        // index and weight fraction; bit l clear picks the lower index and 1 minus the fraction.
        // In one dimension at 1.2 the result is 0.8 times sample 1 plus 0.2 times sample 2.
        int num5 = 1 << num;
        for (int j = 0; j < b; j++)
        {
            double num6 = 0.0;
            for (int k = 0; k < num5; k++)
            {
                int[] array5 = new int[num];
                double num7 = 1.0;
                for (int l = 0; l < num; l++)
                {
                    bool flag = ((k >> l) & 1) != 0;
                    if (flag)
                    {
                        array5[l] = array2[l];
                        num7 *= array3[l];
                    }
                    else
                    {
                        array5[l] = array[l];
                        num7 *= 1.0 - array3[l];
                    }
                }
                int num8 = ReadSample(array5, j, b);
                // Samples are decoded to output units before weighting, so the blend works on
                // decoded values.
                double num9 = this.DecodeSample(num8, j);
                num6 += num9 * num7;
            }
            array4[j] = ClipToRange(num6, j);
        }
        return array4;
    }

    /// <summary>
    /// Builds a linear grid index with the first dimension varying fastest, then interleaves c
    /// outputs per grid point. For sizes [4,3], indices [2,1], c = 3 and output b = 1, the index is
    /// 2 + 1*4 = 6, then 6*3 + 1 = 19, so at 8 bits per sample reading starts at bit 152.
    /// </summary>
    private int ReadSample(int[] a, int b, int c)
    {
        int num = 0;
        int num2 = 1;
        for (int i = 0; i < sizes.Length; i++)
        {
            num += a[i] * num2;
            num2 *= sizes[i];
        }
        int num3 = num * c + b;
        int num4 = num3 * bitsPerSample;
        return ReadBits(sampleData, num4, bitsPerSample);
    }

    /// <summary>
    /// Reads c bits, most significant first, starting at absolute bit b. If the bits run past the
    /// array, it returns only what it has read so far, without shifting up to full width. With c =
    /// 0 it returns 0.
    /// </summary>
    private static int ReadBits(byte[] a, int b, int c)
    {
        int num = 0;
        for (int i = 0; i < c; i++)
        {
            int num2 = b + i;
            int num3 = num2 / 8;
            if (num3 < 0 || num3 >= a.Length)
            {
                return num;
            }
            int num4 = 7 - num2 % 8;
            int num5 = a[num3] >> num4 & 1;
            num = (num << 1 | num5);
        }
        return num;
    }

    /// <summary>
    /// Normalises the raw sample by 2^bits - 1 and maps it onto the decode pair for output b, or
    /// onto the range pair when decode is absent or too short. For example, 51 at 8 bits is 0.2,
    /// which decode [0,10] turns into 2. Zero bits per sample yields 0 before mapping.
    /// </summary>
    private double DecodeSample(int a, int b)
    {
        double num = System.Math.Pow(2.0, (double)bitsPerSample) - 1.0;
        double num2;
        if (num <= 0.0)
        {
            num2 = 0.0;
        }
        else
        {
            num2 = (double)a / num;
        }
        double v;
        double right;
        if (decode != null && decode.Length >= (b + 1) * 2)
        {
            v = decode[b * 2];
            right = decode[b * 2 + 1];
        }
        else
        {
            v = range[b * 2];
            right = range[b * 2 + 1];
        }
        return MapRange(num2, 0.0, 1.0, v, right);
    }

    /// <summary>
    /// Returns the value unchanged when range has no pair for output b.
    /// </summary>
    private double ClipToRange(double a, int b)
    {
        if (range == null || range.Length < (b + 1) * 2)
        {
            return a;
        }
        double v = range[b * 2];
        double right = range[b * 2 + 1];
        return Clamp(a, System.Math.Min(v, right), System.Math.Max(v, right));
    }

    /// <summary>
    /// Linear map of a from [b,c] to [g,k]. A source span under 1E-12 returns g instead of dividing
    /// by nearly zero.
    /// </summary>
    private static double MapRange(double a, double b, double c, double g, double k)
    {
        if (System.Math.Abs(c - b) < 1E-12)
        {
            return g;
        }
        return g + (a - b) * (k - g) / (c - b);
    }

    private static double Clamp(double a, double b, double c)
    {
        if (a < b)
        {
            return b;
        }
        if (a > c)
        {
            return c;
        }
        return a;
    }

    private static int Clamp(int a, int b, int c)
    {
        if (a < b)
        {
            return b;
        }
        if (a > c)
        {
            return c;
        }
        return a;
    }
}
