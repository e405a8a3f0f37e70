/*
 * Converts planar luma and chroma sample arrays to 8-bit ARGB, either as a byte array indexed by
 * row, column and channel or as packed ints. The constructor stores the planes and their layout,
 * and InitCoefficients picks the red and blue luma weights from the matrix code, or from primaries
 * chromaticities for codes 12 and 13. It then derives the four chroma multipliers. For each pixel:
 * limited-range luma is offset and stretched, chroma is centred on half its range, both are scaled
 * to 8 bits, ToRgb combines them, and each channel is clipped. Planes are indexed [x, y], with
 * chroma sampled at x/horizontalSubsampling.
 */
using System;

internal sealed class YuvConverter
{
    #region Fields

    private readonly byte chromaBitDepth;
    private readonly byte lumaBitDepth;
    private readonly int width;
    private readonly bool fullRange;
    private readonly bool monochrome;
    /// <summary>
    /// Indexed [x, y] at the subsampled size, as is crPlane.
    /// </summary>
    private readonly int[,] cbPlane;

    private readonly int[,] crPlane;
    private readonly int[,] lumaPlane;
    private readonly byte horizontalSubsampling;
    private readonly byte verticalSubsampling;
    private readonly int height;
    /// <summary>
    /// Set once by InitCoefficients and read by both ToRgb overloads.
    /// </summary>
    private double cbToBlue;
    private double cbToGreen;
    private double crToGreen;
    private double crToRed;
    private double kb;
    private double kg;
    private double kr;

    #endregion

    #region Constructors

    public YuvConverter(byte verticalSubsampling, byte horizontalSubsampling, byte lumaBitDepth, byte chromaBitDepth, bool fullRange, int[,] lumaPlane, int[,] cbPlane, int[,] crPlane, bool monochrome, int height, int width, int matrixCoefficients, int colorPrimaries)
    {
        this.verticalSubsampling = verticalSubsampling;
        this.horizontalSubsampling = horizontalSubsampling;
        this.lumaBitDepth = lumaBitDepth;
        this.chromaBitDepth = chromaBitDepth;
        this.fullRange = fullRange;
        this.lumaPlane = lumaPlane;
        this.cbPlane = cbPlane;
        this.crPlane = crPlane;
        this.monochrome = monochrome;
        this.height = height;
        this.width = width;

        InitCoefficients(matrixCoefficients, colorPrimaries);
    }

    #endregion

    #region Methods

    public byte[,,] ToArgbBytes()
    {
        int x, y; // loop counters
        // Channel 0 is alpha, and channels 1 to 3 are red, green and blue.
        var output = new byte[height, width, 4];

        double red, green, blue;

        // The chroma midpoint, subtracted so chroma is signed: 128 at 8 bits, 512 at 10 bits.
        int u = 1 << (int)(chromaBitDepth - 1);
        int v = 1 << (int)(chromaBitDepth - 1);

        double scaleU;
        double scaleV;

        var t = default(Rgb2);

        // The limited-range black level at the luma bit depth: 16 at 8 bits, 64 at 10 bits.
        int p16C = 16 << (int)(lumaBitDepth - 8);

        // 255/219 stretches luma 16..235 to 0..255, and 255/224 stretches chroma ±112 to about
        // ±127.5.
        double scalingFactorY = 255.0 / 219;
        scaleU = 255.0 / 224;
        scaleV = 255.0 / 224;

        // Brings samples to the 8-bit scale: 1.0 at 8 bits, 0.25 at 10 bits.
        double cu = 256.0 / (1 << lumaBitDepth);
        double cv = 256.0 / (1 << chromaBitDepth);

        // x is the outer loop. Planes are read [x, y], but output is written [y, x].
        for (x = 0; x < width; ++x)
        {
            for (y = 0; y < height; ++y)
            {
                red = lumaPlane[x, y];

                if (!fullRange)
                {
                    // At 8 bits, 235 gives 255 and 16 gives 0. At 10 bits, 940 gives 1020 here and
                    // 255 after scaling by cu.
                    red = scalingFactorY * (red - p16C);
                }

                if (monochrome)
                {
                    // As in the colour path, cu scales luma deeper than 8 bits down to 0..255.
                    double data = red;
                    red = green = blue = data * cu;
                }
                else
                {
                    // Neighbouring pixels share one chroma sample. With a factor of 2, x = 0 and x
                    // = 1 both read column 0. A factor of zero throws DivideByZeroException.
                    double ml = cbPlane[x / horizontalSubsampling, y / verticalSubsampling] - u;
                    double mn = crPlane[x / horizontalSubsampling, y / verticalSubsampling] - v;

                    if (!fullRange)
                    {
                        ml = scaleU * ml;
                        mn = scaleV * mn;
                    }

                    // Luma and chroma are scaled separately because their bit depths may differ.
                    ToRgb(red * cu, ml * cv, mn * cv, ref t);

                    red = t.Red;
                    green = t.Green;
                    blue = t.Blue;
                }

                // Clip
                output[y, x, 1] = (byte)IntMath2.Clamp(0, 255, (int)red);
                output[y, x, 2] = (byte)IntMath2.Clamp(0, 255, (int)green);
                output[y, x, 3] = (byte)IntMath2.Clamp(0, 255, (int)blue);
                // Alpha is always fully opaque.
                output[y, x, 0] = 255;
            }
        }

        return output;
    }

