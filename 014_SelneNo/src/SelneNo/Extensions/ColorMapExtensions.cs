/*
 * Converts SelneNo color maps, singly or as arrays, into GDI+ color maps, copying the old and new
 * colors only as ARGB values, so any color names are dropped.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="ColorMap"/>
	/// </summary>
	public static class ColorMapExtensions
	{

		#region Methods

		public static System.Drawing.Imaging.ColorMap ToGdiColorMap(this ColorMap colorMap)
		{
			// A null map gives null rather than an empty GDI+ map.
			System.Drawing.Imaging.ColorMap gdiColorMap = null;

			if (colorMap != null)
			{
				gdiColorMap = new System.Drawing.Imaging.ColorMap();
				gdiColorMap.OldColor = System.Drawing.Color.FromArgb(colorMap.OldColor.ToArgb());
				gdiColorMap.NewColor = System.Drawing.Color.FromArgb(colorMap.NewColor.ToArgb());
			}

			return gdiColorMap;
		}

		/// <summary>
		/// A null array gives null; otherwise each element is rebuilt inline with the same ARGB
		/// copying as ToGdiColorMap, into an array of the same length.
		/// </summary>
		public static System.Drawing.Imaging.ColorMap[] ToGdiColorMaps(ColorMap[] colorMaps)
		{
			System.Drawing.Imaging.ColorMap[] gdiColorMaps = null;

			if (colorMaps != null)
			{
				gdiColorMaps = new System.Drawing.Imaging.ColorMap[colorMaps.Length];
				for (int i = 0; i < gdiColorMaps.Length; i++)
				{
					ColorMap colorMap = colorMaps[i];
					System.Drawing.Imaging.ColorMap gdiColorMap = new System.Drawing.Imaging.ColorMap();
					gdiColorMap.OldColor = System.Drawing.Color.FromArgb(colorMap.OldColor.ToArgb());
					gdiColorMap.NewColor = System.Drawing.Color.FromArgb(colorMap.NewColor.ToArgb());
					gdiColorMaps[i] = gdiColorMap;
				}
			}

			return gdiColorMaps;
		}

		#endregion
	}
}
