/*
 * Reads a keyed blob: a 32-bit field whose low 16 bits become the target kind, then a 32-bit
 * length, then that many key bytes.
 */
using System.IO;

internal sealed class UmwReader : FrameReader {
    internal override bool TryReadFrame(ref FileCacheKey fileCacheKey, Stream stream) {
        KeyedBlob keyedBlob = new KeyedBlob(fileCacheKey);
        BinaryReader binaryReader = new BinaryReader(stream);
        // The ushort cast keeps only the low half, so 0x00010005 becomes 5.
        keyedBlob.SetTarget((EntityCodeKind)(ushort)binaryReader.ReadUInt32());
        keyedBlob.SetKeyId(binaryReader.ReadUInt32());
        // Lengths above int.MaxValue, or beyond what a seekable stream still holds, throw
        // EndOfStreamException, so the int cast below cannot go negative.
        if (keyedBlob.GetKeyId() > int.MaxValue || (stream.CanSeek && keyedBlob.GetKeyId() > stream.Length - stream.Position)) {
            throw new EndOfStreamException();
        }
        keyedBlob.SetKeyData(binaryReader.ReadBytes((int)keyedBlob.GetKeyId()));
        fileCacheKey = keyedBlob;
        return true;
    }
}
