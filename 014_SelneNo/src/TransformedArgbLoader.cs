/*
 * Produces a transformed copy of an ARGB image. The constructor stores the matrix, sizes the
 * output to the transformed bounding box and allocates its pixel buffer. Process then walks every
 * output pixel in row order and maps it back, around the two image centers, into source
 * coordinates. It fills the pixel by horizontal interpolation, by a nearest copy on the last
 * source row or column, or with zero outside the source.
 */
using System;
using SelneNo;

[LabelAttribute]
internal sealed class TransformedArgbLoader : IPartialArgb32PixelLoader
{
    readonly AffineMatrix4 _vectors;

    //Initial image width
    readonly int _width;

    //Initial image height
    readonly int _height;

    private int[] _pixels;

    private Rectangle _bounds;

    public TransformedArgbLoader(double[] matrix, int width, int height)
    {
        _vectors = new AffineMatrix4();
        _vectors.SetMatrix(matrix);
        _width = width;
        _height = height;
        SetBounds(new Rectangle(new Point(), TransformedImageSize(_width, _height)));
        // The buffer holds exactly one int per output pixel, which is how many Process writes;
        // SetPixels may replace it, and a null buffer makes Process return early.
        SetPixels(new int[Bounds().Width * Bounds().Height]);
    }

    public int[] Pixels()
    {
        return _pixels;
    }

    public void SetPixels(int[] pixels)
    {
        _pixels = pixels;
    }

    /// <summary>
    /// Gets the bounds of the transformed image.
    /// </summary>
    /// <returns>The bounds.</returns>
    public Rectangle Bounds()
    {
        return _bounds;
    }

    private void SetBounds(Rectangle bounds)
    {
        _bounds = bounds;
    }

    public void Process(Rectangle area, int[] pixels, Point sourcePoint, Point destPoint)
    {
        var destPixels = Pixels();
        if (destPixels == null)
        {
            return;
        }

        double[] vectors = _vectors.GetNormalizedMatrix();

        int destIndex = 0;

        int transfHeight = Bounds().Height;
        int transfWidth = Bounds().Width;
        int originalWidth = _width;
        int originalHeight = _height;

        double halfTransfWidth = transfWidth / 2.0;
        double halfTransfHeight = transfHeight / 2.0;

        double halfOriginalWidth = originalWidth / 2.0;
        double halfOriginalHeight = originalHeight / 2.0;

        PointF taxisScale = _vectors.GetScale();
        // X to Y scale ratio with Y normalized to 1; with scales 2 and 1, each horizontal offset
        // below is divided by 4.
        PointF invTaxisScale = new PointF(taxisScale.X / taxisScale.Y, taxisScale.Y / taxisScale.Y);

        for (var y = 0; y < transfHeight; y++)
        {
            var xIntr = (y - halfTransfHeight) * Math.Sign(taxisScale.Y);
            for (var x = 0; x < transfWidth; x++)
            {
                var yIntr = (x - halfTransfWidth) / (invTaxisScale.X * invTaxisScale.X) * Math.Sign(taxisScale.X);
                var i = (((vectors[0] * yIntr) - (vectors[2] * xIntr))) * Math.Sign(taxisScale.X) + halfOriginalWidth;
                var j = ((-vectors[1] * yIntr) + (vectors[3] * xIntr)) * Math.Sign(taxisScale.Y) + halfOriginalHeight;
                // The fractional part of the source column weights the blend between the pixel at
                // ci0 and its right neighbour.
                var zf = i - (int)i;
                var ci0 = (int)i;
                var cj0 = (int)j;

                // Requiring i and j below the last index keeps ci0 + 1 inside the row; pixels must
                // hold the whole source image in rows of the original width.
                if (i >= 0 && i < originalWidth - 1 && j >= 0 && j < originalHeight - 1)
                {
                    var sourceColor = pixels[(cj0 * this._width) + ci0];
                    var destColor = pixels[(cj0 * this._width) + ci0 + 1];
                    destPixels[destIndex++] = InterpolateColors(sourceColor, destColor, zf);
                }
                else if (i >= 0 && i < originalWidth && j >= 0 && j < originalHeight)
                {
                    destPixels[destIndex++] = pixels[(int)j * _width + (int)i];
                }
                else
                {
                    destPixels[destIndex++] = 0;
                }
            }
        }
    }

    private static int InterpolateColors(int sourceColor, int destColor, double ratio)
    {
        // Each channel, alpha included, blends linearly: red 200 and 100 at ratio 0.25 give 175.
        var r = (byte)Math.Round(((sourceColor >> 0x10) & 0xFF) * (1 - ratio) + ((destColor >> 0x10) & 0xFF) * ratio);
        var g = (byte)Math.Round(((sourceColor >> 8) & 0xFF) * (1 - ratio) + ((destColor >> 8) & 0xFF) * ratio);
        var b = (byte)Math.Round((sourceColor & 0xFF) * (1 - ratio) + (destColor & 0xFF) * ratio);
        var a = (byte)Math.Round((sourceColor >> 24 & 0xFF) * (1 - ratio) + (destColor >> 24 & 0xFF) * ratio);
        return (a << 24) | (r << 16) | (g << 8) | b;
    }

    private Size TransformedImageSize(int width, int height)
    {
        double[] vector = _vectors.GetMatrix();
        double vd = _vectors.GetDeterminant();
        // With vector values 0, 1, -1, 0 and a determinant of 1, a 200 by 100 image gives width
        // 100 and height 200.
        int transfWidth = (int)Math.Round(Math.Abs(width * vector[0] / vd) + Math.Abs(height * vector[2] / vd));
        int transfHeight = (int)Math.Round(Math.Abs(width * vector[1] / vd) + Math.Abs(height * vector[3] / vd));

        return new Size(transfWidth, transfHeight);
    }
}
