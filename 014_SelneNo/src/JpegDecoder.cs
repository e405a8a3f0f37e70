/*
 * Decodes JPEG frame data into per-component byte planes for a requested band of MCU rows and
 * reports progress to registered listeners. DecodeFrame walks the markers and stores table
 * segments in the context. A frame header leads to InitializeDecoding, which computes the block
 * geometry once. A scan header leads to PrepareScan, which builds the MCU block order, and the
 * next pass of the loop calls DecodeScan. DecodeScan picks one of four loops by interleaving and
 * IsIndexedType. The buffered loops keep every coefficient block between scans, in an "inside"
 * store for requested rows and an "outside" store for the rest, and write pixel rows once a row's
 * blocks are complete. DecodeRegion clears these stores, rewinds the source under its lock and
 * replays the whole stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;
using SelneNo.Multithreading;

internal sealed partial class JpegDecoder : ImageDataSettingsBase
{
	/// <summary>
	/// Set when a scan header has been read. The next pass of DecodeFrame's loop decodes that scan
	/// and clears the flag.
	/// </summary>
	private bool scanParsed;

	/// <summary>
	/// Holds ten slots indexed by component index. Each slot holds the coefficient blocks for block
	/// rows inside the requested band, indexed [blockRow - firstRow][blockColumn]. The matching
	/// flag bit tells whether a block is stored compressed (read with Decompress) or zero-trimmed
	/// (read with CopyPadded).
	/// </summary>
	private short[][][][] insideBlocks;

	private BitArray[][] insideBlockFlags;

	/// <summary>
	/// Same layout as the inside store, but for block rows outside the requested band, so later
	/// scans can still refine those blocks. Rows are mapped through splitRow and outsideOffset.
	/// </summary>
	private short[][][][] outsideBlocks;

	private BitArray[][] outsideBlockFlags;

	private HuffmanDecoderBase scanDecoder;

	private QuantTableBuilder quantTableBuilder;

	private long streamPosition;

	/// <summary>
	/// The number of MCU columns times GetPassCount. For example, width 100 with OriginX 2 gives
	/// DivideRoundUp(100, 16) = 7, and 7 times a pass count of 2 gives 14.
	/// </summary>
	private int rowLength;

	/// <summary>
	/// Once true, later frame headers no longer replace the context's scan header, and the
	/// per-channel geometry is not computed again.
	/// </summary>
	private bool initialized;

	/// <summary>
	/// Holds one byte plane per component index, supplied through SetComponentData. The store-block
	/// helpers write into it.
	/// </summary>
	private byte[][] componentData;

	private int currentIndex;

	/// <summary>
	/// Blocks already seen, keyed by ReservedSlotA.ComputeKey over their contents, so a repeated
	/// key returns the stored array. DecodeRegion clears both maps.
	/// </summary>
	private readonly Dictionary<long, short[]> compressedBlocks = new Dictionary<long, short[]>();

	private readonly Dictionary<long, short[]> trimmedBlocks = new Dictionary<long, short[]>();

	/// <summary>
	/// Built once per process. The first table is installed as the context reader on first
	/// initialization.
	/// </summary>
	private static RasterData2 defaultTableOne = CodeTableFactory.CreateByteCodeTable();

	private static RasterData2 defaultTableTwo = CodeTableFactory.CreateShortCodeTable();

	private readonly int[] coefficientBuffer = new int[64];

	/// <summary>
	/// Guarded by locking the list itself in every add, remove and notify method.
	/// </summary>
	private List<TiledRasterLoader> listeners = new List<TiledRasterLoader>();

	public byte[][] GetComponentData()
	{
		return componentData;
	}

	public void SetComponentData(byte[][] value)
	{
		componentData = value;
	}

	public HuffmanDecoderBase GetScanDecoder()
	{
		return scanDecoder;
	}

	public void SetScanDecoder(HuffmanDecoderBase value)
	{
		scanDecoder = value;
	}

	public long GetStreamPosition()
	{
		return streamPosition;
	}

	public void SetStreamPosition(long value)
	{
		streamPosition = value;
	}

	public int GetCurrentIndex()
	{
		return currentIndex;
	}

	public void SetCurrentIndex(int value)
	{
		currentIndex = value;
	}

	/// <summary>
	/// A frame with several channels returns 1. A single-channel frame returns its bytes per
	/// sample, so 2 bytes per sample doubles rowLength.
	/// </summary>
	public int GetPassCount()
	{
		PixelInfo pixelInfo = dataContainer.GetScanHeader();
		if (pixelInfo.GetChannels().Length != 1)
		{
			return 1;
		}
		return pixelInfo.GetBytesPerSample();
	}

	public static RasterData2 GetDefaultTableOne()
	{
		return defaultTableOne;
	}

	public static RasterData2 GetDefaultTableTwo()
	{
		return defaultTableTwo;
	}

	/// <summary>
	/// Collects every DHT table up to EOI or the end of the data. SOI carries no length word. Any
	/// other segment is skipped by reading its length word, which counts its own two bytes, and
	/// skipping length - 2 bytes.
	/// </summary>
	public static EntropyTable[] ReadEntropyTables(BigEndianWriter3 stream)
	{
		JpegStreamReader reader = new JpegStreamReader(stream);
		List<EntropyTable> list = new List<EntropyTable>();
		while (reader.HasMoreData())
		{
			reader.TryReadMarkerWord(out var markerWord);
			// Only the low byte of the marker word is compared, so the 0xFF prefix plays no part
			// in the match.
			switch ((JpegMarkers)(byte)markerWord)
			{
			case JpegMarkers.Soi:
				continue;
			case JpegMarkers.DHT:
				list.AddRange(EntropyTable.ReadTables(reader));
				continue;
			case JpegMarkers.Eoi:
				return list.ToArray();
			}
			reader.TryReadMarkerWord(out var segmentLength);
			reader.SkipBytes(segmentLength - 2);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Same marker walk as ReadEntropyTables, but it gathers DQT tables and skips every other
	/// segment.
	/// </summary>
	public static QuantizationTable[] ReadQuantTables(BigEndianWriter3 stream)
	{
		JpegStreamReader reader = new JpegStreamReader(stream);
		List<QuantizationTable> list = new List<QuantizationTable>();
		while (reader.HasMoreData())
		{
			reader.TryReadMarkerWord(out var markerWord);
			switch ((JpegMarkers)(byte)markerWord)
			{
			case JpegMarkers.Soi:
				continue;
			case JpegMarkers.DQT:
				list.AddRange(QuantizationTable.ReadTables(reader));
				continue;
			case JpegMarkers.Eoi:
				return list.ToArray();
			}
			reader.TryReadMarkerWord(out var segmentLength);
			reader.SkipBytes(segmentLength - 2);
		}
		return list.ToArray();
	}

	public void AddListener(TiledRasterLoader listener)
	{
		lock (listeners)
		{
			// A listener that is already registered is not added again, so it is notified once per
			// event.
			if (!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}
	}

	public void RemoveListener(TiledRasterLoader listener)
	{
		lock (listeners)
		{
			// Removing a listener that is not registered does nothing.
			listeners.Remove(listener);
		}
	}

	/// <summary>
	/// Reads markers until EOI, storing tables and geometry in the data container. After each SOS,
	/// the next pass decodes that scan when decodeScans is true. When decodeScans is false, the
	/// method returns right after the first scan header, with scanParsed still true.
	/// </summary>
	public void DecodeFrame(JpegStreamReader reader, Rectangle region, int startRow, int endRow, int lastRow, bool decodeScans)
	{
		// Only a reader of exactly this type clears scanParsed. With a derived reader, a scan
		// parsed earlier is decoded on the first pass of the loop.
		if (reader.GetType() == typeof(JpegStreamReader))
		{
			scanParsed = false;
		}
		JpegDecodingContext context = GetDataContainer();
		JpegMarkers jpegMarkers;
		// Preset tables are installed first. Tables from DHT or DQT segments in the stream later
		// overwrite the same slots, because both use the table's own index.
		if (context.GetLoadOptions() != null)
		{
			if (context.GetLoadOptions().GetPresetEntropyTables() != null)
			{
				EntropyTable[] presetEntropyTables = context.GetLoadOptions().GetPresetEntropyTables();
				foreach (EntropyTable entropyTable in presetEntropyTables)
				{
					context.GetEntropyTables()[(int)entropyTable.Ti] = entropyTable;
				}
			}
			if (context.GetLoadOptions().GetPresetQuantizationTables() != null)
			{
				QuantizationTable[] presetQuantTables = context.GetLoadOptions().GetPresetQuantizationTables();
				foreach (QuantizationTable quantTable in presetQuantTables)
				{
					context.GetHuffmanTables()[(int)quantTable.header] = quantTable;
				}
			}
		}
		bool done = false;
		while (!done)
		{
			if (scanParsed)
			{
				if (!decodeScans)
				{
					return;
				}
				NibbleRecord[] channels = context.GetScanHeader().GetChannels();
				foreach (NibbleRecord channel in channels)
				{
					// Every channel's top margin is set to 0 before each scan is decoded.
					channel.SetMarginTop(0);
				}
				DecodeScan(startRow, endRow, lastRow, region);
				scanParsed = false;
				continue;
			}
			jpegMarkers = context.GetSource().ReadMarker(true);
			byte markerCode = (byte)jpegMarkers;
			// Codes 192 to 194 are SOF0 to SOF2. The frame header is read each time, but it is
			// stored only before initialization. InitializeDecoding still runs, so the decoder and
			// the block stores are rebuilt.
			if (markerCode >= 192 && markerCode <= 194)
			{
				PixelInfo pixelInfo = PixelInfo.Read(context.GetSource(), (FrameMarker2)jpegMarkers);
				if (!initialized)
				{
					context.SetScanHeader(pixelInfo);
					// The Finished flag is set only for SOF2 frames. It also turns restart
					// handling on for every scan.
					context.SetFinished(jpegMarkers == JpegMarkers.SOF2);
				}
				InitializeDecoding(context);
				continue;
			}
			switch (jpegMarkers)
			{
			case JpegMarkers.DHT:
			{
				EntropyTable[] entropyTables = EntropyTable.ReadTables(context.GetSource());
				for (int i = 0; i < entropyTables.Length; i++)
				{
					EntropyTable entropyTable = entropyTables[i];
					context.GetEntropyTables()[(int)entropyTable.Ti] = entropyTable;
				}
				break;
			}
			case JpegMarkers.SOS:
				context.SetFrame(JpegScanHeader.ReadScanHeader(context.GetSource(), context.GetScanHeader()));
				// Restart handling is on when the scan covers fewer components than the frame, or
				// when the frame is SOF2.
				context.SetRestartEnabled(context.GetFrame().componentIds.Length < context.GetScanHeader().GetChannels().Length || context.IsFinished());
				PrepareScan();
				scanParsed = true;
				break;
			case JpegMarkers.DQT:
			{
				QuantizationTable[] quantTables = QuantizationTable.ReadTables(context.GetSource());
				for (int i = 0; i < quantTables.Length; i++)
				{
					QuantizationTable quantTable = quantTables[i];
					context.GetHuffmanTables()[(int)quantTable.header] = quantTable;
				}
				break;
			}
			case JpegMarkers.DNL:
				context.GetSource().SkipSegment();
				break;
			case JpegMarkers.Eoi:
				// EOI ends the loop, and listeners get endRow as the count of decoded lines.
				done = true;
				NotifyLinesDecoded(endRow);
				break;
			case JpegMarkers.DRI:
			{
				RestartIntervalReader restartReader = RestartIntervalReader.Read(context.GetSource());
				// The interval read from the DRI segment is stored as the context's MCU index.
				context.SetMcuIndex(restartReader.GetInterval());
				break;
			}
			default:
				// Markers not handled above are skipped as segments.
				context.GetSource().TrySkipSegment(jpegMarkers);
				break;
			}
		}
	}

	/// <summary>
	/// Picks JpegScanDecoder for indexed frames and JpegHuffmanDecoder otherwise, then replaces the
	/// four ten-slot block stores on every call, which drops any stored coefficients. The
	/// per-channel geometry is computed only on the first call.
	/// </summary>
	public void InitializeDecoding(JpegDecodingContext context)
	{
		SetDataContainer(context);
		PixelInfo pixelInfo;
		int remainder;
		JpegDecodingContext current = GetDataContainer();
		pixelInfo = current.GetScanHeader();
		if (pixelInfo.IsIndexedType())
		{
			SetScanDecoder(new JpegScanDecoder(current));
		}
		else
		{
			SetScanDecoder(new JpegHuffmanDecoder(current));
		}
		insideBlocks = new short[10][][][];
		insideBlockFlags = new BitArray[10][];
		outsideBlocks = new short[10][][][];
		outsideBlockFlags = new BitArray[10][];
		quantTableBuilder = new QuantTableBuilder(current);
		if (initialized)
		{
			return;
		}
		current.SetReader(GetDefaultTableOne());
		NibbleRecord[] channels = pixelInfo.GetChannels();
		foreach (NibbleRecord channel in channels)
		{
			// OriginX and RowStride become the largest NibblesHigh and NibblesLow across the
			// channels. Every size below divides by them.
			pixelInfo.SetOriginX(Math.Max(channel.NibblesHigh(), pixelInfo.GetOriginX()));
			pixelInfo.SetRowStride(Math.Max(channel.NibblesLow(), pixelInfo.GetRowStride()));
		}
		rowLength = MathHelper.DivideRoundUp(pixelInfo.GetWidth(), 8 * pixelInfo.GetOriginX()) * GetPassCount();
		foreach (NibbleRecord channel in dataContainer.GetScanHeader().GetChannels())
		{
			// Code is the channel's block columns, and WidthValue is its block rows. For example,
			// width 100, NibblesHigh 1 and OriginX 2 give ceil(100 / 16) = 7 block columns.
			channel.Code = MathHelper.CeilingDivide(pixelInfo.GetWidth() * channel.NibblesHigh(), pixelInfo.GetOriginX() * 8);
			channel.SetWidthValue(MathHelper.CeilingDivide(pixelInfo.GetHeight() * channel.NibblesLow(), pixelInfo.GetRowStride() * 8));
			// StartOffset is the remainder of block columns modulo NibblesHigh, using the full
			// factor when the remainder is 0. For example, 7 columns with factor 2 give 1, and 8
			// columns give 2. EndOffset does the same for rows and later sets the block count
			// expected in the last MCU row.
			remainder = channel.Code % channel.NibblesHigh();
			if (remainder == 0)
			{
				remainder = channel.NibblesHigh();
			}
			channel.SetStartOffset(remainder);
			remainder = channel.WidthValue() % channel.NibblesLow();
			if (remainder == 0)
			{
				remainder = channel.NibblesLow();
			}
			channel.SetEndOffset(remainder);
			// These margins are sample sizes, not block counts. For example, width 100 with
			// NibblesHigh 1 and OriginX 2 gives ceil(100 / 2) = 50.
			channel.SetMarginLeft(MathHelper.CeilingDivide(pixelInfo.GetWidth() * channel.NibblesHigh(), dataContainer.GetScanHeader().GetOriginX()));
			channel.SetMarginRight(MathHelper.CeilingDivide(pixelInfo.GetHeight() * channel.NibblesLow(), dataContainer.GetScanHeader().GetRowStride()));
		}
		CodecFactoryMap factoryMap = new CodecFactoryMap(pixelInfo.GetChannels(), pixelInfo.GetOriginX(), dataContainer.GetScanHeader().GetRowStride());
		channels = pixelInfo.GetChannels();
		foreach (NibbleRecord channel in channels)
		{
			channel.SetParentLink(factoryMap.GetHandler(channel));
		}
		initialized = true;
	}

	/// <summary>
	/// Builds the order of blocks within one MCU, stored in the predictors array, and the MCU count
	/// per row, stored as RestartInterval. The decode loops depend on both. It then resets the scan
	/// decoder.
	/// </summary>
	public void PrepareScan()
	{
		if (GetDataContainer().GetFrame().componentIds.Length == 1)
		{
			int componentId = GetDataContainer().GetFrame().componentIds[0];
			int componentIndex = FindComponentIndex(componentId);
			NibbleRecord channel = GetDataContainer().GetScanHeader().GetChannels()[componentIndex];
			channel.SetDepth(1);
			channel.SetSpacing(1);
			channel.SetLengthValue(1);
			// A non-interleaved scan has one block per MCU. Its MCUs per row equal the channel's
			// block columns, and SpectralEnd holds the block count per MCU, which is 1.
			dataContainer.SetRestartInterval(channel.Code);
			GetDataContainer().GetFrame().SetPredictors(new int[1] { componentIndex });
			GetDataContainer().GetFrame().SetSpectralEnd(1);
		}
		else
		{
			// An interleaved scan has ceil(width / (OriginX * 8)) MCUs per row. Each component
			// adds NibblesHigh * NibblesLow entries in scan order. For example, Y at 2x2 and Cb
			// and Cr at 1x1 give predictors [0,0,0,0,1,2] and SpectralEnd 6.
			dataContainer.SetRestartInterval(MathHelper.CeilingDivide(dataContainer.GetScanHeader().GetWidth(), dataContainer.GetScanHeader().GetOriginX() * 8));
			GetDataContainer().GetFrame().SetSpectralEnd(0);
			for (int i = 0; i < GetDataContainer().GetFrame().componentIds.Length; i++)
			{
				int componentId = GetDataContainer().GetFrame().componentIds[i];
				int componentIndex = FindComponentIndex(componentId);
				NibbleRecord channel = GetDataContainer().GetScanHeader().GetChannels()[componentIndex];
				channel.SetLengthValue(channel.NibblesHigh() * channel.NibblesLow());
				channel.SetDepth(channel.NibblesHigh());
				channel.SetSpacing(channel.NibblesLow());
				int remaining = channel.LengthValue();
				while (remaining-- > 0)
				{
					int[] predictors = GetDataContainer().GetFrame().GetPredictors();
					JpegScanHeader frame = GetDataContainer().GetFrame();
					int position = frame.GetSpectralEnd();
					frame.SetSpectralEnd(position + 1);
					predictors[position] = componentIndex;
				}
			}
		}
		GetScanDecoder().ResetDecoder();
	}

	public void ConfigureRowLength()
	{
		// McuCount is the number of MCU rows. For example, height 75 with RowStride 2 gives
		// ceil(75 / 16) = 5.
		GetDataContainer().SetMcuCount(MathHelper.CeilingDivide(GetDataContainer().GetScanHeader().GetHeight(), GetDataContainer().GetScanHeader().GetRowStride() * 8));
		if (dataContainer.GetFrame().componentIds.Length > 1)
		{
			// ComponentCount multiplies the block-row start in the interleaved loops, where it is
			// 1. A single-component scan stores the component's NibblesLow instead.
			dataContainer.SetComponentCount(1);
			return;
		}
		int componentIndex = dataContainer.GetFrame().GetPredictors()[0];
		NibbleRecord channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
		dataContainer.SetComponentCount(channel.NibblesLow());
	}

	public void DecodeRegion(int startRow, int endRow, int lastRow, Rectangle region)
	{
		// The source's lock is held for the whole replay, so two regions can't rewind and read the
		// same source at once. The stores and caches are emptied so the buffered loops allocate
		// fresh ones sized for this band.
		lock (GetDataContainer().GetSource().SyncRoot())
		{
			compressedBlocks.Clear();
			trimmedBlocks.Clear();
			for (int i = 0; i < 10; i++)
			{
				insideBlocks[i] = null;
				outsideBlocks[i] = null;
			}
			GetDataContainer().GetSource().Reset();
			DecodeFrame(GetDataContainer().GetSource(), region, startRow, endRow, lastRow, decodeScans: true);
		}
	}

	public void NotifyRowsRead(int row, Rectangle area)
	{
		// Listeners are called in registration order while the list lock is held.
		lock (listeners)
		{
			for (int i = 0; i < listeners.Count; i++)
			{
				listeners[i].OnTileProgress(this, row, area);
			}
		}
	}

	public void NotifyLinesDecoded(int lines)
	{
		lock (listeners)
		{
			for (int i = 0; i < listeners.Count; i++)
			{
				listeners[i].OnTileReady(this, lines);
			}
		}
	}

	/// <summary>
	/// Finds the first channel whose ColorIndex equals the scan's component id and returns its
	/// position. If no channel matches, it throws a FrameworkException that wraps an
	/// ImageLoadException.
	/// </summary>
	private int FindComponentIndex(int componentId)
	{
		int result = 0;
		bool found = false;
		for (int i = 0; i < GetDataContainer().GetScanHeader().GetChannels().Length; i++)
		{
			if (GetDataContainer().GetScanHeader().GetChannels()[i].ColorIndex() == componentId)
			{
				result = i;
				found = true;
				break;
			}
		}
		if (!found)
		{
			throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.GetString(1522710822)));
		}
		return result;
	}

	/// <summary>
	/// The first time a key is seen, the block is stored in compressed form when TryCompress
	/// succeeds, or as a copy with trailing zeros trimmed when it doesn't. Later calls with the
	/// same key return the stored array and its flag. The flag tells readers whether to use
	/// Decompress or CopyPadded.
	/// </summary>
	private short[] GetCachedBlock(short[] block, out bool compressed)
	{
		long key = ReservedSlotA.ComputeKey(block);
		if (!compressedBlocks.ContainsKey(key) && !trimmedBlocks.ContainsKey(key))
		{
			if (ShortArrayTrimmer.TryCompress(block, out var compressedBlock))
			{
				compressedBlocks.Add(key, compressedBlock);
				compressed = true;
				return compressedBlock;
			}
			short[] trimmedBlock = ShortArrayTrimmer.TrimTrailingZeros(block);
			trimmedBlocks.Add(key, trimmedBlock);
			compressed = false;
			return trimmedBlock;
		}
		if (compressedBlocks.TryGetValue(key, out var cachedBlock))
		{
			compressed = true;
			return cachedBlock;
		}
		short[] result = trimmedBlocks[key];
		compressed = false;
		return result;
	}

	private void DecodeScan(int startRow, int endRow, int lastRow, Rectangle region)
	{
		// Decoding without a parsed scan header throws.
		if (!scanParsed)
		{
			throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.GetString(1522711020)));
		}
		ConfigureRowLength();
		if (dataContainer.GetFrame().componentIds.Length == 1)
		{
			if (GetDataContainer().GetScanHeader().IsIndexedType())
			{
				DecodeSingleComponentBufferedScan(startRow, endRow, lastRow, region);
			}
			else
			{
				DecodeSingleComponentScan(startRow, endRow, lastRow, region);
			}
		}
		else if (GetDataContainer().GetScanHeader().IsIndexedType())
		{
			DecodeInterleavedBufferedScan(startRow, endRow, lastRow, region);
		}
		else
		{
			DecodeInterleavedScan(startRow, endRow, lastRow, region);
		}
	}

	/// <summary>
	/// Decodes each MCU once, straight into the component planes, with no stored coefficients.
	/// Blocks whose block row falls outside a component's [firstRow, lastRow] band are decoded and
	/// then dropped.
	/// </summary>
	private void DecodeInterleavedScan(int startRow, int endRow, int lastRow, Rectangle region)
	{
		NibbleRecord[] channels = dataContainer.GetScanHeader().GetChannels();
		int[] componentIds = dataContainer.GetFrame().componentIds;
		int componentCount = componentIds.Length;
		int[] componentIndices = new int[componentCount];
		int[] firstRows = new int[componentCount];
		int[] lastRows = new int[componentCount];
		for (int i = 0; i < componentCount; i++)
		{
			int componentId = componentIds[i];
			int componentIndex = FindComponentIndex(componentId);
			componentIndices[i] = componentIndex;
			NibbleRecord channel = channels[componentIndex];
			// The band is counted in block rows. For example, startRow 2, endRow 3 and NibblesLow
			// 2 give block rows 4 to 7.
			firstRows[i] = startRow * channel.NibblesLow();
			lastRows[i] = (endRow + 1) * channel.NibblesLow() - 1;
		}
		short[][] blocks = new short[dataContainer.GetFrame().GetSpectralEnd()][];
		for (int j = 0; j < blocks.Length; j++)
		{
			blocks[j] = new short[64];
		}
		int bitDepth = dataContainer.GetScanHeader().GetBitDepth();
		IInterruptMonitor threadLocalInstance = InterruptMonitor.ThreadLocalInstance;
		int decodedCount = -1;
		int rowsPerMcu = dataContainer.GetComponentCount();
		int mcuRows = dataContainer.GetMcuCount();
		int mcusPerRow = dataContainer.GetRestartInterval();
		for (int mcuRow = 0; mcuRow < mcuRows; mcuRow++)
		{
			if (threadLocalInstance != null && threadLocalInstance.IsInterrupted)
			{
				throw new OperationInterruptedException(StringTable.GetString(1523010674));
			}
			for (int mcuColumn = 0; mcuColumn < mcusPerRow; mcuColumn++)
			{
				// decodedCount starts at -1, so the first MCU uses the arrays just allocated.
				// After that, each MCU gets new zeroed arrays for the blocks the last DecodeBlock
				// call filled.
				if (decodedCount > 0)
				{
					for (int m = 0; m < decodedCount; m++)
					{
						blocks[m] = new short[64];
					}
				}
				decodedCount = scanDecoder.DecodeBlock(blocks);
				// A return of -1 from DecodeBlock ends the scan early, with the rows written so
				// far kept.
				if (decodedCount == -1)
				{
					return;
				}
				int blockIndex = 0;
				for (int n = 0; n < componentCount; n++)
				{
					int componentIndex = componentIndices[n];
					NibbleRecord channel = channels[componentIndex];
					byte[] data = GetComponentData()[componentIndex];
					int firstRow = firstRows[n];
					int lastBlockRow = lastRows[n];
					int verticalBlocks = channel.Spacing();
					int horizontalBlocks = channel.Depth();
					// For example, mcuRow 3 with ComponentCount 1 and Spacing 2 starts at block
					// row 6.
					int rowStart = mcuRow * rowsPerMcu * verticalBlocks;
					int columnStart = mcuColumn * horizontalBlocks;
					int blockRow = rowStart;
					for (int y = 0; y < verticalBlocks; y++)
					{
						int blockColumn = columnStart;
						for (int x = 0; x < horizontalBlocks; x++)
						{
							short[] block;
							if (blockRow < firstRow || blockRow > lastBlockRow)
							{
								// A skipped block still advances blockIndex, so the following
								// blocks stay matched to the MCU order.
								blockIndex++;
							}
							else
							{
								block = blocks[blockIndex++];
								// Only 8-bit and 12-bit samples are stored. Any other depth throws
								// NotSupportedException.
								if (bitDepth == 8)
								{
									StoreBlock8Bit(block, blockRow, blockColumn, firstRow, channel, data);
								}
								else
								{
									if (bitDepth != 12)
									{
										throw new NotSupportedException(StringTable.GetString(1522710973));
									}
									StoreBlock12Bit(block, blockRow, blockColumn, firstRow, channel, data);
								}
								blockColumn++;
							}
						}
						blockRow++;
					}
				}
			}
		}
	}

	/// <summary>
	/// For each MCU, it first loads each block's stored coefficients from the inside or outside
	/// store into the working arrays. DecodeBlock then refines them, and the results go back
	/// through GetCachedBlock. When every block of a requested MCU row has been stored in this
	/// scan, that row's pixels are written.
	/// </summary>
	private unsafe void DecodeInterleavedBufferedScan(int startRow, int endRow, int lastRow, Rectangle region)
	{
		int componentCount = GetDataContainer().GetFrame().componentIds.Length;
		int[] firstRows = new int[componentCount];
		int[] lastRows = new int[componentCount];
		int[] componentIndices = new int[componentCount];
		int[] splitRows = new int[componentCount];
		int[] outsideOffsets = new int[componentCount];
		int rowCount = endRow - startRow + 1;
		long blocksPerRow = 0L;
		long[] rowBlockCounts = new long[rowCount];
		for (int i = 0; i < componentCount; i++)
		{
			int componentIndex = FindComponentIndex(GetDataContainer().GetFrame().componentIds[i]);
			componentIndices[i] = componentIndex;
			NibbleRecord channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
			short[][][] inside = insideBlocks[componentIndex];
			BitArray[] insideFlags = insideBlockFlags[componentIndex];
			if (inside == null)
			{
				// The inside store has NibblesLow * rowCount block rows and NibblesHigh *
				// MCUs-per-row columns. It is allocated only while its slot is null, so later
				// scans of the same region reuse it.
				BlockAllocator.Allocate(channel.NibblesLow() * rowCount, channel.NibblesHigh() * dataContainer.GetRestartInterval(), out inside, out insideFlags);
				insideBlocks[componentIndex] = inside;
				insideBlockFlags[componentIndex] = insideFlags;
			}
			short[][][] outside = outsideBlocks[componentIndex];
			BitArray[] outsideFlags = outsideBlockFlags[componentIndex];
			if (outside == null)
			{
				// The outside store covers the remaining McuCount - rowCount MCU rows.
				BlockAllocator.Allocate(channel.NibblesLow() * (dataContainer.GetMcuCount() - rowCount), channel.NibblesHigh() * dataContainer.GetRestartInterval(), out outside, out outsideFlags);
				outsideBlocks[componentIndex] = outside;
				outsideBlockFlags[componentIndex] = outsideFlags;
			}
			// Counts the blocks that one MCU row holds across all of the scan's components. For
			// example, factors 2x2, 1x1 and 1x1 with 7 MCUs per row give (4 + 1 + 1) * 7 = 42.
			blocksPerRow += channel.NibblesLow() * channel.NibblesHigh() * dataContainer.GetRestartInterval();
			int blockRowsPerMcu = channel.NibblesLow();
			firstRows[i] = startRow * channel.NibblesLow();
			lastRows[i] = endRow * channel.NibblesLow() + blockRowsPerMcu - 1;
			// Block rows at or below splitRow map straight into the outside store. Rows above the
			// band are shifted down by outsideOffset and then up by firstRow. For example,
			// firstRow 4, lastRow 7 and lastRow argument 5 give splitRow 3 and outsideOffset 8, so
			// block rows 0 to 3 and 8 to 11 map to outside rows 0 to 7.
			splitRows[i] = ((firstRows[i] <= 0) ? firstRows[i] : (firstRows[i] - 1));
			outsideOffsets[i] = ((lastRows[i] < lastRow * channel.NibblesLow() + blockRowsPerMcu - 1) ? (lastRows[i] + 1) : lastRows[i]);
		}
		short[][] blocks = new short[dataContainer.GetFrame().GetSpectralEnd()][];
		for (int j = 0; j < blocks.Length; j++)
		{
			blocks[j] = new short[64];
		}
		int bitDepth = dataContainer.GetScanHeader().GetBitDepth();
		IInterruptMonitor threadLocalInstance = InterruptMonitor.ThreadLocalInstance;
		int decodedCount = -1;
		for (int mcuRow = 0; mcuRow < dataContainer.GetMcuCount(); mcuRow++)
		{
			if (threadLocalInstance != null && threadLocalInstance.IsInterrupted)
			{
				throw new OperationInterruptedException(StringTable.GetString(1523010674));
			}
			for (int mcuColumn = 0; mcuColumn < dataContainer.GetRestartInterval(); mcuColumn++)
			{
				// decodedCount equals the full block count after each MCU, so every working array
				// is replaced. An empty store slot therefore leaves its block zeroed.
				if (decodedCount > 0)
				{
					for (int m = 0; m < decodedCount; m++)
					{
						blocks[m] = new short[64];
					}
				}
				int blockIndex = 0;
				for (int n = 0; n < componentIndices.Length; n++)
				{
					int componentIndex = componentIndices[n];
					NibbleRecord channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
					short[][][] inside = insideBlocks[componentIndex];
					BitArray[] insideFlags = insideBlockFlags[componentIndex];
					short[][][] outside = outsideBlocks[componentIndex];
					BitArray[] outsideFlags = outsideBlockFlags[componentIndex];
					int verticalBlocks = channel.Spacing();
					int horizontalBlocks = channel.Depth();
					int firstRow = firstRows[n];
					int lastBlockRow = lastRows[n];
					int rowStart = mcuRow * dataContainer.GetComponentCount() * verticalBlocks;
					int columnStart = mcuColumn * horizontalBlocks;
					int blockRow = rowStart;
					for (int y = 0; y < verticalBlocks; y++)
					{
						int blockColumn = columnStart;
						for (int x = 0; x < horizontalBlocks; x++)
						{
							short[] block = blocks[blockIndex++];
							fixed (short* target = block)
							{
								if (blockRow >= firstRow && blockRow <= lastBlockRow)
								{
									short[] stored = inside[blockRow - firstRow][blockColumn];
									if (stored != null)
									{
										if (insideFlags[blockRow - firstRow][blockColumn])
										{
											ShortArrayTrimmer.Decompress(stored, target);
										}
										else
										{
											ShortArrayTrimmer.CopyPadded(stored, 64, target);
										}
									}
								}
								else
								{
									int offset = ((blockRow > splitRows[n]) ? outsideOffsets[n] : 0);
									int outsideRow = ((blockRow <= splitRows[n]) ? (blockRow - offset) : (blockRow - offset + firstRows[n]));
									short[] stored = outside[outsideRow][blockColumn];
									if (stored != null)
									{
										if (outsideFlags[outsideRow][blockColumn])
										{
											ShortArrayTrimmer.Decompress(stored, target);
										}
										else
										{
											ShortArrayTrimmer.CopyPadded(stored, 64, target);
										}
									}
								}
							}
							blockColumn++;
						}
						blockRow++;
					}
				}
				// A return of -1 from DecodeBlock ends the scan. Blocks stored for earlier MCUs
				// stay in place for later scans.
				if (scanDecoder.DecodeBlock(blocks) == -1)
				{
					return;
				}
				decodedCount = blockIndex;
				blockIndex = 0;
				for (int n = 0; n < componentIndices.Length; n++)
				{
					int componentIndex = componentIndices[n];
					NibbleRecord channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
					short[][][] inside = insideBlocks[componentIndex];
					BitArray[] insideFlags = insideBlockFlags[componentIndex];
					short[][][] outside = outsideBlocks[componentIndex];
					BitArray[] outsideFlags = outsideBlockFlags[componentIndex];
					int verticalBlocks = channel.Spacing();
					int horizontalBlocks = channel.Depth();
					int firstRow = firstRows[n];
					int lastBlockRow = lastRows[n];
					int rowStart = mcuRow * dataContainer.GetComponentCount() * verticalBlocks;
					int columnStart = mcuColumn * horizontalBlocks;
					int blockRow = rowStart;
					for (int y = 0; y < verticalBlocks; y++)
					{
						int blockColumn = columnStart;
						for (int x = 0; x < horizontalBlocks; x++)
						{
							short[] decoded = blocks[blockIndex++];
							bool compressed;
							short[] cached = GetCachedBlock(decoded, out compressed);
							if (blockRow >= firstRow && blockRow <= lastBlockRow)
							{
								inside[blockRow - firstRow][blockColumn] = cached;
								insideFlags[blockRow - firstRow][blockColumn] = compressed;
								// rowBlockCounts is local to this call, so a row is written once
								// per scan, when its count first reaches blocksPerRow.
								int rowSlot = (blockRow - firstRow) / channel.NibblesLow();
								rowBlockCounts[rowSlot]++;
								if (rowBlockCounts[rowSlot] >= blocksPerRow)
								{
									int mcuRowIndex = blockRow / channel.NibblesLow();
									int mcuHeight = 8 * GetDataContainer().GetScanHeader().GetRowStride();
									int firstMcuRow = region.Y / mcuHeight;
									// The row area is clipped to the region. For example, with MCU
									// height 16 and a region at Y 20 with height 40, MCU row 1
									// gives top 20 and height 12, and MCU row 2 gives top 32 and
									// height 16. If MCU row 3 is lastRow, it gives top 48 and
									// height 60 - 48 = 12.
									int top = ((mcuRowIndex == firstMcuRow) ? region.Y : (mcuRowIndex * mcuHeight));
									int height = mcuHeight;
									if (mcuRowIndex == lastRow)
									{
										height = ((mcuRowIndex == firstMcuRow) ? (region.Bottom - region.Y) : (region.Bottom - mcuRowIndex * mcuHeight));
									}
									else if (mcuRowIndex == firstMcuRow)
									{
										height = (mcuRowIndex + 1) * mcuHeight - region.Y;
									}
									Rectangle rowArea = new Rectangle(region.X, top, region.Width, height);
									if (bitDepth == 8)
									{
										WriteRows8Bit(firstRows, mcuRowIndex, rowArea);
									}
									else
									{
										if (bitDepth != 12)
										{
											throw new NotSupportedException(StringTable.GetString(1522710973));
										}
										WriteRows12Bit(firstRows, mcuRowIndex, rowArea);
									}
								}
							}
							else
							{
								int offset = ((blockRow > splitRows[n]) ? outsideOffsets[n] : 0);
								int outsideRow = ((blockRow <= splitRows[n]) ? (blockRow - offset) : (blockRow - offset + firstRows[n]));
								outside[outsideRow][blockColumn] = cached;
								outsideFlags[outsideRow][blockColumn] = compressed;
							}
							blockColumn++;
						}
						blockRow++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Decodes every block of the component's full grid, WidthValue rows by Code columns, in order
	/// so the bitstream stays in step. Only blocks inside the requested band are stored. One array
	/// is cleared and reused for each block, and the return value of DecodeBlock is not checked.
	/// </summary>
	private void DecodeSingleComponentScan(int startRow, int endRow, int lastRow, Rectangle region)
	{
		int componentIndex = dataContainer.GetFrame().GetPredictors()[0];
		NibbleRecord channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
		byte[] data = GetComponentData()[componentIndex];
		int blockRowsPerMcu = channel.NibblesLow();
		int firstRow = startRow * channel.NibblesLow();
		int lastBlockRow = endRow * channel.NibblesLow() + blockRowsPerMcu - 1;
		int bitDepth = dataContainer.GetScanHeader().GetBitDepth();
		short[][] blocks = new short[1][];
		int rowCount = channel.WidthValue();
		int columnCount = channel.Code;
		short[] block = new short[64];
		blocks[0] = block;
		for (int blockRow = 0; blockRow < rowCount; blockRow++)
		{
			for (int blockColumn = 0; blockColumn < columnCount; blockColumn++)
			{
				Array.Clear(block, 0, block.Length);
				scanDecoder.DecodeBlock(blocks);
				if (blockRow < firstRow || blockRow > lastBlockRow)
				{
					continue;
				}
				if (bitDepth == 8)
				{
					StoreBlock8Bit(block, blockRow, blockColumn, firstRow, channel, data);
					continue;
				}
				if (bitDepth != 12)
				{
					throw new NotSupportedException(StringTable.GetString(1522710973));
				}
				StoreBlock12Bit(block, blockRow, blockColumn, firstRow, channel, data);
			}
		}
	}

	/// <summary>
	/// Buffered form of the single-component loop, with the same store, mapping and row-writing
	/// scheme as the interleaved buffered loop. firstRows is filled for every channel because the
	/// row writers take the whole array. slot ends up equal to componentIndex.
	/// </summary>
	private unsafe void DecodeSingleComponentBufferedScan(int startRow, int endRow, int lastRow, Rectangle region)
	{
		int channelCount = GetDataContainer().GetScanHeader().GetChannels().Length;
		int[] firstRows = new int[channelCount];
		int componentIndex = dataContainer.GetFrame().GetPredictors()[0];
		int slot = 0;
		NibbleRecord channel = null;
		for (int i = 0; i < channelCount; i++)
		{
			if (i == componentIndex)
			{
				slot = i;
			}
			channel = dataContainer.GetScanHeader().GetChannels()[i];
			firstRows[i] = startRow * channel.NibblesLow();
		}
		int rowCount = endRow - startRow + 1;
		long[] expectedCounts = new long[rowCount];
		long[] rowBlockCounts = new long[rowCount];
		channel = dataContainer.GetScanHeader().GetChannels()[componentIndex];
		for (int row = startRow; row <= endRow; row++)
		{
			// Each requested MCU row expects NibblesLow * Code blocks. lastRow expects EndOffset *
			// Code instead, because the final MCU row may have fewer block rows. For example, 7
			// block rows with factor 2 give EndOffset 1.
			expectedCounts[row - startRow] = ((row == lastRow) ? (channel.EndOffset() * channel.Code) : (channel.NibblesLow() * channel.Code));
		}
		short[][][] inside = insideBlocks[componentIndex];
		BitArray[] insideFlags = insideBlockFlags[componentIndex];
		if (inside == null)
		{
			BlockAllocator.Allocate(channel.NibblesLow() * rowCount, channel.NibblesHigh() * dataContainer.GetRestartInterval(), out inside, out insideFlags);
			insideBlocks[componentIndex] = inside;
			insideBlockFlags[componentIndex] = insideFlags;
		}
		short[][][] outside = outsideBlocks[componentIndex];
		BitArray[] outsideFlags = outsideBlockFlags[componentIndex];
		if (outside == null)
		{
			// The outside store here has lastRow + 1 - rowCount MCU rows of blocks.
			BlockAllocator.Allocate(channel.NibblesLow() * (lastRow + 1 - rowCount), channel.NibblesHigh() * dataContainer.GetRestartInterval(), out outside, out outsideFlags);
			outsideBlocks[componentIndex] = outside;
			outsideBlockFlags[componentIndex] = outsideFlags;
		}
		int blockRowsPerMcu = channel.NibblesLow();
		firstRows[slot] = startRow * channel.NibblesLow();
		int lastBlockRow = endRow * channel.NibblesLow() + blockRowsPerMcu - 1;
		int splitRow = ((firstRows[slot] <= 0) ? firstRows[slot] : (firstRows[slot] - 1));
		int outsideOffset = ((lastBlockRow < lastRow * channel.NibblesLow() + blockRowsPerMcu - 1) ? (lastBlockRow + 1) : lastBlockRow);
		int bitDepth = dataContainer.GetScanHeader().GetBitDepth();
		short[][] blocks = new short[1][];
		for (int blockRow = 0; blockRow < channel.WidthValue(); blockRow++)
		{
			for (int blockColumn = 0; blockColumn < channel.Code; blockColumn++)
			{
				// Each block gets a new array that is loaded from its store slot, refined by
				// DecodeBlock and then cached. The return value of DecodeBlock is not checked.
				short[] block = new short[64];
				blocks[0] = block;
				int firstRow = firstRows[slot];
				fixed (short* target = block)
				{
					if (blockRow >= firstRow && blockRow <= lastBlockRow)
					{
						short[] stored = inside[blockRow - firstRows[slot]][blockColumn];
						if (stored != null)
						{
							if (insideFlags[blockRow - firstRows[slot]][blockColumn])
							{
								ShortArrayTrimmer.Decompress(stored, target);
							}
							else
							{
								ShortArrayTrimmer.CopyPadded(stored, 64, target);
							}
						}
					}
					else
					{
						int offset = ((blockRow <= splitRow) ? 0 : outsideOffset);
						int outsideRow = ((blockRow <= splitRow) ? (blockRow - offset) : (blockRow - offset + firstRows[slot]));
						short[] stored = outside[outsideRow][blockColumn];
						if (stored != null)
						{
							if (outsideFlags[outsideRow][blockColumn])
							{
								ShortArrayTrimmer.Decompress(stored, target);
							}
							else
							{
								ShortArrayTrimmer.CopyPadded(stored, 64, target);
							}
						}
					}
				}
				scanDecoder.DecodeBlock(blocks);
				short[] decoded = blocks[0];
				bool compressed;
				short[] cached = GetCachedBlock(decoded, out compressed);
				if (blockRow >= firstRows[slot] && blockRow <= lastBlockRow)
				{
					inside[blockRow - firstRows[slot]][blockColumn] = cached;
					insideFlags[blockRow - firstRows[slot]][blockColumn] = compressed;
					int rowSlot = (blockRow - firstRows[slot]) / channel.NibblesLow();
					rowBlockCounts[rowSlot]++;
					if (rowBlockCounts[rowSlot] >= expectedCounts[rowSlot])
					{
						int mcuRowIndex = blockRow / channel.NibblesLow();
						int mcuHeight = 8 * GetDataContainer().GetScanHeader().GetRowStride();
						int firstMcuRow = region.Y / mcuHeight;
						int top = ((mcuRowIndex == firstMcuRow) ? region.Y : (mcuRowIndex * mcuHeight));
						int height = mcuHeight;
						if (mcuRowIndex == lastRow)
						{
							height = ((mcuRowIndex == firstMcuRow) ? (region.Bottom - region.Y) : (region.Bottom - mcuRowIndex * mcuHeight));
						}
						else if (mcuRowIndex == firstMcuRow)
						{
							height = (mcuRowIndex + 1) * mcuHeight - region.Y;
						}
						Rectangle rowArea = new Rectangle(region.X, top, region.Width, height);
						if (bitDepth == 8)
						{
							WriteRows8Bit(firstRows, mcuRowIndex, rowArea);
						}
						else
						{
							if (bitDepth != 12)
							{
								throw new NotSupportedException(StringTable.GetString(1522710973));
							}
							WriteRows12Bit(firstRows, mcuRowIndex, rowArea);
						}
					}
				}
				else
				{
					int offset = ((blockRow <= splitRow) ? 0 : outsideOffset);
					int outsideRow = ((blockRow <= splitRow) ? (blockRow - offset) : (blockRow - offset + firstRows[slot]));
					outside[outsideRow][blockColumn] = cached;
					outsideFlags[outsideRow][blockColumn] = compressed;
				}
			}
		}
	}
}
