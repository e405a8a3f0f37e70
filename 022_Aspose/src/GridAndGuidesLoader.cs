/*
 * Parses a big-endian resource block into a grid-and-guides resource: four 32-bit header fields
 * (version, horizontal grid cycle, vertical grid cycle and guide count), followed by one five-byte
 * record per guide.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class GridAndGuidesLoader : IResourceReader
{
    public GridAndGuidesLoader() { }

    public int GetBlockCount()
    {
        return 0x0408;
    }

    public ResourceBlock ParseBlock(byte[] data)
    {
        GridAndGuidesResouce gAndG = new GridAndGuidesResouce();
        // Shorter data cannot hold the 16-byte header, so it throws before any field is read.
        if (data.Length < 16)
        {
            throw new PsdImageResourceException("GridAndGuideResources must be at least be 16 bytes.", gAndG);
        }

        gAndG.HeaderVersion = BigEndianConverter.ReadInt32(data, 0);
        gAndG.GridCycleX = BigEndianConverter.ReadInt32(data, 4);
        gAndG.GridCycleY = BigEndianConverter.ReadInt32(data, 8);
        int guideCount = BigEndianConverter.ReadInt32(data, 12);
        // The remaining bytes must be exactly five per guide, compared as long values so a large
        // count cannot overflow; for example, 26 bytes require a count of 2.
        if ((long)(data.Length - 16) != ((long)guideCount * 5))
        {
            throw new PsdImageResourceException("The amount of guides does not match the amount specified at byte 12.", gAndG);
        }

        int i;
        GuideResource guide;
        GuideResource[] guides = new GuideResource[guideCount];
        for (i = 0; i < guideCount; i++)
        {
            guide = new GuideResource();
            // The location is divided by 32 with truncation, so 3200 becomes 100.
            guide.Location = BigEndianConverter.ReadInt32(data, 16 + (i * 5)) / 32;
            guide.Direction = (GuideDirection)data[16 + (i * 5) + 4];
            guides[i] = guide;
        }

        gAndG.Guides = guides;
        return gAndG;
    }
}
