/*
 * Builds a matrix that scales by the reciprocals of another matrix's M11 and M22.
 */
using System.Drawing.Drawing2D;

internal static class MatrixHelpers
{
	public static TransformMatrix ComputeInverseScale(TransformMatrix matrix)
	{
		TransformMatrix result = new TransformMatrix();
		result.Scale(1f / matrix.M11, 1f / matrix.M22, MatrixOrder.Prepend);
		return result;
	}
}
