/*
 * Chooses one decoder per listed chunk by comparing that chunk's dimensions with the renderer's:
 * equal size, half width only, or half width and half height; any other ratio throws an
 * ImageFormatException. GetDecoder returns the decoder at the same position as the chunk index in
 * methods.
 */
using System;


internal sealed class ChannelDecoderSet {
    private readonly SampleDecoder[] ImageLoaders;

    public ChannelDecoderSet(int[] methods, Renderer renderer) {
        int width = renderer.Width();
        int height = renderer.Height();
        ImageLoaders = new SampleDecoder[methods.Length];

        for (int i = 0; i < methods.Length; i++) {
            // Each entry of methods is an index into the renderer's chunk list.
            ChunkDescriptor ftab = renderer.GetChunks()[methods[i]];
            if (ftab.Width() == width && ftab.Height() == height) {
                ImageLoaders[i] = new UpsampleNone();
            } else if (ftab.Width() * 2 == width && ftab.Height() == height) {
                ImageLoaders[i] = new UpsampleV();
            } else if (ftab.Width() * 2 == width && ftab.Height() * 2 == height) {
                ImageLoaders[i] = new UpsampleHV();
            } else {
                throw new ImageFormatException(ResourceStrings.GetString(-1405871226),
                    new NotSupportedException(ResourceStrings.GetString(-1405871208)));
            }
        }
    }

    public SampleDecoder GetDecoder(int version) {
        return ImageLoaders[version];
    }
}
