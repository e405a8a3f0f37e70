/*
 * Holds a two-dimensional affine transform in single precision and applies it in place to point
 * arrays. A point maps as x' = x*m11 + y*m21 + offsetX and y' = x*m12 + y*m22 + offsetY. Scale,
 * Translate, Rotate, RotateAt and Multiply compose a new step either before the existing transform
 * or after it. Prepend, which the overloads without an order parameter implement, puts the step
 * before; any other InsertMode value puts it after. The mutating methods keep matrixType, a bit
 * set telling which element groups are non-trivial, so TransformPoints and the composition
 * branches can drop terms known to be zero or one; some paths adjust it directly, others call
 * UpdateType to reclassify from the six values.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Primitives;
using System;
using System.Linq;

[Serializable]
[StringValue]
internal sealed class AffineMatrix7
{
    /// <summary>
    /// The six elements form a 2x2 linear part plus the offset pair: (m11, m12) is where the x axis
    /// goes and (m21, m22) where the y axis goes. GetElements, ToString and the six-argument
    /// constructor all use the order m11, m12, m21, m22, offsetX, offsetY.
    /// </summary>
    private float m11;
    private float m21;
    private float offsetX;
    private float m12;
    private float m22;
    private float offsetY;
    /// <summary>
    /// Bit set as UpdateType assigns it. 1 means a non-zero offset. 2 means a diagonal other than
    /// (1, 1) with zero off-diagonal terms. 4 means non-zero off-diagonal terms with a zero
    /// diagonal, and 6 (both bits) means a general linear part. So 0 is identity, 3 is scale plus
    /// offset and 5 is a swap-and-scale of the axes plus offset. Code that branches on it, such as
    /// TransformPoints for types 4 and 5, assumes the elements outside the flagged groups are
    /// exactly zero or one.
    /// </summary>
    private int matrixType;
    /// <summary>
    /// 0 for identity, 1 for translation only and -1 for anything else, as UpdateType sets it. The
    /// Translate paths step it between 0 and 1 with |= 1 and a decrement guarded by the -1 check,
    /// so a -1 stays -1.
    /// </summary>
    private int state;
    /// <summary>
    /// Looked up by the current matrixType in PrependRotate90 and PrependRotate270 to get the type
    /// after a quarter turn of the input.
    /// </summary>
    private static readonly int[] rotatedTypes;

    // Methods
    public AffineMatrix7()
    {
        // Only the diagonal needs setting: the other elements, matrixType and state start at zero,
        // which is already the identity classification.
        this.m11 = 1;
        this.m22 = 1;
    }

    public AffineMatrix7(float m00, float m10, float m01, float m11, float m02, float m12)
    {
        // Arguments are taken in the order GetElements returns them: the first goes to m11, the
        // second to m12, the third to m21, the fourth to m22, then the two offsets. So the
        // parameter named m11 lands in field m22 and the one named m12 in offsetY; this.m11 on the
        // left is the field, shadowed by that parameter.
        this.m11 = m00;
        this.m12 = m10;
        this.m21 = m01;
        this.m22 = m11;
        this.offsetX = m02;
        this.offsetY = m12;
        // The type and state are derived from the values, so callers never supply them.
        this.UpdateType();
    }

    public AffineMatrix7(RectangleF srcRect, PointF[] destPlg)
    {
        // Maps the rectangle's corners (X, Y), (X + Width, Y) and (X, Y + Height) onto destPlg[0],
        // destPlg[1] and destPlg[2].
        this.SetFromParallelogram(srcRect, destPlg);
    }

    public AffineMatrix7(Rectangle srcRect, Point[] destPlg)
    {
        PointF[] @float;
        RectangleF rectangleF;

        // Integer inputs are widened to float and forwarded; the requirement of exactly three
        // points is enforced in SetFromParallelogram.
        rectangleF = new RectangleF(srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height);
        @float = new PointF[destPlg.Length];
        for (int i = 0; i < destPlg.Length; i++)
        {
            @float[i] = new PointF((float)destPlg[i].X, (float)destPlg[i].Y);
        }
        this.SetFromParallelogram(rectangleF, @float);
    }

    public AffineMatrix7(AffineMatrix7 matrix)
    {
        this.m11 = matrix.m11;
        this.m12 = matrix.m12;
        this.m21 = matrix.m21;
        this.m22 = matrix.m22;
        this.offsetX = matrix.offsetX;
        this.offsetY = matrix.offsetY;
        // matrixType and state are recomputed from the copied values rather than copied from the
        // source.
        this.UpdateType();
    }

    public float[] GetElements()
    {
        float[] result;

        // Each call returns a new array in the order m11, m12, m21, m22, offsetX, offsetY, so
        // writes to it do not reach the matrix.
        result = new float[6];
        result[0] = this.m11;
        result[1] = this.m12;
        result[2] = this.m21;

        result[3] = this.m22;
        result[4] = this.offsetX;
        result[5] = this.offsetY;

        return result;
    }

    public float GetM11()
    {
        return this.m11;
    }

    public float GetM12()
    {
        return this.m12;
    }

    public float GetM21()
    {
        return this.m21;
    }

    public float GetM22()
    {
        return this.m22;
    }

    public float GetOffsetX()
    {
        return this.offsetX;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public override string ToString()
    {
        string result;

        result = string.Format("[{0}, {1}, {2}, {3}, {4}, {5}]", new object[] {
            this.m11,
            this.m12,
            this.m21,
            this.m22,
            this.offsetX,
            this.offsetY
        });
        return result;
    }

    public float[] GetElementsCopy()
    {
        float[] @float;

        // Same contents and order as GetElements, also in a freshly allocated array.
        @float = new float[6];
        @float[0] = this.m11;
        @float[1] = this.m12;
        @float[2] = this.m21;

        @float[3] = this.m22;
        @float[4] = this.offsetX;
        @float[5] = this.offsetY;

        return @float;
    }

    public void TransformPoints(PointF[] pts)
    {
        int type;
        int i;

        // The type is read once before the loop. Each case applies only the terms that this type
        // allows to differ from zero or one, which gives the same result as the full formula of
        // case 7. Example: type 1 with offsets (3, 4) maps (1, 2) to (4, 6), while type 0 leaves
        // the array untouched. Points are overwritten in place, and an empty array does nothing.
        type = this.matrixType;

        for (i = 0; i < pts.Length; i++)
        {
            float num;
            float num2;

            num = pts[i].X;
            num2 = pts[i].Y;
            switch (type)
            {
                case 0:
                    break;
                case 7:
                    pts[i] = new PointF(num * this.m11 + num2 * this.m21 + this.offsetX, num * this.m12 + num2 * this.m22 + this.offsetY);
                    break;
                case 6:
                    pts[i] = new PointF(num * this.m11 + num2 * this.m21, num * this.m12 + num2 * this.m22);
                    break;
                case 5:
                    // Types 4 and 5 have m11 and m22 equal to zero, so x' depends only on y and y'
                    // only on x.
                    pts[i] = new PointF(num2 * this.m21 + this.offsetX, num * this.m12 + this.offsetY);
                    break;
                case 4:
                    pts[i] = new PointF(num2 * this.m21, num * this.m12);
                    break;
                case 3:
                    pts[i] = new PointF(num * this.m11 + this.offsetX, num2 * this.m22 + this.offsetY);
                    break;
                case 2:
                    pts[i] = new PointF(num * this.m11, num2 * this.m22);
                    break;
                case 1:
                    pts[i] = new PointF(num + this.offsetX, num2 + this.offsetY);
                    break;
                default:
                    // Reached only if matrixType holds a value outside 0 to 7, which throws
                    // FrameworkException.
                    this.ThrowInternalError();
                    break;
            }
        }
    }

    public void Scale(float scaleX, float scaleY, InsertMode order)
    {
        int type;
        // Appending scales the transformed output, so every element contributing to x' (m11, m21,
        // offsetX) is multiplied by scaleX and every one contributing to y' by scaleY; prepending
        // is delegated.
        if (order == InsertMode.Prepend)
        {
            this.Scale(scaleX, scaleY);
            return;
        }
        type = this.matrixType;
        // Identity and pure translation gain the scale bit; because their diagonal is 1, the
        // multiplication below leaves it at exactly scaleX and scaleY. Example: type 1 with
        // offsets (2, 3), appended with Scale(2, 5), becomes type 3 with m11 = 2, m22 = 5 and
        // offsets (4, 15). So (1, 1) goes to (6, 20), the same as translating to (3, 4) and then
        // scaling.
        if (type == 1 || type == 0)
        {
            type |= 2;
            this.matrixType = type;
        }
        // Only the groups flagged in the type are multiplied, because unflagged off-diagonal terms
        // and offsets are zero and would stay zero; for types 4 and 5 the diagonal is zero and is
        // left alone.
        if ((type & 4) != 0)
        {
            this.m21 *= scaleX;
            this.m12 *= scaleY;
            if ((type & 2) != 0)
            {
                this.m11 *= scaleX;
                this.m22 *= scaleY;
            }
        }
        else
        {
            this.m11 *= scaleX;
            this.m22 *= scaleY;
        }
        if ((type & 1) != 0)
        {
            this.offsetX *= scaleX;
            this.offsetY *= scaleY;
        }
        // matrixType keeps the bits set above rather than being recomputed from the values.
        this.state = -1;
    }

    /// <summary>
    /// Prepending scales the input point, so the x column (m11, m12) is multiplied by scaleX and
    /// the y column (m21, m22) by scaleY; offsets are untouched. Unlike the append path, this one
    /// drops type bits when the values return to a simpler form.
    /// </summary>
    public void Scale(float scaleX, float scaleY)
    {
        int type;
        type = this.matrixType;
        if ((type & 2) != 0)
        {
            this.m11 *= scaleX;
            this.m22 *= scaleY;
        }
        switch (type)
        {
            case 4:
            case 5:
            case 6:
            case 7:
                // If both off-diagonal terms are now zero, which happens when scaling by zero, the
                // rotation bit is cleared. The scale bit is then kept only if the diagonal is not
                // (1, 1).
                this.m21 *= scaleY;
                this.m12 *= scaleX;
                if (this.m21 == 0f && this.m12 == 0f)
                {
                    type &= 1;
                    if (this.m11 == 1f && this.m22 == 1f)
                    {
                        this.state = type == 0 ? 0 : 1;
                    }
                    else
                    {
                        type |= 2;
                        this.state = -1;
                    }
                    this.matrixType = type;
                }
                return;
            case 2:
            case 3:
                // A scale that brings the diagonal back to (1, 1) reduces the type to translation
                // or identity. Example: m11 = 2 and m22 = 4 with Scale(0.5, 0.25) give (1, 1);
                // without offsets the result is type 0 with state 0.
                if (this.m11 == 1f && this.m22 == 1f)
                {
                    type &= 1;
                    this.matrixType = type;
                    this.state = type == 0 ? 0 : 1;
                    return;
                }
                this.state = -1;
                return;
            case 0:
            case 1:
                // The diagonal was (1, 1), so the product is just the factors; Scale(1, 1) leaves
                // the type and state unchanged.
                this.m11 = scaleX;
                this.m22 = scaleY;
                if (scaleX != 1f || scaleY != 1f)
                {
                    this.matrixType = type | 2;
                    this.state = -1;
                }
                return;
            default:
                this.ThrowInternalError();
                return;
        }
    }

    public void Translate(float offsetX, float offsetY, InsertMode order)
    {
        int type;
        if (order == InsertMode.Prepend)
        {
            this.Translate(offsetX, offsetY);
            return;
        }
        // Appending a translation only adds to the output offsets, whatever the linear part is.
        type = this.matrixType;
        switch (type)
        {
            default:
                return;
            case 0:
            case 2:
            case 4:
            case 6:
                // Without the offset bit the offsets are zero, so they are assigned directly;
                // state |= 1 turns 0 into 1 and leaves -1 as it is.
                this.offsetX = offsetX;
                this.offsetY = offsetY;
                this.matrixType = type | 1;
                this.state |= 1;
                return;
            case 1:
            case 3:
            case 5:
            case 7:
                this.offsetX += offsetX;
                this.offsetY += offsetY;
                return;
        }
    }

    /// <summary>
    /// Prepending moves the input before the existing transform, so the added offset is (offsetX,
    /// offsetY) passed through the linear part. The new offset is the old offset plus (offsetX*m11
    /// + offsetY*m21, offsetX*m12 + offsetY*m22). Each case keeps only the non-zero terms of its
    /// type, then adds or drops the offset bit depending on whether the result is zero.
    /// </summary>
    public void Translate(float offsetX, float offsetY)
    {
        int type;
        type = this.matrixType;
        switch (type)
        {
            default:
                this.ThrowInternalError();
                break;
            case 7:
                this.offsetX = offsetX * this.m11 + offsetY * this.m21 + this.offsetX;
                this.offsetY = offsetX * this.m12 + offsetY * this.m22 + this.offsetY;
                // If the translation cancels the existing offset, the type loses its offset bit
                // and a state of 1 drops to 0; a state of -1 is kept.
                if (this.offsetX == 0)
                {
                    if (this.offsetY == 0)
                    {
                        this.matrixType = 6;
                        if (this.state != -1)
                        {
                            this.state--;
                        }
                    }
                }
                break;
            case 6:
                this.offsetX = offsetX * this.m11 + offsetY * this.m21;
                this.offsetY = offsetX * this.m12 + offsetY * this.m22;
                if (this.offsetX != 0 || this.offsetY != 0)
                {
                    this.matrixType = 7;
                    this.state |= 1;
                }
                break;
            case 5:
                this.offsetX = offsetY * this.m21 + this.offsetX;
                this.offsetY = offsetX * this.m12 + this.offsetY;
                if (this.offsetX == 0 && this.offsetY == 0)
                {
                    this.matrixType = 4;
                    if (this.state != -1)
                    {
                        this.state--;
                    }
                }
                break;
            case 4:
                this.offsetX = offsetY * this.m21;
                this.offsetY = offsetX * this.m12;
                if (this.offsetX != 0 || this.offsetY != 0)
                {
                    this.matrixType = 5;
                    this.state |= 1;
                }
                break;
            case 3:
                this.offsetX = offsetX * this.m11 + this.offsetX;
                this.offsetY = offsetY * this.m22 + this.offsetY;
                if (this.offsetX == 0 && this.offsetY == 0)
                {
                    this.matrixType = 2;
                    if (this.state != -1)
                    {
                        this.state--;
                    }
                }
                break;

            case 2:
                // Example: m11 = 2 and m22 = 3 with Translate(1, 1) give offsets (2, 3) and type
                // 3.
                this.offsetX = offsetX * this.m11;
                this.offsetY = offsetY * this.m22;
                if (this.offsetX != 0 || this.offsetY != 0)
                {
                    this.matrixType = 3;
                    this.state |= 1;
                }
                break;
            case 1:
                // Example: offsets (3, 4) followed by Translate(-3, -4) sum to zero, so the matrix
                // becomes identity with state 0.
                this.offsetX = offsetX + this.offsetX;
                this.offsetY = offsetY + this.offsetY;
                if (this.offsetX == 0 && this.offsetY == 0)
                {
                    this.matrixType = 0;
                    this.state = 0;
                }
                break;
            case 0:
                // Identity has a linear part of (1, 1), so the offsets are the arguments
                // unchanged; a (0, 0) translation keeps type 0.
                this.offsetX = offsetX;
                this.offsetY = offsetY;
                if (offsetX != 0 || offsetY != 0)
                {
                    this.matrixType = 1;
                    this.state = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Appends matrix so that it acts on this transform's output. Translation and scale operands
    /// reuse the append Translate and Scale logic, and an axis-swap operand permutes elements.
    /// Everything else takes the general product and is reclassified through UpdateType, unless
    /// this matrix is identity or a translation.
    /// </summary>
    public void Multiply(AffineMatrix7 matrix, InsertMode order)
    {
        int @int;
        float num;
        float num2;
        float num3;
        float num4;
        float num5;
        float num6;
        int num7;
        float num8;
        float num9;

        if (order == InsertMode.Prepend)
        {
            this.Multiply(matrix);
            return;
        }
        num = 0f;
        num2 = 0f;
        num3 = 0f;
        num4 = 0f;
        num5 = 0f;
        num6 = 0f;
        num8 = 0f;
        num9 = 0f;
        @int = this.matrixType;
        num7 = matrix.matrixType;
        // Branches on the operand's type, since its zero and unit elements decide which products
        // are needed; an identity operand returns at once.
        switch (num7)
        {
            case 0:
                return;
            // Same as appending Translate(matrix.offsetX, matrix.offsetY).
            case 1:
                switch (@int)
                {
                    default:
                        return;
                    case 0:
                    case 2:
                    case 4:
                    case 6:
                        this.offsetX = matrix.offsetX;
                        this.offsetY = matrix.offsetY;
                        this.matrixType = @int | 1;
                        this.state |= 1;
                        return;
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                        this.offsetX += matrix.offsetX;
                        this.offsetY += matrix.offsetY;
                        return;
                }
            // Same as the append Scale, with the operand's diagonal as the factors.
            case 2:
                if (@int == 1 || @int == 0)
                {
                    this.matrixType = @int | 2;
                }
                num = matrix.m11;
                num2 = matrix.m22;
                if ((@int & 4) != 0)
                {
                    this.m21 *= num;
                    this.m12 *= num2;
                    if ((@int & 2) != 0)
                    {
                        this.m11 *= num;
                        this.m22 *= num2;
                    }
                }
                else
                {
                    this.m11 *= num;
                    this.m22 *= num2;
                }
                if ((@int & 1) != 0)
                {
                    this.offsetX *= num;
                    this.offsetY *= num2;
                }
                this.state = -1;
                break;
            // The operand has only m21 and m12, so the output is x'' = y'*matrix.m21 and y'' =
            // x'*matrix.m12: each element of the y' row, times matrix.m21, moves to the x' row,
            // and the reverse. Types 4 and 5 thus become 2 and 3, types 0 to 3 gain bit 4, and 6
            // and 7 keep their type. Example: identity appended with m21 = m12 = 1 gets m11 = 0,
            // m12 = 1, m21 = 1, m22 = 0 and type 4.
            case 4:
                if (@int == 5 || @int == 4)
                {
                    @int |= 2;
                    this.matrixType = @int ^ 4;
                }
                if (@int == 1 || @int == 0 || @int == 3 || @int == 2)
                {
                    this.matrixType = @int ^ 4;
                }
                num3 = matrix.m21;
                num5 = matrix.m12;

                num4 = this.m11;
                this.m11 = this.m12 * num3;
                this.m12 = num4 * num5;

                num4 = this.m21;
                this.m21 = this.m22 * num3;
                this.m22 = num4 * num5;

                num4 = this.offsetX;
                this.offsetX = this.offsetY * num3;
                this.offsetY = num4 * num5;

                this.state = -1;
                break;
            default:
            // General operand (types 3, 5, 6 or 7): the new offset is the operand applied to this
            // offset, and the new linear part is the product of the two linear parts.
            case 3:
                num = matrix.m11;
                num3 = matrix.m21;
                num6 = matrix.offsetX;
                num5 = matrix.m12;
                num2 = matrix.m22;
                num8 = matrix.offsetY;
                // Only a matrix with the offset bit contributes its offsets; otherwise they are
                // zero and the result offset is the operand's own.
                if ((@int & 1) != 0)
                {
                    num4 = this.offsetX;
                    num9 = this.offsetY;
                    num6 += num4 * num + num9 * num3;
                    num8 += num4 * num5 + num9 * num2;
                }
                // Each case multiplies only the non-zero entries of this linear part. For types 4
                // and 5 the diagonal is zero and for 2 and 3 the off-diagonal is. For 0 and 1 the
                // linear part is the identity, so the operand's is copied.
                switch (@int)
                {
                    case 6:
                    case 7:
                        this.offsetX = num6;
                        this.offsetY = num8;

                        num4 = this.m11;
                        num9 = this.m12;
                        this.m11 = num4 * num + num9 * num3;
                        this.m12 = num4 * num5 + num9 * num2;
                        num4 = this.m21;
                        num9 = this.m22;
                        this.m21 = num4 * num + num9 * num3;
                        this.m22 = num4 * num5 + num9 * num2;
                        break;
                    case 4:
                    case 5:
                        this.offsetX = num6;
                        this.offsetY = num8;

                        num4 = this.m12;
                        this.m11 = num4 * num3;
                        this.m12 = num4 * num2;
                        num4 = this.m21;
                        this.m21 = num4 * num;
                        this.m22 = num4 * num5;
                        break;
                    case 2:
                    case 3:
                        this.offsetX = num6;
                        this.offsetY = num8;
                        num4 = this.m11;
                        this.m11 = num4 * num;
                        this.m12 = num4 * num5;
                        num4 = this.m22;
                        this.m21 = num4 * num3;
                        this.m22 = num4 * num2;
                        break;
                    case 0:
                    case 1:
                        this.offsetX = num6;
                        this.offsetY = num8;
                        this.m11 = num;
                        this.m12 = num5;
                        this.m21 = num3;
                        this.m22 = num2;
                        // For identity or translation the type is taken as the OR of both types,
                        // and UpdateType is skipped.
                        this.matrixType = @int | num7;
                        this.state = -1;
                        return;
                    default:
                        this.ThrowInternalError();
                        break;
                }

                // Products can cancel to zero or one, so the type is recomputed from the values.
                this.UpdateType();
                break;
        }
    }

    /// <summary>
    /// Prepends matrix so that it acts on the input before this transform. The new linear part is
    /// this linear part times the operand's, and the new offset adds this linear part applied to
    /// the operand's offsets.
    /// </summary>
    public void Multiply(AffineMatrix7 matrix)
    {
        float num;
        float num2;
        float num3;
        int @int;
        int num4;

        @int = this.matrixType;
        num4 = matrix.matrixType;
        // An identity receiver takes over the operand: the groups flagged in its type are copied,
        // and unflagged ones already hold identity values. The type and state come across
        // unchanged.
        if (@int == 0)
        {
            if ((num4 & 2) != 0)
            {
                this.m11 = matrix.m11;
                this.m22 = matrix.m22;
            }
            if ((num4 & 4) != 0)
            {
                this.m11 = matrix.m11;
                this.m21 = matrix.m21;
                this.m12 = matrix.m12;
                this.m22 = matrix.m22;
            }
            if ((num4 & 1) != 0)
            {
                this.offsetX = matrix.offsetX;
                this.offsetY = matrix.offsetY;
            }
            this.matrixType = num4;
            this.state = matrix.state;
            return;
        }
        switch (num4)
        {
            case 0:
                return;
            case 1:
                // Translation and scale operands reuse the prepend Translate and Scale, which also
                // reclassify.
                this.Translate(matrix.offsetX, matrix.offsetY);
                return;
            case 2:
                this.Scale(matrix.m11, matrix.m22);
                return;
            // The operand maps (x, y) to (y*matrix.m21, x*matrix.m12) before this transform. So
            // this y column (m21, m22) times matrix.m12 becomes the new x column, and this x
            // column times matrix.m21 becomes the new y column; offsets do not change.
            case 4:
                switch (@int)
                {
                    case 6:
                    case 7:
                        num3 = matrix.m21;
                        num = matrix.m12;
                        num2 = this.m11;
                        this.m11 = this.m21 * num;
                        this.m21 = num2 * num3;
                        num2 = this.m12;
                        this.m12 = this.m22 * num;
                        this.m22 = num2 * num3;
                        this.state = -1;
                        return;
                    case 4:
                    case 5:
                        this.m11 = this.m21 * matrix.m12;
                        this.m21 = 0f;
                        this.m22 = this.m12 * matrix.m21;
                        this.m12 = 0f;
                        // XOR with 6 swaps bits 2 and 4 because a swap-only receiver becomes
                        // diagonal: type 4 becomes 2 and 5 becomes 3.
                        this.matrixType = @int ^ 6;
                        this.state = -1;
                        return;
                    case 2:
                    case 3:
                        this.m21 = this.m11 * matrix.m21;
                        this.m11 = 0f;
                        this.m12 = this.m22 * matrix.m12;
                        this.m22 = 0f;
                        // Likewise a diagonal receiver becomes swap-only: 2 becomes 4 and 3
                        // becomes 5.
                        this.matrixType = @int ^ 6;
                        this.state = -1;
                        return;
                    // A translation's linear part is the identity, so the operand's off-diagonal
                    // terms are copied and the type becomes 5 with the offsets kept.
                    case 1:
                        this.m11 = 0f;
                        this.m21 = matrix.m21;
                        this.m12 = matrix.m12;
                        this.m22 = 0f;
                        this.matrixType = 5;
                        this.state = -1;
                        return;
                    default:
                        this.ThrowInternalError();
                        return;
                }

            default:
                {
                    float num5;
                    float num6;
                    float num7;
                    float num8;
                    float num10;

                    num5 = matrix.m11;
                    num3 = matrix.m21;
                    num6 = matrix.offsetX;
                    num = matrix.m12;
                    num2 = matrix.m22;
                    num7 = matrix.offsetY;
                    switch (@int)
                    {
                        case 6:
                        case 7:
                            // A type 6 receiver takes on the operand's offset bit, since its own
                            // offsets are zero; for both 6 and 7 the type is not recomputed
                            // afterwards.
                            if (@int == 6)
                            {
                                this.matrixType = @int | num4;
                            }
                            num10 = this.m11;
                            num8 = this.m21;
                            this.m11 = num5 * num10 + num * num8;
                            this.m21 = num3 * num10 + num2 * num8;
                            this.offsetX += num6 * num10 + num7 * num8;
                            num10 = this.m12;
                            num8 = this.m22;
                            this.m12 = num5 * num10 + num * num8;
                            this.m22 = num3 * num10 + num2 * num8;
                            this.offsetY += num6 * num10 + num7 * num8;
                            this.state = -1;
                            return;
                        case 4:
                        case 5:
                            num10 = this.m21;
                            this.m11 = num * num10;
                            this.m21 = num2 * num10;
                            this.offsetX += num7 * num10;
                            num10 = this.m12;
                            this.m12 = num5 * num10;
                            this.m22 = num3 * num10;
                            this.offsetY += num6 * num10;
                            break;
                        case 2:
                        case 3:
                            num10 = this.m11;
                            this.m11 = num5 * num10;
                            this.m21 = num3 * num10;
                            this.offsetX += num6 * num10;
                            num10 = this.m22;
                            this.m12 = num * num10;
                            this.m22 = num2 * num10;
                            this.offsetY += num7 * num10;
                            break;
                        case 1:
                            // With an identity linear part, the result is the operand's linear
                            // part and the sum of both offsets; the type is the operand's type
                            // with the offset bit.
                            this.m11 = num5;
                            this.m21 = num3;
                            this.offsetX += num6;
                            this.m12 = num;
                            this.m22 = num2;
                            this.offsetY += num7;
                            this.matrixType = num4 | 1;
                            this.state = -1;
                            return;
                        default:
                            this.ThrowInternalError();
                            break;
                    }
                    // Types 2 to 5 are reclassified because the products may have zero or unit
                    // entries.
                    this.UpdateType();
                    break;
                }
        }
    }

    /// <summary>
    /// Appends a rotation of the output about the origin; an angle of zero is a no-op for both
    /// orders.
    /// </summary>
    public void Rotate(float angle, InsertMode order)
    {
        if (angle == 0f)
        {
            return;
        }
        if (order == InsertMode.Prepend)
        {
            this.Rotate(angle);
            return;
        }
        // Exact multiples of 90 degrees are handled by swapping and negating elements, which
        // avoids the rounding of Math.Sin and Math.Cos. Any other value, including 360 or 450,
        // goes through trigonometry.
        if (angle == 90f || angle == -270f)
        {
            this.AppendRotate90();
            return;
        }
        if (angle == -90f || angle == 270f)
        {
            this.AppendRotate270();
            return;
        }
        if (angle == 180f || angle == -180f)
        {
            this.AppendRotate180();
            return;
        }
        {
            double num;
            double num2;
            double angleRadians;

            // The 90, 180 and 270 special cases treat angle as degrees; it is converted before
            // sine and cosine are taken in double precision.
            angleRadians = GeometryHelper2.ToRadians(angle);
            num2 = Math.Sin(angleRadians);
            num = Math.Cos(angleRadians);

            float num3;
            float num4;

            // When the cosine comes out exactly 1, the rotation is treated as none and the matrix
            // is left unchanged.
            if (num != 1)
            {
                num3 = this.m11;
                num4 = this.m12;
                // Each column, offsets included, is rotated as a vector: (a, b) becomes (cos*a -
                // sin*b, sin*a + cos*b), with results cast back to float.
                this.m11 = (float)(num * num3 - num2 * num4);
                this.m12 = (float)(num2 * num3 + num * num4);
                num3 = this.m21;
                num4 = this.m22;
                this.m21 = (float)(num * num3 - num2 * num4);
                this.m22 = (float)(num2 * num3 + num * num4);

                num3 = this.offsetX;
                num4 = this.offsetY;
                this.offsetX = (float)(num * num3 - num2 * num4);
                this.offsetY = (float)(num2 * num3 + num * num4);
                this.UpdateType();
            }
        }
    }

    /// <summary>
    /// Prepends the rotation, turning the input about the origin before this transform; offsets are
    /// unaffected.
    /// </summary>
    public void Rotate(float angle)
    {
        if (angle == 0f)
        {
            return;
        }
        if (angle == 90f || angle == -270f)
        {
            this.PrependRotate90();
            return;
        }
        if (angle == -90f || angle == 270f)
        {
            this.PrependRotate270();
            return;
        }
        if (angle == 180f || angle == -180f)
        {
            this.PrependRotate180();
            return;
        }
        double num;
        double num2;
        {
            double angleRadians;

            angleRadians = GeometryHelper2.ToRadians(angle);
            num2 = Math.Sin(angleRadians);
            num = Math.Cos(angleRadians);

            if (num != 1)
            {
                float num4;
                float num5;

                num4 = this.m11;
                num5 = this.m21;
                // Substituting the rotated input gives new m11 = cos*m11 + sin*m21 and new m21 =
                // -sin*m11 + cos*m21, and the same for m12 and m22.
                this.m11 = (float)(num * num4 + num2 * num5);
                this.m21 = (float)(-num2 * num4 + num * num5);
                num4 = this.m12;
                num5 = this.m22;
                this.m12 = (float)(num * num4 + num2 * num5);
                this.m22 = (float)(-num2 * num4 + num * num5);
                this.UpdateType();
            }
            return;
        }
    }

    /// <summary>
    /// Appends a rotation about center by moving center to the origin, rotating, and moving back,
    /// each step appended after the previous one.
    /// </summary>
    public void RotateAt(float angle, PointF center, InsertMode order)
    {
        if (order == InsertMode.Prepend)
        {
            this.RotateAt(angle, center);
            return;
        }
        this.Translate(-center.X, -center.Y, InsertMode.Append);
        this.Rotate(angle, InsertMode.Append);
        this.Translate(center.X, center.Y, InsertMode.Append);
    }

    /// <summary>
    /// Prepended steps act on the input in reverse of call order. So the input is first shifted by
    /// -center, then rotated, then shifted back, which is again a rotation about center.
    /// </summary>
    public void RotateAt(float angle, PointF center)
    {
        this.Translate(center.X, center.Y);
        this.Rotate(angle);
        this.Translate(-center.X, -center.Y);
    }

    /// <summary>
    /// Resets the values and the classification together, so no separate UpdateType is needed.
    /// </summary>
    public void SetIdentity()
    {
        this.m11 = 1;

        this.m12 = this.m21 = offsetX = this.offsetY = 0;

        this.m22 = 1;
        this.matrixType = 0;
        this.state = 0;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the six element hashes with a factor of 31 in a 64-bit accumulator, letting
            // unchecked overflow wrap, then XORs the high and low halves into the int result.
            // matrixType and state are left out, in line with AreEqual, which compares values
            // only.
            Int64 l = 0;

            l = this.m11.GetHashCode();
            l = l * 31 + this.m21.GetHashCode();
            l = l * 31 + this.offsetX.GetHashCode();

            l = l * 31 + this.m12.GetHashCode();
            l = l * 31 + this.m22.GetHashCode();
            l = l * 31 + this.offsetY.GetHashCode();

            return (int)l ^ (int)(l >> 32);
        }
    }

    public override bool Equals(object obj)
    {
        if (obj is AffineMatrix7)
        {
            return AffineMatrix7.AreEqual(this, (AffineMatrix7)obj);
        }
        return false;
    }

    public static bool AreEqual(AffineMatrix7 matrix1, AffineMatrix7 matrix2)
    {
        // The reference check comes first, so a matrix containing NaN still equals itself even
        // though NaN == NaN is false in the element comparison.
        if ((object)matrix1 == (object)matrix2)
        {
            return true;
        }

        if (matrix1 == null || matrix2 == null)
        {
            return false;
        }

        // Compares the six elements with float equality, under which 0 and -0 count as equal.
        return matrix1.m11 == matrix2.m11 && matrix1.m12 == matrix2.m12 && matrix1.m21 == matrix2.m21 && matrix1.m22 == matrix2.m22 && matrix1.offsetX == matrix2.offsetX && matrix1.offsetY == matrix2.offsetY;
    }

    private void PrependRotate90()
    {
        float num4;

        // Prepending a quarter turn sends the input (x, y) to (-y, x), so the new x column is the
        // old y column and the new y column is the negated old x column.
        num4 = this.m11;
        this.m11 = this.m21;
        this.m21 = -num4;
        num4 = this.m12;
        this.m12 = this.m22;
        this.m22 = -num4;
        // After the element swap, the new type comes from the rotatedTypes table. If that leaves
        // only the scale bit and the diagonal is now (1, 1), the scale bit is removed.
        int @int = AffineMatrix7.rotatedTypes[this.matrixType];
        if ((@int & 6) == 2)
        {
            if (this.m11 == 1f && this.m22 == 1f)
            {
                @int -= 2;
            }
        }
        this.matrixType = @int;
        this.state = -1;
    }

    private void PrependRotate180()
    {
        // A half turn of the input negates both columns, and the off-diagonal terms are negated
        // only when the type says they are non-zero. Without them, a diagonal flipping from (-1,
        // -1) to (1, 1) clears the scale bit (& -3 removes bit 2), and any other result sets it.
        // Example: identity becomes type 2 with m11 = m22 = -1, and a second call restores type 0.
        this.m11 = -this.m11;
        this.m22 = -this.m22;
        int @int = this.matrixType;
        if ((@int & 4) != 0)
        {
            this.m21 = -this.m21;
            this.m12 = -this.m12;
        }
        else if (this.m11 == 1f && this.m22 == 1f)
        {
            this.matrixType = @int & -3;
        }
        else
        {
            this.matrixType = @int | 2;
        }
        this.state = -1;
    }

    private void PrependRotate270()
    {
        float num4;

        // Three quarter turns: the new x column is the negated old y column and the new y column
        // is the old x column, with the type handled as in PrependRotate90.
        num4 = this.m11;
        this.m11 = -this.m21;
        this.m21 = num4;
        num4 = this.m12;
        this.m12 = -this.m22;
        this.m22 = num4;
        int @int = AffineMatrix7.rotatedTypes[this.matrixType];
        if ((@int & 6) == 2)
        {
            if (this.m11 == 1f && this.m22 == 1f)
            {
                @int -= 2;
            }
        }
        this.matrixType = @int;
        this.state = -1;
    }

    private void AppendRotate90()
    {
        float num4;

        num4 = this.m11;
        // Appending a quarter turn rotates every column, offsets included, from (a, b) to (-b, a).
        // The 180 and 270 degree versions do the same with their own signs, and each ends with
        // UpdateType.
        this.m11 = -this.m12;
        this.m12 = num4;
        num4 = this.m21;
        this.m21 = -this.m22;
        this.m22 = num4;
        num4 = this.offsetX;
        this.offsetX = -this.offsetY;
        this.offsetY = num4;
        this.UpdateType();
    }

    private void AppendRotate180()
    {
        this.m11 = -this.m11;
        this.m21 = -this.m21;
        this.m12 = -this.m12;
        this.m22 = -this.m22;
        this.offsetX = -this.offsetX;
        this.offsetY = -this.offsetY;
        this.UpdateType();
    }

    private void AppendRotate270()
    {
        float num4;

        num4 = this.m11;
        this.m11 = this.m12;
        this.m12 = -num4;
        num4 = this.m21;
        this.m21 = this.m22;
        this.m22 = -num4;
        num4 = this.offsetX;
        this.offsetX = this.offsetY;
        this.offsetY = -num4;
        this.UpdateType();
    }

    private void UpdateType()
    {
        // Classifies by exact float comparison, checking the off-diagonal terms, then the
        // diagonal, then the offsets. Example: a 90 degree rotation has m11 = m22 = 0 and non-zero
        // m21 and m12, giving 4, or 5 with an offset; a 30 degree rotation gives 6. Only types 0
        // and 1 get a state other than -1.
        if (this.m21 == 0f && this.m12 == 0f)
        {
            if (this.m11 == 1f && this.m22 == 1f)
            {
                if (this.offsetX == 0f && this.offsetY == 0f)
                {
                    this.matrixType = 0;
                    this.state = 0;
                    return;
                }
                this.matrixType = 1;
                this.state = 1;
                return;
            }
            else
            {
                if (this.offsetX == 0f && this.offsetY == 0f)
                {
                    this.matrixType = 2;
                    this.state = -1;
                    return;
                }
                this.matrixType = 3;
                this.state = -1;
                return;
            }
        }
        else
        {
            if (this.m11 == 0f && this.m22 == 0f)
            {
                if (this.offsetX == 0f && this.offsetY == 0f)
                {
                    this.matrixType = 4;
                    this.state = -1;
                    return;
                }
                this.matrixType = 5;
                this.state = -1;
                return;
            }
            else
            {
                if (this.offsetX == 0f && this.offsetY == 0f)
                {
                    this.matrixType = 6;
                    this.state = -1;
                    return;
                }
                this.matrixType = 7;
                this.state = -1;
                return;
            }
        }
    }

    private void ThrowInternalError()
    {
        // Thrown by the type switches when matrixType is outside the range they handle.
        throw new FrameworkException("Internal Error");
    }

    private void SetFromParallelogram(RectangleF srcRect, PointF[] destPlg)
    {
        float num;
        float num2;
        float num3;
        float num4;
        float num5;
        float num6;

        // Requires exactly three points: a null array throws ArgumentNullException and any other
        // count throws ArgumentException.
        if (destPlg == null)
        {
            throw new ArgumentNullException("destPlg");
        }
        if (destPlg.Length != 3)
        {
            throw new ArgumentException("Points count");
        }

        // Solves x' = m11*x + m21*y + offsetX for the three corners. The step to the corner at X +
        // Width gives m11, the step to the corner at Y + Height gives m21, and the offset then
        // puts (X, Y) onto destPlg[0]; the y row works the same way. Example: rect (0, 0, 10, 20)
        // with points (5, 5), (25, 5), (5, 45) gives m11 = 2, m21 = 0, offsetX = 5, m12 = 0, m22 =
        // 2, offsetY = 5, type 3. A zero Width or Height gives infinite or NaN elements, since
        // float division does not throw.
        num = (destPlg[1].X - destPlg[0].X) / srcRect.Width;
        num2 = (destPlg[2].X - destPlg[0].X) / srcRect.Height;

        num3 = destPlg[0].X - num * srcRect.X - num2 * srcRect.Y;

        num4 = (destPlg[1].Y - destPlg[0].Y) / srcRect.Width;
        num5 = (destPlg[2].Y - destPlg[0].Y) / srcRect.Height;
        num6 = destPlg[0].Y - num4 * srcRect.X - num5 * srcRect.Y;
        this.m11 = num;
        this.m12 = num4;
        this.m21 = num2;
        this.m22 = num5;
        this.offsetX = num3;
        this.offsetY = num6;
        this.UpdateType();
    }
}
