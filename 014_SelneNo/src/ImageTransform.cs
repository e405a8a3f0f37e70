/*
 * Holds a six-element affine matrix and derives a result matrix from it through rotate-flip,
 * resize and crop steps. SetMatrix must run before any of those, since resultMatrix is null until
 * then and indexing it throws; SetMatrix stores the same array in both fields, so every write to
 * the result also changes what GetMatrix returns. The rotate-flip helpers rewrite the linear part
 * (elements 0 to 3), UpdateTranslation moves elements 4 and 5 through a RotateFlipTransform built
 * for the image size, Resize divides elements by scale factors and Crop shifts the translation.
 */
using SelneNo;
using SelneNo.CoreExceptions;

[Label]
internal sealed class ImageTransform : IImageTransform
{
    private double[] matrix;
    private double[] resultMatrix;
    private RotateFlipTransform rotateFlipTransform;
    private int width;
    private int height;

    public ImageTransform(int width, int height)
    {
        this.matrix = new double[6];
        this.width = width;
        this.height = height;
        this.rotateFlipTransform = new RotateFlipTransform(width, height);
    }

    public double[] GetMatrix()
    {
        return this.matrix;
    }

    public void SetMatrix(double[] value)
    {
        // Only a non-null array of exactly six elements is accepted, and that array itself is kept
        // rather than a copy.
        if (value == null || value.Length != 6)
        {
            throw new PsdFormatException2(StringTable.GetString(1522752264));
        }

        this.matrix = value;
        this.resultMatrix = value;
    }

    public double[] GetResultMatrix()
    {
        return this.resultMatrix;
    }

    public void RotateFlip(RotateFlipType rotateFlip)
    {
        // Each case pairs two equivalent RotateFlipType names, for example Rotate180FlipNone and
        // RotateNoneFlipXY; any other value throws ImageException before the translation is
        // touched.
        switch (rotateFlip)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                Rotate180(this.GetMatrix());
                break;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                FlipY(this.GetMatrix());
                break;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                FlipX(this.GetMatrix());
                break;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                Rotate270(this.GetMatrix());
                break;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                Rotate270FlipX(this.GetMatrix());
                break;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                Rotate90(this.GetMatrix());
                break;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                Rotate90FlipX(this.GetMatrix());
                break;
            default:
                throw new ImageException(StringTable.GetString(1522743190));
        }

        UpdateTranslation(rotateFlip);
    }

    public void Resize(int width, int height, ResizeType resizeType)
    {
        // The scale is the new size over twice the stored size: width 50 for a stored width of 100
        // gives xScale 0.25.
        var xScale = width / (1.0 * this.width * 2);
        var yScale = height / (1.0 * this.height * 2);
        this.Resize(xScale, yScale, resizeType);
    }

    public void Resize(double xScale, double yScale, ResizeType resizeType)
    {
        // Even elements 0, 2 and 4 are divided by xScale and odd elements 1, 3 and 5 by yScale;
        // with xScale 0.25, an element of 2 becomes 8.
        for (int i = 0; i < 3; i++)
        {
            this.GetResultMatrix()[i * 2] = this.matrix[i * 2] / xScale;
            this.GetResultMatrix()[i * 2 + 1] = this.matrix[i * 2 + 1] / yScale;
        }
    }

    public void Rotate(float angle, bool scale, SelneNo.Color backgroundColor)
    {
    }

    public void Crop(Rectangle rect)
    {
        // Shifts the translation by the rectangle's top-left corner: a crop at 10,20 subtracts 10
        // from element 4 and 20 from element 5.
        this.resultMatrix[4] -= rect.Left;
        this.resultMatrix[5] -= rect.Top;
    }

    private void UpdateTranslation(RotateFlipType rotateFlip)
    {
        // Elements 4 and 5 are read as a point, turned by RotateFlipTransform for the stored width
        // and height, and written back as the new translation.
        this.rotateFlipTransform.OriginalPoint = new PointF((float)this.GetMatrix()[4], (float)this.GetMatrix()[5]);
        this.rotateFlipTransform.RotateFlip(rotateFlip);

        PointF transformedPoint = this.rotateFlipTransform.TransformedPoint;
        this.resultMatrix[4] = transformedPoint.X;
        this.resultMatrix[5] = transformedPoint.Y;
    }

    private void Rotate90FlipX(double[] a)
    {
        // The old element 0 is kept in a local because resultMatrix and the array passed in are
        // the same array, so writing element 0 first would lose it. With elements m0 to m3, the
        // result after the final negation is m1, m0, m3, m2.
        var aThree = a[0];

        this.resultMatrix[0] = -a[1];
        this.resultMatrix[1] = aThree;

        aThree = a[2];
        this.resultMatrix[2] = -a[3];
        this.resultMatrix[3] = aThree;

        this.resultMatrix[0] = -this.resultMatrix[0];
        this.resultMatrix[2] = -this.resultMatrix[2];
    }

    private void Rotate90(double[] a)
    {
        // Result for m0 to m3: -m1, m0, -m3, m2.
        var aThree = a[0];

        this.resultMatrix[0] = -a[1];
        this.resultMatrix[1] = aThree;

        aThree = a[2];
        this.resultMatrix[2] = -a[3];
        this.resultMatrix[3] = aThree;
    }

    private void Rotate270FlipX(double[] a)
    {
        // Because the two arrays are one, the later reads of a[1] and a[3] see the values just
        // written, giving -m1, -m0, -m3, -m2.
        var aThree = a[0];
        this.resultMatrix[0] = -a[1];
        this.resultMatrix[1] = aThree;

        aThree = a[2];
        this.resultMatrix[2] = -a[3];
        this.resultMatrix[3] = aThree;

        this.resultMatrix[1] = -a[1];
        this.resultMatrix[3] = -a[3];
    }

    private void Rotate270(double[] a)
    {
        // Same aliasing as in Rotate270FlipX, and the last two lines negate the already rewritten
        // elements 0 and 2, giving m1, -m0, m3, -m2.
        var aThree = a[0];

        this.resultMatrix[0] = -a[1];
        this.resultMatrix[1] = aThree;

        aThree = a[2];
        this.resultMatrix[2] = -a[3];
        this.resultMatrix[3] = aThree;

        this.resultMatrix[1] = -a[1];
        this.resultMatrix[3] = -a[3];

        this.resultMatrix[0] = -a[0];
        this.resultMatrix[2] = -a[2];
    }

    private void FlipX(double[] array)
    {
        // Negates elements 0 and 2 only, giving -m0, m1, -m2, m3.
        this.resultMatrix[0] = -array[0];
        this.resultMatrix[2] = -array[2];
    }

    private void Rotate180(double[] array)
    {
        // Negates all four linear elements.
        this.resultMatrix[0] = -array[0];
        this.resultMatrix[1] = -array[1];

        this.resultMatrix[2] = -array[2];
        this.resultMatrix[3] = -array[3];
    }

    private void FlipY(double[] array)
    {
        // Negates elements 1 and 3 only, giving m0, -m1, m2, -m3.
        this.resultMatrix[1] = -array[1];
        this.resultMatrix[3] = -array[3];
    }
}
