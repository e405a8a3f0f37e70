using SelneNo.FileFormats.Wmf.Objects;
using System;

/// <summary>
/// Represents WMF META_CREATEREGION record.
/// </summary>
internal sealed class RegionRecordHandler : GraphicObjectRecordHandler
{
    /// <summary>
    /// Reads the specified WMF object from the stream.
    /// </summary>
    /// <param name="obj">The WMF object to read.</param>
    /// <param name="streamReader">The stream reader.</param>
    /// <param name="record">The binary record that contains the WMF object data.</param>
    /// <exception cref="System.ArgumentException">The obj must be of type WmfCreateRegion</exception>
    public override void Apply(WmfObject obj, WmfReader streamReader, WmfRecord record)
    {
        WmfCreateRegion region = obj as WmfCreateRegion;
        if (region == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);

        base.Apply(obj, streamReader, record);

        // Read order matches Write: NextInChain, ObjectType, 32-bit ObjectCount, RegionSize,
        // ScanCount, MaxScan, rectangle, then the scans.
        region.Region.NextInChain = streamReader.ReadInt16();
        region.Region.ObjectType = streamReader.ReadInt16();
        region.Region.ObjectCount = streamReader.ReadInt32();
        region.Region.RegionSize = streamReader.ReadInt16();
        region.Region.ScanCount = streamReader.ReadInt16();
        region.Region.MaxScan = streamReader.ReadInt16();
        region.Region.BoundingRectangle = streamReader.ReadRectangle();
        // The array is sized by the ScanCount read from the stream. A negative count makes the
        // allocation throw.
        region.Region.AScans = new WmfScanObject[region.Region.ScanCount];
        for (int i = 0; i < region.Region.ScanCount; i++)
        {
            region.Region.AScans[i] = new WmfScanObject();
            WmfScanObjectSerializer.ReadScanObject(region.Region.AScans[i], streamReader);
        }
    }

    /// <summary>
    /// Writes the specified WMF object to the stream.
    /// </summary>
    /// <param name="obj">The WMF object to write.</param>
    /// <param name="writer">The stream writter.</param>
    /// <exception cref="System.ArgumentException">The obj must be of type WmfCreateRegion</exception>
    public override void Write(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfCreateRegion region = obj as WmfCreateRegion;
        if (region == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);

        // Start of the region object. The size patched below counts bytes from here.
        long pos = writer.GetContainer().Position;
        writer.WriteShort(region.Region.NextInChain);
        writer.WriteShort(region.Region.ObjectType);
        writer.WriteDword(region.Region.ObjectCount);
        // Position of RegionSize. The value written next is a placeholder overwritten once the
        // total length is known.
        long regionPosition = writer.GetContainer().Position;
        writer.WriteShort(region.Region.RegionSize);

        if (region.Region.AScans == null)
        {
            writer.WriteShort(0); //--region.ScanCount
            writer.WriteShort(0); //--region.MaxScans
        }
        else
        {
            // ScanCount comes from the array length, not from the stored ScanCount, and is
            // truncated to short.
            writer.WriteShort((short)region.Region.AScans.Length);
            //--region.MaxScans
            int maxScans = 0;
            // MaxScan is the largest ScanLines length over all scans. For example, lengths 2, 5
            // and 3 give 5.
            for (int iter = 0; iter < region.Region.AScans.Length; iter++)
                maxScans = maxScans < region.Region.AScans[iter].ScanLines.Length
                    ? region.Region.AScans[iter].ScanLines.Length
                    : maxScans;
            writer.WriteShort((short)maxScans);
        }
        writer.WriteRectangleShorts(region.Region.BoundingRectangle);
        // Null AScans writes no scans, matching the zero count above.
        if (region.Region.AScans != null)
            for (int iter = 0; iter < region.Region.AScans.Length; iter++)
                WmfScanObjectSerializer.WriteScanObject(region.Region.AScans[iter], writer);

        //-- correct Size ...
        long posEnd = writer.GetContainer().Position;
        // With no scans the size is 22: 2+2+4+2+2+2 header bytes plus 8 rectangle bytes. Sizes
        // above 32767 wrap when cast to short.
        short Size = (short)(posEnd - pos);
        writer.GetContainer().Position = regionPosition;
        writer.WriteShort(Size);
        // The writer returns to the end so later writes append after the region.
        writer.GetContainer().Position = posEnd;
    }
}
