/*
 * Converts a SelneNo color matrix into a GDI+ ColorMatrix built from the values returned by
 * GetMatrix; null gives null.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="ColorMatrix"/>
	/// </summary>
	public static class ColorMatrixExtensions
	{

		#region Methods

		public static System.Drawing.Imaging.ColorMatrix ToGdiColorMatrix(this ColorMatrix colorMatrix)
		{
			System.Drawing.Imaging.ColorMatrix gdiColorMatrix = null;

			if (colorMatrix != null)
			{
				gdiColorMatrix = new System.Drawing.Imaging.ColorMatrix(colorMatrix.GetMatrix());
			}

			return gdiColorMatrix;
		}

		#endregion
	}
}
