/*
 * Encodes per-channel sample buffers into a baseline or progressive JPEG bitstream, one horizontal
 * band at a time, so only a bounded slice of each channel is held in memory. The constructor picks
 * a band height from a memory budget and allocates one short buffer per channel. ConfigureFrame
 * builds the frame header, component descriptors, tables and scan list, with a private stream, bit
 * writer, codec, quantizer and ScanState for each scan. Each EncodeScans call walks every scan
 * over the next band: PrepareScan sets that scan's MCU geometry, GetMcuBlocks cuts 8x8 blocks, and
 * quantizer and codec consume them. In Analyze mode the same walk gathers entropy tables for
 * CollectEntropyTables, and GetOptimizedQuantTables is a separate band-by-band pass that feeds
 * forward-DCT blocks to RdOptimizer2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Multithreading;

internal sealed class JpegEncoder : DisposableObject {
	/// <summary>
	/// Supplies the memory limit that sizes the band buffers and is released in
	/// ReleaseManagedResources; BlockKind.Default is used when the constructor receives null.
	/// </summary>
	private readonly BlockKind blockKind;
	/// <summary>
	/// One buffer per channel holding the current band on the full block grid: each block row is
	/// blockColumns*8 samples wide and 8 lines tall, so a band of rowsPerPass block rows takes
	/// rowsPerPass*blockColumns*64 shorts. Indices into it are absolute sample positions minus the
	/// scan's BufferOffset, or minus rdBufferOffset in the optimizer pass.
	/// </summary>
	private short[][] coefficients;
	private Rectangle sourceBounds;
	/// <summary>
	/// Rebuilt by PrepareScan for every scan; GetMcuBlocks takes per-component block writers from
	/// it, so it must match the current ScanIndex.
	/// </summary>
	private ScanEncoder scanEncoder;
	/// <summary>
	/// False only for 8-bit baseline grayscale and YCbCr; when true, Analyze passes gather per-scan
	/// tables and Encode passes install them.
	/// </summary>
	private bool optimizeHuffman;
	private JpegOptions options;
	private JpegFrame frame;
	/// <summary>
	/// MCU rows in the image, ceil(height / (GetDepth()*8)); it clamps the last band of scans that
	/// are walked by MCU rows.
	/// </summary>
	private int mcuRows;
	private EncodeMode mode;
	private RdOptimizer2 rdOptimizer;
	/// <summary>
	/// Progress of GetOptimizedQuantTables across calls, kept apart from ScanState so the optimizer
	/// pass and the encode passes advance independently.
	/// </summary>
	private int rdBufferOffset;
	private int rdRowsDone;
	/// <summary>
	/// Set at the end of the first EncodeScans call, so quantizer tables, codec reset and scan
	/// headers happen once rather than once per band.
	/// </summary>
	private bool tablesWritten;
	/// <summary>
	/// Static factories, created lazily and shared by every instance; each yields 64-short blocks
	/// for the pools built in EncodeScans and GatherScanTables.
	/// </summary>
	private static Provider<short[]> blockProvider;
	private static Provider<short[]> analysisBlockProvider;

	/// <summary>
	/// Encode-mode constructor: blocks are quantized and entropy-coded, and the finished scans are
	/// appended to output.
	/// </summary>
	public JpegEncoder(Rectangle bounds, JpegOptions jpegOptions, BigEndianStreamContainer output, 
	PixelDataFormat pixelFormat, List<EntropyTable[]> entropyTables, BlockKind kind) 
	: this(bounds, jpegOptions, output, pixelFormat, EncodeMode.Encode, entropyTables, kind) { 
	} 

	/// <summary>
	/// Analyze-mode constructor with no output writer; when optimizeHuffman is set, EncodeScans
	/// only gathers entropy tables, which CollectEntropyTables returns for a later Encode-mode
	/// encoder.
	/// </summary>
	public JpegEncoder(Rectangle bounds, JpegOptions jpegOptions, 
	PixelDataFormat pixelFormat, List<EntropyTable[]> entropyTables, BlockKind kind)
	: this(bounds, jpegOptions, pixelFormat, EncodeMode.Analyze, entropyTables, kind) {
	}

	public JpegEncoder(Rectangle bounds, JpegOptions jpegOptions, BigEndianStreamContainer output, 
	PixelDataFormat pixelFormat, EncodeMode encodeMode, List<EntropyTable[]> entropyTables, 
	BlockKind kind) : this(bounds, jpegOptions, pixelFormat, encodeMode, entropyTables, kind) {
		// The frame writer's stream is the destination CopyScansToOutput appends to; the codecs
		// write into their own per-scan bit writers, not this one.
		frame.SetWriter(new BitWriter(output)); 
	}

	/// <summary>
	/// Field initializers run before the body of each constructor that does not chain to this(...),
	/// so these lists exist when ConfigureFrame fills them. All of them are indexed by scan: the
	/// quantizer, codec, stream, container, bit writer and state of scan n sit at index n.
	/// </summary>
	private List<JpegBlockQuantizer> quantizers = new List<JpegBlockQuantizer>(); 
	private List<JpegCodecBase> codecs = new List<JpegCodecBase>(); 
	/// <summary>
	/// rowsPerPass counts block rows held per band; columnsPerPass counts MCU rows per band
	/// (rowsPerPass = GetDepth()*columnsPerPass) and is compared against mcuRows.
	/// </summary>
	private int rowsPerPass = 1; 
	private int columnsPerPass = 1; 
	private List<BigEndianStreamContainer> scanStreams = new List<BigEndianStreamContainer>();
	private List<StreamContainer> scanContainers = new List<StreamContainer>(); 
	private List<BitWriter> bitWriters = new List<BitWriter>(); 
	private List<JpegEncoder.ScanState> scanStates = new List<JpegEncoder.ScanState>(); 

	/// <summary>
	/// Sizes the band from a memory budget. Example: blockRows 100, blockColumns 50 and 3 channels
	/// give bufferSize 640000 and totalSize 3840000; with memoryLimit 1000000, CeilDivide yields 4
	/// passes. With GetDepth() 2, that gives columnsPerPass 100/(4*2) = 12 and rowsPerPass 24, so
	/// each channel gets 24*50*64 = 76800 shorts.
	/// </summary>
	public JpegEncoder(Rectangle bounds, JpegOptions jpegOptions, 
	PixelDataFormat pixelFormat, EncodeMode encodeMode, List<EntropyTable[]> entropyTables, BlockKind kind) { 
		sourceBounds = bounds; 
		mode = encodeMode; 
		// ConfigureFrame must run first because it sets the block rows and columns that the sizing
		// below reads.
		ConfigureFrame(jpegOptions, entropyTables); 
		coefficients = new short[pixelFormat.ChannelsCount][];
		blockKind = kind != null ? kind : BlockKind.Default; 
		// The budget is half of what blockKind reports; minimalSize and minimalTotal give the
		// floor for a band of GetDepth() block rows.
		int memoryLimit = (int)blockKind.GetMemoryLimit(this) / 2;
		int minimalSize = frame.GetFrameHeader().GetDepth() * GetFrame().GetBlockColumns() * 64 * 2; 
		int minimalTotal = minimalSize * pixelFormat.ChannelsCount;
		long bufferSize = minimalSize; 
		for (bool allocated = false; !allocated; ) {
			try {
				bufferSize = GetFrame().GetBlockRows() * GetFrame().GetBlockColumns() * 64 * 2;
				long totalSize = bufferSize * pixelFormat.ChannelsCount * 2L; 
				long passes = ByteComparer.CeilDivide(totalSize, memoryLimit);
				// With a single pass, columnsPerPass becomes GetBlockRows() and the band spans
				// GetDepth()*GetBlockRows() block rows, so the whole image fits in one call.
				if (passes > 1)
				{
					columnsPerPass = Math.Max(1, GetFrame().GetBlockRows() / ((int)passes * frame.GetFrameHeader().GetDepth()));
					rowsPerPass = frame.GetFrameHeader().GetDepth() * columnsPerPass;
					bufferSize = rowsPerPass * GetFrame().GetBlockColumns() * 64;
				}
				else
				{
					columnsPerPass = GetFrame().GetBlockRows();
					rowsPerPass = frame.GetFrameHeader().GetDepth() * columnsPerPass;
					bufferSize = rowsPerPass * GetFrame().GetBlockColumns() * 64;
				}

				for (var i = 0; i < pixelFormat.ChannelsCount; i++)
				{
					GetCoefficients()[i] = new short[bufferSize];                        
				}
				 
				allocated = true;
			}
			catch (OutOfMemoryException ex) {
				// Gives up when the band is already one MCU row tall or at the floor size.
				// Otherwise the budget is halved, never below minimalTotal, and the sizing is
				// recomputed; arrays from the failed attempt are replaced on the retry.
				if (columnsPerPass == 1 || bufferSize == minimalSize) {
					throw new FrameworkException(StringTable.DecodeString(2109625617), ex);
				}
				memoryLimit = Math.Max(memoryLimit >> 1, minimalTotal);
			}
		}
	}

	/// <summary>
	/// Builds an encoder with a new mode and table set over the same data. Array.Copy on the jagged
	/// array copies the inner array references, so both encoders use the same channel buffers, and
	/// the pass sizes are taken over so band boundaries line up. The frame, scans, streams and
	/// ScanState progress all come fresh from ConfigureFrame.
	/// </summary>
	public JpegEncoder(JpegEncoder source, JpegOptions jpegOptions, BigEndianStreamContainer output, 
	List<EntropyTable[]> entropyTables, EncodeMode encodeMode) {
		sourceBounds = source.sourceBounds; 
		mode = encodeMode; 
		ConfigureFrame(jpegOptions, entropyTables); 
		coefficients = new short[source.GetCoefficients().Length][]; 
		Array.Copy(source.GetCoefficients(), coefficients, source.GetCoefficients().Length); 
		blockKind = source.blockKind; 
		columnsPerPass = source.columnsPerPass; 
		rowsPerPass = source.rowsPerPass; 
		frame.SetWriter(new BitWriter(output));
	}

	/// <summary>
	/// Deep-copies each scan's gathered tables in scan order. Scans with null Tables are skipped,
	/// so if any scan lacks tables the list is shorter than the scan count, and ConfigureFrame on a
	/// receiving encoder then ignores it.
	/// </summary>
	public List<EntropyTable[]> CollectEntropyTables() {
		var result = new List<EntropyTable[]>(); 
		for (var scan = 0; scan < GetFrame().GetScans().Count; scan++) {
			var tables = scanStates[scan].Tables; 
			if (tables != null) {
				var copies = new EntropyTable[tables.Length]; 
				int count = tables.Length; 
				for (var i = 0; i < count; ++i) {
					copies[i] = tables[i].CreateCopy(); 
				}
				 
				result.Add(copies);
			}
		}
		  
		return result;
	}

	public int GetColumnsPerPass() {
		return columnsPerPass;
	}

	public int GetRowsPerPass() {
		return rowsPerPass;
	}

	public JpegFrame GetFrame() {
		return frame;
	}

	public void SetFrame(JpegFrame value) {
		frame = value;
	}

	public short[][] GetCoefficients() {
		return coefficients;
	}

	public Rectangle GetSourceBounds() {
		return sourceBounds;
	}

	public void SetSourceBounds(Rectangle value) {
		sourceBounds = value;
	}

	public JpegOptions GetOptions() {
		return options; 
	}

	/// <summary>
	/// Each call consumes the next band of every scan and advances its ScanState, so calls must
	/// follow band order. blockRows here is ceil(height/8), the unpadded count that
	/// ScanState.RowsDone is compared to.
	/// </summary>
	public void EncodeScans(BigEndianStreamContainer output) {
		int blockRows = BitMath2.CeilDivide(frame.GetFrameHeader().GetYOffset(), 8); 
		if (blockProvider == null) {
			blockProvider = new Provider<short[]>(CreateBlock);
		}

		// New pools are created on each call; blocks come from blockProvider at exactly 64 shorts,
		// while sample arrays may be longer than requested.
		IBufferPool<short[]> blockPool = ArrayPoolBase<short[]>.CreateWithFactory(ArrayPoolMode.ExactSize, blockProvider); 
		IBufferPool<short> samplePool = ArrayPoolBase<short>.Create(ArrayPoolMode.ExactOrGreaterSize); 
		// ScanIndex is shared state: PrepareScan, GetMcuBlocks and GatherScanTables all read the
		// current scan through it.
		frame.ScanIndex = 0; 
		while (frame.ScanIndex < frame.GetScans().Count) { 
			PrepareScan(); 
			if (mode == EncodeMode.Encode) { 
				var scan = frame.GetScans()[frame.ScanIndex];
				var quantizer = quantizers[frame.ScanIndex]; 
				var codec = codecs[frame.ScanIndex]; 
				// Only on the first call. PrepareScan has already written pending entropy tables
				// into this scan's stream, so the scan header follows them.
				if (!tablesWritten) {
					quantizer.BuildTables(); 
					codec.ResetState(); 
					var stream = scanStreams[frame.ScanIndex]; 
					ScanHeader.Write(stream, GetFrame().GetFrameHeader(), GetFrame().GetScans()[frame.ScanIndex]);
				}

				var state = scanStates[frame.ScanIndex]; 
				// Clamps the final band. Example: mcuRows 5, columnsPerPass 2 and McuRowsDone 4
				// give mcuCount 1; blockRows 10, rowsPerPass 4 and RowsDone 8 give rowCount 2.
				var mcuCount = state.McuRowsDone + columnsPerPass > mcuRows ? mcuRows - state.McuRowsDone : columnsPerPass;
				var rowCount = state.RowsDone + rowsPerPass > blockRows ? blockRows - state.RowsDone : rowsPerPass;
				// Interleaved scans, and single-component scans of a custom-format header whose
				// component has fewer block rows than the frame, are walked by MCU rows; others by
				// block rows. Example: GetBlockRows() 10 over GetPosition() 5 gives factor 2, so
				// such a scan uses McuRowsDone.
				var interleaved = scan.componentIds.Length > 1; 
				if (!interleaved && frame.GetFrameHeader().HasCustomFormat()) {
					var component = frame.GetFrameHeader().GetEntries()[scan.componentIds[0]];
					var verticalFactor = frame.GetBlockRows() / component.GetPosition();
					if (verticalFactor > 1) {
						interleaved = true;
					}
				}

				var start = interleaved ? state.McuRowsDone : state.RowsDone;
				var end = interleaved ? start + mcuCount : start + rowCount; 
				var monitor = InterruptMonitor.ThreadLocalInstance;
				for (var row = start; row < end; row++) {
					if (monitor != null && monitor.IsInterrupted) {
						throw new OperationInterruptedException(StringTable.DecodeString(2109497000)); 
					}
					 
					// PrepareScan set GetHeight() to this scan's MCU count across, so the inner
					// loop covers one MCU row.
					for (var column = 0; column < frame.GetFrameHeader().GetHeight(); column++) {
						var blocks = GetMcuBlocks(column, row, blockPool, samplePool); 
						var quantized = quantizer.Quantize(blocks); 
						codec.EncodeBlocks(quantized); 
					} 
				}
				 
				// BufferOffset grows by the samples of the rows just done (rowCount*8 lines of
				// blockColumns*8), so the next band's absolute indices map back to the start of
				// the buffer.
				state.BufferOffset += rowCount * GetFrame().GetBlockColumns() * 64; 
				state.McuRowsDone += mcuCount; 
				state.RowsDone += rowCount; 
				// The codec is finished only after the last block row; earlier bands leave it open
				// for the next call.
				if (state.RowsDone == blockRows) { 
					codec.Finish(); 
				} 
			} 

			frame.ScanIndex++;
		} 

		// Set even in Analyze mode, so scan headers are written only on an instance's first call.
		tablesWritten = true; 
		// Scan 0's progress stands for all scans: once its final band is done, the scan streams
		// are concatenated to the output.
		if (scanStates[0].RowsDone == blockRows) { 
			CopyScansToOutput(); 
		} 
	} 

	/// <summary>
	/// Feeds one band of every component through ForwardDct into RdOptimizer2 and returns null
	/// until rdRowsDone reaches GetBlockRows(). It then returns the optimized tables for blockCount
	/// blocks and blockCount*64 coefficients. Unlike EncodeScans, it clamps against the padded
	/// GetBlockRows() and reads blocks through GetBlock using rdBufferOffset.
	/// </summary>
	public Aspose.PSD.FileFormats.Jpeg.RdOptimizer.OptimizedQTables GetOptimizedQuantTables() {
		int component, row, column, rowCount, blockCount; 
		int channels = GetCoefficients().GetLength(0); 
		// The component count is set from the number of channel buffers before the optimizer is
		// created, so its settings match coefficients.
		frame.GetOptions().RdOptSettings.SetComponentCount(channels); 
		if (rdOptimizer == null) {
			rdOptimizer = new RdOptimizer2(frame.GetOptions().RdOptSettings);
		}

		var dct = new ForwardDct(); 
		// Example: rowsPerPass 24, GetBlockRows() 50 and rdRowsDone 48 give rowCount 2.
		rowCount = rdRowsDone + rowsPerPass > GetFrame().GetBlockRows() ? GetFrame().GetBlockRows() - rdRowsDone : rowsPerPass; 
		int endRow = rdRowsDone + rowCount; 
		int startRow = rdRowsDone; 
		for (component = 0; component < frame.GetOptions().RdOptSettings.GetComponentCount(); component++) { 
			for (row = startRow; row < endRow; row++) { 
				int y = row * 8; 
				for (column = 0; column < frame.GetBlockColumns(); column++) { 
					int x = column * 8; 
					short[] block = GetBlock(component, x, y); 
					double[] transformed = dct.Transform(block); 
					rdOptimizer.AddBlock(component, transformed); 
				} 
			} 
		} 

		rdBufferOffset += rowCount * GetFrame().GetBlockColumns() * 64; 
		rdRowsDone += rowCount; 
		if (rdRowsDone == GetFrame().GetBlockRows() && rdOptimizer != null) { 
			blockCount = frame.GetBlockColumns() * frame.GetBlockRows(); 
			return rdOptimizer.Optimize(blockCount, blockCount * 64); 
		} 

		return null; 
	} 

	/// <summary>
	/// RGB with a Jfif segment is encoded as YCbCr. Baseline picks SOF0 for 8 bits and SOF1 for 12
	/// bits and throws on other depths; progressive always uses SOF2 without a depth check. Each
	/// branch sets quantization tables and the scan list, then one stream set and one codec per
	/// scan. Unknown compression types or color modes throw.
	/// </summary>
	public void ConfigureFrame(JpegOptions jpegOptions, List<EntropyTable[]> entropyTables) { 
		options = jpegOptions; 
		frame = new JpegFrame(); 
		// Options that are already ExtendedJpegOptions are kept as the same instance, otherwise
		// they are wrapped; ReleaseManagedResources disposes whichever object the frame holds.
		frame.SetOptions((options is ExtendedJpegOptions) ? (options as ExtendedJpegOptions) : new ExtendedJpegOptions(options));
		JpegCompressionColorMode colorMode = 
		jpegOptions.ColorType == JpegCompressionColorMode.Rgb && jpegOptions.Jfif != null 
		? JpegCompressionColorMode.YCbCr : jpegOptions.ColorType; 
		switch (colorMode) {
			case JpegCompressionColorMode.Grayscale:
				switch (options.CompressionType) {
					case JpegCompressionMode.Baseline:
						// The quant setup creates fresh quant and entropy dictionaries, so it must
						// precede SetupStandardEntropyTables, whose entries would otherwise be
						// discarded.
						SetupStandardQuantTables(true);
						if (jpegOptions.BitsPerChannel == 8) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF0, CreateGrayscaleComponents())); 
							// Only this path and its YCbCr twin use fixed entropy tables and skip
							// Huffman optimization; every other branch relies on tables gathered
							// per scan.
							SetupStandardEntropyTables();
							optimizeHuffman = false; 
						} else if (jpegOptions.BitsPerChannel == 12) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF1, CreateGrayscaleComponents()));
							optimizeHuffman = true; 
						} else {
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						}

						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateGrayscaleBaselineScans()); 
						// CreateScanStreams must precede codec creation because codec n is bound
						// to bitWriters[n].
						CreateScanStreams(frame.GetScans().Count);
						for (var n = 0; n < frame.GetScans().Count; n++) {
							var writer = bitWriters[n];
							codecs.Add(new BaselineEncoder(GetFrame(), writer));
						} 
						break;
					case JpegCompressionMode.Progressive:
						SetupStandardQuantTables(false);
						frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF2, CreateGrayscaleComponents())); 
						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateGrayscaleProgressiveScans()); 
						optimizeHuffman = true; 
						CreateScanStreams(frame.GetScans().Count);
						for (var m = 0; m < frame.GetScans().Count; m++) {
							var writer = bitWriters[m];
							codecs.Add(new ProgressiveEncoder(frame, writer));
						}
						break;
					default:
						throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625635));
				}
				break;
			case JpegCompressionColorMode.YCbCr: {
				switch (options.CompressionType) {
					case JpegCompressionMode.Baseline:
						SetupStandardQuantTables(true);
						if (jpegOptions.BitsPerChannel == 8) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF0, CreateYCbCrComponents())); 
							SetupStandardEntropyTables();
							optimizeHuffman = false; 
						} else if (jpegOptions.BitsPerChannel == 12) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF1, CreateYCbCrComponents()));
							optimizeHuffman = true; 
						} else {
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						}

						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateYCbCrBaselineScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var m = 0; m < GetFrame().GetScans().Count; m++) {
							var writer = bitWriters[m];
							codecs.Add(new BaselineEncoder(GetFrame(), writer));
						}
						break;
					case JpegCompressionMode.Progressive:
						SetupStandardQuantTables(false);
						frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF2, CreateYCbCrComponents())); 
						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateYCbCrProgressiveScans()); 
						optimizeHuffman = true; 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var m = 0; m < GetFrame().GetScans().Count; m++) {
							var writer = bitWriters[m];
							codecs.Add(new ProgressiveEncoder(GetFrame(), writer));
						}
						break;
					default:
						throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625635));
				}
				break;
			} 
			case JpegCompressionColorMode.Ycck: {
				// Ycck needs both color profiles and throws ArgumentException if either is
				// missing.
				if (options.RgbColorProfile == null || options.CmykColorProfile == null) {
					throw new ArgumentException(StringTable.DecodeString(2109625685));
				}

				// The four-component and RGB modes set quantization tables before choosing
				// baseline or progressive, and always optimize Huffman tables.
				SetupYcckQuantTables(); 
				optimizeHuffman = true;
				switch (options.CompressionType) {
					case JpegCompressionMode.Baseline:
						if (jpegOptions.BitsPerChannel == 8) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF0, CreateFourComponents())); 
						} else if (jpegOptions.BitsPerChannel == 12) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF1, CreateFourComponents())); 
						} else {
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						}

						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateCmykBaselineScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var o = 0; o < GetFrame().GetScans().Count; o++) {
							var writer = bitWriters[o];
							codecs.Add(new BaselineEncoder(GetFrame(), writer));
						}
						break;
					case JpegCompressionMode.Progressive:
						frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF2, CreateFourComponents())); 
						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateCmykProgressiveScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var p = 0; p < GetFrame().GetScans().Count; p++) {
							var writer = bitWriters[p];
							codecs.Add(new ProgressiveEncoder(GetFrame(), writer));
						}
						break;
					default:
						throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625635));
				}
				break;
			} 
			case JpegCompressionColorMode.Cmyk: {
				SetupCmykQuantTables();
				optimizeHuffman = true; 
				switch (options.CompressionType) {
					case JpegCompressionMode.Baseline:
						if (jpegOptions.BitsPerChannel == 8) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF0, CreateFourComponents())); 
						} else if (jpegOptions.BitsPerChannel == 12) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF1, CreateFourComponents())); 
						} else {
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						}

						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateCmykBaselineScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var q = 0; q < GetFrame().GetScans().Count; q++) {
							var writer = bitWriters[q];
							codecs.Add(new BaselineEncoder(GetFrame(), writer));
						}
						break;
					case JpegCompressionMode.Progressive:
						frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF2, CreateFourComponents())); 
						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateCmykProgressiveScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var ff = 0; ff < GetFrame().GetScans().Count; ff++) {
							var writer = bitWriters[ff];
							codecs.Add(new ProgressiveEncoder(GetFrame(), writer));
						}
						break;
					default:
						throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625635));
				}
				break;
			} 
			case JpegCompressionColorMode.Rgb:
				SetupRgbQuantTables(); 
				optimizeHuffman = true; 
				switch (options.CompressionType) {
					case JpegCompressionMode.Baseline:
						if (jpegOptions.BitsPerChannel == 8) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF0, CreateRgbComponents())); 
						} else if (jpegOptions.BitsPerChannel == 12) {
							frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF1, CreateRgbComponents())); 
						} else {
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						}

						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateRgbBaselineScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var m1 = 0; m1 < GetFrame().GetScans().Count; m1++) {
							var writer = bitWriters[m1];
							codecs.Add(new BaselineEncoder(GetFrame(), writer));
						}
						break;
					case JpegCompressionMode.Progressive:
						frame.SetFrameHeader(new ChunkRecord(MarkerCode.SOF2, CreateRgbComponents())); 
						frame.GetFrameHeader().SetBitDepth(jpegOptions.BitsPerChannel);
						frame.SetScans(CreateRgbProgressiveScans()); 
						CreateScanStreams(GetFrame().GetScans().Count);
						for (var m2 = 0; m2 < GetFrame().GetScans().Count; m2++) {
							var writer = bitWriters[m2];
							codecs.Add(new ProgressiveEncoder(GetFrame(), writer));
						}
						break;
					default:
						throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625635));
				}
				break;
			default:
				throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109625489));
		} 

		// XOffset and YOffset hold the image width and height; Width and Depth become the maxima
		// of GetPackedHigh and GetPackedLow over the components.
		ChunkRecord header = frame.GetFrameHeader(); 
		header.SetXOffset((ushort)GetSourceBounds().Width); 
		header.SetYOffset((ushort)GetSourceBounds().Height);
		foreach (LayerBlendHeader component in header.GetEntries()) {
			header.SetWidth(Math.Max(header.GetWidth(), (int)component.GetPackedHigh())); 
			header.SetDepth(Math.Max(header.GetDepth(), (int)component.GetPackedLow()));
		}

		foreach (LayerBlendHeader component in header.GetEntries()) {
			// Per-component block counts. Example: for a 100x75 image with maxima 2 and 2, a
			// component with 2 and 2 gets Mode ceil(200/16) = 13 and position ceil(150/16) = 10,
			// while one with 1 and 1 gets 7 and 5.
			component.Mode = BitMath2.CeilDivide(header.GetXOffset() * component.GetPackedHigh(), header.GetWidth() * 8); 
			component.SetPosition(BitMath2.CeilDivide(header.GetYOffset() * component.GetPackedLow(), header.GetDepth() * 8));
		}

		// Continuing the example: mcuRows is ceil(75/16) = 5, padded height 80 and padded width
		// 112, so the frame has 10 block rows and 14 block columns.
		mcuRows = BitMath2.CeilDivide(header.GetYOffset(), header.GetDepth() * 8);
		var paddedHeight = BitMath2.RoundUpToMultiple(header.GetYOffset(), header.GetDepth() * 8);
		var paddedWidth = BitMath2.RoundUpToMultiple(header.GetXOffset(), header.GetWidth() * 8);
		frame.SetBlockRows(paddedHeight / 8); 
		frame.SetBlockColumns(paddedWidth / 8);
		for (var scan = 0; scan < frame.GetScans().Count; scan++) {
			quantizers.Add(new JpegBlockQuantizer(GetFrame())); 
			EntropyTable[] tables = null; 
			// Supplied tables are used only when there is exactly one set per scan; otherwise
			// every ScanState starts with null Tables.
			if (entropyTables != null && entropyTables.Count == frame.GetScans().Count) {
				tables = entropyTables[scan];
			}
			scanStates.Add(new JpegEncoder.ScanState(tables));
		} 
	} 

	/// <summary>
	/// Predicts optimizeHuffman from the options without building a frame, using the same rule as
	/// ConfigureFrame: only 8-bit baseline grayscale or YCbCr gives false. Unsupported baseline
	/// depths throw here too, but unknown color modes or compression types return false instead of
	/// throwing.
	/// </summary>
	public static bool RequiresOptimizedHuffman(JpegOptions jpegOptions) {
		bool result = false; 
		var colorMode = jpegOptions.ColorType == JpegCompressionColorMode.Rgb && jpegOptions.Jfif != null ? JpegCompressionColorMode.YCbCr : jpegOptions.ColorType; 
		switch (colorMode) { 
			case JpegCompressionColorMode.Grayscale: 
			case JpegCompressionColorMode.YCbCr: 
				switch (jpegOptions.CompressionType) { 
					case JpegCompressionMode.Baseline: 
						if (jpegOptions.BitsPerChannel == 8) { 
							result = false; 
						} else if (jpegOptions.BitsPerChannel == 12) { 
							result = true; 
						} else { 
							throw new NotSupportedException(StringTable.DecodeString(2109625823)); 
						} 

						break; 
					case JpegCompressionMode.Progressive: 
						result = true; 
						break; 
				} 

				break; 
			case JpegCompressionColorMode.Cmyk: 
			case JpegCompressionColorMode.Ycck: 
			case JpegCompressionColorMode.Rgb: 
				result = true; 
				break; 
		} 

		return result; 
	} 

	protected override void ReleaseManagedResources() { 
		// The loop bound comes from the frame's scan list, so the streams are disposed before the
		// frame is nulled below.
		for (int i = 0; i < GetFrame().GetScans().Count; i++) { 
			BigEndianStreamContainer stream = scanStreams[i]; 
			if (stream != null && !stream.Disposed) { 
				stream.Dispose(); 
			} 

			StreamContainer container = scanContainers[i]; 
			if (container != null && !container.Disposed) { 
				container.Dispose(); 
			} 
		} 

		// Only this encoder's outer array is cleared, so an encoder built by the copy constructor
		// keeps its own references to the shared inner buffers.
		int length = GetCoefficients().GetLength(0); 
		for (var i = 0; i < length; i++) {
			GetCoefficients()[i] = null;
		}

		// Disposes the options the frame holds, which is the caller's own object when it was
		// passed as ExtendedJpegOptions.
		if (frame.GetOptions() != null) { 
			frame.GetOptions().Dispose(); 
			frame.SetOptions(null); 
		} 

		bitWriters.Clear(); 
		scanStreams.Clear(); 
		scanContainers.Clear(); 
		scanStates.Clear(); 
		codecs.Clear(); 
		bitWriters = null; 
		scanContainers = null; 
		scanStreams = null; 
		coefficients = null; 
		frame = null; 
		scanStates = null; 
		codecs = null; 
		scanEncoder = null; 
		// blockKind is released last, after the buffers it sized have been dropped.
		if (blockKind != null) { 
			blockKind.Release(this); 
		} 

		base.ReleaseManagedResources(); 
	} 

	private static LayerBlendHeader[] CreateFourComponents() { 
		var components = new LayerBlendHeader[4]; 
		components[0] = new LayerBlendHeader((byte)1, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		components[1] = new LayerBlendHeader((byte)2, (byte)1, (byte)1, (byte)0, (byte)1, (byte)1); 
		components[2] = new LayerBlendHeader((byte)3, (byte)1, (byte)1, (byte)0, (byte)1, (byte)1); 
		components[3] = new LayerBlendHeader((byte)4, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		return components; 
	} 

	/// <summary>
	/// The RGB descriptors are numbered from 0, while the other builders number from 1.
	/// </summary>
	private static LayerBlendHeader[] CreateRgbComponents() { 
		var components = new LayerBlendHeader[3]; 
		components[0] = new LayerBlendHeader((byte)0, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		components[1] = new LayerBlendHeader((byte)1, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		components[2] = new LayerBlendHeader((byte)2, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		return components; 
	} 

	private static LayerBlendHeader[] CreateYCbCrComponents() { 
		var components = new LayerBlendHeader[3]; 
		components[0] = new LayerBlendHeader((byte)1, (byte)2, (byte)2, (byte)0, (byte)0, (byte)0); 
		components[1] = new LayerBlendHeader((byte)2, (byte)1, (byte)1, (byte)1, (byte)1, (byte)1); 
		components[2] = new LayerBlendHeader((byte)3, (byte)1, (byte)1, (byte)1, (byte)1, (byte)1); 
		return components; 
	} 

	private static LayerBlendHeader[] CreateGrayscaleComponents() { 
		var components = new LayerBlendHeader[1]; 
		components[0] = new LayerBlendHeader((byte)1, (byte)1, (byte)1, (byte)0, (byte)0, (byte)0); 
		return components; 
	} 

	/// <summary>
	/// Copies one MCU, or one block unit of a single-component scan, from the band into pooled 8x8
	/// blocks, ordered component by component as the scan lists them. horizontal and vertical start
	/// as DcPredictor() and RestartInterval(), which PrepareScan set to the maximum GetPackedHigh
	/// and GetPackedLow over the scan's components, or to 1 for one component.
	/// </summary>
	private short[][] GetMcuBlocks(int column, int row, IBufferPool<short[]> blockPool, IBufferPool<short> samplePool) { 
		ScanHeader scan = frame.GetScans()[frame.ScanIndex]; 
		int horizontal = scan.DcPredictor(); 
		int vertical = scan.RestartInterval(); 
		int offset = scanStates[frame.ScanIndex].BufferOffset; 
		int blockIndex = 0; 
		var interleaved = !(scan.componentIds.Length == 1); 
		int stride = frame.GetBlockColumns() * 8; 
		short[][] blocks = blockPool.Rent(frame.GetBlocksInMcu()); 
		for (var i = 0; i < scan.componentIds.Length; i++) { 
			int copied = 0; 
			int componentIndex = scan.componentIds[i]; 
			LayerBlendHeader component = frame.GetFrameHeader().GetEntries()[componentIndex]; 
			IShortBufferWriter writer = scanEncoder.GetBlockWriter(i);
			if (!interleaved) {
				// For one component, the window spans the ratio of frame blocks to component
				// blocks; for example, GetBlockColumns() 14 over Mode 7 gives 2.
				horizontal = frame.GetBlockColumns() / component.Mode; 
				vertical = frame.GetBlockRows() / component.GetPosition();
			} 

			int height = 8 * vertical; 
			int width = 8 * horizontal; 
			// Start index in the full-resolution band. Example: stride 112, height 16, width 16,
			// column 3, row 1 and offset 0 give 16*112 + 48 = 1840, and 256 samples are copied as
			// 16 lines of 16.
			int source = (row * height) * stride + column * width - offset;
			int sampleCount = ((horizontal * vertical) * 64);
			short[] samples = samplePool.Rent(sampleCount);
			for (int line = 0; line < height; line++) { 
				Array.Copy(coefficients[componentIndex], source, samples, copied, width);
				copied += width; 
				source += stride; 
			}
			 
			// A 1x1 window is already a block. Larger windows first pass through the component's
			// block writer, then GetEnd() by GetExtent() blocks are cut from the top-left of the
			// samples at sampleStride, with eight 8-sample copies per block.
			if (horizontal == 1 && vertical == 1) { 
				Array.Copy(samples, blocks[blockIndex++], 64); 
			} else { 
				int sampleStride = horizontal * 8; 
				writer.WriteShorts(samples, 0, sampleCount, sampleStride); 
				int blockHeight = component.GetEnd() * 8;
				int blockWidth = component.GetExtent() * 8;
				for (var y = 0; y < blockHeight; y += 8) {
					for (var x = 0; x < blockWidth; x += 8) {
						short[] block = blocks[blockIndex++];
						int from = (sampleStride * y) + x; 
						int to = 0;
						for (var k = 0; k < 8; k++) {
							Array.Copy(samples, from, block, to, 8);
							from += sampleStride;
							to += 8;
						}
					} 
				} 
			} 
		} 

		return blocks; 
	} 

	/// <summary>
	/// Runs only in Encode mode. Each scan stream is rewound and appended to the frame writer's
	/// stream in scan order, so the tables and header inside each scan stream stay ahead of its
	/// entropy data.
	/// </summary>
	private void CopyScansToOutput() {
		if (mode == EncodeMode.Encode) {
			BigEndianStreamContainer output = GetFrame().GetWriter().GetStream(); 
			for (var i = 0; i < frame.GetScans().Count; i++) {
				Stream stream = scanStreams[i].Stream;
				stream.Position = 0L;
				StreamHelper2.CopyStreamToContainer(stream, output);
			} 
		}
	} 

	/// <summary>
	/// Analysis counterpart of the Encode branch of EncodeScans. It walks the same band and rows
	/// but passes quantized blocks to codec.DecodeBlocks, and on the scan's last band returns
	/// codec.Finish() as the scan's tables. Earlier bands return null, so state.Tables stays null
	/// until the final band.
	/// </summary>
	private EntropyTable[] GatherScanTables() { 
		var quantizer = quantizers[frame.ScanIndex]; 
		JpegCodecBase codec = codecs[frame.ScanIndex]; 
		if (!quantizer.IsPrepared()) { 
			quantizer.BuildTables(); 
		} 

		if (!codec.IsFinished()) { 
			codec.Flush(); 
		} 

		ScanHeader scan = frame.GetCurrentScan();
		var state = scanStates[frame.ScanIndex]; 
		int blockRows = BitMath2.CeilDivide(frame.GetFrameHeader().GetYOffset(), 8);
		// Same clamping and row-unit choice as EncodeScans, so analysis sees exactly the blocks
		// that encoding will later see.
		int mcuCount = state.McuRowsDone + columnsPerPass > mcuRows ? mcuRows - state.McuRowsDone : columnsPerPass; 
		int rowCount = state.RowsDone + rowsPerPass > blockRows ? blockRows - state.RowsDone : rowsPerPass; 
		var interleaved = scan.componentIds.Length > 1; 
		if (!interleaved && frame.GetFrameHeader().HasCustomFormat()) {
			var component = frame.GetFrameHeader().GetEntries()[scan.componentIds[0]];
			var verticalFactor = frame.GetBlockRows() / component.GetPosition();
			if (verticalFactor > 1) { 
				interleaved = true; 
			} 
		}

		var start = interleaved ? state.McuRowsDone : state.RowsDone; 
		int end = interleaved ? start + mcuCount : start + rowCount;
		InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
		if (analysisBlockProvider == null) {
			analysisBlockProvider = new Provider<short[]>(CreateAnalysisBlock);
		}
     
		IBufferPool<short[]> blockPool = ArrayPoolBase<short[]>.CreateWithFactory(ArrayPoolMode.ExactSize, analysisBlockProvider); 
		IBufferPool<short> samplePool = ArrayPoolBase<short>.Create(ArrayPoolMode.ExactOrGreaterSize); 
		for (var row = start; row < end; row++) {
			if (monitor != null && monitor.IsInterrupted) {
				throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
			}

			for (var column = 0; column < frame.GetFrameHeader().GetHeight(); column++) {
				short[][] blocks = GetMcuBlocks(column, row, blockPool, samplePool);
				short[][] quantized = quantizer.Quantize(blocks);
				codec.DecodeBlocks(quantized);
			}
		} 
    	 
		state.BufferOffset += rowCount * GetFrame().GetBlockColumns() * 64;
		state.McuRowsDone += mcuCount;
		state.RowsDone += rowCount;
		if (state.RowsDone == blockRows) {
			return codec.Finish();
		}
		 
		return null;
	}

	/// <summary>
	/// A single interleaved scan over all four components.
	/// </summary>
	private List<ScanHeader> CreateCmykBaselineScans() {
		var scans = new List<ScanHeader>(); 
		scans.Add(new ScanHeader {
			componentIds = new[] {
				0,
				1,
				2,
				3
			}
		}); 
		return scans; 
	} 

	private List<ScanHeader> CreateRgbBaselineScans() {
		var scans = new List<ScanHeader>(); 
		scans.Add(new ScanHeader {
			componentIds = new[] {
				0,
				1,
				2
			}
		}); 
		return scans; 
	} 

	/// <summary>
	/// 24 single-component scans: six groups, each repeating one parameter set for components 0 to
	/// 3, so ConfigureFrame creates 24 streams, codecs, quantizers and states.
	/// </summary>
	private List<ScanHeader> CreateCmykProgressiveScans() {
		var scans = new List<ScanHeader>();
		for (var l = 0; l < 4; l++) {
			scans.Add(new ScanHeader(0, 0, 0, 1, 1) {
				componentIds = new[] {
					l
				}
			});
		}
		 
		for (var s = 0; s < 4; s++) {
			scans.Add(new ScanHeader(1, 5, 0, 2, 1) {
				componentIds = new[] {
					s
				}
			});
		} 
		for (var p = 0; p < 4; p++) {
			scans.Add(new ScanHeader(6, 63, 0, 2, 1) {
				componentIds = new[] {
					p
				}
			});
		} 
		for (var i = 0; i < 4; i++) {
			scans.Add(new ScanHeader(1, 63, 2, 1, 1) {
				componentIds = new[] {
					i
				}
			});
		}
		for (var q = 0; q < 4; q++) {
			scans.Add(new ScanHeader(0, 0, 1, 0, 1) {
				componentIds = new[] {
					q
				}
			});
		}
		
		for (var r = 0; r < 4; r++) {
			scans.Add(new ScanHeader(1, 63, 1, 0, 1) {
				componentIds = new[] {
					r
				}
			});
		}
		return scans;
	}

	/// <summary>
	/// Same layout as the four-component list over components 0 to 2, giving 18 scans.
	/// </summary>
	private List<ScanHeader> CreateRgbProgressiveScans() {
		var scans = new List<ScanHeader>(); 
		for (var l = 0; l < 3; l++) {
			scans.Add(new ScanHeader(0, 0, 0, 1, 1) {
				componentIds = new[] {
					l
				}
			});
		}
		 
		for (var s = 0; s < 3; s++) {
			scans.Add(new ScanHeader(1, 5, 0, 2, 1) {
				componentIds = new[] {
					s
				}
			});
		}
		 
		for (var p = 0; p < 3; p++) {
			scans.Add(new ScanHeader(6, 63, 0, 2, 1) {
				componentIds = new[] {
					p
				}
			});
		} 
		for (var i = 0; i < 3; i++) {
			scans.Add(new ScanHeader(1, 63, 2, 1, 1) {
				componentIds = new[] {
					i
				}
			});
		}
		for (var q = 0; q < 3; q++) {
			scans.Add(new ScanHeader(0, 0, 1, 0, 1) {
				componentIds = new[] {
					q
				}
			});
		}
		
		for (var r = 0; r < 3; r++) {
			scans.Add(new ScanHeader(1, 63, 1, 0, 1) {
				componentIds = new[] {
					r
				}
			});
		}
		return scans;
	}

	/// <summary>
	/// Creates fresh dictionaries but only quant table 0, scaled by ScaledQuality.
	/// </summary>
	private void SetupRgbQuantTables() {
		GetFrame().SetQuantTables(new Dictionary<byte, QuantizationTable>()); 
		GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>()); 
		GetFrame().GetQuantTables()[0] = QuantizationTable.CreateScaled(0, StandardTables.LuminanceQuantTable, options.ScaledQuality, true); 
	}

	/// <summary>
	/// Keys follow 16 times the second argument plus the first. PrepareScan installs gathered
	/// tables under TableInfo in this same dictionary, but only when optimizeHuffman is set, which
	/// these fixed tables never meet.
	/// </summary>
	private void SetupStandardEntropyTables() {
		GetFrame().GetEntropyTables()[0] = new EntropyTable(0, 0, StandardTables.DcLuminanceBits, StandardTables.DcLuminanceValues);
		GetFrame().GetEntropyTables()[1] = new EntropyTable(1, 0, StandardTables.DcChrominanceBits, StandardTables.DcChrominanceValues);
		GetFrame().GetEntropyTables()[16] = new EntropyTable(0, 1, StandardTables.AcLuminanceBits, StandardTables.AcLuminanceValues);
		GetFrame().GetEntropyTables()[17] = new EntropyTable(1, 1, StandardTables.AcChrominanceBits, StandardTables.AcChrominanceValues);
	}

	/// <summary>
	/// A single interleaved scan over all three components.
	/// </summary>
	private List<ScanHeader> CreateYCbCrBaselineScans() {
		var scans = new List<ScanHeader>();
		scans.Add(new ScanHeader {
			componentIds = new[] {
				0,
				1,
				2
			}
		}); 
		return scans; 
	} 

	/// <summary>
	/// Both tables are built from fixed byte tables, scaled by ScaledQuality with the last argument
	/// true in baseline and progressive alike.
	/// </summary>
	private void SetupCmykQuantTables() {
		GetFrame().SetQuantTables(new Dictionary<byte, QuantizationTable>()); 
		GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>()); 
		GetFrame().GetQuantTables()[0] = QuantizationTable.CreateScaled(0, EmptyBuffers.EmptyBytesFirst, options.ScaledQuality, true);
		GetFrame().GetQuantTables()[1] = QuantizationTable.CreateScaled(1, EmptyBuffers.EmptyBytesSecond, options.ScaledQuality, true); 
	} 

	private void SetupYcckQuantTables() {
		GetFrame().SetQuantTables(new Dictionary<byte, QuantizationTable>()); 
		GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>()); 
		GetFrame().GetQuantTables()[0] = QuantizationTable.CreateScaled(0, CodeLengthTables.CodeLengthsPrimary, options.ScaledQuality, true); 
		GetFrame().GetQuantTables()[1] = QuantizationTable.CreateScaled(1, CodeLengthTables.CodeLengthsSecondary, options.ScaledQuality, true); 
	} 

	private List<ScanHeader> CreateGrayscaleBaselineScans() {
		var scans = new List<ScanHeader>();
		scans.Add(new ScanHeader {
			componentIds = new[] {
				0
			}
		});
		return scans;
	}

	/// <summary>
	/// Each new int[1] holds a single 0, so all six scans cover component 0.
	/// </summary>
	private List<ScanHeader> CreateGrayscaleProgressiveScans() {
		var scans = new List<ScanHeader>();
		scans.Add(new ScanHeader(0, 0, 0, 1, new int[1]));
		scans.Add(new ScanHeader(1, 5, 0, 2, new int[1]));
		scans.Add(new ScanHeader(6, 63, 0, 2, new int[1]));
		scans.Add(new ScanHeader(1, 63, 2, 1, new int[1]));
		scans.Add(new ScanHeader(0, 0, 1, 0, new int[1]));
		scans.Add(new ScanHeader(1, 63, 1, 0, new int[1]));
		return scans;
	}

	/// <summary>
	/// forceBaseline is true on the baseline paths and false on the progressive ones.
	/// </summary>
	private void SetupStandardQuantTables(bool forceBaseline) { 
		GetFrame().SetQuantTables(new Dictionary<byte, QuantizationTable>()); 
		GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>()); 
		GetFrame().GetQuantTables()[0] = QuantizationTable.CreateScaled(0, StandardTables.LuminanceQuantTable, options.ScaledQuality, forceBaseline); 
		GetFrame().GetQuantTables()[1] = QuantizationTable.CreateScaled(1, StandardTables.ChrominanceQuantTable, options.ScaledQuality, forceBaseline); 
	} 

	/// <summary>
	/// Ten scans: the first and seventh interleave all three components, and the rest each cover
	/// one, with component 0 in four of them and components 1 and 2 in two each.
	/// </summary>
	private List<ScanHeader> CreateYCbCrProgressiveScans() {
		var scans = new List<ScanHeader>(10);
		scans.Add(new ScanHeader(0, 0, 0, 1, new[] { 0, 1, 2 }));
		scans.Add(new ScanHeader(1, 5, 0, 2, new[] { 0 })); 
		scans.Add(new ScanHeader(1, 63, 0, 1, new[] { 2 })); 
		scans.Add(new ScanHeader(1, 63, 0, 1, new[] { 1 })); 
		scans.Add(new ScanHeader(6, 63, 0, 2, new[] { 0 })); 
		scans.Add(new ScanHeader(1, 63, 2, 1, new[] { 0 })); 
		scans.Add(new ScanHeader(0, 0, 1, 0, new[] { 0, 1, 2 })); 
		scans.Add(new ScanHeader(1, 63, 1, 0, new[] { 2 })); 
		scans.Add(new ScanHeader(1, 63, 1, 0, new[] { 1 })); 
		scans.Add(new ScanHeader(1, 63, 1, 0, new[] { 0 })); 
		return scans; 
	} 

	/// <summary>
	/// Reconfigures the shared component entries and frame MCU counters for the current scan. The
	/// entries are reused across scans, and a single-component scan overwrites values an
	/// interleaved scan set, so this must run before any GetMcuBlocks for that scan.
	/// </summary>
	private void PrepareScan() {
		var scan = frame.GetScans()[frame.ScanIndex];
		var state = scanStates[frame.ScanIndex];
		LayerBlendHeader component;
		int remainder;
		int blockCount;
		EntropyTable[] tables;
		// A single-component scan uses one block per MCU, and its MCU grid is the component's own
		// block grid: Mode across and GetPosition() down.
		if (scan.componentIds.Length == 1) { 
			LayerBlendHeader single = frame.GetFrameHeader().GetEntries()[scan.componentIds[0]]; 
			frame.GetFrameHeader().SetHeight(single.Mode); 
			frame.SetMcuRowCount(single.GetPosition()); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetExtent(1); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetEnd(1); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetStart(1); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetTag((int)single.GetPackedLow()); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetOffset(1); 
			frame.GetFrameHeader().GetEntries()[scan.componentIds[0]].SetLength(1); 
			scan.SetDcPredictors(new int[1]); 
			scan.GetDcPredictors()[0] = scan.componentIds[0]; 
			frame.SetBlocksInMcu(1); 
			scan.DcPredictor(1); 
			scan.RestartInterval(1); 
		} else { 
			// The MCU grid comes from the frame maxima, and Start becomes the component's blocks
			// per MCU (GetEnd() times GetExtent()).
			frame.GetFrameHeader().SetHeight(BitMath2.CeilDivide(frame.GetFrameHeader().GetXOffset(), frame.GetFrameHeader().GetWidth() * 8)); 
			frame.SetMcuRowCount(BitMath2.CeilDivide(frame.GetFrameHeader().GetYOffset(), frame.GetFrameHeader().GetDepth() * 8)); 
			frame.SetBlocksInMcu(0); 
			scan.DcPredictor(0); 
			scan.RestartInterval(0); 
			for (var i = 0; i < scan.componentIds.Length; i++) { 
				component = frame.GetFrameHeader().GetEntries()[scan.componentIds[i]]; 
				component.SetExtent((int)component.GetPackedHigh()); 
				component.SetEnd((int)component.GetPackedLow()); 
				scan.DcPredictor(Math.Max(scan.DcPredictor(), (int)component.GetPackedHigh())); 
				scan.RestartInterval(Math.Max(scan.RestartInterval(), (int)component.GetPackedLow())); 
				component.SetStart(component.GetEnd() * component.GetExtent()); 
				component.Mode = BitMath2.CeilDivide(frame.GetFrameHeader().GetXOffset() * component.GetPackedHigh(), frame.GetFrameHeader().GetWidth() * 8); 
				component.SetPosition(BitMath2.CeilDivide(frame.GetFrameHeader().GetYOffset() * component.GetPackedLow(), frame.GetFrameHeader().GetDepth() * 8)); 
				// Offset and Length hold the blocks the component has in the last MCU column and
				// row. Example: Mode 13 with Extent 2 leaves 1, while Mode 14 leaves 0, which
				// counts as a full 2.
				remainder = component.Mode % component.GetExtent(); 
				if (remainder == 0) { 
					remainder = component.GetExtent(); 
				} 

				component.SetOffset(remainder); 
				remainder = component.GetPosition() % component.GetEnd(); 
				if (remainder == 0) { 
					remainder = component.GetEnd(); 
				} 

				component.SetLength(remainder); 
				blockCount = component.GetStart(); 
				// The component id is written once per block into GetDcPredictors(), so block
				// order within an MCU follows scan component order, as in GetMcuBlocks.
				while (blockCount-- > 0) { 
					int index = frame.GetBlocksInMcu();
					frame.SetBlocksInMcu(index + 1);
					scan.GetDcPredictors()[index] = scan.componentIds[i]; 
				} 
			} 
		} 

		scanEncoder = new ScanEncoder(frame.GetCurrentScan().componentIds, frame.GetFrameHeader()); 
		// Analysis runs inside PrepareScan, so in Analyze mode EncodeScans does no further
		// per-scan work.
		if (optimizeHuffman && mode == EncodeMode.Analyze) { 
			state.Tables = GatherScanTables(); 
		} 

		if (mode == EncodeMode.Encode) { 
			// Gathered tables replace frame tables keyed by TableInfo before anything is written.
			if (optimizeHuffman && state.Tables != null) { 
				foreach (EntropyTable table in state.Tables) {
					frame.GetEntropyTables()[table.TableInfo] = table; 
				} 
			} 

			// Each table not yet marked sent is written into the current scan's bit writer stream,
			// ahead of the scan header the first EncodeScans call adds.
			foreach (EntropyTable table in frame.GetEntropyTables().Values) {
				if (!table.GetSent()) {
					BitWriter writer = bitWriters[GetFrame().ScanIndex]; 
					BigEndianStreamContainer stream = writer.GetStream(); 
					tables = new EntropyTable[] { 
						table 
					}; 
					EntropyTable.WriteTables(stream, tables);
				}
			}
		}
	} 

	/// <summary>
	/// Copies the 8x8 block whose top-left sample sits at (x, y) in full-resolution coordinates,
	/// with rows blockColumns*8 apart and rdBufferOffset removed; a new array is made on every
	/// call.
	/// </summary>
	private short[] GetBlock(int component, int x, int y) { 
		int i, column, row, j; 
		short[] block = new short[64]; 
		row = y; 
		for (i = 0; i < 8; i++) { 
			column = x; 
			j = 0; 
			while (column < x + 8) { 
				block[j + i * 8] = GetCoefficients()[component][row * frame.GetBlockColumns() * 8 + column - rdBufferOffset]; 
				column++;
				j++; 
			} 

			row++; 
		} 

		return block; 
	} 

	/// <summary>
	/// Keeps the container, stream and writer lists index-aligned with the scans; the containers
	/// and streams are disposed in ReleaseManagedResources.
	/// </summary>
	private void CreateScanStreams(int count) {
		for (int i = 0; i < count; i++) { 
			StreamContainer container = Cache.CreateCachedStream(0L); 
			scanContainers.Add(container); 
			BigEndianStreamContainer stream = new BigEndianStreamContainer(container.Stream); 
			scanStreams.Add(stream); 
			BitWriter writer = new BitWriter(stream); 
			bitWriters.Add(writer); 
		} 
	}

	private static short[] CreateBlock() {
		return new short[64];
	}

	private static short[] CreateAnalysisBlock() {
		return new short[64];
	}

	/// <summary>
	/// Progress of one scan across successive EncodeScans or GatherScanTables calls.
	/// </summary>
	internal sealed class ScanState {
		/// <summary>
		/// Samples already consumed; GetMcuBlocks subtracts this from absolute indices.
		/// </summary>
		public int BufferOffset;

		/// <summary>
		/// Block rows done, compared with ceil(height/8) to detect the last band.
		/// </summary>
		public int RowsDone;

		/// <summary>
		/// MCU rows done, used in place of RowsDone when the scan is walked by MCU rows.
		/// </summary>
		public int McuRowsDone;

		/// <summary>
		/// Tables supplied at construction, or gathered on the last band in Analyze mode; in Encode
		/// mode they replace the frame's tables when optimizeHuffman is set.
		/// </summary>
		public EntropyTable[] Tables;

		public ScanState(EntropyTable[] tables) {
			Tables = tables;
		}
	}
} 
