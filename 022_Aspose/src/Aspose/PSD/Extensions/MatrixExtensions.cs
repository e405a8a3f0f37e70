namespace Aspose.PSD.Extensions
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Extension methods of <see cref="Matrix"/>
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// Creates a copy of version from <paramref name="matrix"/>.
        /// </summary>
        /// <param name="matrix">A <see cref="Matrix"/> instance to create version for Gdi.</param>
        /// <returns>new <see cref="System.Drawing.Drawing2D.Matrix"/> for Gdi, or null when <paramref name="matrix"/> is null</returns>
        public static System.Drawing.Drawing2D.Matrix ToGdiMatrix(this Matrix matrix)
        {
            System.Drawing.Drawing2D.Matrix result = 
                null;

            // A null source yields null; otherwise a new GDI+ matrix is built each time, and the
            // caller owns and must dispose it.
            if(matrix != null)
            {
                // The six elements go in the order GDI+ expects: the 2x2 linear part row by row,
                // then the translation M31, M32.
                result = new System.Drawing.Drawing2D.Matrix(
                    matrix.M11, matrix.M12,
                    matrix.M21, matrix.M22,
                    matrix.M31, matrix.M32);
            }

            return result;
        }
    }
}
