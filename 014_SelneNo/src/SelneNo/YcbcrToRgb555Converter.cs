/*
 * Converts three-byte luma/chroma pixels to two-byte 5-5-5 colors. The constructor sets the luma
 * weights 0.299, 0.587 and 0.114 before building the fixed-point table bmvj, because BuildTables
 * reads them. ConvertRows sums the table entries for each channel, shifts out 16 fraction bits,
 * clamps the result to 0..255 and packs blue, green and red into bits 0, 5 and 10.
 */
namespace SelneNo
{
    internal sealed partial class YcbcrToRgb555Converter : ffa
    {
        public YcbcrToRgb555Converter()
        {
            this.bmvg = 0.299;
            this.bmvh = 0.587;
            this.bmvi = 0.114;
            this.BuildTables();
        }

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
            for (int row = 0; row < rowCount; ++row)
            {
                int rowStart = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                for (int x = 0; x < width; ++x)
                {
                    int sourceIndex = x * 3 + rowStart;
                    byte luma = source[sourceIndex++];
                    byte cb = source[sourceIndex++];
                    byte cr = source[sourceIndex];
                    // Parsed as (bmvj[luma] + bmvj[cr + 768]) >> 16; luma 100 with cr 200 gives
                    // (6553600 + 91881 * 72) >> 16 = 200. The arithmetic shift floors negative
                    // sums, and the clamps below then raise them to 0.
                    int red = this.bmvj[luma] + this.bmvj[cr + 768] >> 16;
                    int green = this.bmvj[luma + 256] + this.bmvj[cb + 1024] + this.bmvj[cr + 1280] >> 16;
                    int blue = this.bmvj[luma + 512] + this.bmvj[cb + 1536] >> 16;
                    if (red < 0)
                        red = 0;
                    else if (red > (int) byte.MaxValue)
                        red = (int) byte.MaxValue;
                    if (green < 0)
                        green = 0;
                    else if (green > (int) byte.MaxValue)
                        green = (int) byte.MaxValue;
                    if (blue < 0)
                        blue = 0;
                    else if (blue > (int) byte.MaxValue)
                        blue = (int) byte.MaxValue;
                    // Luma 128 with neutral chroma gives 128 on every channel, 16 after scaling,
                    // and 16912 (0x4210), written as 0x10 then 0x42.
                    int packed = 31 & (int) (blue / 8.225806451612904 + 0.5) | (31 & (int) (green / 8.225806451612904 + 0.5)) << 5 | (31 & (int) (red / 8.225806451612904 + 0.5)) << 10;
                    destination[destinationIndex++] = (byte) packed;
                    destination[destinationIndex++] = (byte) ((packed & 65280) >> 8);
                }
            }
        }

        private static int ToFixedPoint(double value)
        {
            int result = (int) (value * 65536.0 + 0.5);
            return result;
        }

        /// <summary>
        /// bmvj holds seven 256-entry segments: luma scaled by 65536 for red, green and blue, then
        /// chroma terms scaled around 128. With the constructor's weights the factors come out near
        /// 1.402, 0.34414, 0.71414 and 1.772, and ToFixedPoint(1.402) is 91881.
        /// </summary>
        private void BuildTables()
        {
            double crToRed = 2.0 - 2.0 * this.bmvg;
            double cbToGreen = this.bmvi * (2.0 - 2.0 * this.bmvi) / this.bmvh;
            double crToGreen = this.bmvg * (2.0 - 2.0 * this.bmvg) / this.bmvh;
            double cbToBlue = 2.0 - 2.0 * this.bmvi;
            this.bmvj = new int[1792];
            for (int value = 0; value < 256; ++value)
            {
                this.bmvj[value] = 65536 * value;
                this.bmvj[value + 256] = 65536 * value;
                this.bmvj[value + 512] = 65536 * value;
                this.bmvj[value + 768] = YcbcrToRgb555Converter.ToFixedPoint(crToRed) * (value - 128);
                this.bmvj[value + 1024] = -YcbcrToRgb555Converter.ToFixedPoint(cbToGreen) * (value - 128);
                this.bmvj[value + 1280] = -YcbcrToRgb555Converter.ToFixedPoint(crToGreen) * (value - 128);
                this.bmvj[value + 1536] = YcbcrToRgb555Converter.ToFixedPoint(cbToBlue) * (value - 128);
            }
        }
    }
}
