/*
 * Converts between TransformMatrix and the GDI+ Matrix, and formats floating-point values as text
 * built from their raw bytes. ToMatrix passes A through F to the six-element constructor, and
 * FromMatrix reads Elements back in that same order, so a round trip keeps each component in its
 * place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

[Metadata("Manual porting by design.")]
internal static class MatrixSerializer
{
  public static Matrix ToMatrix(TransformMatrix matrix)
  {
    return new Matrix(matrix.GetA(), matrix.GetB(), matrix.GetC(), matrix.GetD(), matrix.GetE(), matrix.GetF());
  }

  public static TransformMatrix FromMatrix(Matrix matrix)
  {
    float[] elements = matrix.Elements;
    return new TransformMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
  }

  /// <summary>
  /// Each of the six components goes through BitConverter.GetBytes, and all four of its bytes go to
  /// ToHexStringRange; the results are joined with commas. FormatPoint and FormatSingle do the same
  /// for each float.
  /// </summary>
  public static string FormatMatrix(TransformMatrix matrix)
  {
    return string.Format("{0}, {1}, {2}, {3}, {4}, {5}", (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetA()), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetB()), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetC()), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetD()), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetE()), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(matrix.GetF()), 0, 4, true));
  }

  public static string FormatPoint(PointF point)
  {
    return string.Format("{0}, {1}", (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(point.X), 0, 4, true), (object) TextUtilities.ToHexStringRange(BitConverter.GetBytes(point.Y), 0, 4, true));
  }

  public static string FormatSingle(float value) => TextUtilities.ToHexStringRange(BitConverter.GetBytes(value), 0, 4, true);

  /// <summary>
  /// A double yields eight bytes, hence a length of 8 rather than 4.
  /// </summary>
  public static string FormatDouble(double value) => TextUtilities.ToHexStringRange(BitConverter.GetBytes(value), 0, 8, true);
}
