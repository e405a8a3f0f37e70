/*
 * Converts three-byte luma/chroma samples into RGB or BGR pixels of three or four channels.
 * InitializeState applies the format in ackl through SetDataFormat, which fixes each channel's
 * byte position inside a destination pixel and the pixel step. ConvertRows computes colors with
 * ffa's tables and avlb's table, writes them at those positions, and GetDataFormat returns the
 * format last applied.
 */
using SelneNo.FileFormats.Jpeg;
namespace SelneNo
{
    internal sealed partial class ChannelMappedConverter : ffa
    {
        public SelneNo.PixelDataFormat GetDataFormat() => this.bmhh;

        public void SetDataFormat(SelneNo.PixelDataFormat format) => this.ApplyDataFormat(format);

        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            int alphaIndex = this.bmhb;
            int redIndex = this.bmhc;
            int greenIndex = this.bmhd;
            int blueIndex = this.bmhe;
            // Each channel's sum is used as an index into avlb.Table, shifted by
            // SampleRangeLimitOffset, and the table entry is what gets written.
            int sampleRangeLimitOffset = avlb.SampleRangeLimitOffset;
            byte[] table = avlb.Table;
            for (int row = 0; row < rowCount; ++row)
            {
                int sourceIndex = sourceOffset + this.ackr * row;
                int destinationIndex = destinationOffset + destinationStride * row;
                for (int x = 0; x < width; ++x)
                {
                    byte luma = source[sourceIndex++];
                    byte cb = source[sourceIndex++];
                    byte cr = source[sourceIndex++];
                    destination[destinationIndex + redIndex] = table[sampleRangeLimitOffset + luma + ffa.avla[cr]];
                    // Parsed as luma + ((avky[cb] + avkz[cr]) >> 16): the two green terms are
                    // summed before the shift, while red and blue add avla and avkx directly.
                    destination[destinationIndex + greenIndex] = table[sampleRangeLimitOffset + luma + (ffa.avky[cb] + ffa.avkz[cr] >> 16)];
                    destination[destinationIndex + blueIndex] = table[sampleRangeLimitOffset + luma + ffa.avkx[cb]];
                    if (this.bmhf)
                        destination[destinationIndex + alphaIndex] = byte.MaxValue;
                    destinationIndex += this.bmhg;
                }
            }
        }

        protected override void InitializeState()
        {
            base.InitializeState();
            this.SetDataFormat(this.ackl);
        }

        /// <summary>
        /// The default layout puts red, green and blue at 0, 1, 2; for Bgr the index starts at 3
        /// and steps down, giving 2, 1, 0. Alpha always sits at slot 3 but is written only for four
        /// channels, so Bgr with four channels yields B, G, R, A, and bmhg makes each pixel advance
        /// by the channel count.
        /// </summary>
        private void ApplyDataFormat(SelneNo.PixelDataFormat format)
        {
            this.bmhh = format;
            int channelIndex = -1;
            int step = 1;
            if (format.PixelFormat == PixelFormat.Bgr)
            {
                channelIndex = 3;
                step = -1;
            }
            this.bmhb = 3;
            this.bmhc = channelIndex = channelIndex + step;
            this.bmhd = channelIndex = channelIndex + step;
            this.bmhe = channelIndex = channelIndex + step;
            this.bmhf = format.ChannelsCount == 4;
            this.bmhg = format.ChannelsCount;
        }
    }
}
