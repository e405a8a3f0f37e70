/*
 * Copies a PSD blend's factor and position arrays into a new GDI+ Blend, so later changes to
 * either array do not affect the other.
 */
using System;

namespace Aspose.PSD
{
	[InternalMarker]
	internal static class BlendConverter
	{
		[InternalMarker]
		public static System.Drawing.Drawing2D.Blend ToGdiBlend(Aspose.PSD.Blend source)
		{
			System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();
			blend.Factors = new float[source.Factors.Length];
			blend.Positions = new float[source.Positions.Length];
			Array.Copy(source.Factors, blend.Factors, source.Factors.Length);
			Array.Copy(source.Positions, blend.Positions, source.Positions.Length);
			return blend;
		}
	}
}
