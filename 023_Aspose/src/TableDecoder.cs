/// <summary>
/// Turns 16-bit sample differences into palette colours: each sample adds to a ushort running sum
/// that indexes lookupTable, and the sum persists between calls until ResetAccumulator clears it.
/// </summary>
internal sealed class TableDecoder : PixelDecoderBase {
    private readonly uint mode;
    private readonly int[] lookupTable;
    private ushort accumulator;
    public TableDecoder(int width, uint mode, int bitsPerSample, int samplesPerPixel, int[] lookupTable, IntRect bounds) : base(width, bitsPerSample, samplesPerPixel, bounds) {
        this.mode = mode;
        this.lookupTable = lookupTable;
    }
    protected override void ConvertPixels(object destination, ref int destinationIndex, byte[] source, int sourceOffset, int sourceLength, int count) {
        int[] output = (int[])destination;
        ushort sum = this.accumulator;
        for (int i = 0; i < count; i++) {
            // Mode 1 takes one byte as the high byte, and other modes take two bytes
            // little-endian. Both advance two bytes. The sum wraps modulo 65536, e.g. 0xFFFF +
            // 0x0002 gives 0x0001.
            sum = this.mode == 1u ? (ushort)(sum + (source[sourceOffset] << 8)) : (ushort)(sum + (source[sourceOffset] | source[sourceOffset + 1] << 8));
            // The sum can reach any value up to 65535, so lookupTable needs an entry for each
            // value reachable.
            output[destinationIndex++] = this.lookupTable[sum];
            sourceOffset += 2;
        }
        this.accumulator = sum;
    }
    protected override void ResetAccumulator() {
        this.accumulator = 0;
    }
    /// <summary>
    /// This advances the sum with no output, reading the bytes as ConvertPixels does for the mode.
    /// </summary>
    protected override void Accumulate(byte[] source, int sourceOffset, int sourceLength, int count) {
        ushort sum = this.accumulator;
        for (int i = 0; i < count; i++) {
            sum = this.mode == 1u ? (ushort)(sum + (source[sourceOffset] << 8)) : (ushort)(sum + (source[sourceOffset] | source[sourceOffset + 1] << 8));
            sourceOffset += 2;
        }
        this.accumulator = sum;
    }
}
