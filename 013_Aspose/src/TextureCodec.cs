/*
 * Encoder that defaults to the Cmyk32Format color format, packs int values into bytes most
 * significant first, and leaves stream validation to Signature.d.
 */
using System.IO;

internal sealed class TextureCodec : BitmapEncoderBase
    {
        public TextureCodec(Stream stream, ConfigBase config, BlockRegion region, bool flag)
            : base(stream, config, region, flag)
        {
        }

        protected override ColorFormat CreateDefaultPixelFormat()
        {
            return ColorFormat.Cmyk32Format();
        }

        /// <summary>
        /// Writes count values from values[start] into the buffer from index 0, four bytes each, so
        /// the buffer needs at least 4 × count bytes; for example, 0x11223344 becomes 11 22 33 44.
        /// </summary>
        protected override byte[] PackIntsBigEndian(int[] values, int start, int count, byte[] buffer)
        {
            byte[] numArray = buffer;
            int index1 = 0;
            for (int index2 = start; index2 < start + count; ++index2)
            {
                int num = values[index2];
                numArray[index1++] = (byte)(num >> 24);
                numArray[index1++] = (byte)(num >> 16);
                numArray[index1++] = (byte)(num >> 8);
                numArray[index1++] = (byte)num;
            }
            return numArray;
        }

        protected override bool ValidateStream(Stream stream)
        {
            return Signature.d(stream);
        }
    }
