/*
 * Lets a wrapped 32-bit partial pixel loader also be fed 64-bit pixels, and forwards 32-bit pixels
 * as 64-bit when the wrapped loader supports that. Process and Process64 each test whether the
 * loader implements IPartialArgb64PixelLoader and convert the block only when the loader takes the
 * other width. The static helpers convert between ARGB with 8-bit channels and ARGB with 16-bit
 * channels.
 */
namespace SelneNo
{
    internal sealed partial class PartialPixelLoaderAdapter : PixelRowConverterBase, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
    {
        public PartialPixelLoaderAdapter(IPartialArgb32PixelLoader loader) => this.bmvm = loader;

        public static int[] ToArgb32Array(long[] pixels)
        {
            int length = pixels.Length;
            int[] result = new int[length];
            PartialPixelLoaderAdapter.ReadArgb64Into(pixels, 0, result, 0, pixels.Length);
            return result;
        }

        /// <summary>
        /// Each long is split big-endian into eight bytes, and the pairs recombine into 16-bit
        /// alpha, red, green and blue; C# evaluates the left operand first, so the high byte is
        /// read first. Scaling by 0.00389... and rounding maps 65535 to 255 and 0x8080 to 128. It
        /// reads source[sourceIndex] up to sourceIndex + count and returns destination.
        /// </summary>
        public static int[] ReadArgb64Into(long[] source, int sourceIndex, int[] destination, int destinationIndex, int count)
        {
            byte[] bytes = new byte[8];
            for (int i = sourceIndex; i < sourceIndex + count; ++i)
            {
                long pixel = source[i];
                int index = 0;
                bytes[index++] = (byte) (pixel >> 56);
                bytes[index++] = (byte) (pixel >> 48);
                bytes[index++] = (byte) (pixel >> 40);
                bytes[index++] = (byte) (pixel >> 32);
                bytes[index++] = (byte) (pixel >> 24);
                bytes[index++] = (byte) (pixel >> 16);
                bytes[index++] = (byte) (pixel >> 8);
                bytes[index++] = (byte) pixel;
                index = 0;
                byte alpha = (byte) (((bytes[index++] << 8) + bytes[index++]) * 0.0038910505836575876 + 0.5);
                byte red = (byte) (((bytes[index++] << 8) + bytes[index++]) * 0.0038910505836575876 + 0.5);
                byte green = (byte) (((bytes[index++] << 8) + bytes[index++]) * 0.0038910505836575876 + 0.5);
                byte blue = (byte) (((bytes[index++] << 8) + bytes[index++]) * 0.0038910505836575876 + 0.5);
                destination[destinationIndex++] = alpha << 24 | red << 16 | green << 8 | blue;
            }
            return destination;
        }

        public static long[] ToArgb64Array(int[] pixels)
        {
            int length = pixels.Length;
            long[] result = new long[length];
            for (int i = 0; i < length; ++i)
            {
                int pixel = pixels[i];
                // The byte cast drops the sign bits first; multiplying by 257 copies the byte into
                // both halves, so 0x80 becomes 0x8080, which narrows back to 128.
                long alpha = (long) (byte) (pixel >> 24) * 257L;
                long red = (long) (byte) (pixel >> 16) * 257L;
                long green = (long) (byte) (pixel >> 8) * 257L;
                long blue = (long) (byte) pixel * 257L;
                result[i] = alpha << 48 | red << 32 | green << 16 | blue;
            }
            return result;
        }

        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            // A loader with 64-bit support receives widened copies even of 32-bit input; otherwise
            // the array is passed through unchanged.
            bool supports64 = this.bmvm is IPartialArgb64PixelLoader;
            if (supports64)
            {
                long[] pixels64 = PartialPixelLoaderAdapter.ToArgb64Array(pixels);
                ((IPartialArgb64PixelLoader) this.bmvm).Process64(rectangle, pixels64, start, end);
            }
            else
                this.bmvm.Process(rectangle, pixels, start, end);
        }

        public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
        {
            bool supports64 = this.bmvm is IPartialArgb64PixelLoader;
            if (supports64)
            {
                ((IPartialArgb64PixelLoader) this.bmvm).Process64(rectangle, pixels, start, end);
            }
            else
            {
                // Narrowing keeps 8 of each channel's 16 bits, so the 32-bit loader sees rounded
                // values.
                int[] pixels32 = PartialPixelLoaderAdapter.ToArgb32Array(pixels);
                this.bmvm.Process(rectangle, pixels32, start, end);
            }
        }
    }
}
