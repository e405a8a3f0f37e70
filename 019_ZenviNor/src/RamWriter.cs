/*
 * Writes a gradient-fill record: the shared header, the source through the brush writer and the
 * 32-bit count. Only when the count is above zero does it also write the stop array and one byte
 * per transform.
 */
using System.IO;

internal sealed class RamWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey fileCacheKey, BinaryWriter binaryWriter) {
        BinaryPayloadWriter.WriteHeader(fileCacheKey, binaryWriter);
        GradientFill gradientFill = (GradientFill)fileCacheKey;
        new BrushWriter2().WriteTo(binaryWriter, gradientFill.GetSource());
        binaryWriter.Write(gradientFill.GetFlags());
        if (gradientFill.GetFlags() > 0) {
            ArrayWriters.WriteGgoArray(binaryWriter, gradientFill.GetStops());
            // Stops and transforms are written at their own lengths, so both must hold count
            // entries for a reader to stay aligned.
            FlagKind[] array = gradientFill.GetTransforms();
            foreach (FlagKind value in array) {
                binaryWriter.Write((byte)value);
            }
        }
        return true;
    }
}
