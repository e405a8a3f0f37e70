/*
 * Converts a SelneNo Matrix into a GDI+ Matrix, first replacing each non-finite element with its
 * identity value so GDI+ receives only finite numbers.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="Matrix"/>
	/// </summary>
	public static class MatrixExtensions
	{

		#region Methods

		/// <summary>
		/// Converts <see cref="Matrix"/> into <see cref="System.Drawing.Drawing2D.Matrix"/>
		/// </summary>
		public static System.Drawing.Drawing2D.Matrix ToGdiMatrix(this Matrix matrix)
		{
			System.Drawing.Drawing2D.Matrix gdiMatrix = null;
			if (matrix != null)
			{
				// Sanitize returns a new Matrix; the caller's matrix is not changed.
				matrix = matrix.Sanitize();
				gdiMatrix = new System.Drawing.Drawing2D.Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
			}

			return gdiMatrix;
		}

		private static Matrix Sanitize(this Matrix matrix)
		{
			// The diagonal falls back to 1 and every other element to 0, so for example M11 = NaN
			// and M31 = +∞ become 1 and 0.
			float m11 = matrix.M11.ReplaceIfNotFinite(1f);
			float m12 = matrix.M12.ReplaceIfNotFinite(0f);
			float m21 = matrix.M21.ReplaceIfNotFinite(0f);
			float m22 = matrix.M22.ReplaceIfNotFinite(1f);
			float m31 = matrix.M31.ReplaceIfNotFinite(0f);
			float m32 = matrix.M32.ReplaceIfNotFinite(0f);
			Matrix sanitized = new Matrix(m11, m12, m21, m22, m31, m32);
			return sanitized;
		}

		private static float ReplaceIfNotFinite(this float value, float defaultValue)
		{
			// Both infinities and NaN are replaced; finite values pass through unchanged.
			if (float.IsInfinity(value))
			{
				value = defaultValue;
			}
			else if (float.IsNaN(value))
			{
				value = defaultValue;
			}
			return value;
		}

		#endregion
	}
}
