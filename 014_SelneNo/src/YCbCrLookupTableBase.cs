/*
 * Precomputes fixed-point lookup tables for converting YCbCr samples to RGB. Both constructors
 * pass the luma weights to SetDefaultCoefficients, either as a double array or as the rational
 * LumaCoefficients from the options converted to doubles. That method keeps the 0.299/0.587/0.114
 * defaults on null, then rebuilds the protected lookupTable.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff;

internal abstract class YCbCrLookupTableBase : BitPackedPixelWriter
{
    #region Constants

    /// <summary>
    /// Fixed-point scale: 1.0 is stored as 65536.
    /// </summary>
    private const int ShiftBits = 16;

    #endregion

    #region Fields

    protected int[] lookupTable;

    protected double redWeight = 0.299;

    protected double greenWeight = 0.587;

    protected double blueWeight = 0.114;

    #endregion

    #region Constructors

    protected YCbCrLookupTableBase(int w, int h, int spp, Rectangle rect, double[] c)
        : base(w, h, spp, rect)
    {
        SetDefaultCoefficients(c);
    }

    protected YCbCrLookupTableBase(int w, int h, int spp, Rectangle rect, TiffOptionsSnapshot options)
        : base(w, h, spp, rect)
    {
        double[] d = null;
        TiffRational[] cRational = options.LumaCoefficients;
        if (cRational != null)
        {
            d = new double[cRational.Length];
            for (int index = 0; index < cRational.Length; index++)
            {
                d[index] = cRational[index].ValueD;
            }
        }

        SetDefaultCoefficients(d);
    }

    #endregion

    #region Methods

    private void SetDefaultCoefficients(double[] c)
    {
        if (c != null)
        {
            // Any length other than three throws, so the object is never built with a partial set
            // of weights.
            if (c.Length != 3)
            {
                throw new TiffImageException(string.Format(StringTable.GetString(1522755689), c.Length));
            }
            this.redWeight = c[0];
            this.greenWeight = c[1];
            this.blueWeight = c[2];
        }

        this.ComputeCrCbTable();
    }

    /// <summary>
    /// Precompute the cr and cb factors.
    /// </summary>
    private void ComputeCrCbTable()
    {
        // With the defaults these give crF 1.402, cbF about 0.344, crG about 0.714 and cbG 1.772.
        double crF = 2 - 2 * this.redWeight;
        double cbF = this.blueWeight * (2 - 2 * this.blueWeight) / this.greenWeight;

        double crG = this.redWeight * (2 - 2 * this.redWeight) / this.greenWeight;
        double cbG = 2 - 2 * this.blueWeight;

        // Seven 256-entry blocks: three identity blocks, then Cr-to-red, Cb-to-blue, Cr-to-green
        // and Cb-to-green terms, each centered on a sample value of 128 so that 128 contributes
        // zero.
        this.lookupTable = new int[256 * 7];

        for (int i = 0; i < 256; i++)
        {
            // red
            this.lookupTable[i] = (1 << ShiftBits) * i;
            // green
            this.lookupTable[256 + i] = (1 << ShiftBits) * i;
            // blue
            this.lookupTable[2 * 256 + i] = (1 << ShiftBits) * i;
            // Cr r tab
            this.lookupTable[3 * 256 + i] = GetNum(crF) * (i - 128);
            // Cb b tab
            this.lookupTable[4 * 256 + i] = -GetNum(cbF) * (i - 128);
            // Cr g tab
            this.lookupTable[5 * 256 + i] = -GetNum(crG) * (i - 128);
            // Cb g tab
            this.lookupTable[6 * 256 + i] = GetNum(cbG) * (i - 128);
        }
    }

    private static int GetNum(double value)
    {
        // Adding 0.5 before truncation rounds positive values, e.g. 1.402 times 65536 is 91881.47,
        // giving 91881.
        return (int)((value * (1 << ShiftBits)) + .5);
    }

    #endregion
}
