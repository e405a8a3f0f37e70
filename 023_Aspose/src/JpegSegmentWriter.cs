/*
 * Streams a JPEG image as chunks driven by a state field. FillBuffer asks GetNextChunk for the
 * next nonempty chunk, which dispatches on the current segment; each helper fills the chunk and
 * moves the state on, giving SOI, AC, DC and quantization tables 0 to 3, DRI, SOF, SOS, then
 * entropy-coded data with restart markers and finally EOI. Fixed markers are built in one segment
 * buffer owned by the encoder state and reused for every marker, so each chunk must be copied out
 * before the next is made.
 */
using System;

internal sealed class JpegSegmentWriter : InputReader
{
	/// <summary>
	/// Members are listed in emission order; helpers advance with segment++, so inserting or
	/// reordering members changes the stream layout.
	/// </summary>
	private enum SegmentKind : byte
	{
		StartOfImage,
		AcTable0,
		AcTable1,
		AcTable2,
		AcTable3,
		DcTable0,
		DcTable1,
		DcTable2,
		DcTable3,
		QuantizationTable0,
		QuantizationTable1,
		QuantizationTable2,
		QuantizationTable3,
		RestartInterval,
		StartOfFrame,
		StartOfScan,
		ImageData,
		RestartMarker,
		EndOfImage
	}

	private readonly JpegEncoderState encoderState;

	private SegmentKind segment;

	public JpegSegmentWriter(ByteBuffer context, CompressionOptions imageProperties, int startMCU, int numMCU, int lastMCUColumns, int lastMCURows, long[][] rstMarkerPosition)
		: base(context)
	{
		encoderState = new JpegEncoderState(context, imageProperties, startMCU, numMCU, lastMCUColumns, lastMCURows, rstMarkerPosition);
		// The state must be initialized before the first FillBuffer, since every helper reads
		// tables, sizes and output from it.
		encoderState.Initialize();
	}

	protected override bool FillBuffer()
	{
		GetNextChunk(out var nextChunk, out var numBytesInChunk);
		// Clears the previous chunk; the copy below is needed because chunk arrays, such as the
		// shared segment buffer, are overwritten by the next call.
		Buffer.SetLength(0L);
		if (numBytesInChunk > 0)
		{
			Buffer.Write(nextChunk, 0, (int)numBytesInChunk);
			Buffer.Position = 0L;
		}
		// False only when GetNextChunk handed back no bytes, which happens when image data has run
		// out or EOI has been written.
		return numBytesInChunk > 0;
	}

