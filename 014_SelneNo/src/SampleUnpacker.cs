/// <summary>
/// Merges inverted sample bytes into packed pixel values.
/// </summary>
[Label]
internal sealed class SampleUnpacker : Int32ToBytesConverter, IPixelTransform
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SampleUnpacker"/> class.
    /// </summary>
    public SampleUnpacker()
    {
    }

    /// <summary>
    /// Merges the inverted data bytes into the pixel values at the shift of the given channel.
    /// </summary>
    /// <param name="paletteIndex">Index of the channel.</param>
    /// <param name="index">The pixel values.</param>
    /// <param name="indexStart">The pixel values start.</param>
    /// <param name="dataLength">Length of the data.</param>
    /// <param name="data">The data.</param>
    /// <param name="dataStart">The data start.</param>
    /// <param name="rowOffset">The row offset.</param>
    public void TransformPixels(int paletteIndex, int[] index, int indexStart, int dataLength, byte[] data, int dataStart, int rowOffset)
    {
        // An index outside the shift table is ignored, and the pixels are then left unchanged.
        if ((paletteIndex >= 0) && (paletteIndex < Int32ToBytesConverter.bonc.Length))
        {
            var rightShift = Int32ToBytesConverter.bonc[paletteIndex];

            for (var i = 0; i < dataLength; i++)
            {
                // Each sample is inverted (255 minus the byte) before merging, so 0 gives 255 and
                // 255 gives 0.
                byte paletteIndexByte = (byte)(byte.MaxValue - data[dataStart++]);
                var paletteIndexInt = index[indexStart];
                // The value is ORed in, so existing bits at this shift are kept, not replaced.
                // Callers must clear them first if they want an overwrite.
                paletteIndexInt |= paletteIndexByte << rightShift;
                index[indexStart++] = paletteIndexInt;
            }
        }
    }
}
