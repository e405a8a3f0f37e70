/*
 * Converts SelneNo colors, singly or as arrays, into System.Drawing colors, keeping known or named
 * identity where the source has it and otherwise falling back to raw ARGB.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="Color"/>
	/// </summary>
	[Api]
	public static class ColorExtensions
	{

		#region Methods

		[Api]
		public static System.Drawing.Color ToGdiColor(this Color color)
		{
			// Known colors are tested first, so a color that is both known and named takes this
			// branch, with its known value passed through edv.atvg to FromArgb.
			if (color.IsKnownColor)
			{
				return System.Drawing.Color.FromArgb(edv.atvg(color.ToKnownColor()));
			}

			if (color.IsNamedColor)
			{
				return System.Drawing.Color.FromName(color.Name);
			}

			if (color.IsEmpty)
			{
				return System.Drawing.Color.Empty;
			}

			return System.Drawing.Color.FromArgb(color.ToArgb());
		}

		/// <summary>
		/// A null array gives null; otherwise each element is converted by ToGdiColor into a new
		/// array of the same length.
		/// </summary>
		public static System.Drawing.Color[] ToGdiColors(Color[] colors)
		{
			System.Drawing.Color[] gdiColors = null;

			if (colors != null)
			{
				gdiColors = new System.Drawing.Color[colors.Length];

				for (int i = 0; i < colors.Length; i++)
				{
					gdiColors[i] = colors[i].ToGdiColor();
				}
			}

			return gdiColors;
		}

		#endregion
	}
}
