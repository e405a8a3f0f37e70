/*
 * Reads and writes EMF region data, meaning a header followed by its rectangles. Reading checks
 * the consumed byte count against the declared size. Writing refreshes the header from the data
 * first, so the count written matches the rectangles that follow.
 */
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfRegionDataSerializer2
{
    public static EmfRegionData ReadRegionData(BinaryReader reader, int size)
    {
        EmfRegionData regionData = new EmfRegionData();
        // A size of zero or less reads nothing and returns an empty region with a count of 0 and
        // no rectangles.
        if (size > 0)
        {
            long offset = reader.BaseStream.Position;

            regionData.RegionDataHeader = EmfRegionDataSerializer.ReadRegionDataHeader(reader);
            regionData.Data = RectangleIO.ReadRectangles(regionData.RegionDataHeader.CountRects, reader);

            // The header plus CountRects rectangles must use exactly size bytes; any other total
            // throws an EmfException.
            if ((int) (reader.BaseStream.Position - offset) != size)
            {
                throw new EmfException("Wrong number of bytes has been read");
            }
        }
        else
        {
            regionData.RegionDataHeader = new EmfRegionDataHeader() {CountRects = 0};
            regionData.Data = new Rectangle[0];
        }

        return regionData;
    }

    public static void WriteRegionData(BinaryWriter writer, EmfRegionData regionData)
    {
        // The header is updated before it is written so that CountRects agrees with Data.
        // Rectangles are then written only when that count is positive.
        regionData.UpdateHeader();
        EmfRegionDataSerializer.WriteRegionDataHeader(writer, regionData.RegionDataHeader);
        if (regionData.RegionDataHeader.CountRects > 0)
        {
            RectangleIO.WriteRectangles(writer, regionData.Data);
        }
    }
}
