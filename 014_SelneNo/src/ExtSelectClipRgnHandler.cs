/*
 * Reads and writes the EMF ExtSelectClipRgn record: a region data size, the region mode, then the
 * region data itself.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class ExtSelectClipRgnHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var clipRecord = new EmfExtSelectClipRgn(record);

        clipRecord.RgnDataSize = reader.ReadInt32();
        clipRecord.RegionMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfRegionMode)reader.ReadInt32();

        clipRecord.RgnData = EmfRegionDataSerializer2.ReadRegionData(reader, clipRecord.RgnDataSize);

        record = clipRecord;

        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var clipRecord = record as EmfExtSelectClipRgn;

        // Nonempty region data is serialized into a memory buffer first, so its real length is
        // known before the size field that precedes it is written. This also overwrites
        // RgnDataSize on the record passed in.
        byte[] regionBytes = null;
        if (clipRecord.RgnData != null && clipRecord.RgnData.Data != null && clipRecord.RgnData.Data.Length != 0)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var binaryWriter = new BinaryWriter(memoryStream))
                {
                    EmfRegionDataSerializer2.WriteRegionData(binaryWriter, clipRecord.RgnData);
                    binaryWriter.Flush();
                    regionBytes = memoryStream.ToArray();
                }
            }
            clipRecord.RgnDataSize = regionBytes.Length;
        }
        // With no region data, the stored RgnDataSize is written unchanged and no region bytes
        // follow.
        writer.Write(clipRecord.RgnDataSize);
        writer.Write((int)clipRecord.RegionMode);
        if (regionBytes != null)
        {
            writer.Write(regionBytes, 0, regionBytes.Length);
        }
    }
}
