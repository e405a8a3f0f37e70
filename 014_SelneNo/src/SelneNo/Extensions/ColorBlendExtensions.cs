/*
 * Converts a SelneNo ColorBlend into a GDI+ ColorBlend by translating its colors through
 * ColorExtensions.ToGdiColors and copying its positions.
 */
using System;

namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="ColorBlend"/>
	/// </summary>
	public static class ColorBlendExtensions
	{

		#region Methods

		/// <summary>
		/// Convert <see cref="ColorBlend"/> into <see cref="System.Drawing.Drawing2D.ColorBlend"/>
		/// </summary>
		public static System.Drawing.Drawing2D.ColorBlend ToGdiColorBlend(this ColorBlend colorBlend)
		{
			System.Drawing.Drawing2D.ColorBlend gdiColorBlend = new System.Drawing.Drawing2D.ColorBlend();
			{
				gdiColorBlend.Colors = ColorExtensions.ToGdiColors(colorBlend.Colors);
				// The positions go into a new array of the same length, so later edits to the
				// source positions do not reach the GDI+ blend.
				float[] positions = new float[colorBlend.Positions.Length];
				Array.Copy(colorBlend.Positions, positions, colorBlend.Positions.Length);
				gdiColorBlend.Positions = positions;
			}

			return gdiColorBlend;
		}

		#endregion
	}
}
