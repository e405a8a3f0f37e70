/*
 * Reads and writes a sector allocation table kept in an OLE compound stream. ReadAllSectors
 * follows the sector chain described by mSectorInfo and passes every 4-byte entry of each 512-byte
 * sector to dlhd. WriteFatChain appends the bytes from dlhd() at the stream's current position and
 * writes marker entries for the sectors the table itself occupies. It then stores the new sector
 * count in mSectorInfo and writes the chain.
 */
using System.IO;
using System.Text;

internal sealed class CompoundFileWriter : CompoundStream
{
    internal CompoundFileWriter(System.IO.Stream sourceStream, SectorInfo sat)
    {
        mStream = sourceStream;
        mSectorInfo = sat;
    }

    /// <summary>
    /// Loads the MSAT and the SAT chain into this instance.
    /// </summary>
    internal void ReadAllSectors()
    {
        CompoundStream msatSectorChain = CompoundFileWriter2.ReadSectorChain(mStream, mSectorInfo.efmn, mSectorInfo.efms, mSectorInfo.efmt);

        byte[] satSectorBytes = new byte[512];
        System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(satSectorBytes), Encoding.Unicode);
        // Each 512-byte sector holds 128 UInt32 entries. The reader is rewound for every sector
        // because the same buffer is refilled each time.
        for (uint msatIndex = 0; msatIndex < mSectorInfo.efmn; msatIndex++)
        {
            mStream.Position = SectorMath.dcqg(msatSectorChain[msatIndex], true);
            StreamHelper2.ReadBlock(mStream, satSectorBytes, 0, 512);

            reader.BaseStream.Position = 0;
            for (int satIndex = 0; satIndex < 128; satIndex++)
                dlhd(reader.ReadUInt32());
        }
    }

    // Writes the Sector Allocation Table to a text file for debugging.
    [System.Diagnostics.Conditional("DEBUG")]
    internal void WriteDebugDump()
    {
        using (StreamWriter writer = new StreamWriter(StringTable.cgza(1247182279)))
        {
            for (uint i = 0; i < dlhe(); i++)
                writer.WriteLine(string.Format(StringTable.cgza(1247182256), i, this[i], this[i]));
        }
    }

    /// <summary>
    /// Updates the diffat-chain section of the OLE file.
    /// </summary>
    internal void WriteFatChain()
    {
        MemoryStream satStream = dlhd();
        BinaryWriter writer = new BinaryWriter(mStream, Encoding.Unicode);
        // The start sector is captured before anything is written, because WriteSectorChain needs
        // it once the table and its markers are in place.
        uint fclabel = SectorMath.dcqg(mStream.Position, true);

        int satCount = dlhe();
        int satSectorCount = MathUtil.adye(satCount, 128);
        // This is recomputed with the table's own sectors included, because the entries that
        // describe those sectors can push the table into one more 128-entry sector.
        satSectorCount = MathUtil.adye(satCount + satSectorCount, 128);
        mStream.Write(satStream.GetBuffer(), 0, (int)satStream.Length);

        // Add containing sectors
        for (int i = 0; i < satSectorCount; i++)
            writer.Write(4294967293u);

        int totalSatSectors = MathUtil.adye(satCount + satSectorCount, 128);
        // When more sectors are needed than the 109 the header can list, n1 extra sectors of 127
        // entries each are counted. The total is then recomputed with them, and markers are
        // written for the added table sectors and for the n1 extra ones.
        if (totalSatSectors > FatSectorsFitInHeader)
        {
            int n1 = MathUtil.adye(totalSatSectors - FatSectorsFitInHeader, 127);
            totalSatSectors = MathUtil.adye(satCount + satSectorCount + n1, 128);

            for (int j = satSectorCount; j < totalSatSectors; j++)
                writer.Write(4294967293u);

            for (int k = 0; k < n1; k++)
                writer.Write(4294967292u);
        }

        mSectorInfo.efmn = totalSatSectors;

        SectorMath.dcqg(writer);
        CompoundFileWriter2.WriteSectorChain(mStream, fclabel, totalSatSectors, mSectorInfo);
    }

    private const int FatSectorsFitInHeader = 109;

    private readonly System.IO.Stream mStream;
    private readonly SectorInfo mSectorInfo;
}
