/*
 * Holds the parameters of a JPEG start-of-scan segment and reads it from or writes it to a byte
 * stream. Read parses the component count, then an id and a table byte for each component, then
 * the spectral start, spectral end and approximation bytes. Each table byte is stored on the
 * matching entry of the ChunkRecord, not on the header. Write builds the segment from a header and
 * the same record, taking each component's table nibbles from the record entries. The DC and AC
 * table numbers share one byte, DC in the high nibble and AC in the low one, and the predictor,
 * restart interval and EOB run fields are plain state kept for callers.
 */
using Aspose.PSD.CoreExceptions;

internal sealed class ScanHeader
{
    /// <summary>
    /// Packs two 4-bit values; for example DC table 1 with AC table 0 gives 0x10. Read and Write
    /// also carry the successive-approximation byte in this field.
    /// </summary>
    public byte tableSelectors;
    public int[] componentIds = null;
    public byte spectralEnd = 63;
    public byte spectralStart = 0;
    private int[] dcPredictors = new int[10];
    private int dcPredictor;
    private int restartInterval;
    private int eobRun;

    /// <summary>
    /// Component ids start as zeros, one slot per component.
    /// </summary>
    public ScanHeader(byte spectralStart,
        byte spectralEnd,
        int dcTable,
        int acTable,
        int componentCount
        ) : this(spectralStart, spectralEnd, dcTable, acTable, new int[componentCount])

    {
    }

    public ScanHeader(byte spectralStart,
        byte spectralEnd,
        int dcTable,
        int acTable,
        int[] componentIds
        )
    {
        SetDcTable(dcTable);
        SetAcTable(acTable);
        this.spectralStart = spectralStart;
        this.spectralEnd = spectralEnd;
        this.componentIds = componentIds;
    }

    public ScanHeader()
    {
    }
    public int GetDcTable()
    {
        return (byte)(tableSelectors >> 4);
    }

    /// <summary>
    /// ORs the value into the high nibble without clearing old bits, so the result is the requested
    /// table only while that nibble is still 0, as on a new header.
    /// </summary>
    public void SetDcTable(int value)
    {
        tableSelectors = (byte)(tableSelectors | (value << 4));
    }

    public int GetAcTable()
    {
        return (byte)(tableSelectors & 15);
    }

    /// <summary>
    /// Mask 240 keeps the DC nibble and the value fills the low nibble; for example 0x10 with AC 2
    /// gives 0x12.
    /// </summary>
    public void SetAcTable(int value)
    {
        tableSelectors = (byte)((tableSelectors & 240) | value);
    }

    public int[] GetDcPredictors()
    {
        return dcPredictors;
    }

    public void SetDcPredictors(int[] value)
    {
        dcPredictors = value;
    }

    public int DcPredictor()
    {
        return dcPredictor;
    }

    public void DcPredictor(int value)
    {
        dcPredictor = value;
    }

    public int RestartInterval()
    {
        return restartInterval;
    }

    public void RestartInterval(int value)
    {
        restartInterval = value;
    }

    public int EobRun()
    {
        return eobRun;
    }

    public void EobRun(int value)
    {
        eobRun = value;
    }

    public static ScanHeader Read(JpegStreamReader reader, ChunkRecord record)
    {
        ScanHeader header = new ScanHeader();
        int i;
        int j;
        bool found;
        int index;

        // Skips the two-byte segment length; only the component count drives the loop.
        reader.Skip(2);
        reader.ReadByte(out int count);
        header.componentIds = new int[count];
        for (j = 0; j < count; j++)
        {
            reader.ReadByte(out int id);

            found = false;
            index = 0;

            // Linear search by kind, and the first matching entry wins.
            for (i = 0; i < record.GetEntries().Length; i++)
            {
                if (record.GetEntries()[i].GetKind() == id)
                {
                    found = true;
                    index = i;
                    break;
                }
            }

            if (!found)
            {
                // A component id missing from the record ends the read with an exception.
                throw new FrameworkException(string.Empty,
                    new ImageLoadException(StringTable.DecodeString(2109625930)));
            }

            header.componentIds[j] = id;
            reader.ReadByte(out int tables);
            // The table byte goes onto the record entry, so Write later rebuilds it from that
            // entry's nibbles.
            record.GetEntries()[index].SetPackedValue((byte)tables);
        }

        reader.ReadByte(out int start);
        reader.ReadByte(out int end);
        reader.ReadByte(out int approximation);

        header.spectralStart = (byte)start;
        header.spectralEnd = (byte)end;
        header.tableSelectors = (byte)approximation;
        return header;
    }

    /// <summary>
    /// The length counts itself, Ns, two bytes per component and three trailing bytes; for three
    /// components that is 6 + 2*3 = 12.
    /// </summary>
    public static void Write(BigEndianStreamContainer writer, ChunkRecord record, ScanHeader header)
    {
        int j;

        // SOS（Start of Scan）marker
        writer.WriteByte(0xFF);
        writer.WriteByte(0xDA);

        // Lr（Length of Scan Header）
        writer.WriteUInt16BigEndian((ushort)(6 + 2 * header.componentIds.Length));

        // Ns（Number of Components）
        writer.WriteByte((byte)header.componentIds.Length);

        for (j = 0; j < header.componentIds.Length; j++)
        {
            // The values in componentIds are used here as indexes into the record entries.
            LayerBlendHeader f = record.GetEntries()[header.componentIds[j]];

            //　Ci + Td/Ta
            byte h = (byte)(f.GetHighNibble() << 4 | f.GetLowNibble());

            // component-index
            writer.WriteByte(f.GetKind());

            // table-index
            writer.WriteByte(h);
        }

        // Spectral selection start
        writer.WriteByte(header.spectralStart);

        // Spectral selection end
        writer.WriteByte(header.spectralEnd);

        // Successive approximation
        writer.WriteByte(header.tableSelectors);
    }
}
