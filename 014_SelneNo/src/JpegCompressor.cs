/*
 * Encodes an image region as a lossless JPEG scan with Huffman coding, making two passes over the
 * same planes: the first counts symbol frequencies to build tables, and the second encodes the
 * data. Initialize picks the components and a single scan from the color mode, pads the sample
 * grid to the largest sampling factors, and creates one stream, bit writer and encoder per scan.
 * EncodeScan lays out MCUs and writes tables and scan data into the scan stream according to the
 * data format. FlushScans then moves that stream into the constructor's writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;

internal sealed partial class JpegCompressor : DisposableObject
{
	private readonly Rectangle bounds;

	private readonly BufferPool2 bufferPool;

	private IList<short>[] componentPlanes;

	private DiskBackedBuffer[] planeBuffers;

	private EncoderState encoderState;

	/// <summary>
	/// These per-scan lists are kept in parallel: entry i of encoders, writers, streams and
	/// bitWriters all belong to scan i.
	/// </summary>
	private List<HuffmanEncoder> encoders = new List<HuffmanEncoder>();

	private List<BigEndianStreamWriter> writers = new List<BigEndianStreamWriter>();

	private List<StreamContainer> streams = new List<StreamContainer>();

	private List<BitStreamWriter> bitWriters = new List<BitStreamWriter>();

	public JpegCompressor(Rectangle bounds, JpegOptions options, BigEndianStreamWriter writer, BufferPool2 bufferPool)
	{
		this.bounds = bounds;
		this.bufferPool = bufferPool;
		// Initialize must run before SetContext, because it creates the encoderState that
		// SetContext is called on.
		Initialize(options);
		bmtg();
		// The constructor's writer becomes the final output; FlushScans copies the scan stream
		// into it.
		encoderState.SetContext(new BitStreamWriter(writer));
	}

	public JpegCompressor(Rectangle bounds, JpegOptions options, JpegFrameHeader frameHeader, List<JpegScan> scans, BigEndianStreamWriter writer, BufferPool2 bufferPool)
	{
		this.bounds = bounds;
		this.bufferPool = bufferPool;
		Initialize(options, frameHeader, scans);
		bmtg();
		encoderState.SetContext(new BitStreamWriter(writer));
	}

	public EncoderState GetEncoderState()
	{
		return encoderState;
	}

	public IList<short>[] GetComponentPlanes()
	{
		return componentPlanes;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	internal void EncodeScan(BigEndianStreamWriter writer)
	{
		// Only scan 0 exists, and ausp selects that scan's encoder, writer and bit writer.
		encoderState.ausp = 0;
		JpegScan scan = encoderState.GetItems()[encoderState.ausp];
		bool isMultiComponent = scan.Components.Length > 1;
		if (isMultiComponent)
		{
			ResampleComponents(new JpegComponentResamplers(encoderState));
		}
		BufferedList<short>[] lists = bmta();
		IList<short>[] planes = new IList<short>[lists.Length];
		for (int i = 0; i < planes.Length; i++)
		{
			planes[i] = lists[i].GetInnerList();
		}
		// PrepareMcus must precede table building and encoding, because both read the MCU sizes
		// and the block count it sets.
		PrepareMcus();
		// This first pass builds the tables from the same samples that are encoded below. Each
		// table is stored in the lookup under its header.
		HuffmanTable[] tables = BuildHuffmanTables(planes);
		foreach (HuffmanTable table in tables)
		{
			encoderState.GetLookupTable()[table.Header] = table;
		}
		BitStreamWriter bitWriter = bitWriters[encoderState.ausp];
		// Tif and Any write the tables, each in its own segment; Raw writes no tables.
		if (encoderState.GetFilter().DataFormat == JpegDataFormat.Any || encoderState.GetFilter().DataFormat == JpegDataFormat.Tif)
		{
			for (int j = 0; j < tables.Length; j++)
			{
				HuffmanTable.WriteDefineHuffmanTable(bitWriter.GetStream(), new HuffmanTable[1] { tables[j] });
			}
		}
		// Any and Raw write the scan header and the coded data, so Tif yields tables only.
		if (encoderState.GetFilter().DataFormat == JpegDataFormat.Any || encoderState.GetFilter().DataFormat == JpegDataFormat.Raw)
		{
			HuffmanEncoder encoder = encoders[encoderState.ausp];
			encoder.AssignCodeTables();
			JpegScan.WriteScanHeader(writers[encoderState.ausp], GetEncoderState().GetColorMap(), scan);
			if (isMultiComponent)
			{
				// The MCU grid rounds up: Y of 101 with Vmax 2 gives 51 MCU rows.
				int mcuRows = IntMath.CeilDivide(encoderState.GetColorMap().Y, encoderState.GetColorMap().Vmax);
				int mcuColumns = IntMath.CeilDivide(encoderState.GetColorMap().X, encoderState.GetColorMap().Hmax);
				PooledBuffer<short> buffer = BufferSource<short>.Create(CoordinateMode.ExactOrGreaterSize);
				for (int k = 0; k < mcuRows; k++)
				{
					for (int l = 0; l < mcuColumns; l++)
					{
						short[] blocks = GetMcuBlocks(l, k, planes, buffer, out var blockCount);
						encoder.EncodeMcus(blocks, blockCount);
					}
				}
			}
			else
			{
				foreach (short sample in planes[0])
				{
					encoder.EncodeDc(sample);
				}
			}
			encoder.Flush();
		}
		// The lists are released only after encoding, because the planes are their inner lists.
		foreach (BufferedList<short> list in lists)
		{
			((IDisposable)list).Dispose();
		}
		FlushScans();
	}

	internal void Initialize(JpegOptions options)
	{
		List<JpegScan> scans = new List<JpegScan>();
		JpegChannelOptions channelOptions = options as JpegChannelOptions;
		// Rgb with Jfif set is encoded as YCbCr. Rgb without Jfif stays Rgb, and every other mode
		// is used as given.
		JpegCompressionColorMode colorMode = (options.ColorType != JpegCompressionColorMode.Rgb || options.Jfif == null) ? options.ColorType : JpegCompressionColorMode.YCbCr;
		JpegFrameHeader frameHeader;
		switch (colorMode)
		{
		case JpegCompressionColorMode.Grayscale:
			frameHeader = new JpegFrameHeader(FrameType.Lossless, CreateGrayscaleComponents());
			scans = CreateGrayscaleScans();
			break;
		case JpegCompressionColorMode.YCbCr:
			if (channelOptions != null && channelOptions.YCbCrChannelConfig != null)
			{
				frameHeader = new JpegFrameHeader(FrameType.Lossless, channelOptions.YCbCrChannelConfig);
			}
			else
			{
				frameHeader = new JpegFrameHeader(FrameType.Lossless, CreateYCbCrComponents());
			}
			scans = CreateYCbCrScans();
			break;
		case JpegCompressionColorMode.Rgb:
			frameHeader = new JpegFrameHeader(FrameType.Lossless, CreateRgbComponents());
			scans = CreateRgbScans();
			break;
		case JpegCompressionColorMode.Cmyk:
		case JpegCompressionColorMode.Ycck:
			frameHeader = new JpegFrameHeader(FrameType.Lossless, CreateCmykComponents());
			scans = bmsv();
			break;
		default:
			// Any other color mode throws before any state is created.
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991508));
		}
		Initialize(options, frameHeader, scans);
	}

	internal void Initialize(JpegOptions options, JpegFrameHeader frameHeader, List<JpegScan> scans)
	{
		encoderState = new EncoderState();
		// Plain JpegOptions are wrapped in a new JpegChannelOptions, so the filter is always of
		// that type.
		encoderState.SetFilter((options is JpegChannelOptions) ? (options as JpegChannelOptions) : new JpegChannelOptions(options));
		encoderState.SetColorMap(frameHeader);
		encoderState.SetItems(scans);
		// The per-scan lists are built for this count, and EncodeScan handles only scan 0, so a
		// second scan is refused.
		if (encoderState.GetItems().Count > 1)
		{
			throw new NotSupportedException(StringDecoder.DecodeString(312991305));
		}
		ResetHuffmanTables();
		CreateScanStreams(encoderState.GetItems().Count);
		for (int i = 0; i < encoderState.GetItems().Count; i++)
		{
			BitStreamWriter bitWriter = bitWriters[i];
			encoders.Add(new HuffmanEncoder(encoderState, bitWriter));
		}
		// The width and height are cast to ushort, so sizes above 65535 wrap; for example, a width
		// of 70000 becomes 4464.
		encoderState.GetColorMap().BitsPerSample = (byte)encoderState.GetFilter().BitsPerChannel;
		encoderState.GetColorMap().X = (ushort)bounds.Width;
		encoderState.GetColorMap().Y = (ushort)bounds.Height;
		ComponentInfo[] componentInfos = encoderState.GetColorMap().ComponentInfos;
		// Hmax and Vmax only grow here, starting from the frame header's values, up to the largest
		// sampling factor.
		foreach (ComponentInfo componentInfo in componentInfos)
		{
			if (encoderState.GetColorMap().Hmax < componentInfo.HorizontalSamplingFactor)
			{
				encoderState.GetColorMap().Hmax = componentInfo.HorizontalSamplingFactor;
			}
			if (encoderState.GetColorMap().Vmax < componentInfo.VerticalSamplingFactor)
			{
				encoderState.GetColorMap().Vmax = componentInfo.VerticalSamplingFactor;
			}
		}
		// A multi-component grid is padded to whole MCUs, so X of 101 with Hmax 2 gives a block
		// size of 102. A single component keeps the exact size.
		if (encoderState.GetColorMap().ComponentInfos.Length > 1)
		{
			encoderState.SetBlockSize(IntMath.RoundUpToMultiple(encoderState.GetColorMap().X, encoderState.GetColorMap().Hmax));
			encoderState.SetRowCount(IntMath.RoundUpToMultiple(encoderState.GetColorMap().Y, encoderState.GetColorMap().Vmax));
		}
		else
		{
			encoderState.SetBlockSize(encoderState.GetColorMap().X);
			encoderState.SetRowCount(encoderState.GetColorMap().Y);
		}
	}

	protected override void ReleaseManagedResources()
	{
		// The loop uses encoderState's scan count, so it must run before encoderState is nulled.
		// Writers and streams are disposed only if still open.
		for (int i = 0; i < encoderState.GetItems().Count; i++)
		{
			BigEndianStreamWriter writer = writers[i];
			if (writer != null && !writer.Disposed)
			{
				writer.Dispose();
				writer = null;
			}
			StreamContainer streamContainer = streams[i];
			if (streamContainer != null && !streamContainer.Disposed)
			{
				streamContainer.Dispose();
				streamContainer = null;
			}
		}
		// planeBuffers is indexed up to componentPlanes' length, so it needs at least that many
		// entries.
		int length = componentPlanes.GetLength(0);
		for (int j = 0; j < length; j++)
		{
			componentPlanes[j] = null;
			planeBuffers[j].Dispose();
			planeBuffers[j] = null;
		}
		bitWriters.Clear();
		writers.Clear();
		streams.Clear();
		encoders.Clear();
		bitWriters = null;
		streams = null;
		writers = null;
		componentPlanes = null;
		planeBuffers = null;
		encoderState = null;
		encoders = null;
		base.ReleaseManagedResources();
	}

	private static List<JpegScan> CreateGrayscaleScans()
	{
		JpegScan scan = new JpegScan();
		scan.Components = new int[1];
		// In a lossless frame the start field holds the predictor selector, here 7, and the end
		// field is 0.
		scan.SpectralSelectorStart = 7;
		scan.SpectralSelectorEnd = 0;
		return new List<JpegScan> { scan };
	}

	private static List<JpegScan> CreateYCbCrScans()
	{
		JpegScan scan = new JpegScan();
		scan.Components = new int[3] { 0, 1, 2 };
		scan.SpectralSelectorStart = 7;
		scan.SpectralSelectorEnd = 0;
		return new List<JpegScan> { scan };
	}

	/// <summary>
	/// This is identical to CreateYCbCrScans.
	/// </summary>
	private static List<JpegScan> CreateRgbScans()
	{
		JpegScan scan = new JpegScan();
		scan.Components = new int[3] { 0, 1, 2 };
		scan.SpectralSelectorStart = 7;
		scan.SpectralSelectorEnd = 0;
		return new List<JpegScan> { scan };
	}

	private static ComponentInfo[] CreateGrayscaleComponents()
	{
		return new ComponentInfo[1] { new ComponentInfo(1, 1, 1, 0, 0, 0) };
	}

	private static ComponentInfo[] CreateYCbCrComponents()
	{
		return new ComponentInfo[3]
		{
			new ComponentInfo(1, 1, 1, 0, 0, 0),
			new ComponentInfo(2, 1, 1, 0, 1, 0),
			new ComponentInfo(3, 1, 1, 0, 2, 0)
		};
	}

	/// <summary>
	/// This is the same component set as CreateYCbCrComponents.
	/// </summary>
	private static ComponentInfo[] CreateRgbComponents()
	{
		return new ComponentInfo[3]
		{
			new ComponentInfo(1, 1, 1, 0, 0, 0),
			new ComponentInfo(2, 1, 1, 0, 1, 0),
			new ComponentInfo(3, 1, 1, 0, 2, 0)
		};
	}

	/// <summary>
	/// These four components are used for both Cmyk and Ycck.
	/// </summary>
	private static ComponentInfo[] CreateCmykComponents()
	{
		return new ComponentInfo[4]
		{
			new ComponentInfo(1, 1, 1, 0, 0, 0),
			new ComponentInfo(2, 1, 1, 0, 1, 0),
			new ComponentInfo(3, 1, 1, 0, 2, 0),
			new ComponentInfo(4, 1, 1, 0, 3, 0)
		};
	}

	/// <summary>
	/// Each scan stream is rewound to 0 before being passed with the final output to
	/// StreamTextReader.Assign, so it is taken from its first byte rather than from where writing
	/// stopped.
	/// </summary>
	private void FlushScans()
	{
		BigEndianStreamWriter target = encoderState.GetContext().GetStream();
		for (int i = 0; i < encoderState.GetItems().Count; i++)
		{
			Stream stream = writers[i].Stream;
			stream.Position = 0L;
			StreamTextReader.Assign(stream, target);
		}
	}

	/// <summary>
	/// Gathers one MCU's samples: for each scan component in order, it takes MCUHeight rows of
	/// MCUWidth samples from that component's plane.
	/// </summary>
	private short[] GetMcuBlocks(int column, int row, IList<short>[] planes, PooledBuffer<short> buffer, out int blockCount)
	{
		// The count from PrepareMcus is the sum of MCUWidth × MCUHeight over the components, so
		// exactly the first blockCount entries are filled.
		blockCount = encoderState.GetQuality();
		short[] blocks = buffer.Allocate(blockCount);
		JpegScan scan = encoderState.GetItems()[encoderState.ausp];
		int blockSize = encoderState.GetBlockSize();
		int index = 0;
		for (int i = 0; i < scan.Components.Length; i++)
		{
			int component = scan.Components[i];
			ComponentInfo componentInfo = encoderState.GetColorMap().ComponentInfos[component];
			int columnOffset = column * componentInfo.MCUWidth;
			// The line width scales the padded width by the component's horizontal share: block
			// size 102, factor 1 and Hmax 2 give 51.
			int lineWidth = blockSize * componentInfo.HorizontalSamplingFactor / encoderState.GetColorMap().Hmax;
			// For example, row 3 and column 4 with a 1×1 MCU and a line width of 51 start at
			// 3×51+4 = 157.
			int offset = row * componentInfo.MCUHeight * lineWidth + columnOffset;
			for (int j = 0; j < componentInfo.MCUHeight; j++)
			{
				for (int k = 0; k < componentInfo.MCUWidth; k++)
				{
					blocks[index++] = planes[component][offset + k];
				}
				offset += lineWidth;
			}
		}
		return blocks;
	}

	/// <summary>
	/// Walks the padded grid in steps of Vmax rows and Hmax columns and calls the component's
	/// resampler at each step. The resampler is chosen by component Id, not by index.
	/// </summary>
	private void ResampleComponents(JpegComponentResamplers resamplers)
	{
		JpegScan scan = encoderState.GetItems()[encoderState.ausp];
		for (int i = 0; i < scan.Components.Length; i++)
		{
			int component = scan.Components[i];
			ComponentInfo componentInfo = encoderState.GetColorMap().ComponentInfos[component];
			IList<short> pixels = componentPlanes[component];
			BlockProcessor resampler = resamplers.GetResampler(componentInfo.Id);
			for (int j = 0; j < encoderState.GetRowCount(); j += encoderState.GetColorMap().Vmax)
			{
				for (int k = 0; k < encoderState.GetBlockSize(); k += encoderState.GetColorMap().Hmax)
				{
					resampler.__n744833c9d978ff900db29826(pixels, k, j);
				}
			}
		}
	}

	/// <summary>
	/// A single component uses 1×1 MCUs over the exact X by Y grid. Multiple components use MCUs
	/// sized by their sampling factors, with the grid rounded up.
	/// </summary>
	private void PrepareMcus()
	{
		JpegScan scan = encoderState.GetItems()[encoderState.ausp];
		if (scan.Components.Length == 1)
		{
			encoderState.GetColorMap().McusInRow = encoderState.GetColorMap().X;
			encoderState.SetMode(encoderState.GetColorMap().Y);
			encoderState.GetColorMap().ComponentInfos[scan.Components[0]].MCUWidth = 1;
			encoderState.GetColorMap().ComponentInfos[scan.Components[0]].MCUHeight = 1;
			scan.MCUMembership = new int[1];
			scan.MCUMembership[0] = scan.Components[0];
			encoderState.SetQuality(1);
			return;
		}
		encoderState.GetColorMap().McusInRow = IntMath.CeilDivide(encoderState.GetColorMap().X, encoderState.GetColorMap().Hmax);
		encoderState.SetMode(IntMath.CeilDivide(encoderState.GetColorMap().Y, encoderState.GetColorMap().Vmax));
		encoderState.SetQuality(0);
		for (int i = 0; i < scan.Components.Length; i++)
		{
			ComponentInfo componentInfo = encoderState.GetColorMap().ComponentInfos[scan.Components[i]];
			componentInfo.MCUWidth = componentInfo.HorizontalSamplingFactor;
			componentInfo.MCUHeight = componentInfo.VerticalSamplingFactor;
			componentInfo.MCUBlocks = componentInfo.MCUHeight * componentInfo.MCUWidth;
			int remaining = componentInfo.MCUBlocks;
			// Each component index is appended once per block, so factors 2×2, 1×1 and 1×1 give
			// membership 0,0,0,0,1,2 and a count of 6. The existing MCUMembership array must hold
			// that many entries.
			while (remaining-- > 0)
			{
				int index = encoderState.GetQuality();
				encoderState.SetQuality(index + 1);
				scan.MCUMembership[index] = scan.Components[i];
			}
		}
	}

	/// <summary>
	/// The frequency pass uses the same MCU traversal as EncodeScan, so the counts match the data
	/// encoded later.
	/// </summary>
	private HuffmanTable[] BuildHuffmanTables(IList<short>[] planes)
	{
		HuffmanEncoder encoder = encoders[encoderState.ausp];
		encoder.AllocateFrequencyTables();
		if (encoderState.GetCurrentItem().Components.Length > 1)
		{
			int mcuRows = IntMath.CeilDivide(encoderState.GetColorMap().Y, encoderState.GetColorMap().Vmax);
			int mcuColumns = IntMath.CeilDivide(encoderState.GetColorMap().X, encoderState.GetColorMap().Hmax);
			PooledBuffer<short> buffer = BufferSource<short>.Create(CoordinateMode.ExactOrGreaterSize);
			for (int i = 0; i < mcuRows; i++)
			{
				for (int j = 0; j < mcuColumns; j++)
				{
					short[] blocks = GetMcuBlocks(j, i, planes, buffer, out var _);
					encoder.CountMcuFrequencies(blocks);
				}
			}
		}
		else
		{
			foreach (short sample in planes[0])
			{
				encoder.CountDcFrequency(sample);
			}
		}
		return encoder.BuildHuffmanTables();
	}

	/// <summary>
	/// Starts a fresh lookup with keys 0 to 3 mapped to null; EncodeScan later fills entries by
	/// table header.
	/// </summary>
	private void ResetHuffmanTables()
	{
		encoderState.SetLookupTable(new Dictionary<byte, HuffmanTable>());
		encoderState.GetLookupTable()[0] = null;
		encoderState.GetLookupTable()[1] = null;
		encoderState.GetLookupTable()[2] = null;
		encoderState.GetLookupTable()[3] = null;
	}

	/// <summary>
	/// Each scan gets a stream from Cache.cspp with a BigEndianStreamWriter and a BitStreamWriter
	/// chained on it, all added at the same list index.
	/// </summary>
	private void CreateScanStreams(int count)
	{
		for (int i = 0; i < count; i++)
		{
			StreamContainer streamContainer = Cache.cspp(0L);
			streams.Add(streamContainer);
			BigEndianStreamWriter writer = new BigEndianStreamWriter(streamContainer.Stream);
			writers.Add(writer);
			BitStreamWriter bitWriter = new BitStreamWriter(writer);
			bitWriters.Add(bitWriter);
		}
	}
}
