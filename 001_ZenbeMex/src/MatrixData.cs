using System;
using System.Diagnostics;

internal sealed class MatrixData : Segment2, IEquatable<MatrixData>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float[,] mMatrix;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float[] mVector;

    /// <summary>
    /// A null matrix passes a 1 x 1 size to the base, so the base constructor can run and the guard
    /// below reports the null.
    /// </summary>
    public MatrixData(float[,] matrix, float[] vector)
        : base(TagKind2.MatrixElement, matrix?.GetLength(0) ?? 1, matrix?.GetLength(1) ?? 1)
    {
        Guard.NotNull(matrix, StringTable.Get(1246195998));
        Guard.NotNull(vector, StringTable.Get(1246195982));
        // The column count must equal the vector length. The arrays are stored, not copied.
        Guard.Check(matrix.GetLength(1) == vector.Length, StringTable.Get(1246195966), StringTable.Get(1246195940));

        mMatrix = matrix;
        mVector = vector;
    }

    public float[,] GetMatrix()
    {
        return mMatrix;
    }

    public float[] GetVector()
    {
        return mVector;
    }

    /// <summary>
    /// Equality is decided by the base class only.
    /// </summary>
    public bool Equals(MatrixData other)
    {
        return base.Equals(other);
    }
}
