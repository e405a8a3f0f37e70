/// <summary>
/// Takes the source in steps of three bytes and writes two target bytes per step: the step's first
/// byte, then a fixed 255.
/// </summary>
internal sealed class ByteExpander : BitPackedCodecBase {
    public ByteExpander() {
    }
    protected override void ProcessBlock(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetLength) {
        int position = 0;
        for (int index = 0; index < source.Length; index += 3) {
            target[position] = source[index];
            target[position + 1] = 255;
            position += 2;
        }
    }
}
