/*
 * Applies rotate/flip, resize and crop steps to a six-element matrix for an image of known width
 * and height. The rotate steps change elements 0..3, while 4 and 5 hold an offset. SetMatrix must
 * run first, because it is the only place matrix is set. It makes matrix and baseMatrix the same
 * array, so every step edits the caller's array in place and later steps see earlier results.
 * Rotate rewrites elements 0..3, then maps the offset through a RotationTransform2 built for the
 * same size.
 */
using SelneNo;


[TagAttribute]
internal sealed class RotateFlipTransform2 : IImageTransform
{
    private double[] baseMatrix;
    private double[] matrix;
    private RotationTransform2 pointTransform;
    private int width;
    private int height;

    public RotateFlipTransform2(int width, int height) : base()
    {
        this.baseMatrix = new double[6];
        this.width = width;
        this.height = height;

        this.pointTransform = new RotationTransform2(width, height);
    }

    public double[] GetBaseMatrix()
    {
        return this.baseMatrix;
    }
    public void SetMatrix(double[] matrix)
    {
        // A null array or one of the wrong length throws ResourceException2. An accepted array is
        // stored without copying.
        if ((matrix == null) || (matrix.Length != 6))
        {
            throw new ResourceException2("Invalid transfrom array parameter. It must contains 6 double elements");
        }

        this.baseMatrix = matrix;
        this.matrix = matrix;
    }
    public double[] GetMatrix()
    {
        return this.matrix;
    }
    public void Rotate(SelneNo.RotateFlipType rotateFlipType)
    {
        // Values with the same effect share a case; for example, a flip on both axes equals a
        // 180-degree turn. Any value not listed throws ImageException before the offset is
        // touched.
        switch (rotateFlipType)
        {
            case RotateFlipType.RotateNoneFlipXY:
            case RotateFlipType.Rotate180FlipNone:
                {
                    this.Rotate180(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.RotateNoneFlipY:
            case RotateFlipType.Rotate180FlipX:
                {
                    this.FlipY(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                {
                    this.FlipX(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.Rotate90FlipXY:
            case RotateFlipType.Rotate270FlipNone:
                {
                    this.Rotate270(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.Rotate90FlipY:
            case RotateFlipType.Rotate270FlipX:
                {
                    this.Rotate90FlipY(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.Rotate270FlipXY:
            case RotateFlipType.Rotate90FlipNone:
                {
                    this.Rotate90(this.GetBaseMatrix());
                    break;
                }
            case RotateFlipType.Rotate270FlipY:
            case RotateFlipType.Rotate90FlipX:
                {
                    this.Rotate90FlipX(this.GetBaseMatrix());
                    break;
                }
            default:
                {
                    throw new SelneNo.CoreExceptions.ImageException("Incorrect RotateFlip type");
                }
        }

        // The offset is remapped after elements 0..3, using elements 4 and 5, which the switch
        // leaves unchanged.
        this.TransformOffset(rotateFlipType);
    }
    public void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
        // The scale is half the size ratio: width 100 resized to 400 gives scaleX 2.
        double scaleX = ((double)newWidth / ((double)this.width * 2));
        double scaleY = ((double)newHeight / ((double)this.height * 2));

        this.Resize(scaleX, scaleY, resizeType);
    }
    public void Resize(double scaleX, double scaleY, SelneNo.ResizeType userResizeType)
    {
        for (int n3 = 0; n3 < 3; n3++)
        {
            // Elements 0..2 are divided by scaleX and 3..5 by scaleY in place, so two calls with
            // scale 2 divide by 4 overall.
            this.GetMatrix()[n3] = this.baseMatrix[n3] / scaleX;
            this.GetMatrix()[n3 + 3] = this.baseMatrix[n3 + 3] / scaleY;
        }
    }
    public void SetBackground(float hOffset, bool wPage, SelneNo.Color pageColor)
    {
    }
    public void Crop(SelneNo.Rectangle interceptRect)
    {
        // Only the offset moves, by the rectangle's top-left corner; its size is not used.
        this.matrix[4] -= interceptRect.Left;
        this.matrix[5] -= interceptRect.Top;
    }
    private void TransformOffset(SelneNo.RotateFlipType rotateFlipType)
    {
        this.pointTransform.PointToTransform = new PointF((float)this.GetBaseMatrix()[4], (float)this.GetBaseMatrix()[5]);
        this.pointTransform.Rotate(rotateFlipType);
        this.matrix[4] = this.pointTransform.TransformedPoint.X;
        this.matrix[5] = this.pointTransform.TransformedPoint.Y;
    }
    /// <summary>
    /// Because currentTransformationMatrix is the same array as matrix, temp saves elements 0 and 2
    /// before they are overwritten. The final negations act on the swapped values, so a0..a3
    /// becomes [a1, a0, a3, a2].
    /// </summary>
    private void Rotate90FlipX(double[] currentTransformationMatrix)
    {
        double temp = currentTransformationMatrix[0];
        this.matrix[0] = -currentTransformationMatrix[1];
        this.matrix[1] = temp;
        temp = currentTransformationMatrix[2];
        this.matrix[2] = -currentTransformationMatrix[3];
        this.matrix[3] = temp;

        this.matrix[0] = -this.matrix[0];
        this.matrix[2] = -this.matrix[2];
    }
    /// <summary>
    /// From a0..a3 this gives [-a1, a0, -a3, a2]; the other 90/270 variants begin with this same
    /// swap.
    /// </summary>
    private void Rotate90(double[] currentTransformationMatrix)
    {
        double temp = currentTransformationMatrix[0];
        this.matrix[0] = -currentTransformationMatrix[1];
        this.matrix[1] = temp;
        temp = currentTransformationMatrix[2];
        this.matrix[2] = -currentTransformationMatrix[3];
        this.matrix[3] = temp;
    }
    /// <summary>
    /// The second step reads elements 1 and 3 after the swap, since both names refer to one array,
    /// giving [-a1, -a0, -a3, -a2].
    /// </summary>
    private void Rotate90FlipY(double[] currentTransformationMatrix)
    {
        double temp = currentTransformationMatrix[0];
        this.matrix[0] = -currentTransformationMatrix[1];
        this.matrix[1] = temp;
        temp = currentTransformationMatrix[2];
        this.matrix[2] = -currentTransformationMatrix[3];
        this.matrix[3] = temp;

        this.matrix[1] = -currentTransformationMatrix[1];
        this.matrix[3] = -currentTransformationMatrix[3];

    }
    /// <summary>
    /// Same swap, then both pairs are negated on the swapped values, giving [a1, -a0, a3, -a2].
    /// </summary>
    private void Rotate270(double[] currentTransformationMatrix)
    {
        double temp = currentTransformationMatrix[0];
        this.matrix[0] = -currentTransformationMatrix[1];
        this.matrix[1] = temp;
        temp = currentTransformationMatrix[2];
        this.matrix[2] = -currentTransformationMatrix[3];
        this.matrix[3] = temp;

        this.matrix[1] = -currentTransformationMatrix[1];
        this.matrix[3] = -currentTransformationMatrix[3];

        this.matrix[0] = -currentTransformationMatrix[0];
        this.matrix[2] = -currentTransformationMatrix[2];
    }
    /// <summary>
    /// FlipX negates elements 0 and 2, FlipY negates 1 and 3, and Rotate180 negates all four, each
    /// in place.
    /// </summary>
    private void FlipX(double[] currentTransformationMatrix)
    {
        this.matrix[0] = -currentTransformationMatrix[0];

        this.matrix[2] = -currentTransformationMatrix[2];
    }
    private void Rotate180(double[] currentTransformationMatrix)
    {
        this.matrix[0] = -currentTransformationMatrix[0];
        this.matrix[1] = -currentTransformationMatrix[1];
        this.matrix[2] = -currentTransformationMatrix[2];
        this.matrix[3] = -currentTransformationMatrix[3];
    }
    private void FlipY(double[] currentTransformationMatrix)
    {
        this.matrix[1] = -currentTransformationMatrix[1];
        this.matrix[3] = -currentTransformationMatrix[3];
    }
}
