/// <summary>
/// Copies the sixteen fields of a Matrix42 into a 4x4 array, with the row index first, as the M13,
/// M21, M31, M42 and M44 placements show. It then loads that array into a new Matrix4 through
/// SetElements.
/// </summary>
internal static class MatrixConversions
{
    public static Matrix4 ToMatrix(this Matrix42 source)
    {
        double[,] elements = new double[4, 4];
        elements[0, 0] = source.efem;
        elements[0, 1] = source.efen;
        elements[0, 2] = source.M13;
        elements[0, 3] = source.efep;
        elements[1, 0] = source.M21;
        elements[1, 1] = source.efer;
        elements[1, 2] = source.efes;
        elements[1, 3] = source.efet;
        elements[2, 0] = source.M31;
        elements[2, 1] = source.efev;
        elements[2, 2] = source.efew;
        elements[2, 3] = source.efex;
        elements[3, 0] = source.efey;
        elements[3, 1] = source.M42;
        elements[3, 2] = source.effa;
        elements[3, 3] = source.M44;

        Matrix4 matrix = new Matrix4();
        matrix.SetElements(elements);
        return matrix;
    }
}
