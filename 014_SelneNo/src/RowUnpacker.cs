    /// <summary>
    /// Reads big-endian 16-bit samples two bytes apart, scales each to 8 bits, inverts it and ORs
    /// it into consecutive destination ints at the shift bonc gives for the channel. A channel
    /// outside bonc's range leaves the destination unchanged.
    /// </summary>
    [LabelAttribute]
    internal sealed class RowUnpacker : Int32ToBytesConverter, IPixelTransform
    {
        public RowUnpacker()
        {
        }

        public void TransformPixels(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int stride)
        {
            if (channel >= 0 && channel < Int32ToBytesConverter.bonc.Length)
            {
                int i, pixel;
                int shift = Int32ToBytesConverter.bonc[channel];
                for (i = 0; i < count; i++)
                {
                    ushort value = BigEndianConverter.ReadBigEndianUInt16(source, sourceIndex);
                    // Dividing by 257 with rounding maps 0 to 65535 onto 0 to 255. For example,
                    // 65535 gives 255, which inverts to 0, and 32896 gives 128, which inverts to
                    // 127.
                    byte inverted = (byte) (255 - (byte) (value / 257d + 0.5));
                    pixel = destination[destinationIndex];
                    // The value is OR-ed in, so the target bits must already be zero for the
                    // result to equal the inverted byte.
                    pixel |= inverted << shift;
                    destination[destinationIndex++] = pixel;
                    sourceIndex += 2;
                }
            }
        }
    }
