/*
 * Builds marker segments for a JPEG-LS stream and writes them out. The three factories each fill a
 * MemoryStream with a segment body (start of frame, preset coding parameters or scan header),
 * using high-byte-first 16-bit values, and pair it with its marker. Encode then emits 0xFF, the
 * marker byte, a big-endian length that counts the body plus the two length bytes, and finally the
 * body.
 */
using System.IO;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;

internal sealed class JpegSegment : JpegLsCodecBase
{
	private readonly JpegMarkers marker;
	private readonly byte[] data;

	public JpegSegment(JpegMarkers marker, byte[] data)
	{
		this.marker = marker;
		this.data = data;
	}

	public static JpegSegment CreateStartOfFrame(int width, int height, int precision, int channelsCount, byte[] hr, byte[] vr)
	{
		var imageInfoSegmentData = new MemoryStream();
		imageInfoSegmentData.WriteByte((byte)precision);
		WriteUInt16(imageInfoSegmentData, (ushort)height);
		WriteUInt16(imageInfoSegmentData, (ushort)width);
		imageInfoSegmentData.WriteByte((byte)channelsCount);
		// Components are numbered from 1. A null sampling array sets that factor to 1 for every
		// component.
		for (int index = 0; index < channelsCount; index++)
		{
			int h_val;
			if (hr != null)
			{
				h_val = hr[index];
			}
			else
			{
				h_val = 1;
			}
			int v_val;
			if (vr != null)
			{
				v_val = vr[index];
			}
			else
			{
				v_val = 1;
			}
			// Horizontal goes in the high nibble and vertical in the low one: h 2 and v 1 give
			// 0x21.
			var samplingFactor = (h_val << 4) | v_val;
			imageInfoSegmentData.WriteByte((byte)(index + 1));
			imageInfoSegmentData.WriteByte((byte)samplingFactor);
			imageInfoSegmentData.WriteByte(0);
		}
		return new JpegSegment(JpegMarkers.Sof55, imageInfoSegmentData.ToArray());
	}

	public static JpegSegment CreatePresetParameters(JpegLsPresetCodingParameters parameters)
	{
		var presetCodingParsSegmentData = new MemoryStream();
		// A type byte of 1 comes before the five 16-bit parameters, so this body is always 11
		// bytes.
		presetCodingParsSegmentData.WriteByte(1);
		WriteUInt16(presetCodingParsSegmentData, (ushort)parameters.MaximumSampleValue);
		WriteUInt16(presetCodingParsSegmentData, (ushort)parameters.Threshold1);
		WriteUInt16(presetCodingParsSegmentData, (ushort)parameters.Threshold2);
		WriteUInt16(presetCodingParsSegmentData, (ushort)parameters.Threshold3);
		WriteUInt16(presetCodingParsSegmentData, (ushort)parameters.ResetValue);
		return new JpegSegment(JpegMarkers.Lse, presetCodingParsSegmentData.ToArray());
	}

	public static JpegSegment CreateScanHeader(int firstChannelId, int channelsCount, int allowedLossyError, JpegLsInterleaveMode interleaveMode)
	{
		var scanHeaderSegmentData = new MemoryStream();
		scanHeaderSegmentData.WriteByte((byte)channelsCount);
		for (int index = 0; index < channelsCount; index++)
		{
			// Component ids run on from firstChannelId, and each one is followed by a zero byte.
			scanHeaderSegmentData.WriteByte((byte)(firstChannelId + index));
			scanHeaderSegmentData.WriteByte(0);
		}
		scanHeaderSegmentData.WriteByte((byte)allowedLossyError);
		scanHeaderSegmentData.WriteByte((byte)interleaveMode);
		scanHeaderSegmentData.WriteByte(0);
		return new JpegSegment(JpegMarkers.SOS, scanHeaderSegmentData.ToArray());
	}

	public override void Encode(BigEndianWriter3 stream)
	{
		stream.WriteByte(0xFF);
		stream.WriteByte((byte)marker);
		// A 10-byte body gives a length field of 12.
		stream.WriteUInt16BigEndian((ushort)(data.Length + 2));
		stream.Write(data, 0, data.Length);
	}

	private static void WriteUInt16(Stream stream, ushort value)
	{
		// High byte first: 513 is written as 2 then 1.
		stream.WriteByte((byte)(value / 256));
		stream.WriteByte((byte)(value % 256));
	}
}
