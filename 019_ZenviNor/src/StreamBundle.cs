/*
 * Holds a header byte array, a payload byte array, a Chunk2 source record and a MemoryStream. Each
 * sits behind a plain getter and setter that store and return the reference unchanged, so callers
 * share the same arrays and stream.
 */
using System.IO;

internal sealed class StreamBundle : ShallowCopyable {
    private byte[] headerBytes;
    private byte[] payloadBytes;
    private Chunk2 sourceInfo;
    private MemoryStream memory;

    public Chunk2 GetSourceInfo() {
        return sourceInfo;
    }

    public void SetSourceInfo(Chunk2 value) {
        sourceInfo = value;
    }

    public byte[] GetPayloadBytes() {
        return payloadBytes;
    }

    public void SetPayloadBytes(byte[] value) {
        payloadBytes = value;
    }

    public byte[] GetHeaderBytes() {
        return headerBytes;
    }

    public void SetHeaderBytes(byte[] value) {
        headerBytes = value;
    }

    public MemoryStream GetMemory() {
        return memory;
    }

    public void SetMemory(MemoryStream value) {
        memory = value;
    }
}
