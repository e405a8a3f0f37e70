namespace SelneNo
{
    using System;

    /// <summary>
    /// Copies pixel rows as they are.
    /// </summary>    
    internal sealed class RowCopyConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RowCopyConverter"/> class.
        /// </summary>
        public RowCopyConverter()
        {
        }

        /// <summary>
        /// Copies destinationStride bytes per row, so the source row at dcig spacing must hold at
        /// least that many bytes or Array.Copy throws.
        /// </summary>
        protected override void ConvertRow7(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;

                int sourceIndex = rowStart;

                Array.Copy(source, sourceIndex, destination, destinationIndex, destinationStride);
            }
        }
    }
}