	private void GetNextChunk(out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		// Loops past states that yield nothing, such as absent tables, a zero restart interval or
		// image data with nothing pending yet, so only the image-data exit and the state after EOI
		// can leave with zero bytes.
		do
		{
			switch (segment)
			{
			case SegmentKind.StartOfImage:
				ImageDataWrite0(out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.AcTable0:
				AcTableGet((byte)0, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.AcTable1:
				AcTableGet(1, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.AcTable2:
				AcTableGet(2, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.AcTable3:
				AcTableGet(3, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.DcTable0:
				DcTableGet((byte)0, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.DcTable1:
				DcTableGet(1, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.DcTable2:
				DcTableGet(2, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.DcTable3:
				DcTableGet(3, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.QuantizationTable0:
				QuantizationTableGet((byte)0, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.QuantizationTable1:
				QuantizationTableGet(1, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.QuantizationTable2:
				QuantizationTableGet(2, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.QuantizationTable3:
				QuantizationTableGet(3, out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.RestartInterval:
				RestartIntervalDefinitionSegment(out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.StartOfFrame:
				StartOfFrameSegment(out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.StartOfScan:
				MainHuffmanCodeTable(out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.ImageData:
				if (!ImageDataWrite1(out nextChunk, out numBytesInChunk))
				{
					return;
				}
				break;
			case SegmentKind.RestartMarker:
				RestartMarker(out nextChunk, out numBytesInChunk);
				break;
			case SegmentKind.EndOfImage:
				EOF(out nextChunk, out numBytesInChunk);
				break;
			default:
				return;
			}
		}
		while (numBytesInChunk == 0);
	}

	/// <summary>
	/// A null table means no segment, yet the state still advances, so GetNextChunk moves on to the
	/// next table; non-null entries are emitted unchanged.
	/// </summary>
	private void QuantizationTableGet(byte tableIndex, out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		if (encoderState.GetQuantizationTables()[tableIndex] != null)
		{
			nextChunk = encoderState.GetQuantizationTables()[tableIndex];
			numBytesInChunk = (uint)encoderState.GetQuantizationTables()[tableIndex].Length;
		}
		segment++;
	}

	private bool ImageDataWrite1(out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		// Nothing pending and nothing left to encode ends the image data.
		if (encoderState.GetPendingLength() == 0 && !encoderState.HasMoreData())
		{
			return false;
		}
		numBytesInChunk = encoderState.GetPendingLength();
		// With offset zero the output array is handed out uncopied and only its first
		// numBytesInChunk bytes count; otherwise the pending slice is copied into a new array.
		if (encoderState.GetPendingOffset() == 0)
		{
			nextChunk = encoderState.GetOutput();
		}
		else
		{
			nextChunk = new byte[numBytesInChunk];
			System.Buffer.BlockCopy(encoderState.GetOutput(), encoderState.GetPendingOffset(), nextChunk, 0, (int)numBytesInChunk);
		}
		encoderState.SetOutputLength(0);
		// A restart interval has ended: another interval gets an RST marker first, while the last
		// one, or a scan without restarts, goes to EOI; otherwise the state stays ImageData.
		if (encoderState.GetRemainingBytes() == 0)
		{
			switch (encoderState.GetScanMode())
			{
			case JpegEncoderState.ScanMode.WithRestarts:
				if (encoderState.GetIntervalIndex() < encoderState.GetIntervalCount())
				{
					segment = SegmentKind.RestartMarker;
				}
				else
				{
					segment = SegmentKind.EndOfImage;
				}
				break;
			case JpegEncoderState.ScanMode.WithoutRestarts:
				segment = SegmentKind.EndOfImage;
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rule as the quantization tables: a null DC table is skipped and the state advances
	/// anyway.
	/// </summary>
	private void DcTableGet(byte tableIndex, out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		if (encoderState.GetDcTables()[tableIndex] != null)
		{
			nextChunk = encoderState.GetDcTables()[tableIndex];
			numBytesInChunk = (uint)encoderState.GetDcTables()[tableIndex].Length;
		}
		segment++;
	}

	private void RestartIntervalDefinitionSegment(out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		// A zero interval emits no DRI segment. Otherwise FF DD, length 4 big-endian (it counts
		// itself and the two interval bytes), then the interval big-endian; e.g. 300 gives 01 2C.
		if (encoderState.GetRestartInterval() != 0)
		{
			encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
			encoderState.GetSegmentBuffer()[1] = 221;
			encoderState.GetSegmentBuffer()[2] = 0;
			encoderState.GetSegmentBuffer()[3] = 4;
			encoderState.GetSegmentBuffer()[4] = (byte)(encoderState.GetRestartInterval() >> 8);
			encoderState.GetSegmentBuffer()[5] = (byte)encoderState.GetRestartInterval();
			numBytesInChunk = 6L;
			nextChunk = encoderState.GetSegmentBuffer();
		}
		segment++;
	}

	private void EOF(out byte[] nextChunk, out long numBytesInChunk)
	{
		// EOI is the two-byte marker FF D9 with no length field.
		encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
		encoderState.GetSegmentBuffer()[1] = 217;
		numBytesInChunk = 2L;
		nextChunk = encoderState.GetSegmentBuffer();
		// EOI is written once; the state then moves past the last segment, which ends the stream.
		segment++;
	}

	private void AcTableGet(byte tableIndex, out byte[] nextChunk, out long numBytesInChunk)
	{
		nextChunk = null;
		numBytesInChunk = 0L;
		if (encoderState.GetAcTables()[tableIndex] != null)
		{
			nextChunk = encoderState.GetAcTables()[tableIndex];
			numBytesInChunk = (uint)encoderState.GetAcTables()[tableIndex].Length;
		}
		segment++;
	}

	private void RestartMarker(out byte[] nextChunk, out long numBytesInChunk)
	{
		encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
		// RST markers run D0 to D7 by restart index; after index 7 the index wraps to 0, so the
		// ninth marker is D0 again.
		encoderState.GetSegmentBuffer()[1] = (byte)(208 + encoderState.GetRestartIndex());
		JpegEncoderState lt = encoderState;
		lt.SetRestartIndex((byte)(lt.GetRestartIndex() + 1));
		if (encoderState.GetRestartIndex() == 8)
		{
			encoderState.SetRestartIndex(0);
		}
		numBytesInChunk = 2L;
		nextChunk = encoderState.GetSegmentBuffer();
		segment = SegmentKind.ImageData;
	}

	private void StartOfFrameSegment(out byte[] nextChunk, out long numBytesInChunk)
	{
		// SOF header: marker from the state, length 8 + 3 per component, 8-bit precision, height
		// and width as big-endian 16-bit values, component count, then id, sampling factors and
		// quantization selector per component from the component offset; e.g. 3 components give
		// length 17 and 19 bytes written.
		encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
		encoderState.GetSegmentBuffer()[1] = encoderState.GetFrameMarker();
		encoderState.GetSegmentBuffer()[2] = 0;
		encoderState.GetSegmentBuffer()[3] = (byte)(8 + encoderState.GetComponentCount() * 3);
		encoderState.GetSegmentBuffer()[4] = 8;
		encoderState.GetSegmentBuffer()[5] = (byte)(encoderState.GetImageHeight() >> 8);
		encoderState.GetSegmentBuffer()[6] = (byte)encoderState.GetImageHeight();
		encoderState.GetSegmentBuffer()[7] = (byte)(encoderState.GetImageWidth() >> 8);
		encoderState.GetSegmentBuffer()[8] = (byte)encoderState.GetImageWidth();
		encoderState.GetSegmentBuffer()[9] = encoderState.GetComponentCount();
		for (byte b = 0; b < encoderState.GetComponentCount(); b++)
		{
			encoderState.GetSegmentBuffer()[10 + b * 3] = encoderState.GetComponentIds()[encoderState.GetComponentOffset() + b];
			encoderState.GetSegmentBuffer()[10 + b * 3 + 1] = encoderState.GetSamplingFactors()[encoderState.GetComponentOffset() + b];
			encoderState.GetSegmentBuffer()[10 + b * 3 + 2] = encoderState.GetQuantizationSelectors()[encoderState.GetComponentOffset() + b];
		}
		numBytesInChunk = (uint)(10 + encoderState.GetComponentCount() * 3);
		nextChunk = encoderState.GetSegmentBuffer();
		segment++;
	}

	private void ImageDataWrite0(out byte[] nextChunk, out long numBytesInChunk)
	{
		// SOI is FF D8 with no length field.
		encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
		encoderState.GetSegmentBuffer()[1] = 216;
		numBytesInChunk = 2L;
		nextChunk = encoderState.GetSegmentBuffer();
		segment++;
	}

	private void MainHuffmanCodeTable(out byte[] nextChunk, out long numBytesInChunk)
	{
		// SOS header FF DA: length 6 + 2 per component, component count, then an id and Huffman
		// selector byte per component.
		encoderState.GetSegmentBuffer()[0] = byte.MaxValue;
		encoderState.GetSegmentBuffer()[1] = 218;
		encoderState.GetSegmentBuffer()[2] = 0;
		encoderState.GetSegmentBuffer()[3] = (byte)(6 + encoderState.GetComponentCount() * 2);
		encoderState.GetSegmentBuffer()[4] = encoderState.GetComponentCount();
		for (byte b = 0; b < encoderState.GetComponentCount(); b++)
		{
			encoderState.GetSegmentBuffer()[5 + b * 2] = encoderState.GetScanComponentIds()[encoderState.GetComponentOffset() + b];
			encoderState.GetSegmentBuffer()[5 + b * 2 + 1] = encoderState.GetHuffmanTableSelectors()[encoderState.GetComponentOffset() + b];
		}
		// Spectral selection 0 to 63 and successive approximation 0 code a single full-spectrum
		// sequential scan; e.g. 3 components give length 12 and 14 bytes written.
		encoderState.GetSegmentBuffer()[5 + encoderState.GetComponentCount() * 2] = 0;
		encoderState.GetSegmentBuffer()[5 + encoderState.GetComponentCount() * 2 + 1] = 63;
		encoderState.GetSegmentBuffer()[5 + encoderState.GetComponentCount() * 2 + 2] = 0;
		numBytesInChunk = (uint)(8 + encoderState.GetComponentCount() * 2);
		nextChunk = encoderState.GetSegmentBuffer();
		segment++;
	}
}
