/*
 * Holds a brush value and a transform matrix, and records whether the matrix was ever changed.
 * SetPath and every transform method set hasChanges; SetBrush does not, and nothing shown clears
 * the flag. The transform methods change the current matrix in place instead of replacing it, so a
 * matrix passed to SetPath is the one later changed.
 */
using System;

/// <summary>
/// Entity with a brush and a transform that records whether it was changed.
/// </summary>
[Serializable]
internal abstract class PathEntity : ScalarBase
{
    #region Members

    private WrapMode brush;
    private bool hasChanges;
    /// <summary>
    /// Starts as a new matrix and SetPath rejects null, so the transform methods always have a
    /// matrix to act on.
    /// </summary>
    private AffineMatrix7 path = new AffineMatrix7();

    #endregion

    #region Constructors

    protected PathEntity()
    {
    }

    #endregion

    #region Properties

    public WrapMode GetBrush()
    {
        return this.brush;
    }

    public void SetBrush(WrapMode value)
    {
        this.brush = value;
    }

    public AffineMatrix7 GetPath()
    {
        return this.path;
    }

    public void SetPath(AffineMatrix7 value)
    {
        // A null matrix would break every later transform call, so it is refused before anything
        // is stored.
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923698045));
        }

        this.path = value;
        this.hasChanges = true;
    }

    public bool HasChanges()
    {
        return this.hasChanges;
    }

    #endregion

    #region Transform

    public void ClosePath()
    {
        // Resets the matrix but still marks the entity as changed.
        this.path.Reset();
        this.hasChanges = true;
    }

    public void AddSegment(AffineMatrix7 matrix)
    {
        this.path.Multiply(matrix);
        this.hasChanges = true;
    }

    public void AddSegment(AffineMatrix7 matrix, InsertMode mode)
    {
        // The insert mode is passed through to the matrix, which decides where the new matrix goes
        // in the multiplication order.
        this.path.Multiply(matrix, mode);
        this.hasChanges = true;
    }

    public void AddPoint(float x, float y)
    {
        // Applies a translation by (x, y) to the matrix.
        this.path.Translate(x, y);
        this.hasChanges = true;
    }

    public void AddPoint(float x, float y, InsertMode mode)
    {
        this.path.Translate(x, y, mode);
        this.hasChanges = true;
    }

    public void AddCurve(float x, float y)
    {
        // Applies a scale by (x, y) to the matrix.
        this.path.Scale(x, y);
        this.hasChanges = true;
    }

    public void AddCurve(float x, float y, InsertMode mode)
    {
        this.path.Scale(x, y, mode);
        this.hasChanges = true;
    }

    public void AddArc(float angle)
    {
        // Applies a rotation by angle to the matrix.
        this.path.Rotate(angle);
        this.hasChanges = true;
    }

    public void AddArc(float angle, InsertMode mode)
    {
        this.path.Rotate(angle, mode);
        this.hasChanges = true;
    }

    #endregion
}
