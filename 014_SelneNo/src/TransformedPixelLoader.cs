using System;
using SelneNo;

/// <summary>
/// Loads image pixels with affine transformation
/// </summary>
[Tag]
internal sealed class TransformedPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// The transform.
    /// </summary>
    private AffineMatrix2 transform;

    /// <summary>
    /// The width.
    /// </summary>
    private int width;

    /// <summary>
    /// The height.
    /// </summary>
    private int height;

    /// <summary>
    /// The transformed pixels.
    /// </summary>
    private int[] transformedPixels;

    private Rectangle bounds;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformedPixelLoader" /> class.
    /// </summary>
    /// <param name="translations">The translations.</param>
    /// <param name="sourceWidth">Width of the source.</param>
    /// <param name="sourceHeight">Height of the source.</param>
    public TransformedPixelLoader(double[] translations, int sourceWidth, int sourceHeight)
    {
        AffineMatrix2 matrix = new AffineMatrix2();
        matrix.SetCoefficients(translations);
        this.transform = matrix;
        this.width = sourceWidth;
        this.height = sourceHeight;

        // The output starts at the origin with the transformed size. The buffer matches it, so
        // Process writes exactly width × height values.
        Rectangle sourceBounds = new Rectangle(new Point(0, 0), this.ComputeNewSize(this.width, this.height));

        this.SetOutputBounds(sourceBounds);
        this.SetPixels(new int[this.GetOutputBounds().Width * this.GetOutputBounds().Height]);
    }

    public int[] GetPixels()
    {
        return this.transformedPixels;
    }

    public void SetPixels(int[] value)
    {
        this.transformedPixels = value;
    }

    public Rectangle GetOutputBounds()
    {
        return this.bounds;
    }

    private void SetOutputBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Processes an image point with linear transformation using linear interpolation.
    /// </summary>
    /// <param name="destRectangle">The dest rectangle.</param>
    /// <param name="sourcePixels">The source pixels.</param>
    /// <param name="destPosition">The dest position.</param>
    /// <param name="sourcePosition">The source position.</param>
    public void Process(Rectangle destRectangle, int[] sourcePixels, Point destPosition, Point sourcePosition)
    {
        int[] transformedPixels = this.GetPixels();
        if (transformedPixels != null)
        {
            double xc;
            double yc;
            int offset = 0;
            int outputHeight = this.GetOutputBounds().Height;
            int outputWidth = this.GetOutputBounds().Width;
            int sourceImageWidth = this.width;
            int sourceImageHeight = this.height;

            // Each output pixel is centred on the output, mapped through the normalised matrix,
            // then re-centred on the source. For example, pixel (50, 40) of a 100×80 output gives
            // xd = yd = 0 and lands on the source centre.
            double outputHeightHalf = outputHeight / 2.0;
            double outputWidthHalf = outputWidth / 2.0;
            double sourceImageHeightHalf = this.height / 2.0;
            double sourceImageWidthHalf = this.width / 2.0;

            double[] translations = this.transform.GetNormalizedMatrix();
            PointF rX = this.transform.GetScale();
            PointF rXv2 = new PointF(rX.X / rX.Y, rX.Y / rX.Y);
            double xd, yd, tx;
            int sourceX, sourceY, col1, col2;
            for (int y = 0; y < outputHeight; y++)
            {
                yd = (y - outputHeightHalf) * System.Math.Sign(rX.Y);
                for (int x = 0; x < outputWidth; x++)
                {
                    xd = (x - outputWidthHalf) / (rXv2.X * rXv2.X) * System.Math.Sign(rX.X);
                    xc = ((translations[0] * xd) - (translations[2] * yd)) * System.Math.Sign(rX.X)
                         + sourceImageWidthHalf;
                    yc = ((-translations[1] * xd) + (translations[3] * yd)) * System.Math.Sign(rX.Y)
                         + sourceImageHeightHalf;
                    
                    // Only x is interpolated. `tx` is the fractional part of x, while y is
                    // truncated to pick the row.
                    tx = xc - (int)xc;
                    sourceX = (int)xc;
                    sourceY = (int)yc;
                    // The last column and row are left out here so that sourceX + 1 stays inside
                    // the row. Those pixels are copied without interpolation below. Points outside
                    // the source become 0.
                    if (xc >= 0 && xc < (sourceImageWidth - 1) && yc >= 0 && yc < (sourceImageHeight - 1))
                    {
                        col1 = sourcePixels[(sourceY * this.width) + sourceX];
                        col2 = sourcePixels[(sourceY * this.width) + sourceX + 1];
                        transformedPixels[offset++] = InterpolateLinear(col1, col2, tx);
                    }
                    else if (xc >= 0 && xc < sourceImageWidth && yc >= 0 && yc < sourceImageHeight)
                    {
                        transformedPixels[offset++] = sourcePixels[(int)yc * this.width + (int)xc];
                    }
                    else
                    {
                        transformedPixels[offset++] = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear interpolation of two colors in 32-bitsed format
    /// </summary>
    /// <param name="c1">First color value</param>
    /// <param name="c2">Second color value</param>
    /// <param name="a">Interpolation param</param>
    /// <returns>The interpolated color.</returns>
    private static int InterpolateLinear(int c1, int c2, double a)
    {
        byte r = (byte)Math.Round((((c1 >> 16) & 0xff) * (1 - a)) + (((c2 >> 16) & 0xff) * a));
        byte g = (byte)Math.Round((((c1 >> 8) & 0xff) * (1 - a)) + (((c2 >> 8) & 0xff) * a));
        byte b = (byte)Math.Round(((c1 & 0xff) * (1 - a)) + ((c2 & 0xff) * a));
        return ((byte)Math.Round((((c1 >> 24) & 0xff) * (1 - a)) + (((c2 >> 24) & 0xff) * a)) << 24) | (r << 16) | (g << 8) | b;
    }

    /// <summary>
    /// Computes the new size of the resulting image
    /// </summary>
    /// <param name="w">Width.</param>
    /// <param name="h">Height.</param>
    /// <returns>The new size.</returns>
    private Size ComputeNewSize(int w, int h)
    {
        double[] trs = this.transform.GetCoefficients();
        double trDet = this.transform.GetUniformScale();
        int newWidth = (int)Math.Round(Math.Abs((w * trs[0] / trDet)) + Math.Abs((h * trs[2] / trDet)));
        int newHeight = (int)Math.Round(Math.Abs((w * trs[1] / trDet)) + Math.Abs((h * trs[3] / trDet)));
        return new Size(newWidth, newHeight);
    }
}
