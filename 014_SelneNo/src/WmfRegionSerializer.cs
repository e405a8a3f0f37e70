/*
 * Moves a WMF region record's header between the object and a binary stream in one field order:
 * next in chain, object type, object count, region size, scan count, max scan, then the bounding
 * rectangle. Reading sizes AScans by ScanCount and fills it with default scan objects. Writing
 * takes the count from AScans, zero if it is null, and replaces null entries with new objects.
 */
using SelneNo.FileFormats.Wmf.Objects;
internal static class WmfRegionSerializer {
	public static void ReadRegion(SelneNo.FileFormats.Wmf.Objects.WmfRegion region, WmfReader reader) {
		region.NextInChain = reader.ReadInt16();
		region.ObjectType = reader.ReadInt16();
		region.ObjectCount = reader.ReadInt32();
		region.RegionSize = reader.ReadInt16();
		region.ScanCount = reader.ReadInt16();
		region.MaxScan = reader.ReadInt16();
		region.BoundingRectangle = reader.ReadRectangle();
		// A negative ScanCount makes this allocation throw OverflowException.
		region.AScans = new WmfScanObject[region.ScanCount];
		for (var i = 0; i < region.ScanCount; i++) {
			region.AScans[i] = new WmfScanObject();
		}
	}
	public static void WriteRegion(SelneNo.FileFormats.Wmf.Objects.WmfRegion region, BinaryStreamWriter writer) {
		var scanCount = (short)(region.AScans?.Length ?? 0);
		writer.WriteShort(region.NextInChain);
		writer.WriteShort(region.ObjectType);
		writer.WriteDword(region.ObjectCount);
		writer.WriteShort(region.RegionSize);
		writer.WriteShort(scanCount);
		writer.WriteShort(region.MaxScan);
		writer.WriteRectangleShorts(region.BoundingRectangle);
		if (region.AScans != null) {
			for (var i = 0; i < scanCount; i++) {
				if (region.AScans[i] == null) {
					region.AScans[i] = new SelneNo.FileFormats.Wmf.Objects.WmfScanObject();
				}
			}
		}
	}
}
