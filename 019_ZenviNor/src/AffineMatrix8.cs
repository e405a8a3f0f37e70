/*
 * Wraps one AffineMatrix3 behind a 2D affine-transform API. Constructors fill it from six
 * coefficients, from three points that a rectangle's corners should land on, or from an existing
 * instance. Translate, Scale, Shear, Rotate and Multiply combine another matrix into it through
 * cdmr for MatrixOrder.Prepend, which is the default, or through cdmy for Append. TransformPoints
 * and TransformVectors read the coefficients back and overwrite the caller's arrays in place. The
 * readonly field is never replaced, so Clone is the way to keep an earlier state.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class AffineMatrix8 : IDisposable
{
    private readonly AffineMatrix3 matrix;

    public AffineMatrix8()
    {
        matrix = new AffineMatrix3();
    }

    public AffineMatrix8(float m11, float m12, float m21, float m22, float dx, float dy)
    {
        matrix = new AffineMatrix3();
        // The trailing 0, 0, 1 are the constant row of an affine 3×3 matrix; both coefficient
        // constructors pass m11, m21, dx, m12, m22, dy in this order.
        matrix.cdmi(m11, m21, dx, m12, m22, dy, 0f, 0f, 1f);
    }

    public AffineMatrix8(FloatRect rect, Offset2D[] points)
    {
        if (points.Length != 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578190));
        }

        matrix = new AffineMatrix3();
        // With x' = m11·x + m21·y + dx and y' = m12·x + m22·y + dy, these values send the
        // rectangle's (GetX, GetY) corner to points[0], the corner one width along x to points[1],
        // and the corner one height along y to points[2]. Example: rect (0, 0, 10, 20) with points
        // (5, 5), (25, 5), (5, 45) gives m11 = 2, m22 = 2, m12 = m21 = 0 and dx = dy = 5. This is
        // float division, so a zero width or height yields infinity or NaN instead of an
        // exception.
        float m11 = (points[1].GetX() - points[0].GetX()) / rect.GetWidth();
        float m22 = (points[2].GetY() - points[0].GetY()) / rect.GetHeight();
        float m21 = (points[2].GetX() - points[0].GetX()) / rect.GetHeight();
        float m12 = (points[1].GetY() - points[0].GetY()) / rect.GetWidth();
        float dx = points[0].GetX() - m11 * rect.GetX() - m21 * rect.GetY();
        float dy = points[0].GetY() - m12 * rect.GetX() - m22 * rect.GetY();
        matrix.cdmi(m11, m21, dx, m12, m22, dy, 0f, 0f, 1f);
    }

    /// <summary>
    /// Stores the given instance as it is, whereas Clone goes through the private constructor
    /// below, which builds a new AffineMatrix3 from the source's.
    /// </summary>
    internal AffineMatrix8(AffineMatrix3 source)
    {
        matrix = source;
    }

    private AffineMatrix8(AffineMatrix8 source)
    {
        matrix = new AffineMatrix3(source.matrix);
    }

    public float[] ToArray()
    {
        if (matrix.cdlx())
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923577459));
        }

        // The order interleaves the outputs: the x-coefficient of the new X, then the
        // x-coefficient of the new Y, then the two y-coefficients in the same order, then the X
        // and Y offsets, all as TransformPoints applies them.
        return new float[6]
        {
            matrix.cdma(),
            matrix.cdmd(),
            matrix.cdmc(),
            matrix.cdmb(),
            matrix.cdly(),
            matrix.cdlz()
        };
    }

    public bool IsIdentity()
    {
        return matrix.cdlv();
    }

    public bool IsInvertible()
    {
        return matrix.cdmz(null);
    }

    public float GetTranslateX()
    {
        return matrix.cdly();
    }

    public float GetTranslateY()
    {
        return matrix.cdlz();
    }

    internal AffineMatrix3 GetMatrix()
    {
        return matrix;
    }

    internal bool HasFiniteElements()
    {
        // HasFiniteElements goes through ToArray, so it throws whenever cdlx() is true. Any NaN or
        // infinity makes it return false, such as the values from the three-point constructor with
        // a zero-width rectangle.
        float[] array = ToArray();
        foreach (float value in array)
        {
            if (float.IsInfinity(value) || float.IsNaN(value))
            {
                return false;
            }
        }

        return true;
    }

    public void Dispose()
    {
    }

    public AffineMatrix8 Clone()
    {
        return new AffineMatrix8(this);
    }

    public void Invert()
    {
        AffineMatrix3 inverse = new AffineMatrix3();
        // If cdmz reports false, the inverse is discarded and the matrix stays as it was, with no
        // exception; IsInvertible asks the same cdmz, with null, beforehand.
        if (matrix.cdmz(inverse))
        {
            matrix.cdne(inverse);
        }
    }

    public void Translate(float offsetX, float offsetY)
    {
        Translate(offsetX, offsetY, MatrixOrder.Prepend);
    }

    public void Translate(float offsetX, float offsetY, MatrixOrder order)
    {
        // An unknown order value throws before the wrapped matrix is touched, so a failed call
        // leaves it unchanged; Scale, Shear, Rotate and Multiply follow the same pattern.
        AffineMatrix3 other = new AffineMatrix3();
        other.cdmk(offsetX, offsetY);
        switch (order)
        {
        case MatrixOrder.Prepend:
            matrix.cdmr(other);
            break;
        case MatrixOrder.Append:
            matrix.cdmy(other);
            break;
        default:
            throw new ArgumentException(ResourceStrings2.GetString(-923577530));
        }
    }

    public void TransformVectors(Offset2D[] vectors)
    {
        if (vectors == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577509));
        }

        if (vectors.Length == 0)
        {
            throw new ArgumentException();
        }

        // Only the four linear coefficients are applied below, without the offsets cdly and cdlz,
        // so a translation moves points but never vectors.
        if (IsIdentity())
        {
            return;
        }

        for (int i = 0; i < vectors.Length; i++)
        {
            float x = vectors[i].GetX();
            float y = vectors[i].GetY();
            vectors[i].SetX(matrix.cdma() * x + matrix.cdmc() * y);
            vectors[i].SetY(matrix.cdmd() * x + matrix.cdmb() * y);
        }
    }

    public void Scale(float scaleX, float scaleY)
    {
        Scale(scaleX, scaleY, MatrixOrder.Prepend);
    }

    public void Scale(float scaleX, float scaleY, MatrixOrder order)
    {
        AffineMatrix3 other = new AffineMatrix3();
        other.cdml(scaleX, scaleY);
        switch (order)
        {
        case MatrixOrder.Prepend:
            matrix.cdmr(other);
            break;
        case MatrixOrder.Append:
            matrix.cdmy(other);
            break;
        default:
            throw new ArgumentException(ResourceStrings2.GetString(-923577530));
        }
    }

    public void Shear(float shearX, float shearY)
    {
        Shear(shearX, shearY, MatrixOrder.Prepend);
    }

    public void Shear(float shearX, float shearY, MatrixOrder order)
    {
        AffineMatrix3 other = new AffineMatrix3();
        other.cdmo(shearX, shearY);
        switch (order)
        {
        case MatrixOrder.Prepend:
            matrix.cdmr(other);
            break;
        case MatrixOrder.Append:
            matrix.cdmy(other);
            break;
        default:
            throw new ArgumentException(ResourceStrings2.GetString(-923577530));
        }
    }

    public void Rotate(float angle, Offset2D center)
    {
        Rotate(angle, center, MatrixOrder.Prepend);
    }

    public void Rotate(float angle, Offset2D center, MatrixOrder order)
    {
        AffineMatrix3 other = new AffineMatrix3();
        other.cdmm(angle, center.GetX(), center.GetY());
        switch (order)
        {
        case MatrixOrder.Prepend:
            matrix.cdmr(other);
            break;
        case MatrixOrder.Append:
            matrix.cdmy(other);
            break;
        default:
            throw new ArgumentException(ResourceStrings2.GetString(-923577530));
        }
    }

    public void TransformPoints(Offset2D[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577568));
        }

        if (points.Length == 0)
        {
            throw new ArgumentException();
        }

        if (IsIdentity())
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            float x = points[i].GetX();
            float y = points[i].GetY();
            // Example: coefficients cdma = 2, cdmc = 0, cdmd = 0, cdmb = 3 with offsets 10 and 10
            // turn the point (1, 1) into (12, 13), while TransformVectors turns the vector (1, 1)
            // into (2, 3). X and Y are read before either is written, so the new Y still uses the
            // old X.
            points[i].SetX(matrix.cdma() * x + matrix.cdmc() * y + matrix.cdly());
            points[i].SetY(matrix.cdmd() * x + matrix.cdmb() * y + matrix.cdlz());
        }
    }

    public void TransformPoints(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577547));
        }

        if (points.Length == 0)
        {
            throw new ArgumentException();
        }

        if (IsIdentity())
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            int x = points[i].GetX();
            int y = points[i].GetY();
            float value = matrix.cdma() * (float)x + matrix.cdmc() * (float)y + matrix.cdly();
            float value2 = matrix.cdmd() * (float)x + matrix.cdmb() * (float)y + matrix.cdlz();
            // The result is computed in float and rounded with midpoints away from zero, so 2.5
            // becomes 3 and -2.5 becomes -3, where the default banker's rounding would give 2 and
            // -2.
            points[i].SetX((int)Math.Round(value, MidpointRounding.AwayFromZero));
            points[i].SetY((int)Math.Round(value2, MidpointRounding.AwayFromZero));
        }
    }

    public void Multiply(AffineMatrix8 other)
    {
        Multiply(other, MatrixOrder.Prepend);
    }

    public void Multiply(AffineMatrix8 other, MatrixOrder order)
    {
        switch (order)
        {
        case MatrixOrder.Prepend:
            matrix.cdmr(other.GetMatrix());
            break;
        case MatrixOrder.Append:
            matrix.cdmy(other.GetMatrix());
            break;
        default:
            throw new ArgumentException(ResourceStrings2.GetString(-923577530));
        }
    }

    public void Rotate(float angle)
    {
        Rotate(angle, MatrixOrder.Prepend);
    }

    public void Rotate(float angle, MatrixOrder order)
    {
        Rotate(angle, new Offset2D(0f, 0f), order);
    }

    public void Reset()
    {
        matrix.cdmj();
    }

    private static Offset2D[] ConvertPoints(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577542));
        }

        // An empty input gives an empty array here, whereas the TransformPoints overloads reject
        // empty arrays; each assignment relies on IntPoint being assignable to Offset2D.
        Offset2D[] array = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            array[i] = points[i];
        }

        return array;
    }
}