    /// <summary>
    /// Same math as ToArgbBytes, but it uses the passed height and width rather than the fields.
    /// pixels must hold at least width*height entries.
    /// </summary>
    public void ToArgbPixels(int height, int width, int[] pixels)
    {
        int xx, yy; // loop counters
        double red;
        double green;
        double blue;

        int u = 1 << (int)(chromaBitDepth - 1);
        int v = 1 << (int)(chromaBitDepth - 1);

        double scaleU;
        double scaleV;

        var t = default(Rgb2);
        int offset = 0; // The actual component offset

        int p16C = 16 << (int)(lumaBitDepth - 8);

        double scalingFactorY = 255.0 / 219;
        scaleU = 255.0 / 224;
        scaleV = 255.0 / 224;

        double cu = 256.0 / (1 << lumaBitDepth);
        double cv = 256.0 / (1 << chromaBitDepth);

        for (xx = 0; xx < width; ++xx)
        {
            for (yy = 0; yy < height; ++yy)
            {
                red = lumaPlane[xx, yy];

                if (!fullRange)
                {
                    red = scalingFactorY * (red - p16C);
                }

                if (monochrome)
                {
                    double data = red;
                    red = green = blue = data * cu;
                }
                else
                {
                    double ml = cbPlane[xx / horizontalSubsampling, yy / verticalSubsampling] - u;
                    double mn = crPlane[xx / horizontalSubsampling, yy / verticalSubsampling] - v;

                    if (!fullRange)
                    {
                        ml = scaleU * ml;
                        mn = scaleV * mn;
                    }

                    ToRgb(red * cu, ml * cv, mn * cv, ref t);

                    red = t.Red;
                    green = t.Green;
                    blue = t.Blue;
                }

                // Clip
                int rgb = unchecked((int)0xFF000000)
                          | (IntMath2.Clamp(0, 255, (int)red) << 16)
                          | (IntMath2.Clamp(0, 255, (int)green) << 8)
                          | IntMath2.Clamp(0, 255, (int)blue);

                // x is the outer loop, so pixel (xx, yy) lands at index xx*height + yy. Each value
                // is packed as alpha, red, green, blue from the high byte down.
                pixels[offset++] = rgb;
            }
        }
    }

    #region Helpers

    /// <summary>
    /// Same formulas as the ref overload, but returns a new value.
    /// </summary>
    private Rgb2 ToRgb(double y, double cb, double cr)
    {
        return new Rgb2
        {
            Red = y + crToRed * cr,
            Green = y - crToGreen * cr - cbToGreen * cb,
            Blue = y + cbToBlue * cb
        };
    }

    /// <summary>
    /// Writes into the caller's struct, which is reused for every pixel in the loops.
    /// </summary>
    private void ToRgb(double y, double cb, double cr, ref Rgb2 clr)
    {
        clr.Red = y + crToRed * cr;
        clr.Green = y - crToGreen * cr - cbToGreen * cb;
        clr.Blue = y + cbToBlue * cb;
    }

