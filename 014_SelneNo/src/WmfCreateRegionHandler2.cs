/*
 * Reads and writes the body of a region record. On read, the base handler goes first, then the
 * region's header fields and its scan objects are filled in a fixed order. On write, the same
 * fields go out in that order, but the scan count and the largest scan-line count are recomputed
 * from the scan array, and the size field is patched afterwards with the number of bytes written.
 */
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreateRegionHandler2 : WmfSelectObjectRecordHandler
{
    public WmfCreateRegionHandler2()
    {
    }

    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord wmfReader)
    {
        WmfCreateRegion rec = obj as WmfCreateRegion;
        if (rec == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);

        base.ProcessRecord(obj, reader, wmfReader);

        rec.Region.NextInChain = reader.ReadInt16();
        rec.Region.ObjectType = reader.ReadInt16();
        rec.Region.ObjectCount = reader.ReadInt32();
        rec.Region.RegionSize = reader.ReadInt16();
        rec.Region.ScanCount = reader.ReadInt16();
        rec.Region.MaxScan = reader.ReadInt16();
        rec.Region.BoundingRectangle = reader.ReadRectangle();
        // The ScanCount read from the stream sets the array size, so it has to be non-negative;
        // WmfScanObjectSerializer reads each scan.
        rec.Region.AScans = new WmfScanObject[rec.Region.ScanCount];
        for (int i = 0; i < rec.Region.ScanCount; i++)
        {
            rec.Region.AScans[i] = new WmfScanObject();
            WmfScanObjectSerializer.ReadScanObject(rec.Region.AScans[i], reader);
        }
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfCreateRegion rec = obj as WmfCreateRegion;
        if (rec == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);

        long start = writer.dgnm().Position;
        writer.cjgo(rec.Region.NextInChain);
        writer.cjgo(rec.Region.ObjectType);
        writer.cjgq(rec.Region.ObjectCount);
        // Remembers where the size field sits so it can be overwritten once the total length is
        // known; the value written next is only a placeholder.
        long remeberPosition = writer.dgnm().Position;
        writer.cjgo(rec.Region.RegionSize);
        if (rec.Region.AScans == null)
        {
            // Without scans, both the count and the maximum are written as zero.
            writer.cjgo(0);
            writer.cjgo(0);
        }
        else
        {
            writer.cjgo((short)rec.Region.AScans.Length);
            int maxScan = 0;
            for (int i = 0; i < rec.Region.AScans.Length; i++)
            {
                maxScan = maxScan < rec.Region.AScans[i].ScanLines.Length ? rec.Region.AScans[i].ScanLines.Length : maxScan;
            }
            writer.cjgo((short)maxScan);
        }

        writer.cjgt(rec.Region.BoundingRectangle);
        if (rec.Region.AScans != null)
        {
            for (int j = 0; j < rec.Region.AScans.Length; j++)
            {
                WmfScanObjectSerializer.WriteScanObject(rec.Region.AScans[j], writer);
            }
        }

        long end = writer.dgnm().Position;
        // The length covers everything from NextInChain to the last scan: starting at 100 and
        // ending at 150 writes 50. The cast to short wraps lengths above 32767.
        short offset = (short)(end - start);
        writer.dgnm().Position = remeberPosition;
        writer.cjgo(offset);
        // The stream goes back to the end so later writes continue after the record.
        writer.dgnm().Position = end;
    }
}
