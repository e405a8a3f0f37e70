/*
 * Moves affine transform data between Matrix and AffineTransform in either direction, or wraps a
 * transform in a new Matrix.
 */
using Aspose.Drawing.Drawing2D;

internal static class MatrixConverter2
{
	public static void CopyFromMatrix(Matrix matrix, AffineTransform transform)
	{
		transform.c(matrix.d());
	}

	public static void CopyToMatrix(AffineTransform transform, Matrix matrix)
	{
		matrix.d().c(transform);
	}

	public static Matrix ToMatrix(AffineTransform transform)
	{
		return new Matrix(transform);
	}
}
