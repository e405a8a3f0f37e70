/*
 * Decodes one compressed frame from a bit stream into a planar frame split into luma and two
 * chroma planes, working in blocks of 16 by 16 pixels. EncodeFrame reads the frame header through
 * the arithmetic-coded header decoder, picks a target frame from the caller or from a five-entry
 * pool, and fills the active reference slots. DecodeRows then walks the block rows, and each row
 * reads its coefficients from one of up to eight partition decoders. For each block, the code
 * decodes a header (segment, skip flag, intra modes or motion vectors), reads the residuals,
 * reconstructs the block, adds the residuals and, when the loop filter is enabled, records a
 * filter strength that FilterRow applies once the row is done. Block states and the left and above
 * contexts (leftIntraModes, intraModeTop, topContexts, tables.Header) carry prediction context
 * between neighbouring blocks. minVector and maxVector keep motion vectors near the current block
 * and are shifted by 64 at every block step.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;

/// <summary>
/// Decodes compressed image frames block by block.
/// </summary>
sealed partial class ImageCompressor : IDisposable
{
	/// <summary>
	/// One 32-byte buffer per column plus one extra, filled by SaveBottomRow with 16 luma bytes
	/// followed by 8 bytes for each chroma plane; column i writes entry i + 1.
	/// </summary>
	private byte[][] filterRows;
	/// <summary>
	/// Above contexts per block column, nine bytes each: indices 0-3 for luma columns, 4-7 for the
	/// chroma sub-blocks and 8 for the second-order block; each byte is 1 when the matching block
	/// above had coefficients.
	/// </summary>
	private byte[][] topContexts;
	private byte headerByte;
	private readonly CacheNode cacheNode;
	private readonly FilterBank filterBank;
	private BitStreamReader4 reader;
	private ScanContext currentFrame;
	private int lumaStride;
	private short columnCount;
	private short rowCount;
	/// <summary>
	/// Only the first partitionCount entries are filled by ReadPartitions, and the count is a power
	/// of two from 1 to 8, so DecodeRow can choose an entry with a bit mask.
	/// </summary>
	private readonly ArithmeticDecoder[] partitionDecoders = new ArithmeticDecoder[8];
	private int partitionCount;
	private readonly BlockTransforms transforms = new BlockTransforms();
	/// <summary>
	/// Index 0 holds the frame decoded last, and indices 1-3 hold the references that a non-key
	/// frame needs; all four are excluded when AcquireFrame searches the pool.
	/// </summary>
	private readonly ScanContext[] referenceFrames = new ScanContext[4];
	private readonly ScanContext[] framePool = new ScanContext[5];
	/// <summary>
	/// Intra modes of the right column of the block to the left, one byte per sub-block row; they
	/// are reset to 2 at the start of every block row.
	/// </summary>
	private readonly byte[] leftIntraModes = new byte[4];
	private readonly FilterDeltaTable filterDeltas = new FilterDeltaTable();
	/// <summary>
	/// Slots used while decoding: slot 0 is the working frame, and slots 1-3 are chosen from the
	/// reference sources read in the frame header.
	/// </summary>
	private readonly ScanContext[] activeFrames = new ScanContext[4];
	private readonly CodecState[] codecStates = new CodecState[2];
	private readonly ShortBufferSet[] quantizers = new ShortBufferSet[4];
	/// <summary>
	/// Counts inter blocks per reference mode (index mode - 1); PrefetchReference compares these
	/// counts with the block number.
	/// </summary>
	private readonly int[] referenceCounts = new int[3];
	private readonly StreamKeyState segmentState = new StreamKeyState();
	private readonly sbyte[] signBias = new sbyte[4];
	/// <summary>
	/// Quarter-pixel bounds relative to the current block; ClampVector keeps decoded vectors
	/// between minVector and maxVector.
	/// </summary>
	private Dimensions7 maxVector = Dimensions7.Empty();
	private Dimensions7 minVector = Dimensions7.Empty();
	private bool loopFilterEnabled;
	private bool headerFlag;
	private int height;
	private FileHeader8 fileHeader;
	private short[][] shortTables;
	private byte[] intraModeTop;
	private bool secondaryFlag;
	private bool isKeyFrame;
	/// <summary>
	/// Compact layout in which each block row starts two entries before the previous one, so the
	/// block above sits at index + 2 and the block above-left at index + 1.
	/// </summary>
	private IList<DecoderState> blockStates;
	/// <summary>
	/// Full grid layout with a border row and a border column; a row has columnCount + 1 entries,
	/// so the block above sits at index - columnCount - 1.
	/// </summary>
	private IList<DecoderState> allBlockStates;
	private bool skipEnabled;
	private bool useFullGrid;
	private BlockDecoder5 blockDecoder;
	private ScanContext previousFrame;
	private byte reservedByte;
	private ArithmeticDecoder headerDecoder;
	private int altRefSource;
	private int chromaStride;
	private int goldenSource;
	private int refreshLast;
	private int reservedValue;
	private int width;
	private DecoderTables2 tables;

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageCompressor"/> class.
	/// </summary>
	/// <param name="reader">The input reader.</param>
	/// <param name="header">The file header.</param>
	/// <param name="cache">The cache used for large buffers.</param>
	public ImageCompressor(BitStreamReader4 reader, FileHeader8 header, CacheNode cache)
	{
		// The cache is stored first because FilterBank, ScanContext and the state lists made later
		// by CreateStateList all take it.
		this.cacheNode = cache;
		this.filterBank = new FilterBank(cache);
		currentFrame = new ScanContext(cache);
		this.Initialize(header, reader);
	}

	/// <summary>
	/// Packs the low 16 bits of both components of a vector into one integer.
	/// </summary>
	/// <param name="vector">The vector.</param>
	/// <returns>
	/// Returns the packed value.
	/// </returns>
	public static int PackVectorKey(Dimensions7 vector)
	{
		// On a little-endian machine, the two low bytes of the width go to bytes 0-1 and the two
		// low bytes of the height to bytes 2-3; for example, width 3 and height -1 give the bytes
		// 03 00 FF FF, which is -65533. UnpackVector reverses this packing.
		byte[] array = null;
		byte[] bytes = BitConverter.GetBytes(vector.GetWidth());
		byte[] bytes2 = BitConverter.GetBytes(vector.GetHeight());
		array = bytes2;
		bytes[2] = array[0];
		bytes[3] = array[1];
		int result = BitConverter.ToInt32(bytes, 0);
		return result;
	}

	/// <summary>
	/// Releases all unmanaged and - optionally - managed resources.
	/// </summary>
	public void Dispose()
	{
		// The state lists may be PackedRecordList instances backed by the cache, so they are
		// disposed only when they implement IDisposable.
		if (this.blockStates is IDisposable)
		{
			(this.blockStates as IDisposable).Dispose();
		}
		if (this.allBlockStates is IDisposable)
		{
			(this.allBlockStates as IDisposable).Dispose();
		}
		this.headerDecoder.Dispose();
		// Only the partition decoders created for the last frame, up to partitionCount, are
		// disposed.
		for (int i = 0; i < this.partitionCount; i++)
		{
			this.partitionDecoders[i].Dispose();
		}
	}

	/// <summary>
	/// Reads and decodes a frame.
	/// </summary>
	/// <param name="offset">The offset.</param>
	/// <param name="frame">The target frame or null to take one from the pool.</param>
	/// <returns>
	/// Returns the decoded frame.
	/// </returns>
	public ScanContext EncodeFrame(long offset, ScanContext frame)
	{
		ScanContext target;
		// An offset of zero means the frame runs to the end of the stream; any other value marks
		// the end relative to the current position, and ReadFrameHeader receives that end
		// position.
		long num = reader.GetBaseStream().Length;
		if (offset != 0L)
		{
			num = reader.GetBaseStream().Position + offset;
		}
		this.ReadFrameHeader(num);
		// The old last-decoded reference is captured here because the pool path below replaces
		// referenceFrames[0]; it becomes previousFrame and supplies the previous segment map.
		ScanContext previous = this.referenceFrames[0];
		int num2 = ((this.refreshLast == 0) && (this.goldenSource != 0) && (this.altRefSource != 0)) ? 8 : (this.isKeyFrame ? 48 : 32);
		// In practice the loop filter runs only when the alpha offset is non-zero, and the block
		// decoder is told about this before any block is reconstructed.
		this.loopFilterEnabled = (num2 > 1) && (this.transforms.GetAlphaOffset() != 0);
		this.blockDecoder.SetEnabled(this.loopFilterEnabled);
		// A caller-supplied frame is decoded into directly; otherwise a free pool frame is taken
		// and becomes the new last reference.
		if (frame != null)
		{
			target = frame;
		}
		else
		{
			ScanContext acquired = this.AcquireFrame();
			this.referenceFrames[0] = acquired;
			target = acquired;
		}
		target.Configure(this.width, this.height, ColorMode.Yuv420);
		this.lumaStride = target.GetStrides()[0];
		this.chromaStride = target.GetStrides()[1];
		// Inter frames predict from references 1-3, so decoding stops with an exception when any
		// of them has not been filled yet.
		if (!this.isKeyFrame && (this.referenceFrames[1] == null || this.referenceFrames[2] == null || this.referenceFrames[3] == null))
		{
			throw new CompressorException(ResourceStrings2.GetString(-923760414));
		}
		// Segment map with one byte per block, indexed by row * columnCount + column;
		// DecodeMacroblockHeader writes and reads it.
		target.SetBuffer(new byte[(int)this.columnCount * (int)this.rowCount]);
		// A source of -1 keeps the reference already held in that slot; any other source copies a
		// reference from the referenceFrames index it names.
		if (this.altRefSource != -1)
		{
			this.activeFrames[3] = this.referenceFrames[this.altRefSource];
		}
		else
		{
			this.activeFrames[3] = this.referenceFrames[3];
		}
		if (this.goldenSource != -1)
		{
			this.activeFrames[2] = this.referenceFrames[this.goldenSource];
		}
		else
		{
			this.activeFrames[2] = this.referenceFrames[2];
		}
		// With refreshLast set, the last-reference slot points at the working frame instead of the
		// stored reference 1.
		if (this.refreshLast != 0)
		{
			this.activeFrames[1] = this.currentFrame;
		}
		else
		{
			this.activeFrames[1] = this.referenceFrames[1];
		}
		this.activeFrames[0] = this.currentFrame;
		if (!this.useFullGrid)
		{
			MathUtil3.FillRange<DecoderState>(this.blockStates, null, true, (int)this.rowCount * 2 - 1, (int)this.columnCount);
		}
		// For key frames in the compact layout, every above intra-mode context starts at 2, the
		// same value that DecodeRow gives the left contexts.
		if (!this.useFullGrid && this.isKeyFrame)
		{
			MathUtil3.FillArray<byte>(this.intraModeTop, (byte)2);
		}
		// The full grid decodes every block header for the whole frame before any residual is
		// read; the compact layout decodes each header inside DecodeRow.
		if (this.useFullGrid)
		{
			this.PreloadMacroblockHeaders(target, this.previousFrame);
		}
		this.currentFrame = target;
		this.previousFrame = previous;
		// The vertical bounds assume the first block row: -64 lets a vector reach one block above
		// the frame. For example, with rowCount 3, the maximum is (2 << 6) + 64 = 192, and
		// DecodeRows lowers both bounds by 64 after each row.
		this.minVector.SetHeight(-64);
		this.maxVector.SetHeight((((int)this.rowCount - 1) << 6) + 64);
		this.DecodeRows();
		return this.currentFrame;
	}

	/// <summary>
	/// Reads which reference frame a buffer is taken from.
	/// </summary>
	/// <param name="num">The refresh flag.</param>
	/// <param name="b">The reference being updated.</param>
	/// <returns>
	/// Returns the source reference.
	/// </returns>
	private ScanPass ReadReferenceSource(int num, ScanPass b)
	{
		// A set refresh flag keeps the current frame; otherwise two bits choose 1 for the last
		// reference and 2 for the golden reference, and 0 or 3 mean no update.
		if (num != 0)
		{
			return ScanPass.Current;
		}
		switch (this.headerDecoder.DecodeUnsignedValue(2))
		{
		case 1:
			return ScanPass.Last;
		case 2:
			break;
		default:
			return ScanPass.None;
		}
		// A value of 2 names the other long-term reference: the golden slot takes the alternate
		// reference, and the alternate slot takes the golden one.
		if (b != ScanPass.Golden)
		{
			return ScanPass.Golden;
		}
		return ScanPass.AltRef;
	}

	/// <summary>
	/// Copies the bottom row of a block into a buffer.
	/// </summary>
	/// <param name="row">The target buffer.</param>
	/// <param name="lumaOffset">The luma offset.</param>
	/// <param name="uOffset">The first chroma offset.</param>
	/// <param name="vOffset">The second chroma offset.</param>
	/// <param name="lumaOnly">if set to <c>true</c> only luma is copied.</param>
	private void SaveBottomRow(byte[] row, int lumaOffset, int uOffset, int vOffset, bool lumaOnly)
	{
		// Row 15 is the bottom luma row of a 16-row block and row 7 the bottom chroma row; the
		// bytes land at offsets 0, 16 and 24 of the 32-byte buffer.
		MemoryUtility.CopyList<byte>(this.currentFrame.GetPlanes()[0], (long)(lumaOffset + 15 * this.lumaStride), row, 0L, 16L);
		if (lumaOnly)
		{
			return;
		}
		MemoryUtility.CopyList<byte>(this.currentFrame.GetPlanes()[1], (long)(uOffset + 7 * this.chromaStride), row, 16L, 8L);
		MemoryUtility.CopyList<byte>(this.currentFrame.GetPlanes()[2], (long)(vOffset + 7 * this.chromaStride), row, 24L, 8L);
	}

	/// <summary>
	/// Clamps a vector to the current bounds.
	/// </summary>
	/// <param name="hash">The vector to set.</param>
	/// <param name="seam">The source vector.</param>
	private void ClampVector(Dimensions7 hash, Dimensions7 seam)
	{
		// The components are clamped separately and written into hash through its setters, so the
		// caller's block vector changes in place.
		hash.SetWidth(MathUtil3.ClampToInt((double)seam.GetWidth(), this.minVector.GetWidth(), this.maxVector.GetWidth()));
		hash.SetHeight(MathUtil3.ClampToInt((double)seam.GetHeight(), this.minVector.GetHeight(), this.maxVector.GetHeight()));
	}

	/// <summary>
	/// Decodes the coefficients of one block.
	/// </summary>
	/// <returns>
	/// Returns the index after the last decoded coefficient.
	/// </returns>
	private int DecodeCoefficients(ArithmeticDecoder mul, short[] block, byte[][][] grid, int line, int scan, short[] lines, byte[] remainder)
	{
		// The probability grid is indexed by coefficient position and then by context, where the
		// context is the sum of the left and above flags (0-2); its first probability decides
		// whether the block has any coefficients at all.
		byte[] array = grid[line][scan];
		if (mul.DecodeBinaryFlag(array[0]) != 0)
		{
			// The returned index is 0 for an empty block, so callers can store it as a count where
			// 0 means nothing to add.
			return this.DecodeCoefficientRun(mul, block, grid, line, array, lines, CodecTables.Table29);
		}
		return 0;
	}

	/// <summary>
	/// Decodes coefficients until the end of block.
	/// </summary>
	/// <returns>
	/// Returns the index after the last decoded coefficient.
	/// </returns>
	private int DecodeCoefficientRun(ArithmeticDecoder mul, short[] block, byte[][][] grid, int line, byte[] rem, short[] lines, byte[] remainder)
	{
		// After the first non-zero coefficient, each later position first reads the end-of-block
		// flag with rem[0]; a clear flag stops the run. A run that reaches position 16 ends
		// without that flag.
		if (this.DecodeCoefficient(mul, block, grid, ref line, ref rem, lines, remainder))
		{
			line++;
			while (line < 16 && mul.DecodeBinaryFlag(rem[0]) != 0 && this.DecodeCoefficient(mul, block, grid, ref line, ref rem, lines, remainder))
			{
				line++;
			}
		}
		return line;
	}

	/// <summary>
	/// Decodes one non-zero coefficient.
	/// </summary>
	/// <returns>
	/// Returns <c>false</c> when the block ended without a coefficient.
	/// </returns>
	private bool DecodeCoefficient(ArithmeticDecoder mul, short[] block, byte[][][] grid, ref int line, ref byte[] rem, short[] lines, byte[] remainder)
	{
		// Each zero coefficient moves one position on and switches to context 0 of the new
		// position; hitting position 16 here means the block ended, and false leaves line at 16.
		while (mul.DecodeBinaryFlag(rem[1]) == 0)
		{
			line++;
			if (line == 16)
			{
				return false;
			}
			rem = grid[line][0];
		}
		int num4;
		if (mul.DecodeBinaryFlag(rem[2]) == 0)
		{
			num4 = 1;
			if (line < grid.Length - 1)
			{
				rem = grid[line + 1][1];
			}
		}
		else
		{
			// Small magnitudes: rem[4] picks 2, or else 3 or 4 through rem[5], so num4 is 0, 1 or
			// 2 before the +2.
			if (mul.DecodeBinaryFlag(rem[3]) == 0)
			{
				num4 = mul.DecodeBinaryFlag(rem[4]);
				if (num4 != 0)
				{
					num4 += mul.DecodeBit((int)rem[5]);
				}
				num4 += 2;
			}
			else if (mul.DecodeBinaryFlag(rem[6]) == 0)
			{
				// Medium magnitudes use fixed probabilities: 5-6 from one bit, or 7-10 from two
				// bits with the high bit first.
				if (mul.DecodeBinaryFlag(rem[7]) == 0)
				{
					num4 = 5 + mul.DecodeBit((int)CodecTables.Table31[0]);
				}
				else
				{
					num4 = 7;
					num4 += mul.DecodeBit((int)CodecTables.Table32[0]) << 1;
					num4 += mul.DecodeBit((int)CodecTables.Table32[1]);
				}
			}
			else
			{
				// Two bits choose a category from 0 to 3, with bases 3 + (8 << category) = 11, 19,
				// 35, 67; extra bits from the category's probability list are added. For example,
				// category 2 with extra bits 5 gives 40.
				int num5 = mul.DecodeBit((int)rem[8]);
				int num6 = mul.DecodeBit((int)rem[9 + num5]);
				int num7 = (num5 << 1) + num6;
				num4 = 3 + (8 << num7);
				num4 += mul.DecodeBitString(CodecTables.Table37[num7]);
			}
			if (line < grid.Length - 1)
			{
				rem = grid[line + 1][2];
			}
		}
		// The sign is read with an even probability; position 0 uses the first dequantization
		// factor and every other position the second, and remainder maps the scan position to the
		// slot in the block.
		block[(int)remainder[line]] = (short)(((mul.DecodeBit() != 0) ? (-num4) : num4) * lines[Convert.ToInt16(line != 0)]);
		return true;
	}

	/// <summary>
	/// Decodes the sixteen sub-block modes of a block.
	/// </summary>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="grid_pos">The block index.</param>
	/// <param name="i2">The column.</param>
	/// <param name="fullGrid">1 when the full grid layout is used.</param>
	private void DecodeSubblockModes(IList<DecoderState> blocks_info, int grid_pos, int i2, int fullGrid)
	{
		int num4 = 0;
		if (fullGrid == 1)
		{
			// In the full grid, a block starts as a copy of the state directly above it, so the
			// header bytes it then reads hold the above block's bottom sub-block modes.
			int idx = grid_pos - (int)this.columnCount - 1;
			blocks_info[grid_pos].CopyFrom(blocks_info[idx]);
		}
		if (this.isKeyFrame)
		{
			byte[] array = this.leftIntraModes;
			int num2 = 0;
			byte[] array2;
			if (fullGrid == 1)
			{
				array2 = blocks_info[grid_pos].GetHeaderBytes();
			}
			else
			{
				num2 = 4 * i2;
				array2 = this.intraModeTop;
			}
			// Key frames choose each probability set by the above mode and the left mode. Each
			// decoded mode is written back into both context arrays, so the next sub-block to the
			// right and the next row see it. num4 runs 0-15 in raster order.
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					byte[] b = CodecTables.Table18[(int)array2[num2 + j]][(int)array[i]];
					blocks_info[grid_pos].SetCounterByte(num4, (byte)this.headerDecoder.DecodeTreeValue(CodecTables.Table19, b));
					array[i] = (array2[num2 + j] = blocks_info[grid_pos].GetCounterBytes()[num4]);
					num4++;
				}
			}
		}
		else
		{
			// Inter frames decode the sixteen modes with one fixed probability set and no
			// neighbour context.
			for (int k = 0; k < 16; k++)
			{
				blocks_info[grid_pos].SetCounterByte(k, (byte)this.headerDecoder.DecodeTreeValue(CodecTables.Table19, CodecTables.Table14));
			}
		}
	}

	/// <summary>
	/// Decodes the residual coefficients of a block.
	/// </summary>
	/// <param name="decoder">The partition decoder.</param>
	/// <param name="grid">The block states.</param>
	/// <param name="i2">The block index.</param>
	/// <param name="t">The top contexts.</param>
	/// <param name="rem">The left contexts.</param>
	private void DecodeResiduals(ArithmeticDecoder decoder, IList<DecoderState> grid, int i2, byte[] t, byte[] rem)
	{
		int num = 0;
		int num2 = 3;
		int num3 = 0;
		int num4 = 0;
		int num5 = grid[i2].GetKeyLength();
		int num6 = 0;
		int num7;
		// Only blocks that are neither Blockwise nor Split carry a second-order block. It is
		// decoded with probability plane 1 and the secondary quantizer into CodeTable, using
		// context index 8.
		if (grid[i2].GetNonce() != Nonce.Blockwise && grid[i2].GetNonce() != Nonce.Split)
		{
			num7 = t[8] + rem[8];
			num3 = this.DecodeCoefficients(decoder, this.tables.CodeTable, this.codecStates[0].GetTable()[1], 0, num7, this.quantizers[num5].GetSecondaryBuffer(), CodecTables.Table29);
			byte b = Convert.ToByte(num3 != 0);
			t[8] = b;
			rem[8] = b;
			if (num3 != 0)
			{
				num4 += num3;
				num6 = 1;
				// A single coefficient is spread by DC prediction alone; more coefficients need
				// the full inverse Walsh transform. Both write the results into the DC slots of
				// Coefficients.
				if (num3 == 1)
				{
					BlockTransforms.ApplyDcPrediction(this.tables.Coefficients, this.tables.CodeTable);
				}
				else
				{
					BlockTransforms.InverseWalshTransform(this.tables.Coefficients, this.tables.CodeTable);
				}
			}
			// With a second-order block, luma decoding starts at position 1 with plane 0 because
			// the DC comes from the second-order block; otherwise it starts at position 0 with
			// plane 3.
			num = 1;
			num2 = 0;
		}
		// The sixteen luma blocks are read in raster order. The context is the left flag of the
		// row plus the above flag of the column, and both flags are updated right after each
		// block.
		for (int j = 0; j < 4; j++)
		{
			for (int k = 0; k < 4; k++)
			{
				num7 = rem[j] + t[k];
				num3 = this.DecodeCoefficients(decoder, this.tables.Coefficients[j][k], this.codecStates[0].GetTable()[num2], num, num7, this.quantizers[num5].GetPrimaryBuffer(), this.codecStates[0].GetBuffer());
				// num6 raises each luma code by 1 when a second-order block was present, so
				// AddResiduals still adds the DC that it supplied.
				this.tables.BlockCodes[j][k] = (byte)(num3 + num6);
				rem[j] = Convert.ToByte(num3 != 0);
				t[k] = Convert.ToByte(num3 != 0);
				num4 += num3;
			}
		}
		// Chroma uses rows 4 and 5 for the two planes, each split into 2x2 sub-blocks; the left
		// contexts are rem[4-7], the above contexts are t[4-7], and the plane-2 probabilities and
		// tertiary quantizer apply.
		for (int l = 4; l < 6; l++)
		{
			for (int m = 0; m < 2; m++)
			{
				for (int j = 0; j < 2; j++)
				{
					num7 = rem[l + 2 * m] + t[l + 2 * j];
					num3 = this.DecodeCoefficients(decoder, this.tables.Coefficients[l][(m << 1) + j], this.codecStates[0].GetTable()[2], 0, num7, this.quantizers[num5].GetTertiaryBuffer(), this.codecStates[0].GetBuffer());
					this.tables.BlockCodes[l][(m << 1) + j] = (byte)num3;
					t[l + 2 * j] = Convert.ToByte(num3 != 0);
					rem[l + 2 * m] = Convert.ToByte(num3 != 0);
					num4 += num3;
				}
			}
		}
		// When every part decoded to zero, the block is marked like a skipped one, so DecodeRow
		// clears its contexts and skips AddResiduals.
		if (num4 == 0)
		{
			grid[i2].SetHasExtension(true);
		}
	}

	/// <summary>
	/// Decodes the header of one block.
	/// </summary>
	/// <param name="source">The frame being decoded.</param>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	/// <param name="grid_right">The column.</param>
	/// <param name="i">The row.</param>
	/// <param name="j">The segment map index.</param>
	/// <param name="k">The segment map index in the previous frame, or -1.</param>
	/// <param name="fullGrid">1 when the full grid layout is used.</param>
	private void DecodeMacroblockHeader(ScanContext source, IList<DecoderState> blocks_info, int seg, int grid_right, int i, int j, int k, int fullGrid)
	{
		// An updated map reads a two-level tree: bit b chooses key[1 + b] for the second bit, so
		// the segment is 2 * b + bit, from 0 to 3.
		if (this.segmentState.GetThirdFlag())
		{
			byte b = this.headerDecoder.DecodeBit((int)this.codecStates[0].GetKey()[0]);
			source.GetBuffer()[j] = (byte)((int)this.headerDecoder.DecodeBit((int)this.codecStates[0].GetKey()[(int)(1 + b)]) + 2 * (int)b);
		}
		else if (this.segmentState.GetFirstFlag())
		{
			// Without a map update, the segment is copied from the previous frame's map when one
			// is present; otherwise the current map value is kept.
			source.GetBuffer()[j] = ((k != -1 && this.previousFrame != null && this.previousFrame.GetBuffer() != null) ? this.previousFrame.GetBuffer()[k] : source.GetBuffer()[j]);
		}
		// The segment number is stored as the key length, which later selects the quantizer set
		// and the segment filter level.
		blocks_info[seg].SetKeyLength(source.GetBuffer()[j]);
		// The skip flag is read only when skipping is enabled; otherwise blocks always decode
		// residuals.
		blocks_info[seg].SetHasExtension(this.skipEnabled && (this.headerDecoder.DecodeBit((int)this.codecStates[0].GetMode()) != 0));
		if (this.isKeyFrame)
		{
			blocks_info[seg].SetNonce((Nonce)this.headerDecoder.DecodeTreeValue(CodecTables.Table17, CodecTables.Table11));
			if (blocks_info[seg].GetNonce() == Nonce.Blockwise)
			{
				this.DecodeSubblockModes(blocks_info, seg, grid_right, fullGrid);
			}
			else
			{
				// Multiplying by 16843009 copies the table byte into all four bytes, so one write
				// sets four sub-block contexts to the mode used by a later Blockwise neighbour.
				int block = CodecTables.Table20[(int)blocks_info[seg].GetNonce()] * 16843009;
				if (this.useFullGrid)
				{
					blocks_info[seg].FillHeader(block);
				}
				else
				{
					EndianBitConverter.WriteInt32(this.intraModeTop, block, 4 * grid_right);
				}
				EndianBitConverter.WriteInt32(this.leftIntraModes, block, 0);
			}
			blocks_info[seg].SetSubMode((byte)this.headerDecoder.DecodeTreeValue(CodecTables.Table21, CodecTables.Table13));
			// Mode 0 marks an intra block, and AddNeighbourVector ignores such neighbours.
			blocks_info[seg].SetMode(0);
		}
		else
		{
			// For inter frames, the first flag separates inter blocks, whose reference mode is 1,
			// 2 or 3 and decided by two more flags, from intra blocks.
			if (this.headerDecoder.DecodeBinaryFlag(this.codecStates[0].GetPhase()) != 0)
			{
				if (this.headerDecoder.DecodeBinaryFlag(this.codecStates[0].GetCounter()) != 0)
				{
					blocks_info[seg].SetMode((this.headerDecoder.DecodeBit((int)this.codecStates[0].GetSeed()) != 0) ? (byte)3 : (byte)2);
				}
				else
				{
					blocks_info[seg].SetMode(1);
				}
				// The reference mode is counted before the vector is decoded, and the method
				// returns early because an inter block has no intra modes.
				int num = (int)(blocks_info[seg].GetMode() - 1);
				this.referenceCounts[num]++;
				this.DecodeMotionVector(blocks_info, seg, grid_right, i, fullGrid);
				return;
			}
			blocks_info[seg].SetNonce((Nonce)this.headerDecoder.DecodeTreeValue(CodecTables.Table22, this.codecStates[0].GetNonce()));
			if (blocks_info[seg].GetNonce() == Nonce.Blockwise)
			{
				this.DecodeSubblockModes(blocks_info, seg, grid_right, fullGrid);
			}
			blocks_info[seg].SetSubMode((byte)this.headerDecoder.DecodeTreeValue(CodecTables.Table21, this.codecStates[0].GetSalt()));
			blocks_info[seg].SetMode(0);
			// Intra blocks in inter frames get a whole-block partition and a zero first entry, so
			// later neighbours read them as zero vectors.
			blocks_info[seg].SetParameters(CipherConfig.Whole);
			blocks_info[seg].SetEntry(0, Dimensions7.Empty());
		}
	}

	/// <summary>
	/// Decodes one row of blocks.
	/// </summary>
	private void DecodeRow()
	{
		int idx;
		IList<DecoderState> states;
		int num2;
		// The row number travels in the high 16 bits of Position, which DecodeRows sets before
		// each call.
		int num3 = this.tables.Position >> 16;
		// Rows are shared out among partitions in turn, for example row 5 with four partitions
		// reads partition 1; the mask works because partitionCount is a power of two.
		ArithmeticDecoder decoder = this.partitionDecoders[num3 & (this.partitionCount - 1)];
		// Start offsets for the row: 16 luma lines or 8 chroma lines per block row, and each plane
		// pointer moves on by 16 or 8 bytes per column.
		int[] array = new int[]
		{
			16 * num3 * this.lumaStride,
			8 * num3 * this.chromaStride,
			8 * num3 * this.chromaStride
		};
		int num4 = num3 * (int)this.columnCount;
		if (this.useFullGrid)
		{
			states = this.allBlockStates;
			// With the border row and column, row 0 starts at index columnCount + 2, for example
			// 12 when there are 10 columns.
			idx = ((int)this.columnCount + 1) * (num3 + 1) + 1;
		}
		else
		{
			states = this.blockStates;
			// Each compact row starts two entries before the previous one, so the entries of the
			// row above stay at index + 1 and index + 2 while the entry before the row is reset as
			// the left neighbour.
			idx = ((int)this.rowCount - num3 - 1) * 2;
			if (idx > 0)
			{
				states[idx - 1] = new DecoderState();
			}
			// 33686018 writes the value 2 into each of the four bytes, giving the same left intra
			// context at every row start.
			byte[] bytes5 = BitConverter.GetBytes(33686018);
			this.leftIntraModes[0] = bytes5[0];
			this.leftIntraModes[1] = bytes5[1];
			this.leftIntraModes[2] = bytes5[2];
			this.leftIntraModes[3] = bytes5[3];
		}
		// The left coefficient contexts start at zero for each row because no block lies to the
		// left of column 0.
		MathUtil3.FillArray<byte>(this.tables.Header, (byte)0);
		// The horizontal bounds assume column 0 and shift by 64 per column, which keeps them
		// relative to the current block, as the vertical bounds are.
		this.minVector.SetWidth(-64);
		this.maxVector.SetWidth((((int)this.columnCount - 1) << 6) + 64);
		for (num2 = 0; num2 < (int)this.columnCount; num2++)
		{
			ImageRegionOps.ClearBuffer(this.currentFrame.GetPlanes()[0], this.lumaStride, 4, array[0] + (num2 & 3) * 4 * this.lumaStride + 64);
			ImageRegionOps.ClearBuffer(this.currentFrame.GetPlanes()[1], array[2] - array[1], 2, array[1] + (num2 & 7) * this.chromaStride + 64);
			if (!this.useFullGrid)
			{
				this.DecodeMacroblockHeader(this.currentFrame, states, idx, num2, num3, num4, num4, 0);
			}
			// PrefetchReference runs for the last, golden and alternate references at three points
			// in the block's decoding, each time with the block's current vector.
			this.PrefetchReference(states, idx, num2, num3, num4, ScanPass.Last);
			if (!states[idx].GetHasExtension())
			{
				this.DecodeResiduals(decoder, states, idx, this.topContexts[num2], this.tables.Header);
			}
			// Mode values up to 4 take the intra reconstruction path; larger values are inter and
			// predict from the reference frames.
			if ((int)states[idx].GetNonce() <= 4)
			{
				this.blockDecoder.ReconstructIntraMacroblock(this.currentFrame, array, states, idx, num2, num3);
			}
			else
			{
				this.blockDecoder.ReconstructMacroblock(this.currentFrame, array, states, idx, num2, num3);
			}
			this.PrefetchReference(states, idx, num2, num3, num4, ScanPass.Golden);
			if (!states[idx].GetHasExtension())
			{
				this.AddResiduals(array, states, idx);
			}
			else
			{
				// Skipped blocks leave no coefficients, so the left and above flags are cleared.
				// Index 8 is cleared only for block types that would have carried a second-order
				// block.
				MathUtil3.FillArray<byte>(this.tables.Header, (byte)0, false, 0, 8);
				MathUtil3.FillArray<byte>(this.topContexts[num2], (byte)0, false, 0, 8);
				if (states[idx].GetNonce() != Nonce.Blockwise && states[idx].GetNonce() != Nonce.Split)
				{
					this.tables.Header[8] = 0;
					this.topContexts[num2][8] = 0;
				}
			}
			if (this.loopFilterEnabled)
			{
				this.ComputeFilterStrength(states, idx, this.tables.Entries[num2]);
			}
			this.PrefetchReference(states, idx, num2, num3, num4, ScanPass.AltRef);
			// The offsets, the bounds and both indices advance together, so the block number, the
			// state index and the pixel positions always describe the same block.
			array[0] += 16;
			array[1] += 8;
			array[2] += 8;
			this.minVector.SetWidth(this.minVector.GetWidth() - 64);
			this.maxVector.SetWidth(this.maxVector.GetWidth() - 64);
			num4++;
			idx++;
		}
	}

	/// <summary>
	/// Decodes all rows of blocks.
	/// </summary>
	private void DecodeRows()
	{
		IToggleable abu = AmbientContextHolder.GetCurrent();
		for (int i = 0; i < (int)this.rowCount; i++)
		{
			// Cancellation is checked once per row through the ambient toggle, so the check always
			// falls between whole rows.
			if (abu != null && abu.IsSet())
			{
				throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
			}
			this.tables.Position = i << 16;
			this.DecodeRow();
			if (this.loopFilterEnabled)
			{
				// Each row is filtered as soon as it is decoded, using the strengths that
				// DecodeRow stored in tables.Entries for that row.
				this.FilterRow();
			}
			this.minVector.SetHeight(this.minVector.GetHeight() - 64);
			this.maxVector.SetHeight(this.maxVector.GetHeight() - 64);
		}
	}

	/// <summary>
	/// Decodes the block headers of the whole frame ahead of the rows.
	/// </summary>
	/// <param name="frame">The frame being decoded.</param>
	/// <param name="previous">The previous frame.</param>
	private void PreloadMacroblockHeaders(ScanContext frame, ScanContext previous)
	{
		IToggleable abqy = AmbientContextHolder.GetCurrent();
		this.minVector.SetHeight(-64);
		// Full-grid headers are decoded for all rows here, so the vector bounds are reset and
		// stepped exactly as DecodeRow and DecodeRows do for the compact layout.
		this.maxVector.SetHeight((short)((((int)this.rowCount - 1) << 6) + 64));
		IList<DecoderState> list = this.allBlockStates;
		int height;
		for (int height2 = 0; height2 < (int)this.rowCount; height2++)
		{
			if (abqy != null && abqy.IsSet())
			{
				throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
			}
			height = ((int)this.columnCount + 1) * (height2 + 1) + 1;
			int num = height2 * (int)this.columnCount;
			byte[] bytes = BitConverter.GetBytes(33686018);
			this.leftIntraModes[0] = bytes[0];
			this.leftIntraModes[1] = bytes[1];
			this.leftIntraModes[2] = bytes[2];
			this.leftIntraModes[3] = bytes[3];
			this.minVector.SetWidth(-64);
			this.maxVector.SetWidth((((int)this.columnCount - 1) << 6) + 64);
			for (int i = 0; i < (int)this.columnCount; i++)
			{
				// On the first row, the border entry above each block gets intra contexts of 2 in
				// every byte, so sub-block mode decoding has an above context.
				if (height2 == 0)
				{
					list[height - (int)this.columnCount - 1].FillHeader(33686018);
				}
				// The previous-frame map index is passed only when a previous frame exists; -1
				// makes DecodeMacroblockHeader keep the current segment value.
				this.DecodeMacroblockHeader(frame, list, height, i, height2, num, (previous != null) ? num : -1, 1);
				this.minVector.SetWidth(this.minVector.GetWidth() - 64);
				this.maxVector.SetWidth(this.maxVector.GetWidth() - 64);
				num++;
				height++;
			}
			this.minVector.SetHeight(this.minVector.GetHeight() - 64);
			this.maxVector.SetHeight(this.maxVector.GetHeight() - 64);
		}
	}

	/// <summary>
	/// Decodes the motion vector of an inter block.
	/// </summary>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	/// <param name="column">The column.</param>
	/// <param name="row">The row.</param>
	/// <param name="fullGrid">1 when the full grid layout is used.</param>
	private void DecodeMotionVector(IList<DecoderState> blocks_info, int seg, int column, int row, int fullGrid)
	{
		// The neighbours are above (0), left (1) and above-left (2). The left neighbour always
		// sits at seg - 1, and the other two depend on the layout.
		DecoderState[] array = new DecoderState[]
		{
			null,
			blocks_info[seg - 1],
			null
		};
		sbyte[] array2 = this.signBias;
		int num = 0;
		// The sign bias of the block's own reference decides whether each neighbour's vector is
		// negated before it is compared.
		int num2 = this.signBias[(int)blocks_info[seg].GetMode()];
		Dimensions7[] array3 = new Dimensions7[4];
		byte[] array4 = new byte[4];
		byte[] array5 = array4;
		Dimensions7[] array6 = array3;
		if (fullGrid == 0)
		{
			array[0] = blocks_info[seg + 2];
			array[2] = blocks_info[seg + 1];
		}
		else
		{
			array[0] = blocks_info[seg - (int)this.columnCount - 1];
			array[2] = blocks_info[seg - (int)this.columnCount - 2];
		}
		array6[0] = Dimensions7.Empty();
		array6[1] = Dimensions7.Empty();
		array6[2] = Dimensions7.Empty();
		// After these calls, entries 1-3 hold distinct neighbour vectors and array5 holds their
		// weights; index 0 counts zero vectors, with above and left weighing 2 and above-left
		// weighing 1.
		this.AddNeighbourVector(0, array, num2, array2, array6, ref num, array5);
		this.AddNeighbourVector(1, array, num2, array2, array6, ref num, array5);
		this.AddNeighbourVector(2, array, num2, array2, array6, ref num, array5);
		blocks_info[seg].SetParameters(CipherConfig.Whole);
		// The count of zero-vector neighbours selects the probability for the first choice; a
		// clear flag gives a zero vector.
		if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table23[(int)array5[0]][0]) == 0)
		{
			blocks_info[seg].SetNonce(Nonce.Zero);
			blocks_info[seg].SetCurrent(Dimensions7.Empty());
			blocks_info[seg].SetEntry(0, blocks_info[seg].GetCurrent());
		}
		else
		{
			blocks_info[seg].SetNonce(Nonce.Vector);
			// A third vector equal to the first adds weight to the first, and the two best entries
			// are then swapped so that entry 1 has the highest weight.
			if (array5[3] != 0 && array6[1] == array6[3])
			{
				array5[1]++;
			}
			if (array5[2] > array5[1])
			{
				MathUtil3.Swap(ref array5[1], ref array5[2]);
				MathUtil3.Swap(ref array6[1], ref array6[2]);
			}
			// The next two flags pick the nearest vector and then the second-nearest, each clamped
			// to the bounds around the block.
			if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table23[(int)array5[1]][1]) == 0)
			{
				this.ClampVector(blocks_info[seg].GetCurrent(), array6[1]);
				blocks_info[seg].SetEntry(0, blocks_info[seg].GetCurrent());
			}
			else if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table23[(int)array5[2]][2]) == 0)
			{
				this.ClampVector(blocks_info[seg].GetCurrent(), array6[2]);
				blocks_info[seg].SetEntry(0, blocks_info[seg].GetCurrent());
			}
			else
			{
				// Further modes start from the nearest vector when its weight is at least the zero
				// count; otherwise they start from entry 0, the zero vector.
				this.ClampVector(blocks_info[seg].GetCurrent(), array6[Convert.ToInt32(array5[1] >= array5[0])]);
				// The split context is 2 * (number of above and left neighbours that are Split) +
				// 1 when the above-left one is Split, so it ranges from 0 to 5.
				array5[3] = (byte)((Convert.ToInt32(array[1].GetNonce() == Nonce.Split) + Convert.ToInt32(array[0].GetNonce() == Nonce.Split)) * 2 + Convert.ToInt32(array[2].GetNonce() == Nonce.Split));
				if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table23[(int)array5[3]][3]) != 0)
				{
					blocks_info[seg].SetNonce(Nonce.Split);
					// A split block's current vector is its last partition vector, at index count
					// - 1 as returned by DecodeSplitVectors.
					blocks_info[seg].SetCurrent(blocks_info[seg].GetEntries()[this.DecodeSplitVectors(blocks_info, seg, fullGrid) - 1]);
				}
				else
				{
					// A new vector adds the decoded differences to the clamped base: component 0
					// changes the height and component 1 the width.
					int num3 = blocks_info[seg].GetCurrent().GetHeight() + this.DecodeVectorComponent(0);
					int num4 = blocks_info[seg].GetCurrent().GetWidth() + this.DecodeVectorComponent(1);
					blocks_info[seg].SetCurrent(new Dimensions7(num4, num3));
					blocks_info[seg].SetEntry(0, blocks_info[seg].GetCurrent());
				}
			}
		}
	}

	/// <summary>
	/// Decodes the partition and vectors of a split block.
	/// </summary>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	/// <param name="grid_mask">1 when the full grid layout is used.</param>
	/// <returns>
	/// Returns the number of decoded parts.
	/// </returns>
	private int DecodeSplitVectors(IList<DecoderState> blocks_info, int seg, int grid_mask)
	{
		DecoderState adj = blocks_info[seg - 1];
		// The Table24 rows map each of the 16 sub-blocks to the partition that covers it, so
		// entries of the neighbours can be looked up per sub-block.
		byte[] array = CodecTables.Table24[(int)adj.GetParameters()];
		Dimensions7[] array2 = adj.GetEntries();
		Dimensions7[] array3 = blocks_info[seg].GetEntries();
		DecoderState above;
		if (grid_mask != 0)
		{
			above = blocks_info[seg - (int)this.columnCount - 1];
		}
		else
		{
			above = blocks_info[seg + 2];
		}
		byte[] array4 = CodecTables.Table24[(int)above.GetParameters()];
		Dimensions7[] array5 = above.GetEntries();
		CipherConfig split;
		// Flag 0 clear means sixteen parts, flag 1 clear means quarters; otherwise one bit chooses
		// between the two remaining layouts.
		if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table25[0]) != 0)
		{
			if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table25[1]) != 0)
			{
				split = (CipherConfig)this.headerDecoder.DecodeBit((int)CodecTables.Table25[2]);
			}
			else
			{
				split = CipherConfig.Quarters;
			}
		}
		else
		{
			split = CipherConfig.Sixteenths;
		}
		int num = CodecTables.Table26[(int)split];
		byte[] array6 = CodecTables.Table24[(int)split];
		byte[] bitmap = CodecTables.Table27[(int)split];
		blocks_info[seg].SetParameters(split);
		for (int j = 0; j < num; j++)
		{
			int idx = bitmap[j];
			// The left key comes from the left block's sub-block idx + 3 when idx is in the first
			// column, and from this block's sub-block idx - 1 otherwise. The above key uses this
			// block's idx - 4, or the above block's bottom-row sub-block idx + 12 on the first
			// row.
			int hash = PackVectorKey(((idx & 3) == 0) ? array2[(int)array[idx + 3]] : array3[(int)array6[idx - 1]]);
			int seam = PackVectorKey((idx > 3) ? array3[(int)array6[idx - 4]] : array5[(int)array4[idx + 12]]);
			byte[] array7 = this.GetVectorContext(hash, seam);
			// The three flags choose, in order, the left vector, the above vector, a zero vector
			// or a new vector made of the base plus decoded differences.
			if (this.headerDecoder.DecodeBinaryFlag(array7[0]) != 0)
			{
				if (this.headerDecoder.DecodeBinaryFlag(array7[1]) != 0)
				{
					if (this.headerDecoder.DecodeBinaryFlag(array7[2]) != 0)
					{
						int num2 = blocks_info[seg].GetCurrent().GetHeight() + this.DecodeVectorComponent(0);
						int num3 = blocks_info[seg].GetCurrent().GetWidth() + this.DecodeVectorComponent(1);
						blocks_info[seg].SetEntry(j, new Dimensions7(num3, num2));
					}
					else
					{
						blocks_info[seg].SetEntry(j, Dimensions7.Empty());
					}
				}
				else
				{
					this.UnpackVector(blocks_info[seg].GetEntries()[j], seam);
				}
			}
			else
			{
				this.UnpackVector(blocks_info[seg].GetEntries()[j], hash);
			}
		}
		return num;
	}

	/// <summary>
	/// Computes the loop filter strength of a block.
	/// </summary>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	/// <param name="superblock">The filter parameters to set.</param>
	private void ComputeFilterStrength(IList<DecoderState> blocks_info, int seg, RgbColor4 superblock)
	{
		int num;
		// With segmentation, the segment's filter level is used as is in absolute mode and added
		// to the alpha offset otherwise.
		if (this.segmentState.GetFirstFlag())
		{
			num = (int)this.segmentState.GetSecondBuffer()[(int)blocks_info[seg].GetKeyLength()];
			if (!this.segmentState.GetSecondFlag())
			{
				num += this.transforms.GetAlphaOffset();
			}
		}
		else
		{
			num = this.transforms.GetAlphaOffset();
		}
		// Deltas are added by reference mode (0 for intra) and by block mode before the level is
		// masked to 6 bits.
		if (this.filterDeltas.IsEnabled())
		{
			num += (int)this.filterDeltas.GetReferenceDeltas()[(int)blocks_info[seg].GetMode()];
			num += (int)this.filterDeltas.GetModeDeltas()[(int)blocks_info[seg].GetNonce()];
		}
		num = (int)EndianBitConverter.MaskBits(num, 6);
		int num2 = num;
		// The interior limit shifts the level by (beta + 3) >> 2 and caps it at 9 - beta; for
		// example, level 40 with beta 4 gives 40 >> 1 = 20, capped to 5. The limit is never below
		// 1.
		if (this.transforms.GetBetaOffset() != 0)
		{
			num2 >>= this.transforms.GetBetaOffset() + 3 >> 2;
			num2 = MathUtil3.Min(num2, 9 - this.transforms.GetBetaOffset());
		}
		num2 = MathUtil3.Max(num2, 1);
		superblock.SetRed((byte)num);
		superblock.SetGreen((byte)num2);
		// Blue is 1 when the inner edges need filtering: the block has residuals or is predicted
		// per sub-block.
		superblock.SetBlue(Convert.ToByte(!blocks_info[seg].GetHasExtension() || blocks_info[seg].GetNonce() == Nonce.Blockwise || blocks_info[seg].GetNonce() == Nonce.Split));
	}

	/// <summary>
	/// Applies the loop filter to the current row.
	/// </summary>
	private void FilterRow()
	{
		// The row is taken from Position, which DecodeRows has just set for the row that DecodeRow
		// decoded.
		int num = this.tables.Position >> 16;
		int[] array = new int[]
		{
			16 * num * this.lumaStride,
			8 * num * this.chromaStride,
			8 * num * this.chromaStride
		};
		for (int i = 0; i < (int)this.columnCount; i++)
		{
			RgbColor4 strength = this.tables.Entries[i];
			// The bottom pixel row is saved before filtering changes it. The luma-only variant
			// saves and filters luma alone, while the other saves all three planes and filters
			// them.
			if (this.transforms.GetFilterEnabled())
			{
				this.SaveBottomRow(this.filterRows[i + 1], array[0], -1, -1, true);
			}
			else
			{
				this.SaveBottomRow(this.filterRows[i + 1], array[0], array[1], array[2], false);
			}
			if (this.transforms.GetFilterEnabled())
			{
				BlockTransforms.FilterMacroblockEdges(this.currentFrame, array[0], strength, i, num);
			}
			else
			{
				BlockTransforms.FilterMacroblockPlanes(this.currentFrame, array, strength, i, num, this.isKeyFrame);
			}
			array[0] += 16;
			array[1] += 8;
			array[2] += 8;
		}
	}

	/// <summary>
	/// Takes a frame from the pool that is not used as a reference.
	/// </summary>
	/// <returns>
	/// Returns the free frame.
	/// </returns>
	private ScanContext AcquireFrame()
	{
		ScanContext result = null;
		int i;
		// The first pool frame that matches none of the four references is returned; when all five
		// pool entries are in use, an exception is thrown.
		for (i = 0; i < 5; i++)
		{
			if (this.framePool[i] != this.referenceFrames[0] && this.framePool[i] != this.referenceFrames[1] && this.framePool[i] != this.referenceFrames[2] && this.framePool[i] != this.referenceFrames[3])
			{
				result = this.framePool[i];
				break;
			}
		}
		if (i == 5)
		{
			throw new CompressorException(ResourceStrings2.GetString(-923760559));
		}
		return result;
	}

	/// <summary>
	/// Reads the quantizer indices and builds the dequantization factors.
	/// </summary>
	private void ReadQuantizers()
	{
		// A 7-bit base index is followed by five signed 4-bit deltas for the different factor
		// slots.
		int num = this.headerDecoder.DecodeUnsignedValue(7);
		int num2 = this.headerDecoder.DecodeSignedValue(4);
		int num3 = this.headerDecoder.DecodeSignedValue(4);
		int num4 = this.headerDecoder.DecodeSignedValue(4);
		int num5 = this.headerDecoder.DecodeSignedValue(4);
		int num6 = this.headerDecoder.DecodeSignedValue(4);
		for (int i = 0; i < 4; i++)
		{
			int num7;
			// With segmentation, each of the four segments gets its own index, which is absolute
			// when the second flag is set and relative to the base otherwise.
			if (this.segmentState.GetFirstFlag())
			{
				num7 = (int)this.segmentState.GetFirstBuffer()[i];
				if (!this.segmentState.GetSecondFlag())
				{
					num7 += num;
				}
			}
			else
			{
				num7 = num;
			}
			// Every index plus its delta goes through MaskBits(…, 7) before the table lookup, so
			// the index stays inside the 7-bit range of the tables.
			this.quantizers[i].GetPrimaryBuffer()[0] = CodecTables.Table02[EndianBitConverter.MaskBits(num7 + num2, 7)];
			this.quantizers[i].GetPrimaryBuffer()[1] = CodecTables.Table03[EndianBitConverter.MaskBits(num7, 7)];
			this.quantizers[i].GetSecondaryBuffer()[0] = (short)((int)CodecTables.Table02[EndianBitConverter.MaskBits(num7 + num3, 7)] * 2);
			this.quantizers[i].GetSecondaryBuffer()[1] = (short)((long)((int)CodecTables.Table03[EndianBitConverter.MaskBits(num7 + num4, 7)]) * 101581L >> 16);
			this.quantizers[i].GetTertiaryBuffer()[0] = CodecTables.Table02[EndianBitConverter.MaskBits(num7 + num5, 7)];
			this.quantizers[i].GetTertiaryBuffer()[1] = CodecTables.Table03[EndianBitConverter.MaskBits(num7 + num6, 7)];
			this.quantizers[i].GetSecondaryBuffer()[1] = (short)MathUtil3.Max((int)this.quantizers[i].GetSecondaryBuffer()[1], 8);
			this.quantizers[i].GetTertiaryBuffer()[0] = (short)MathUtil3.Min((int)this.quantizers[i].GetTertiaryBuffer()[0], 132);
		}
	}

	/// <summary>
	/// Selects the probabilities for a sub-block vector from its neighbours.
	/// </summary>
	/// <param name="a">The left vector key.</param>
	/// <param name="b">The above vector key.</param>
	/// <returns>
	/// Returns the probabilities.
	/// </returns>
	private byte[] GetVectorContext(int a, int b)
	{
		int num = 0;
		if (a == b)
		{
			// Equal keys give 3 when both are zero and 4 otherwise; a zero above key gives 2; for
			// other unequal pairs, a zero left key gives 0 and a non-zero one gives 1.
			num = 4 - Convert.ToInt32(a == 0);
		}
		else if (b == 0)
		{
			num = 2;
		}
		else
		{
			num = 1 - Convert.ToInt32(a == 0);
		}
		return CodecTables.Table28[num];
	}

	/// <summary>
	/// Adds the decoded residuals to the block.
	/// </summary>
	/// <param name="o">The plane offsets.</param>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	private void AddResiduals(int[] o, IList<DecoderState> blocks_info, int seg)
	{
		// Blockwise luma is skipped here, and only the chroma residuals below are added for such
		// blocks.
		if (blocks_info[seg].GetNonce() != Nonce.Blockwise)
		{
			int num = o[0];
			for (int i = 0; i < 4; i++)
			{
				// Each byte of the row's code is one 4x4 block's coefficient end. The mask has
				// every bit set except the lowest of each byte, so it is non-zero when any block
				// has more than a DC value.
				int num2 = EndianBitConverter.ReadInt32LittleEndian(this.tables.BlockCodes[i]);
				if (num2 != 0)
				{
					if ((num2 & -16843010) != 0)
					{
						for (int j = 0; j < 4; j++)
						{
							// Code 1 adds the DC alone, larger codes run the full inverse
							// transform, and 0 adds nothing. For example, the bytes 1, 0, 3, 0
							// take the DC path, then nothing, then the full path, then stop once
							// the shifted code is zero.
							if ((byte)num2 == 1)
							{
								this.filterBank.AddDcOnly(this.currentFrame.GetPlanes()[0], num + j * 4, this.tables.Coefficients[i][j], this.lumaStride);
							}
							else if ((byte)num2 > 1)
							{
								this.filterBank.ApplyInverseTransform(this.currentFrame.GetPlanes()[0], num + j * 4, this.tables.Coefficients[i][j], this.lumaStride);
							}
							num2 >>= 8;
							if (num2 == 0)
							{
								break;
							}
						}
					}
					else
					{
						// When every block in the row has at most a DC, one row-wide DC add covers
						// all four blocks.
						this.filterBank.AddDcOnlyRow(this.currentFrame.GetPlanes()[0], num, this.tables.Coefficients[i], this.lumaStride);
					}
				}
				// The next luma row of 4x4 blocks starts 4 lines further down.
				num += 4 * this.lumaStride;
			}
		}
		for (int k = 0; k < 2; k++)
		{
			bool flag = false;
			int num3 = EndianBitConverter.ReadInt32LittleEndian(this.tables.BlockCodes[4 + k]);
			if (num3 != 0)
			{
				int num4 = o[1 + k];
				// Chroma uses the same test on four bytes for a 2x2 layout; the flag leaves both
				// loops once no codes remain, and each second block moves 4 chroma lines down.
				if ((num3 & -16843010) != 0)
				{
					for (int i = 0; i < 2; i++)
					{
						for (int j = 0; j < 2; j++)
						{
							if ((byte)num3 == 1)
							{
								this.filterBank.AddDcOnly(this.currentFrame.GetPlanes()[1 + k], num4 + j * 4, this.tables.Coefficients[4 + k][(i << 1) + j], this.chromaStride);
							}
							else if ((byte)num3 > 1)
							{
								this.filterBank.ApplyInverseTransform(this.currentFrame.GetPlanes()[1 + k], num4 + j * 4, this.tables.Coefficients[4 + k][(i << 1) + j], this.chromaStride);
							}
							num3 >>= 8;
							if (num3 == 0)
							{
								flag = true;
								break;
							}
						}
						if (flag)
						{
							break;
						}
						num4 += 4 * this.chromaStride;
					}
				}
				else
				{
					// With at most a DC in all four chroma blocks, one 8x8 DC add covers the
					// plane.
					this.filterBank.AddDcOnly8x8(this.currentFrame.GetPlanes()[1 + k], num4, this.tables.Coefficients[4 + k], this.chromaStride);
				}
			}
		}
	}

	/// <summary>
	/// Counts the vector of a neighbouring block.
	/// </summary>
	/// <param name="i">The neighbour index.</param>
	/// <param name="adjs">The neighbouring blocks.</param>
	/// <param name="o1">The sign bias of the block.</param>
	/// <param name="o">The sign bias table.</param>
	/// <param name="vectors">The collected vectors.</param>
	/// <param name="j">The index of the last collected vector.</param>
	/// <param name="array">The counts.</param>
	private void AddNeighbourVector(int i, DecoderState[] adjs, int o1, sbyte[] o, Dimensions7[] vectors, ref int j, byte[] array)
	{
		DecoderState state = adjs[i];
		int num = (int)state.GetMode();
		// Intra neighbours (mode 0) add nothing; neighbours with a zero vector add only to the
		// zero count at index 0.
		if (num != 0)
		{
			Dimensions7 vector = state.GetCurrent();
			if (!(vector == Dimensions7.Empty()))
			{
				if (o[num] != o1)
				{
					vector = new Dimensions7(-vector.GetWidth(), -vector.GetHeight());
				}
				// The above neighbour always opens a new entry. Later neighbours open one only
				// when their vector differs from the last stored one, and otherwise add their
				// weight to it.
				if (i == 0 || !(vector == vectors[j]))
				{
					vectors[++j] = vector;
				}
				array[j] += (byte)(1 + Convert.ToByte(!(i == 2)));
				return;
			}
			array[0] += (byte)(1 + Convert.ToByte(!(i == 2)));
		}
	}

	/// <summary>
	/// Reads the segment header.
	/// </summary>
	private void ReadSegmentHeader()
	{
		// The first bit enables map updates, and the second bit starts the segment data: the
		// absolute flag, four signed 7-bit quantizer values and four signed 6-bit filter levels.
		this.segmentState.SetThirdFlag(this.headerDecoder.DecodeBit() != 0);
		if (this.headerDecoder.DecodeBit() != 0)
		{
			this.segmentState.SetSecondFlag(this.headerDecoder.DecodeBit() != 0);
			for (int i = 0; i < 4; i++)
			{
				this.segmentState.GetFirstBuffer()[i] = (byte)this.headerDecoder.DecodeSignedValue(7);
			}
			for (int j = 0; j < 4; j++)
			{
				this.segmentState.GetSecondBuffer()[j] = (byte)this.headerDecoder.DecodeSignedValue(6);
			}
		}
		if (this.segmentState.GetThirdFlag())
		{
			for (int k = 0; k < 3; k++)
			{
				// Each of the three map tree probabilities is either read as 8 bits or set to 255.
				this.codecStates[0].GetKey()[k] = (byte)((this.headerDecoder.DecodeBit() != 0) ? this.headerDecoder.DecodeUnsignedValue(8) : 255);
			}
		}
	}

	/// <summary>
	/// Clears the reference frame region that a block will read.
	/// </summary>
	/// <param name="blocks_info">The block states.</param>
	/// <param name="seg">The block index.</param>
	/// <param name="slot">The column.</param>
	/// <param name="i">The row.</param>
	/// <param name="num">The block number.</param>
	/// <param name="pass">The reference frame.</param>
	private void PrefetchReference(IList<DecoderState> blocks_info, int seg, int slot, int i, int num, ScanPass pass)
	{
		// The method does nothing when the count for this reference is no greater than the block
		// number divided by 32; for example, block 100 needs a count above 3.
		if (this.referenceCounts[(int)pass - 1] <= num >> 5)
		{
			return;
		}
		int num2 = slot << 4;
		int num3 = i << 4;
		// The vector is shifted right by 2 to get whole pixels and added to the block's pixel
		// position, with 8 added horizontally. Chroma halves both coordinates.
		int num4 = (blocks_info[seg].GetCurrent().GetWidth() >> 2) + num2 + 8;
		int num5 = (blocks_info[seg].GetCurrent().GetHeight() >> 2) + num3;
		IList<byte>[] array = this.referenceFrames[(int)pass].GetPlanes();
		int num6 = num4 + (num5 + (slot & 3) * 4) * this.lumaStride + 64;
		ImageRegionOps.ClearBuffer(array[0], this.lumaStride, 4, num6);
		num6 = (num4 >> 1) + ((num5 >> 1) + (slot & 7)) * this.chromaStride + 64;
		ImageRegionOps.ClearBuffer(array[1], array[2].Count - array[1].Count, 2, num6);
	}

	/// <summary>
	/// Decodes one component of a motion vector.
	/// </summary>
	/// <param name="i">The component index.</param>
	/// <returns>
	/// Returns the decoded component.
	/// </returns>
	private int DecodeVectorComponent(int i)
	{
		byte[] array = this.codecStates[0].GetRows()[i];
		int num = 0;
		// The long form reads bits 0-2, then bits 9 down to 4, each with its own probability. Bit
		// 3 is added without reading when no higher bit is set, because the value must then exceed
		// 7, and is read otherwise.
		if (this.headerDecoder.DecodeBinaryFlag(array[0]) != 0)
		{
			for (int j = 0; j < 3; j++)
			{
				num += (int)this.headerDecoder.DecodeBit((int)array[9 + j]) << j;
			}
			for (int j = 9; j > 3; j--)
			{
				num += (int)this.headerDecoder.DecodeBit((int)array[9 + j]) << j;
			}
			if ((num & 65520) == 0 || this.headerDecoder.DecodeBit((int)array[12]) != 0)
			{
				num += 8;
			}
		}
		else
		{
			// The short form walks a three-level tree for values 0-7. For example, bits 1, 0, 1
			// visit indices 2, 6 and 7 and give 4 + 0 + 1 = 5.
			int num2 = 2;
			int num3 = (int)this.headerDecoder.DecodeBit((int)array[num2]);
			num2 += 1 + 3 * num3;
			num += num3 << 2;
			num3 = (int)this.headerDecoder.DecodeBit((int)array[num2]);
			num2 += 1 + num3;
			num += num3 << 1;
			num += (int)this.headerDecoder.DecodeBit((int)array[num2]);
		}
		int result;
		// A sign is read only for non-zero values, since zero has no sign.
		if (num == 0 || this.headerDecoder.DecodeBit((int)array[1]) == 0)
		{
			result = num;
		}
		else
		{
			result = -num;
		}
		return result;
	}

	/// <summary>
	/// Reads the data partitions.
	/// </summary>
	/// <param name="length">The end position of the frame.</param>
	private void ReadPartitions(long length)
	{
		// Two bits give 1, 2, 4 or 8 partitions.
		this.partitionCount = 1 << this.headerDecoder.DecodeUnsignedValue(2);
		// Each partition except the last has a 3-byte little-endian size. The last takes
		// everything up to the frame end. All the sizes come first, and the data follows them.
		int[] sizes = new int[this.partitionCount - 1];
		for (int i = 0; i < this.partitionCount - 1; i++)
		{
			sizes[i] = EndianBitConverter.ReadInt24LittleEndian(this.reader.ReadBytes(3));
		}
		for (int i = 0; i < this.partitionCount - 1; i++)
		{
			int num = sizes[i];
			// Each size is checked against the bytes left before the frame end, so one partition
			// cannot read into the next frame.
			if (num < 0 || num > length - this.reader.GetBaseStream().Position)
			{
				throw new CompressorException("Partition size exceeds the frame data.");
			}
			byte[] data = this.reader.ReadBytes(num);
			this.partitionDecoders[i] = new ArithmeticDecoder(data);
		}
		// The remaining length must be non-negative and fit in an int before ReadBytes is called.
		long lastLength = length - this.reader.GetBaseStream().Position;
		if (lastLength < 0L || lastLength > int.MaxValue)
		{
			throw new CompressorException("Partition size exceeds the frame data.");
		}
		this.partitionDecoders[this.partitionCount - 1] = new ArithmeticDecoder(this.reader.ReadBytes((int)lastLength));
	}

	/// <summary>
	/// Allocates the buffers for the given frame size.
	/// </summary>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	private void Allocate(int width, int height)
	{
		if (width != this.width || height != this.height)
		{
			this.width = width;
			this.height = height;
		}
		// Block counts round up; for example, a width of 100 gives (100 + 15) / 16 = 7 columns.
		this.columnCount = (short)((width + 15) / 16);
		this.rowCount = (short)((height + 15) / 16);
		this.useFullGrid = (MathUtil3.Min(this.partitionCount, 1) > 1);
		if (this.useFullGrid)
		{
			// The full grid adds border entries around the frame, so even a block on the edge has
			// neighbour entries above and to the left.
			this.allBlockStates = this.CreateStateList((int)(this.columnCount + 2) * ((int)this.rowCount + 2), true);
		}
		else
		{
			// The compact layout needs 2 * rowCount + 1 entries per column because each row starts
			// two entries before the previous one.
			this.allBlockStates = this.CreateStateList((int)this.columnCount * ((int)this.rowCount * 2 + 1), true);
			this.intraModeTop = new byte[4 * (int)this.columnCount];
		}
		this.topContexts = new byte[(int)this.columnCount][];
		for (int i = 0; i < this.topContexts.Length; i++)
		{
			this.topContexts[i] = new byte[9];
		}
		this.filterRows = new byte[(int)this.columnCount + 1][];
		for (int i = 0; i < this.filterRows.Length; i++)
		{
			this.filterRows[i] = new byte[32];
		}
		this.tables = new DecoderTables2
		{
			Entries = new RgbColor4[(int)this.columnCount]
		};
		MathUtil3.FillArray<RgbColor4>(this.tables.Entries, null, true);
		// blockStates receives the entries of allBlockStates starting at index 1, one fewer than
		// the full list.
		this.blockStates = this.CreateStateList(this.allBlockStates.Count - 1, false);
		PackedRecordList.CopyRange(this.allBlockStates, 1, this.blockStates, 0, this.allBlockStates.Count - 1);
	}

	/// <summary>
	/// Creates a list of block states, cached when memory is short.
	/// </summary>
	/// <param name="n">The block count.</param>
	/// <param name="b">if set to <c>true</c> the list is filled with new states.</param>
	/// <returns>
	/// Returns the created list.
	/// </returns>
	private IList<DecoderState> CreateStateList(int n, bool b)
	{
		IList<DecoderState> result;
		// A cache that already holds items means memory is short, so the cached packed list is
		// used right away.
		if (this.cacheNode.HasItems())
		{
			result = new PackedRecordList(n, this.cacheNode);
		}
		else
		{
			try
			{
				DecoderState[] array = new DecoderState[n];
				DecoderState[] array2 = array;
				if (b)
				{
					// When b is true, each slot is filled with a new state, so neighbour lookups
					// never see a null entry.
					MathUtil3.FillArray<DecoderState>(array2, null, true);
				}
				result = array2;
			}
			catch (OutOfMemoryException)
			{
				// When memory for the plain array runs out, the method falls back to the
				// cache-backed list instead of failing.
				result = new PackedRecordList(n, this.cacheNode);
			}
		}
		return result;
	}

	/// <summary>
	/// Reads the loop filter deltas.
	/// </summary>
	private void ReadFilterDeltas()
	{
		for (int i = 0; i < 4; i++)
		{
			// Each reference delta reads an update bit, then a 6-bit magnitude and a sign bit that
			// negates it; for example, 5 with the sign set gives -5.
			if (this.headerDecoder.DecodeBit() != 0)
			{
				this.filterDeltas.GetReferenceDeltas()[i] = (sbyte)this.headerDecoder.DecodeUnsignedValue(6);
				if (this.headerDecoder.DecodeBit() != 0)
				{
					sbyte[] deltas = this.filterDeltas.GetReferenceDeltas();
					deltas[i] = (sbyte)(-deltas[i]);
				}
			}
		}
		// Mode deltas use indices 4-7 of their table; ComputeFilterStrength looks them up by block
		// mode.
		for (int i = 4; i <= 7; i++)
		{
			if (this.headerDecoder.DecodeBit() != 0)
			{
				this.filterDeltas.GetModeDeltas()[i] = (sbyte)this.headerDecoder.DecodeUnsignedValue(6);
				if (this.headerDecoder.DecodeBit() != 0)
				{
					sbyte[] deltas = this.filterDeltas.GetModeDeltas();
					deltas[i] = (sbyte)(-deltas[i]);
				}
			}
		}
	}

	/// <summary>
	/// Reads the mode and vector probability updates.
	/// </summary>
	/// <param name="rem">The number of vector probabilities per component.</param>
	private void ReadModeProbabilities(int rem)
	{
		// Four intra mode probabilities and three chroma mode probabilities are each replaced only
		// when their update bit is set.
		if (this.headerDecoder.DecodeBit() != 0)
		{
			for (int i = 0; i < 4; i++)
			{
				this.codecStates[0].GetNonce()[i] = (byte)this.headerDecoder.DecodeUnsignedValue(8);
			}
		}
		if (this.headerDecoder.DecodeBit() != 0)
		{
			for (int i = 0; i < 3; i++)
			{
				this.codecStates[0].GetSalt()[i] = (byte)this.headerDecoder.DecodeUnsignedValue(8);
			}
		}
		// Each motion vector probability is replaced only when a flag read with its fixed update
		// probability is set.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < rem; j++)
			{
				if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table07[i][j]) != 0)
				{
					this.codecStates[0].GetRows()[i][j] = (byte)this.headerDecoder.DecodeDistance();
				}
			}
		}
	}

	/// <summary>
	/// Reads the coefficient probability updates.
	/// </summary>
	private void ReadCoefficientProbabilities()
	{
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 11; l++)
					{
						if (this.headerDecoder.DecodeBinaryFlag(CodecTables.Table05[i][j][k][l]) != 0)
						{
							int num = this.headerDecoder.DecodeUnsignedValue(8);
							// A new value is written to every position listed in Table06[j]; a
							// negative entry ends the list, so one update covers all positions
							// that share the second index j.
							for (int m = 0; CodecTables.Table06[j][m] >= 0; m++)
							{
								this.codecStates[0].GetTable()[i][(int)CodecTables.Table06[j][m]][k][l] = (byte)num;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the sources of the golden and alternate reference frames.
	/// </summary>
	private void ReadReferenceSources()
	{
		// Both refresh flags are read before either source, so that is the order of bits in the
		// stream.
		int num = this.headerDecoder.DecodeBit();
		int num2 = this.headerDecoder.DecodeBit();
		this.goldenSource = (int)this.ReadReferenceSource(num, ScanPass.Golden);
		this.altRefSource = (int)this.ReadReferenceSource(num2, ScanPass.AltRef);
	}

	/// <summary>
	/// Sets a vector from its packed form.
	/// </summary>
	/// <param name="vector">The vector.</param>
	/// <param name="transpiled">The packed value.</param>
	private void UnpackVector(Dimensions7 vector, int transpiled)
	{
		byte[] bytes = BitConverter.GetBytes(transpiled);
		// The low two bytes become the width and the high two the height, each read as a signed
		// 16-bit value, which reverses PackVectorKey.
		vector.SetWidth(BitConverter.ToInt16(new byte[]
		{
			bytes[0],
			bytes[1]
		}, 0));
		vector.SetHeight(BitConverter.ToInt16(new byte[]
		{
			bytes[2],
			bytes[3]
		}, 0));
	}
}
