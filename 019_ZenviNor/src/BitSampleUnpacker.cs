/// <summary>
/// Each source byte is shifted left by an amount looked up in the inherited PixelPacker.atit table
/// and ORed into consecutive destination ints, so bits already in those ints are kept.
/// </summary>
[StringValue]
internal sealed class BitSampleUnpacker : PixelPacker, IPixelWriter {
    public void CopyPixels(int bitIndex, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int stride) {
        int shift;
        int index;
        int current;
        int next;
        byte sample;
        int value;
        // An index outside the shift table makes the whole call a silent no-op.
        if (bitIndex < 0 || bitIndex >= PixelPacker.atit.Length) {
            return;
        }
        shift = PixelPacker.atit[bitIndex];
        for (index = 0; index < count; index++) {
            current = sourceIndex;
            next = sourceIndex + 1;
            sample = source[current];
            value = destination[destinationIndex];
            // The byte is widened to int before the shift; for example, 0xAB with a shift of 16
            // adds 0x00AB0000.
            value |= sample << shift;
            destination[destinationIndex++] = value;
            sourceIndex = next;
        }
    }
}
