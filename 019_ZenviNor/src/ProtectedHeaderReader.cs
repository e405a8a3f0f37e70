/*
 * Reads a file whose first 108 bytes are masked. Those bytes are XORed with a shared noise table,
 * and fields at fixed offsets are copied into the DwgDocumentState. A fixed chain of readers then
 * runs, all sharing the stream and state: three stream readers and EntityGroupBuilder first, then
 * readers fed with named sections taken from the state's block table, one of them read as a bit
 * vector.
 */
using System.IO;

internal sealed class ProtectedHeaderReader : HandlerBase {
    protected DimensionData dimensionData;
    
    /// <summary>
    /// Created once per type and shared by all instances; DecryptHeader needs at least 108 bytes in
    /// it.
    /// </summary>
    private static readonly byte[] noiseTable = PseudoRandomTable.CreateNoiseTable();
    private byte[] headerData;
    private Stream stream;
    private DwgDocumentState state;
    private DwgObjectReaderFactory readerFactory;

    public ProtectedHeaderReader(Stream source, DwgDocumentState documentState, DimensionData data) {
        stream = source;
        state = documentState;
        readerFactory = DwgObjectReaderFactory.CreateFactory(data);
        dimensionData = data;
    }

    public override void ReadBody() {
        // DecryptHeader indexes all 108 positions, so a shorter array would throw
        // IndexOutOfRangeException there.
        headerData = ByteConverter.ReadBytes(stream, 108);
        DecryptHeader();

        state.SetFileName(ByteConverter.DecodeString(headerData, 0, dimensionData.GetStyle()));
        state.SetMajorVersion(ByteConverter.ReadInt32At(headerData, 64));
        state.SetMinorVersion(ByteConverter.ReadInt32At(headerData, 80));
        // The 64-bit value at offset 84 is stored with 256 added.
        state.SetFileSize(ByteConverter.ReadInt64At(headerData, 84) + 256L);
        state.SetRecordCount(ByteConverter.ReadInt32At(headerData, 92));
        state.SetFlags(ByteConverter.ReadInt32At(headerData, 96));
        state.SetCodePage(ByteConverter.ReadInt32At(headerData, 40));
        state.SetCreatedTime(ByteConverter.ReadInt64At(headerData, 44));
        state.SetModifiedTime(ByteConverter.ReadInt64At(headerData, 52));

        // These run before any section is looked up by name below.
        var sectionWriter = new SectionWriter2(stream, state);
        sectionWriter.ReadBody();
        var cadReader = new CadStreamReader2(stream, state, dimensionData);
        cadReader.ReadBody();
        var sectionReader = new SectionReader4(stream, state);
        sectionReader.ReadBody();

        var groupBuilder = new EntityGroupBuilder(state);
        groupBuilder.ReadBody();

        var tiffWriter = new TiffRecordWriter2(
            state.GetBlockTable().GetSectionByName(ResourceStrings2.GetString(-923293038)).GetPayload().GetBytes(),
            state.GetViewTable());
        tiffWriter.ReadBody();

        var acDbClassesReader = 
            readerFactory.CreateAcDbClassesReader(
                state.GetBlockTable().GetSectionByName(ResourceStrings2.GetString(-923293073)).GetPayload().GetBytes(), 
                state.GetTextTable(), 
                dimensionData);
        acDbClassesReader.ReadBody();

        // This section's payload is read through a bit vector starting at offset 0 rather than
        // passed as plain bytes.
        var reader = ByteConverter.BitVectorFromBytes(
            state.GetBlockTable().GetSectionByName(ResourceStrings2.GetString(-923293060)).GetPayload().GetBytes(),
            0,
            null);
        var acDbObjectsReader = readerFactory.CreateAcDbObjectsReader(
            reader, 
            state.GetSettings(), 
            state.GetTextTable(), 
            state.GetViewTable(),
            dimensionData);
        acDbObjectsReader.ReadBody();
    }

    /// <summary>
    /// XOR with the same table undoes itself, so running this a second time would restore the
    /// masked bytes.
    /// </summary>
    private void DecryptHeader() {
        for (var i = 0; i < 108; i++) {
            headerData[i] = (byte)(headerData[i] ^ noiseTable[i]);
        }
    }
}
