/*
 * Converts regions in both directions. ReadRegion builds a Region from a binary record of
 * rectangles, and ToPath turns a Region's scan rectangles into a path with one figure per
 * rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Aspose.Rendering;

internal static class RegionConverter
{
	private static readonly Matrix identity = new Matrix();

	public static Region ReadRegion(BinaryReader reader)
	{
		// The header is four 32-bit values, of which only the third, the rectangle count, is used.
		// A bounding rectangle follows and is read but discarded.
		reader.ReadUInt32();
		reader.ReadUInt32();
		uint count = reader.ReadUInt32();
		reader.ReadUInt32();
		ReadRectangle(reader);
		using (GraphicsPath graphicsPath = new GraphicsPath())
		{
			for (int i = 0; i < count; i++)
			{
				graphicsPath.AddRectangle(ReadRectangle(reader));
			}
			return new Region(graphicsPath);
		}
	}

	private static RectangleF ReadRectangle(BinaryReader reader)
	{
		// Each rectangle is four 32-bit integers in left, top, right, bottom order.
		return RectangleF.FromLTRB(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
	}

	public static GarmenixPath ToPath(Region region)
	{
		GarmenixPath garmenixPath = new GarmenixPath();
		// Scans are taken under the shared identity matrix, so the figures keep the region's own
		// coordinates.
		RectangleF[] regionScans = region.GetRegionScans(identity);
		foreach (RectangleF scan in regionScans)
		{
			((GarmenixCompositeNode)garmenixPath).jpy(GarmenixPathFigure.aoqz(scan));
		}
		return garmenixPath;
	}
}
