/*
 * Copies data between System.Drawing Matrix objects and Matrix2D values through their d() and c()
 * members, and builds a Matrix from a Matrix2D.
 */
using System.Drawing.Drawing2D;

#nullable disable
internal static class MatrixConverter
{
  public static void ExtractTo(Matrix matrix, Matrix2D target) => target.c(matrix.d());

  public static void ApplyData(Matrix2D source, Matrix matrix) => matrix.d().c(source);

  public static Matrix ToMatrix(Matrix2D source) => new(source);
}
