/*
 * Reads a gradient-fill frame: a source entity, a 32-bit count, that many stops, then that many
 * one-byte transform values. It then replaces the caller's key with the new record.
 */
using System.IO;

internal sealed class RamReader : FrameReader {
    internal override bool TryReadFrame(ref FileCacheKey fileCacheKey, Stream stream) {
        BinaryReader binaryReader = new BinaryReader(stream);
        GradientFill gradientFill = new GradientFill(fileCacheKey);
        gradientFill.SetSource(new QuadIntReader().ReadEntity(binaryReader));
        gradientFill.SetFlags(binaryReader.ReadUInt32());
        // The transform bytes alone need count bytes, so a seekable stream holding fewer ends
        // early with EndOfStreamException before any array is allocated.
        if (stream.CanSeek && gradientFill.GetFlags() > stream.Length - stream.Position) {
            throw new EndOfStreamException();
        }
        gradientFill.SetStops(RecordArrayReader.ReadBrushArray(gradientFill.GetFlags(), binaryReader));
        FlagKind[] array = new FlagKind[gradientFill.GetFlags()];
        System.Buffer.BlockCopy(binaryReader.ReadBytes((int)gradientFill.GetFlags()), 0, array, 0, (int)gradientFill.GetFlags());
        gradientFill.SetTransforms(array);
        fileCacheKey = gradientFill;
        return true;
    }
}
