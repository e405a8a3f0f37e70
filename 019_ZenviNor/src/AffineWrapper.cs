/*
 * Wraps an affine matrix together with an optional bounding rectangle, and reads scale,
 * translation and rotation out of the matrix's six-element array. Elements 0 and 3 give the
 * scales, 4 and 5 give the translation, and 0 and 1 give the rotation angle. IsValid and Copy are
 * the only members that use both the matrix and the bounds.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class AffineWrapper
{
    private AffineMatrix8 mat;
    private FloatRect bounds;
    public AffineWrapper()
    {
        mat = new AffineMatrix8();
        mat.Reset();
    }

    public AffineWrapper(Transform2 elements)
    {
        mat = TransformHexConverter.ToMatrix(elements);
    }

    public AffineWrapper(AffineMatrix8 matrix)
    {
        mat = matrix;
    }

    /// <summary>
    /// Falls back to element 2 only when element 0 is exactly zero. GetScaleY does the same with
    /// elements 3 and 1.
    /// </summary>
    public float GetScaleX()
    {
        float word = (float)mat.ToArray()[0];
        if (word == 0)
        {
            word = (float)mat.ToArray()[2];
        }
        return word;
    }

    public float GetScaleY()
    {
        float word = (float)mat.ToArray()[3];
        if (word == 0)
        {
            word = (float)mat.ToArray()[1];
        }
        return word;
    }

    public float GetTranslateX()
    {
        return (float)mat.ToArray()[4];
    }

    public float GetTranslateY()
    {
        return (float)mat.ToArray()[5];
    }

    /// <summary>
    /// Atan keeps results within -90..90, so hs = 1, sh = 1 gives 45 and hs = -1, sh = 1 gives -45.
    /// A zero hs with a nonzero sh returns 90 or 270 directly.
    /// </summary>
    public float GetRotationAngle()
    {
        float hs = (float)mat.ToArray()[0];
        float sh = (float)mat.ToArray()[1];
        if (hs == 0)
        {
            if (sh > 0)
                return 90f;
        }
        if (hs == 0 && sh < 0)
            return 270f;
        return (float)Math.Round(Math.Atan(sh / hs) * 180 / Math.PI);
    }

    /// <summary>
    /// Works like GetRotationAngle, except that sh = 0 with a negative hs returns 180 instead of
    /// zero.
    /// </summary>
    public float GetFullRotationAngle()
    {

        float hs = (float)mat.ToArray()[0];
        float sh = (float)mat.ToArray()[1];
        if (hs == 0)
        {
            if (sh > 0)
                return 90f;
        }
        if (hs == 0 && sh < 0)
            return 270f;

        if (sh == 0 && hs < 0)
            return 180;

        return (float)Math.Round(Math.Atan(sh / hs) * 180 / Math.PI);
    }

    public AffineMatrix8 GetMatrix()
    {
        return mat;
    }

    public void SetMatrix(AffineMatrix8 value)
    {
        mat = value;
    }

    public FloatRect GetBoundingBox()
    {
        return bounds;
    }

    public void SetBoundingBox(FloatRect value)
    {
        bounds = value;
    }

    /// <summary>
    /// True only when the matrix is the identity and the bounds have positive area.
    /// </summary>
    public bool IsValid()
    {
        return mat.IsIdentity() && bounds.HasPositiveArea();
    }

    public AffineWrapper Copy()
    {
        var ms = new AffineWrapper(mat.Clone());
        if (bounds.HasPositiveArea())
        {
            ms.SetBoundingBox(new FloatRect(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight()));
        }
        return ms;
    }
}
