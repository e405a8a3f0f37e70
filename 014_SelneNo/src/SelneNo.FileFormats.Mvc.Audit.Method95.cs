/*
 * Describes one chunk of a resource stream by its four-byte type, its offset and its length, with
 * a payload that can be set later.
 */
using System;
using System.Text;

[Configuration(FormatKind.Serializable)]
internal class ResourceChunk {
    [Serialized]
    private uint typeCode;
    private string asciiText;
    private uint offset;
    private uint length;
    private byte[] payload;
    [DefaultConstructor]
    internal ResourceChunk() {
    }
    internal ResourceChunk(byte[] chunkType, uint chunkOffset, uint chunkLength) {
        // BitConverter reads the first four bytes in the machine's byte order, so chunkType needs
        // at least four bytes; AsciiText decodes the whole array.
        typeCode = BitConverter.ToUInt32(chunkType, 0);
        AsciiText = Encoding.ASCII.GetString(chunkType);
        Offset = chunkOffset;
        Length = chunkLength;
    }
    [Serialized]
    internal string AsciiText {
        get {
            return asciiText;
        }
        private set {
            asciiText = value;
        }
    }
    [Serialized]
    internal uint Offset {
        get {
            return offset;
        }
        private set {
            offset = value;
        }
    }
    [Serialized]
    internal uint Length {
        get {
            return length;
        }
        private set {
            length = value;
        }
    }
    [Serialized]
    internal byte[] Payload {
        get {
            return payload;
        }
        set {
            payload = value;
        }
    }
    /// <summary>
    /// Empty here; subclasses can override it.
    /// </summary>
    internal virtual void Reset() {
    }
}
