namespace SelneNo
{
    /// <summary>
    /// Copies every other byte of the source.
    /// </summary>    
    internal sealed class EveryOtherByteConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="EveryOtherByteConverter"/> class.
        /// </summary>
        public EveryOtherByteConverter()
        {
        }

        /// <summary>
        /// Ignores offsets, width, height and strides, and walks the whole source array, so the
        /// destination must hold at least half of source.Length bytes, rounded up.
        /// </summary>
        protected override void ConvertRow15(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int destinationIndex = 0;
            for (var sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 2)
            {
                destination[destinationIndex++] = source[sourceIndex];
            }
        }
    }
}