    /// <summary>
    /// Unlisted codes use 0.299 and 0.114. In that case kg = 0.587, crToRed = 1.402, cbToBlue =
    /// 1.772, crToGreen ≈ 0.714 and cbToGreen ≈ 0.344.
    /// </summary>
    private void InitCoefficients(int matrixCoefficients, int colorPrimaries)
    {
        switch (matrixCoefficients)
        {
            case 1:
                kr = 0.2126;
                kb = 0.0722;
                break;

            case 4:
                kr = 0.3;
                kb = 0.11;
                break;

            case 5:
            case 6:
                kr = 0.299;
                kb = 0.114;
                break;

            case 7:
                kr = 0.212;
                kb = 0.087;
                break;

            case 9:
            case 10:
                kr = 0.2627;
                kb = 0.0593;
                break;

            // Starts from the default weights and replaces them only when the primaries code is
            // known and the denominator is positive.
            case 12:
            case 13:
                Primaries rgb = Primaries.FromCode(colorPrimaries);
                kr = 0.299;
                kb = 0.114;

                if (rgb != null)
                {
                    // Each of these is 1 - x - y for one chromaticity point.
                    double xg = 1.0 - (rgb.RedX + rgb.RedY);
                    double xb = 1.0 - (rgb.GreenX + rgb.GreenY);
                    double xr = 1.0 - (rgb.BlueX + rgb.BlueY);
                    double xw = 1.0 - (rgb.WhiteX + rgb.WhiteY);

                    double den = rgb.WhiteY * (rgb.RedX * (rgb.GreenY * xr - rgb.BlueY * xb) + rgb.GreenX * (rgb.BlueY * xg - rgb.RedY * xr) + rgb.BlueX * (rgb.RedY * xb - rgb.GreenY * xg));

                    try
                    {
                        // A zero or negative denominator leaves the default weights in place.
                        if (den > double.Epsilon)
                        {
                            kr = rgb.RedY * (rgb.WhiteX * (rgb.GreenY * xr - rgb.BlueY * xb) + rgb.WhiteY * (rgb.BlueX * xb - rgb.GreenX * xr) + xw * (rgb.GreenX * rgb.BlueY - rgb.BlueX * rgb.GreenY)) / den;
                            kb = rgb.BlueY * (rgb.WhiteX * (rgb.RedY * xb - rgb.GreenY * xg) + rgb.WhiteY * (rgb.GreenX * xg - rgb.RedX * xb) + xw * (rgb.RedX * rgb.GreenY - rgb.GreenX * rgb.RedY)) / den;
                        }
                    }
                    catch (Exception)
                    {
                        // Default values will be used
                        kr = 0.299;
                        kb = 0.114;
                    }
                }

                break;

            default:
                kr = 0.299;
                kb = 0.114;
                break;
        }

        // Green's weight is whatever remains of 1 after red and blue. The four multipliers follow
        // from the three weights.
        kg = 1.0 - kr - kb;
        crToRed = 2.0 * (1.0 - kr);
        crToGreen = 2.0 * kr * (1.0 - kr) / kg;
        cbToGreen = 2.0 * kb * (1.0 - kb) / kg;
        cbToBlue = 2.0 * (1.0 - kb);
    }

    #endregion Helpers

    #region Types

    /// <summary>
    /// Chromaticity x and y pairs for the red, green, blue and white points. Note that the
    /// constructor takes them in the order green, blue, red, white.
    /// </summary>
    internal sealed class Primaries
    {
        public readonly double BlueX;
        public readonly double GreenX;
        public readonly double RedX;
        public readonly double WhiteX;
        public readonly double BlueY;
        public readonly double GreenY;
        public readonly double RedY;
        public readonly double WhiteY;

        #region Constructors

        private Primaries(double greenX, double greenY, double blueX, double blueY, double redX, double redY, double whiteX, double whiteY)
        {
            GreenX = greenX;
            GreenY = greenY;
            BlueX = blueX;
            BlueY = blueY;
            RedX = redX;
            RedY = redY;
            WhiteX = whiteX;
            WhiteY = whiteY;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for unrecognised codes, which leaves InitCoefficients on its default
        /// weights.
        /// </summary>
        public static Primaries FromCode(int code)
        {
            switch (code)
            {
                case 1:
                    return new Primaries(0.300, 0.600, 0.150, 0.060, 0.640, 0.330, 0.3127, 0.329);

                case 4:
                    return new Primaries(0.21, 0.71, 0.14, 0.08, 0.67, 0.33, 0.31, 0.316);

                case 5:
                    return new Primaries(0.290, 0.600, 0.150, 0.060, 0.640, 0.330, 0.3127, 0.329);

                case 6:
                case 7:
                    return new Primaries(0.310, 0.595, 0.155, 0.070, 0.630, 0.340, 0.3127, 0.329);

                case 8:
                    return new Primaries(0.243, 0.692, 0.145, 0.049, 0.681, 0.319, 0.31, 0.316);

                case 9:
                    return new Primaries(0.17, 0.797, 0.131, 0.046, 0.708, 0.292, 0.3127, 0.329);

                case 10:
                    return new Primaries(0, 1, 0, 0, 1, 0, 0.333333, 0.33333);

                case 11:
                    return new Primaries(0.265, 0.690, 0.150, 0.060, 0.680, 0.320, 0.314, 0.351);

                case 12:
                    return new Primaries(0.265, 0.690, 0.150, 0.060, 0.680, 0.320, 0.3127, 0.329);

                case 22:
                    return new Primaries(0.295, 0.605, 0.155, 0.077, 0.630, 0.340, 0.3127, 0.329);

                default:
                    // Unknown primary conditions
                    return null;
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Holds unclipped channel values. Clipping to 0..255 happens only when output is written.
    /// </summary>
    private struct Rgb2
    {
        public double Red;
        public double Green;
        public double Blue;
    }

    #endregion Types

    #endregion
}
