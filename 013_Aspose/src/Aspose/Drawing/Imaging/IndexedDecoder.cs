/*
 * Decodes palette-indexed pixels. WriteBytes feeds raw bytes to the chunk reader and BeginRun
 * resets it. WriteRow pulls one sample per pixel and stores the palette colour chosen by the
 * sample's first byte.
 */
namespace Aspose.Drawing.Imaging
{
    internal sealed class IndexedDecoder : PixelDecoderBase
    {
        private readonly int[] palette;
        private readonly ChunkReader reader;

        public IndexedDecoder(int width, int height, int bitsPerPixel, int[] palette, BlockRegion region, ChunkReader reader)
            : base(width, height, bitsPerPixel, region)
        {
            this.palette = palette;
            this.reader = reader;
        }

        protected override void WriteRow(object destination, ref int index, byte[] data, int offset, int length, int count)
        {
            int[] pixels = (int[])destination;
            for (int i = 0; i < count; i++)
            {
                // Read advances offset by reference, so successive samples come from consecutive
                // positions.
                byte[] sample = this.reader.Read(data, ref offset);
                pixels[index++] = this.palette[sample[0]];
            }
        }

        protected override void BeginRun()
        {
            this.reader.Reset();
        }

        protected override void WriteBytes(byte[] data, int offset, int length, int count)
        {
            this.reader.Feed(data, offset, length, count);
        }
    }
}
