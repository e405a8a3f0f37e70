/// <summary>
/// Writes one literal-data packet at a time. CreateEntry or CreateEntryWithData opens a
/// PacketWriter on the output, writes a header of format byte, name length, name and a 4-byte time,
/// then returns a stream for the body. Only one packet may be open at once; Finish completes it and
/// clears packetWriter so another can be opened.
/// </summary>
internal sealed class LiteralDataWriter : WriterBase2 {
    private PacketWriter packetWriter;
    private bool streamFlag;

    public LiteralDataWriter(bool flag) {
        streamFlag = flag;
    }

    private void WriteHeader(PacketWriter writer, char format, byte[] nameBytes, long modificationTime) {
        // The name length takes one byte, so only its low 8 bits are kept.
        writer.bhxw(new byte[]
            {
                (byte)format,
                (byte)nameBytes.Length
            });
        writer.bhxw(nameBytes);
        // The time is divided by 1000, and its low 32 bits are written most significant byte
        // first.
        long seconds = modificationTime / 1000L;
        writer.bhxw(new byte[]
            {
                (byte)(seconds >> 24),
                (byte)(seconds >> 16),
                (byte)(seconds >> 8),
                (byte)seconds
            });
    }

    public System.IO.Stream CreateEntry(
            System.IO.Stream output, char format, string name, long length, System.DateTime modificationTime) {
        if (packetWriter != null) {
            throw new System.InvalidOperationException( null);
        }
        if (output == null) {
            throw new System.ArgumentNullException( null);
        }
        long time = DateConverter2.atvg(modificationTime);
        byte[] nameBytes = Base64Codec.aees(name);
        // The declared length is the body plus the name and 6 fixed header bytes: a 100-byte body
        // with a 5-byte name gives 111.
        packetWriter = new PacketWriter(output, PacketTag.LiteralData, length + 2L + nameBytes.Length + 4L, streamFlag);
        WriteHeader(packetWriter, format, nameBytes, time);
        return new OwnedStream(this, packetWriter);
    }

    public System.IO.Stream CreateEntryWithData(System.IO.Stream output, char format, string name, System.DateTime modificationTime, byte[] buffer) {
        if (packetWriter != null) {
            throw new System.InvalidOperationException( null);
        }
        if (output == null) {
            throw new System.ArgumentNullException( null);
        }
        long time = DateConverter2.atvg(modificationTime);
        byte[] nameBytes = Base64Codec.aees(name);
        // Here the PacketWriter is built from the caller's buffer instead of a declared length,
        // and streamFlag is not passed.
        packetWriter = new PacketWriter(output, PacketTag.LiteralData, buffer);
        WriteHeader(packetWriter, format, nameBytes, time);
        return new OwnedStream(this, packetWriter);
    }

    public System.IO.Stream CreateFileEntry(System.IO.Stream output, char format, System.IO.FileInfo file) {
        return CreateEntry(output, format, file.Name, file.Length, file.LastWriteTime);
    }

    public void Finish() {
        if (packetWriter != null) {
            packetWriter.ajwy();
            packetWriter.Flush();
            packetWriter = null;
        }
    }
}
