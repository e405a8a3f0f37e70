/*
 * Reads and writes a WMF scan object: a count, top and bottom values, Count/2 points, and a
 * trailing count. When writing, both counts are derived from the point array length.
 */
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents scanobject which is part of polypolygon. Used to define internal parts of polygons.
/// </summary>
internal static class WmfScanObjectSerializer
{
	public static void ReadScanObject(WmfScanObject wmfObject, BinaryStreamReader reader)
	{
		wmfObject.Count = reader.ReadUInt16();
		// An odd count is rejected because the points are read as Count/2; for example, a count of
		// 6 reads 3 points.
		if ((wmfObject.Count % 2) != 0)
		{
			throw new ImageLoadException("WmfScanObject.Count is invalid");
		}

		wmfObject.Top = reader.ReadUInt16();
		wmfObject.Bottom = reader.ReadUInt16();
		wmfObject.ScanLines = reader.ReadPoints(wmfObject.Count/2);
		wmfObject.Count2 = reader.ReadUInt16();
	}

	public static void WriteScanObject(WmfScanObject wmfObject, WmfWriter writer)
	{
		writer.Write(wmfObject.ScanLines.Length*2);
		writer.Write(wmfObject.Top);
		writer.Write(wmfObject.Bottom);
		writer.Write(wmfObject.ScanLines);
		writer.Write(wmfObject.ScanLines.Length*2);
	}
}
