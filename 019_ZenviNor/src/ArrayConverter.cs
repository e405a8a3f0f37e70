/*
 * Returns the records converted from a TIFF raster canvas, an empty array for any other canvas,
 * and throws on null.
 */
using System;

internal static class ArrayConverter
{
	public static BinaryRecord[] ExtractEntries(RasterCanvas canvas)
	{
		if (canvas == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923696895));
		}
		if (canvas is TiffRasterImage)
		{
			return ShapeConverter2.ConvertAll((TiffRasterImage)canvas);
		}
		return new BinaryRecord[0];
	}
}
