/// <summary>
/// Loads the pages listed in the layer table. For each valid item it seeks to GetThird, reads a
/// 32-byte masked header and takes the payload size from the third value. It then reads that many
/// bytes and stores the header and data under GetFirst.
/// </summary>
internal sealed class SectionReader4 : HandlerBase {
    private System.IO.Stream stream;
    private DwgDocumentState state;
    public SectionReader4(System.IO.Stream stream, DwgDocumentState state) {
        this.state = state;
        this.stream = stream;
    }
    public override void ReadBody() {
        foreach (IndexTriple2 entry in state.GetLayerTable().GetItems()) {
            if (!entry.IsValid()) {
                continue;
            }
            stream.Seek(entry.GetThird(), System.IO.SeekOrigin.Begin);
            byte[] headerBytes = new byte[32];
            stream.Read(headerBytes, 0, 32);
            HeaderValues header = ReadHeader(headerBytes, entry.GetThird());
            int size = header.GetThirdValue();
            // Rejects sizes that are negative or run past the end of the stream; at position 1032
            // in a 2000-byte stream, the largest allowed size is 968.
            if (size < 0 || size > stream.Length - stream.Position) {
                throw new ZenviNor.CadExceptions.StreamReadException("Section page size is out of range.");
            }
            byte[] data = new byte[size];
            stream.Read(data, 0, size);
            PayloadHolder6 payload = new PayloadHolder6(header, data);
            state.GetEntityMap().Add(entry.GetFirst(), payload);
        }
    }
    private HeaderValues ReadHeader(byte[] buffer, int offset) {
        HeaderValues header = new HeaderValues();
        // The mask mixes in the page offset, so the same header bytes decode differently at each
        // position.
        int mask = 1097093995 ^ offset;
        header.SetFirstValue(ByteConverter.ReadInt32At(buffer, 0) ^ mask);
        header.SetSecondValue(ByteConverter.ReadInt32At(buffer, 4) ^ mask);
        header.SetThirdValue(ByteConverter.ReadInt32At(buffer, 8) ^ mask);
        header.SetFourthValue(ByteConverter.ReadInt32At(buffer, 12) ^ mask);
        header.SetFifthValue(ByteConverter.ReadInt32At(buffer, 16) ^ mask);
        return header;
    }
}
