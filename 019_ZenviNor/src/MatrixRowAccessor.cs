/*
 * Exposes a 4x4 double matrix one row at a time. Each GetRow method copies the four M entries of
 * that row from the stored matrix into a new Vector4d.
 */
using ZenviNor.FileFormats.GLB.Transforms;

internal sealed class MatrixRowAccessor
{
    private Matrix4x4Double matrix;

    public MatrixRowAccessor(Matrix4x4Double a)
    {
        matrix = a;
    }

    public Vector4d GetRow1()
    {
        return new Vector4d(matrix.M11, matrix.M12, matrix.M13, matrix.M14);
    }

    public Vector4d GetRow2()
    {
        return new Vector4d(matrix.M21, matrix.M22, matrix.M23, matrix.M24);
    }

    public Vector4d GetRow3()
    {
        return new Vector4d(matrix.M31, matrix.M32, matrix.M33, matrix.M34);
    }

    public Vector4d GetRow4()
    {
        return new Vector4d(matrix.M41, matrix.M42, matrix.M43, matrix.M44);
    }
}
