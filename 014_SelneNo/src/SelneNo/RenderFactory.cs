/*
 * Builds JPEG-LS marker segments as a marker code plus payload bytes: a start-of-frame header, an
 * LSE preset coding parameters segment and a start-of-scan header, with 16-bit fields written high
 * byte first. The factory methods only assemble the payload in a MemoryStream. Process later
 * writes 0xFF, the marker, a length and then the payload.
 */
using System.IO;
using SelneNo.FileFormats.Jpeg;

namespace SelneNo
{
    internal sealed class RenderFactory : ScanCodecBase
    {
        private readonly JpegMarker markerCode;
        private readonly byte[] data;

        public RenderFactory(JpegMarker markerCode, byte[] data)
        {
            this.markerCode = markerCode;
            this.data = data;
        }

        public static RenderFactory CreateFrameHeader(int width, int height, int bitsPerSample, int componentCount, byte[]? hSampleFactors, byte[]? vSampleFactors)
        {
            MemoryStream output = new MemoryStream();

            output.WriteByte((byte)bitsPerSample);
            WriteUInt16(output, (ushort) height);
            WriteUInt16(output, (ushort) width);
            output.WriteByte((byte)componentCount);

            for (int i = 0; i < componentCount; i++)
            {
                // Null factor arrays mean 1 for every component; arrays that are given need at
                // least componentCount entries.
                int hSamplingFactor = hSampleFactors != null ? hSampleFactors[i] : 1;
                int vSamplingFactor = vSampleFactors != null ?  vSampleFactors[i] : 1;
                // Horizontal factor goes in the high nibble and vertical in the low, e.g. 2 and 1
                // give 0x21.
                int hvFactor = (hSamplingFactor << 4) | vSamplingFactor;

                // Component ids are numbered from 1; the trailing zero byte is the quantization
                // table selector.
                output.WriteByte((byte)(i + 1));
                output.WriteByte((byte)hvFactor);
                output.WriteByte((byte)0x00);
            }

            return new RenderFactory(JpegMarker.Sof55, output.ToArray());
        }

        public static RenderFactory CreatePresetSegment(JpegLsPresetCodingParameters presetCoding)
        {
            MemoryStream output = new MemoryStream();

            // The id byte 1 marks preset coding parameters, followed by five 16-bit values.
            output.WriteByte(1);
            WriteUInt16(output, (ushort) presetCoding.MaximumSampleValue);
            WriteUInt16(output, (ushort) presetCoding.Threshold1);
            WriteUInt16(output, (ushort) presetCoding.Threshold2);
            WriteUInt16(output, (ushort) presetCoding.Threshold3);
            WriteUInt16(output, (ushort) presetCoding.ResetValue);

            return new RenderFactory(JpegMarker.Lse, output.ToArray());
        }

        public static RenderFactory CreateScanHeader(int startComponent, int componentCount, int pointTransform, JpegLsInterleaveMode mode)
        {
            MemoryStream output = new MemoryStream();

            output.WriteByte((byte)componentCount);

            for (int index = 0; index < componentCount; index++)
            {
                // Each scan component is listed by id from startComponent onward, with a zero
                // mapping-table byte.
                output.WriteByte((byte)(startComponent + index));
                output.WriteByte(0x00);
            }

            output.WriteByte((byte)pointTransform);
            output.WriteByte((byte)mode);
            output.WriteByte(0x00);

            return new RenderFactory(JpegMarker.SOS, output.ToArray());
        }

        /// <summary>
        /// Writes the segment to the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public override void Process(BigEndianStreamWriter stream)
        {
            BigEndianStreamWriter output = stream;
            output.WriteByte(0xFF);
            output.WriteByte((byte)this.markerCode);

            // The length field counts its own two bytes but not the marker, hence +2; three
            // components make a 15-byte frame payload and a length of 17.
            stream.WriteUInt16BigEndian((ushort) (this.data.Length + 2));
            stream.Write(this.data, 0, this.data.Length);
        }

        private static void WriteUInt16(Stream output, ushort value)
        {
            // High byte first, e.g. 300 becomes 1 then 44.
            output.WriteByte((byte) (value / 256));
            output.WriteByte((byte) (value % 256));
        }
    }
}
