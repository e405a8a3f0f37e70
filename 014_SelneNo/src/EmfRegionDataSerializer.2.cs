/*
 * Reads and writes EMF region data. ReadRegionData reads a header and as many rectangles as the
 * header counts, then checks that exactly size bytes were consumed; a size of zero or less reads
 * nothing and yields an empty region. WriteRegionData refreshes the header from the data before
 * writing it, then writes rectangles only when the count is positive.
 */
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Objects;


internal sealed class EmfRegionDataSerializer
{
    public EmfRegionDataSerializer()
    {
    } //end EmfRegionDataSerializer.EmfRegionDataSerializer()


    public static EmfRegionData ReadRegionData(BinaryReader reader, int size)
    {
        EmfRegionData emfRegionData = new EmfRegionData();
        if (size > 0)
        {
            // Start position used to measure how many bytes the header and rectangles took.
            long position = reader.BaseStream.Position;
            emfRegionData.RegionDataHeader = EmfRegionDataHeaderIO.ReadRegionDataHeader(reader);
            emfRegionData.Data = RectangleSerializer.ReadRectangles(emfRegionData.RegionDataHeader.CountRects, reader);
            // For example, if size is 48 but reading took 64 bytes, an EmfException is thrown
            // rather than leaving the stream misaligned.
            if ((int)(reader.BaseStream.Position - position) != size)
            {
                throw new EmfException(StringTable.GetString(1522683470));
            }
        }
        else
        {
            // For a non-positive size the header count is 0 and Data is an empty array rather than
            // null.
            emfRegionData.RegionDataHeader = new EmfRegionDataHeader()
            {
                CountRects = 0
            };
            emfRegionData.Data = new Rectangle[0];
        }

        return emfRegionData;
    } //end EmfRegionDataSerializer.ReadRegionData(BinaryReader reader, int size)


    public static void WriteRegionData(BinaryWriter writer, EmfRegionData regionData)
    {
        // Must precede writing, so the header and its rectangle count reflect the current Data.
        regionData.UpdateHeader();
        EmfRegionDataHeaderIO.WriteRegionDataHeader(writer, regionData.RegionDataHeader);
        if (regionData.RegionDataHeader.CountRects > 0)
        {
            RectangleSerializer.WriteRectangles(writer, regionData.Data);
        }
    } //end EmfRegionDataSerializer.WriteRegionData(BinaryWriter writer, EmfRegionData regionData)
} //end class EmfRegionDataSerializer
