/// <summary>
/// Copies the first byte of each three-byte source pixel into the target, row by row. Source rows
/// start u bytes apart and target rows targetStride bytes apart.
/// </summary>
internal sealed class ChannelExtractor : PixelConverter4 {
    public ChannelExtractor() { }

    protected override void ExtractFirstChannel(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] target, int targetOffset, int targetStride) {
        for (int i = 0; i < height; i++) {
            var sourceIndex = (sourceOffset + (this.u * i));
            var targetIndex = (targetOffset + (targetStride * i));

            for (int j = 0; j < width; j++) {
                var r = source[sourceIndex++];
                // The other two bytes are skipped, so width 2 reads source bytes 0 to 5 and writes
                // bytes 0 and 3.
                _ = source[sourceIndex++];
                _ = source[sourceIndex++];

                target[targetIndex++] = r;
            }
        }
    }
}
