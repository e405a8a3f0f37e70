/*
 * Reads and writes the header fields of a WMF region in a fixed order. The scan objects are only
 * created empty, not read or written. When writing, the scan count comes from the length of the
 * AScans array, not from the ScanCount field.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal static class WmfRegionSerializer
{
	public static void ReadRegion(WmfRegion region, BinaryStreamReader reader)
	{
		region.NextInChain = reader.ReadInt16();
		region.ObjectType = reader.ReadInt16();
		region.ObjectCount = reader.ReadInt32();
		region.RegionSize = reader.ReadInt16();
		region.ScanCount = reader.ReadInt16();
		region.MaxScan = reader.ReadInt16();
		region.BoundingRectangle = reader.ReadRectangle();
		// The array is sized from ScanCount, so a negative count read from the stream throws.
		region.AScans = (WmfScanObject[])Array.CreateInstance(typeof(WmfScanObject), (int)region.ScanCount);
		for (int i = 0; i < region.ScanCount; i++)
		{
			region.AScans[i] = new WmfScanObject();
		}
	}

	public static void WriteRegion(WmfRegion region, WmfWriter writer)
	{
		// A null array is written as count 0, so the written count always matches the array.
		short scanCount = (short)(region.AScans?.Length ?? 0);
		writer.cjgo(region.NextInChain);
		writer.cjgo(region.ObjectType);
		writer.cjgq(region.ObjectCount);
		writer.cjgo(region.RegionSize);
		writer.cjgo(scanCount);
		writer.cjgo(region.MaxScan);
		writer.cjgt(region.BoundingRectangle);
		// The only thing this loop does is fill null slots of the region's own array with new
		// WmfScanObject instances.
		if (region.AScans != null)
		{
			for (int i = 0; i < scanCount; i++)
			{
				if (region.AScans[i] == null)
				{
					region.AScans[i] = new WmfScanObject();
				}
			}
		}
	}
}
