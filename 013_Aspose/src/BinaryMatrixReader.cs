/*
 * Reads an affine transform from a binary stream as six consecutive single-precision floats,
 * filling a 2x3 matrix.
 */
using System.Reflection.Emit;
using System.IO;

internal sealed class BinaryMatrixReader : TransformReader
{
    public BinaryMatrixReader() { }

    internal override AffineTransform2 ReadTransform(BinaryReader reader)
    {
        Matrix2x3 matrix = new Matrix2x3();
        // The call order fixes the 24-byte layout: M11, M12, M21, M22, then the Dx and Dy
        // translation last.
        matrix.SetM11(reader.ReadSingle());
        matrix.SetM12(reader.ReadSingle());
        matrix.SetM21(reader.ReadSingle());
        matrix.SetM22(reader.ReadSingle());
        matrix.SetDx(reader.ReadSingle());
        matrix.SetDy(reader.ReadSingle());

        return matrix;
    }
}
