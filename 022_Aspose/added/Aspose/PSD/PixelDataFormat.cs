using System;

namespace Aspose.PSD
{
    /// <summary>
    /// The layout of raw pixel data: the color format and the bits of each channel. Two formats are equal when both match.
    /// </summary>
    public sealed class PixelDataFormat
    {
        public static readonly PixelDataFormat Grayscale = GetGrayscale(8);
        public static readonly PixelDataFormat GrayscaleAlpha = GetGrayscaleAlpha(8);
        public static readonly PixelDataFormat Rgb16Bpp555 = new PixelDataFormat(new[] { 5, 5, 5 }, PixelFormat.Bgr, null, false);
        public static readonly PixelDataFormat Rgb16Bpp565 = new PixelDataFormat(new[] { 5, 6, 5 }, PixelFormat.Bgr, null, false);
        public static readonly PixelDataFormat Rgb24Bpp = GetRgb(8);
        public static readonly PixelDataFormat Rgb24BppPng = new PixelDataFormat(new[] { 8, 8, 8 }, PixelFormat.Rgb, null, false);
        public static readonly PixelDataFormat Rgb32Bpp = new PixelDataFormat(new[] { 8, 8, 8, 8 }, PixelFormat.Bgr, null, false);
        public static readonly PixelDataFormat Rgba32Bpp = GetRgba(8);
        public static readonly PixelDataFormat Rgba64Bpp = GetRgba(16);
        public static readonly PixelDataFormat RgbIndexed1Bpp = GetRgbIndexed(1);
        public static readonly PixelDataFormat RgbIndexed2Bpp = GetRgbIndexed(2);
        public static readonly PixelDataFormat RgbIndexed4Bpp = GetRgbIndexed(4);
        public static readonly PixelDataFormat RgbIndexed8Bpp = GetRgbIndexed(8);
        public static readonly PixelDataFormat Cmyk = GetCmyk(8);
        public static readonly PixelDataFormat Cmyka = GetCmyka(8);
        public static readonly PixelDataFormat YCbCr = GetYCbCr(8);
        public static readonly PixelDataFormat Ycck = GetYcck(8);

        private readonly int[] channelBits;
        private readonly PixelFormat pixelFormat;
        private readonly string caption;
        private readonly bool isFloat;

        public PixelDataFormat(int[] channelBits, PixelFormat pixelFormat, string caption, bool isFloat)
        {
            this.channelBits = channelBits;
            this.pixelFormat = pixelFormat;
            this.caption = caption;
            this.isFloat = isFloat;
        }

        /// <summary>
        /// Gets the bits of each channel.
        /// </summary>
        public int[] ChannelBits
        {
            get { return this.channelBits; }
        }

        public int ChannelsCount
        {
            get { return this.channelBits.Length; }
        }

        public int BitsPerPixel
        {
            get
            {
                int sum = 0;
                foreach (int bits in this.channelBits)
                {
                    sum += bits;
                }

                return sum;
            }
        }

        public PixelFormat PixelFormat
        {
            get { return this.pixelFormat; }
        }

        public string Caption
        {
            get { return this.caption; }
        }

        public static PixelDataFormat GetGrayscale(params int[] bits)
        {
            return Create(PixelFormat.Grayscale, 1, bits);
        }

        public static PixelDataFormat GetGrayscaleAlpha(params int[] bits)
        {
            return Create(PixelFormat.Grayscale, 2, bits);
        }

        public static PixelDataFormat GetGrayscale32BppFloat()
        {
            return new PixelDataFormat(new[] { 32 }, PixelFormat.Grayscale, null, true);
        }

        public static PixelDataFormat GetRgb(params int[] bits)
        {
            return Create(PixelFormat.Bgr, 3, bits);
        }

        public static PixelDataFormat GetRgba(params int[] bits)
        {
            return Create(PixelFormat.Bgr, 4, bits);
        }

        public static PixelDataFormat GetRgbIndexed(int bits)
        {
            return Create(PixelFormat.Indexed, 1, new[] { bits });
        }

        public static PixelDataFormat GetCmyk(params int[] bits)
        {
            return Create(PixelFormat.Cmyk, 4, bits);
        }

        public static PixelDataFormat GetCmyka(params int[] bits)
        {
            return Create(PixelFormat.Cmyk, 5, bits);
        }

        public static PixelDataFormat GetYCbCr(params int[] bits)
        {
            return Create(PixelFormat.YCbCr, 3, bits);
        }

        public static PixelDataFormat GetYcck(params int[] bits)
        {
            return Create(PixelFormat.Ycck, 4, bits);
        }

        public static PixelDataFormat GetCieLab(params int[] bits)
        {
            return Create(PixelFormat.CieLab, 3, bits);
        }

        public static bool operator ==(PixelDataFormat left, PixelDataFormat right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(PixelDataFormat left, PixelDataFormat right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            PixelDataFormat other = obj as PixelDataFormat;
            if (ReferenceEquals(other, null) || other.pixelFormat != this.pixelFormat || other.isFloat != this.isFloat || other.channelBits.Length != this.channelBits.Length)
            {
                return false;
            }

            for (int i = 0; i < this.channelBits.Length; i++)
            {
                if (other.channelBits[i] != this.channelBits[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = (int)this.pixelFormat;
            foreach (int bits in this.channelBits)
            {
                hash = hash * 31 + bits;
            }

            return hash;
        }

        /// <summary>
        /// One value gives every channel the same bits; otherwise the values are the channels' bits.
        /// </summary>
        private static PixelDataFormat Create(PixelFormat format, int channels, int[] bits)
        {
            int[] channelBits = bits;
            if (bits.Length == 1 && channels > 1)
            {
                channelBits = new int[channels];
                for (int i = 0; i < channels; i++)
                {
                    channelBits[i] = bits[0];
                }
            }

            return new PixelDataFormat(channelBits, format, null, false);
        }
    }
}
