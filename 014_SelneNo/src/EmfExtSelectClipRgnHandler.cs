using System.IO;

using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// EmfExtSelectClipRgn
/// </summary>
/// <remarks>
/// This record defines a clipping region that consists of the intersection of the current clipping region with the region specified in the RGN output.
/// The new clipping region replaces the old.
/// </remarks>
internal sealed class EmfExtSelectClipRgnHandler : EmfRecordHandler2
{
    public EmfExtSelectClipRgnHandler()
    {
    }

    /// <summary>
    /// EmfExtSelectClipRgn reader
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState ctx)
    {
        EmfExtSelectClipRgn result = new EmfExtSelectClipRgn(record);
        result.RgnDataSize = reader.ReadInt32();
        result.RegionMode = (EmfRegionMode)reader.ReadInt32();
        result.RgnData = EmfRegionDataSerializer.ReadRegionData(reader, result.RgnDataSize);
        record = result;
        return true;
    }

    /// <summary>
    /// EmfExtSelectClipRgn writer
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
        EmfExtSelectClipRgn x = record as EmfExtSelectClipRgn;

        byte[] rgnData = null;

        if (x.RgnData != null && x.RgnData.Data != null && x.RgnData.Data.Length > 0)
        {
            using (var memStream = new MemoryStream())
            {
                using (var writer1 = new BinaryWriter(memStream))
                {
                    EmfRegionDataSerializer.WriteRegionData(writer1, x.RgnData);
                    writer1.Flush();
                    rgnData = memStream.ToArray();
                }
            }

            x.RgnDataSize = rgnData.Length;
        }

        writer.Write(x.RgnDataSize);
        writer.Write((int)x.RegionMode);
        if (rgnData != null)
        {
            writer.Write(rgnData, 0, rgnData.Length);
        }
    }
}
