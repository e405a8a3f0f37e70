/*
 * Decodes the tile data of one frame. DecodeTiles reads the tile-group header, allocates the
 * per-frame grids, then hands each tile to DecodeTile, which walks its superblocks.
 * DecodePartition splits each superblock recursively into blocks. DecodeBlock reads a block's mode
 * info, palette tokens and transform sizes, runs prediction and residual decoding, and writes the
 * results into per-4x4 grids of the current frame state. Neighbour contexts for segment ids,
 * palette caches, transform sizes, coefficient levels and edge availability are read back from
 * what earlier blocks wrote, so blocks must be decoded in the order the partition recursion visits
 * them.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Avif;

internal sealed class AvifTileDecoder : AvifBlockReader
{
	/// <summary>
	/// Reads every entropy-coded symbol of the block syntax. It is built over the pipeline's
	/// RangeDecoder, so its reads only make sense between the Begin and End calls that DecodeTiles
	/// makes around each tile. Raw header bits come from Stream instead.
	/// </summary>
	private readonly AvifSymbolReader _symbols;

	private readonly AvifImage _image;

	/// <summary>
	/// Shared result of DecodeTiles. It holds the tile count, the first and last tile index of the
	/// group (depth and rowCount), one PredictorState per decoded tile, and the CDEF index grid
	/// that ClearCdef and ReadCdef fill.
	/// </summary>
	private readonly LayerChannelState _state;

	private readonly BitReader4 _reader;

	private readonly CoefficientCalculator _tools;

	/// <summary>
	/// Indexed by the block size code in ReadTxSize to set the Minor field; its 22 entries cover
	/// block size codes 0 to 21.
	/// </summary>
	private readonly byte[] _GRID_SMOOTHNESS_X4_SETUP = new byte[]{0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 4, 4, 4, 2, 2, 3, 3, 4, 4};
	
	// Mapping of transform set indices to av1 tx types
	private readonly byte[] SET_1_INTER_CORRESPONDENCE = new byte[]{9, 10, 11, 12, 13, 14, 15, 0, 1, 2, 4, 5, 3, 6, 7, 8};
	/// <summary>
	/// Each of these tables is indexed by the symbol ReadTxType reads for its transform set, so a
	/// table's length bounds the symbols that set may yield.
	/// </summary>
	private readonly byte[] SET_2_INTER_CORRESPONDENCE = new byte[]{9, 10, 11, 0, 1, 2, 4, 5, 3, 6, 7, 8};
	private readonly byte[] SET_3_INTER_CORRESPONDENCE = new byte[]{9, 0};
	private readonly byte[] SET_1_INTRA_CORRESPONDENCE = new byte[]{9, 0, 10, 11, 3, 1, 2};
	private readonly byte[] SET_2_INTRA_CORRESPONDENCE = new byte[]{9, 0, 3, 1, 2};
	
	/// <summary>
	/// Wiener tables used by ReadLrUnit. For tap j, AngleStepRelativeToHorizontal[j] is the lowest
	/// value, MASK_MASTER[j] the highest and WIENER_TAP_BITS[j] the subexponential k.
	/// AngleStepRelativeToVertical[j] seeds each tile's reference weights in DecodeTile.
	/// </summary>
	private readonly byte[] WIENER_TAP_BITS = new byte[]{1, 2, 3};
	private readonly byte[] MASK_MASTER = new byte[]{10, 8, 46};
	private readonly sbyte[] AngleStepRelativeToVertical = new sbyte[]{3, -7, 15};
	private readonly sbyte[] AngleStepRelativeToHorizontal = new sbyte[]{-5, -23, -17};
	
	/// <summary>
	/// Sgrproj tables used by ReadLrUnit: for index i, CoefficientQuantizerMaximumBlockSize gives
	/// the lowest value and CoefficientQuantizerClipDelta_val the highest. DecodeTile seeds the
	/// tile's reference values from CoefficientQuantizerMinimumBlockSize.
	/// </summary>
	private byte[] CoefficientQuantizerClipDelta_val = new byte[]{31, 95};
	private sbyte[] CoefficientQuantizerMinimumBlockSize = new sbyte[]{-32, 31};
	private sbyte[] CoefficientQuantizerMaximumBlockSize = new sbyte[]{-96, -32};
	
	/// <summary>
	/// The symbol reader and the coefficient helper share the same bit stream. Stream and Context
	/// are set on the inherited members, and the result state is built from inp before any decoding
	/// starts.
	/// </summary>
	public AvifTileDecoder(InstanceState inp, AvifImage image, BitStreamReader stream, BitReader4 reader, BlockDecoder2 avifPipeline) : base(stream, reader, image, avifPipeline)
	{
		unchecked
		{
			_image = image;
			Stream = stream;
			_symbols = new AvifSymbolReader(avifPipeline.RangeDecoder, _image, stream);
			_reader = reader;
			Context = avifPipeline;
			_tools = new CoefficientCalculator(image, stream);
			_state = new LayerChannelState(inp);
		}
	}
	
	/// <summary>
	/// Used by UpdateTxContext: a transform size code indexes this table to get a block size code,
	/// whose 4x4 width and height say how many column and row context entries to overwrite. Its 19
	/// entries cover transform size codes 0 to 18.
	/// </summary>
	private static readonly int[] RESIDUAL_PLANE_SIZE_LOG2_XY_TO_LEVEL = new int[]{0, 3, 6, 9, 12, 1, 2, 4, 5, 7, 8, 10, 11, 16, 17, 18, 19, 20, 21};
	/// <summary>
	/// Rows are indexed by the 4-bit Sgrproj set read in ReadLrUnit, so the 16 rows cover every
	/// value. Columns 0 and 2 give the radius for each of the two values; a zero radius means that
	/// value is not read.
	/// </summary>
	private static readonly int[,] MERGE_SIZE_PERMISSIONS = new int[,]{{2, 12, 1, 4}, {2, 15, 1, 6}, {2, 18, 1, 8}, {2, 21, 1, 9}, {2, 24, 1, 10}, {2, 29, 1, 11}, {2, 36, 1, 12}, {2, 45, 1, 13}, {2, 56, 1, 14}, {2, 68, 1, 15}, {0, 0, 1, 5}, {0, 0, 1, 8}, {0, 0, 1, 11}, {0, 0, 1, 14}, {2, 30, 0, 0}, {2, 75, 0, 0}};

	/// <summary>
	/// Looked up through the container on every access, so each grid read and write below goes to
	/// the frame state that is current at that moment.
	/// </summary>
	private EncoderState CurrentState
	{
		get { return _image.GetImageContainer().GetFrameState().Current; }
	}

	private BlockFrame SequenceHeader
	{
		get { return _image.GetImageContainer().GetSequenceHeader(); }
	}

	/// <summary>Decodes the tiles of the current frame.</summary>
	/// <param name="tillTile">number of bytes left for the tile data</param>
	public LayerChannelState DecodeTiles(int tillTile)
	{
		// tillTile shrinks by the header bytes, then by each non-final tile's size and size field;
		// whatever remains becomes the final tile's size.
		unchecked
		{
			EncoderState seq = CurrentState;
			// columnCount holds the total number of tiles, columns times rows; 4 columns and 2
			// rows give 8.
			_state.columnCount = seq.Mixer.TileColumns * seq.Mixer.TileRows;
			int y, x;
			long startBitPos = (long) _reader.GetBitPosition();
			_state.isCompressed = false;
			if (_state.columnCount > 1)
			{
				// The flag exists only when there is more than one tile; when set, explicit first
				// and last tile indices follow.
				_state.isCompressed = Stream.ReadBits(1) != 0u;
			}
			uint tileBits;
			// Without explicit indices the group spans every tile, from 0 to columnCount - 1.
			if (_state.columnCount == 1 || ! _state.isCompressed)
			{
				_state.depth = 0;
				_state.rowCount = _state.columnCount - 1;
			}
			else
			{
				// Each index takes as many bits as the two log2 tile counts together; 4 columns
				// and 2 rows give 2 + 1 = 3 bits, enough for indices 0 to 7.
				tileBits = seq.Mixer.TileColumnsLog2 + seq.Mixer.TileRowsLog2;
				_state.depth = (int) Stream.ReadBits((int) tileBits);
				_state.rowCount = (int) Stream.ReadBits((int) tileBits);
				// Rejects a group whose first tile comes after its last, or whose last tile index
				// is not below the tile count.
				if (_state.depth > _state.rowCount || _state.rowCount >= _state.columnCount)
				{
					throw new InvalidDataException("Tile group range is outside the tiles of the frame.");
				}
			}
			// Tile size fields start on a byte boundary. consumedBytes includes the header bits
			// and the padding skipped here, and is taken out of the bytes left for tiles.
			AlignToByte();
			long consumedBytes = ((long) _reader.GetBitPosition() - startBitPos) / 8L;
			tillTile -= (int) consumedBytes;
			// The grids cover every 4x4 row and column up to the last start entry plus a margin of
			// 32, plus one more. A last RowStarts entry of 68 gives 101 rows, so blocks that run
			// past the frame edge still index inside the arrays.
			y = seq.Mixer.RowStarts[seq.Mixer.RowStarts.Length -1] + 32;
			x = seq.Mixer.ColumnStarts[seq.Mixer.ColumnStarts.Length -1] + 32;
			// Each call replaces all of these per-position grids, so nothing written by an earlier
			// call survives. DecodeBlock and the mode-info readers fill them, and later blocks
			// read them back as neighbour context.
			seq.SetErrorMatrix(new int[y + 1, x + 1]);
			seq.DistanceMatrix = new int[y + 1, x + 1];
			seq.SetHueMap(new int[y + 1, x + 1, 2]);
			seq.SetCoverageMatrix(new int[y + 1, x + 1]);
			seq.SetWeightMatrix(new int[y + 1, x + 1]);
			seq.SetShadowCube(new int[y + 1, x + 1, 2]);
			seq.SetPaletteGrid(new int[y + 1][][][]);
			seq.SetRateMatrix(new int[y + 1, x + 1]);
			seq.SetSampleMatrix(new int[y + 1, x + 1]);
			seq.SetMaskMatrix(new byte[y + 1, x + 1]);
			seq.SetOffsetMatrix(new int[y + 1, x + 1]);
			seq.SetMotionMatrix(new int[y + 1, x + 1]);
			seq.SetGammaMap(new int[y + 1, x + 1]);
			seq.SetHighlightCube(new int[2, y + 1, x + 1]);
			seq.SetGlyphIndex(new short[2, y + 1, x + 1][]);
			seq.SetVolumeCube(new int[3, y + 1, x + 1]);
			seq.SetTiles4D(new int[3, y + 1, x + 1, 2][]);
			seq.SetLattice4D(new int[3, y + 1, x + 1, 2]);
			seq.SetSector3D(new int[3, y + 1, x + 1]);
			seq.SetEdgeCube(new int[y + 1, x + 1, 4]);
			_state.cellGrid = new DecoderState4[y + 1, x + 1];
			_state.signedGrid = new sbyte[y + 1, x + 1];
			// PaletteGrid is jagged: every position gets three inner arrays of three ints.
			// DecodeBlock later replaces entry 0, and entry 1 for compound blocks, with the
			// block's prediction vectors.
			for (int i = 0; i < y + 1; i++)
			{
				seq.GetPaletteGrid()[i] = new int[x + 1][][];
				for (int j = 0; j < x + 1; j++)
				{
					seq.GetPaletteGrid()[i][j] = new int[3][];
					for (int k = 0; k < 3; k++)
					{
						seq.GetPaletteGrid()[i][j][k] = new int[3];
					}
				}
			}
			// The frame store gets 64 extra pixels in each dimension and one plane per
			// ShadowDepth.
			Context.GetFrameStore().Allocate(seq.Palette.Width + 64, seq.Palette.Height + 64, SequenceHeader.ColorConfig.ShadowDepth);
			// ColorCube is sized in pixels for each plane; TransformBlock writes each transform's
			// size code there.
			seq.ColorCube = new int[(int) SequenceHeader.ColorConfig.ShadowDepth, seq.Palette.Height, seq.Palette.Width];
			// Indexed by absolute tile index, so for a group starting at tile 2, slots 0 and 1
			// stay null.
			_state.channelRecords = new PredictorState[_state.rowCount + 1];
			EncoderState av1seq = seq;
			// Every reference-state table is recreated here with 8 entries, dropping whatever an
			// earlier call left.
			Context.GetReferenceState().SetChannelFlags(new bool[8]);
			Context.GetReferenceState().SetPrefixCodes(new uint[8]);
			Context.GetReferenceState().SetPrimaryTable(new OffsetBuffer<int>(8, 3, false));
			Context.GetReferenceState().SetSecondaryTable(new OffsetBuffer<int>(8, 3, false));
			Context.GetReferenceState().SetTertiaryTable(new OffsetBuffer<int>(8, 3, false));
			Context.GetReferenceState().SetQuaternaryTable(new OffsetBuffer<int>(8, 3, false));
			Context.GetReferenceState().SetQuinaryTable(new OffsetBuffer<int>(8, 3, false));
			Context.GetReferenceState().SetIndexBuffer(new int[8]);
			Context.GetReferenceState().SetOffsetBuffer(new int[8]);
			Context.GetReferenceState().SetHeaderBytes(new byte[8]);
			Context.GetReferenceState().SetDataBytes(new byte[8]);
			Context.GetReferenceState().SetTrailerBytes(new byte[8]);
			Context.GetReferenceState().SetChecksums(new uint[8]);
			Context.GetReferenceState().SetAuxBytes(new byte[8]);
			Context.GetReferenceState().SetAuxBytes(new byte[8]);
			Context.GetReferenceState().SetPixelGrid(new byte[8, 8]);
			Context.GetReferenceState().SetIntSequence(new PaddedVolume<int>(8, 4, av1seq.Palette.Height, av1seq.Palette.UpscaledWidth, 1, false, false, true));
			Context.GetReferenceState().SetCoefficients3D(new int[8, av1seq.RowCount, av1seq.ColumnCount]);
			Context.GetReferenceState().SetDeltaVolume(new int[8, av1seq.RowCount, av1seq.ColumnCount]);
			Context.GetReferenceState().SetCoefficients4D(new int[8, av1seq.RowCount, av1seq.ColumnCount, 4]);
			Context.GetReferenceState().SetUnsignedVolume(new uint[8, 8, 6]);
			// TileIndex lives in the shared frame state because the mode-info readers derive the
			// current tile row from it to pick the transform context buffer.
			_image.GetImageContainer().GetFrameState().TileIndex = _state.depth;
			while (_image.GetImageContainer().GetFrameState().TileIndex <= (_state.rowCount))
			{
				PredictorState tile = new PredictorState();
				// Tiles are numbered in raster order: with 4 tile columns, tile index 6 is tile
				// row 1, tile column 2.
				int tileRow = _image.GetImageContainer().GetFrameState().TileIndex / seq.Mixer.TileColumns;
				int tileCol = _image.GetImageContainer().GetFrameState().TileIndex % seq.Mixer.TileColumns;
				if (_image.GetImageContainer().GetFrameState().TileIndex == _state.rowCount)
				{
					// The final tile has no tile size field, so its size is whatever remains of the data.
					if (tillTile < 0)
					{
						throw new InvalidDataException("Tile data is shorter than the declared tile sizes.");
					}
					tile.Size = (uint) tillTile;
				}
				else
				{
					// A non-final tile is preceded by its size minus one, stored little-endian in
					// TileSizeBytes bytes.
					tile.SizeMinusOne = Stream.ReadLittleEndian(seq.Mixer.TileSizeBytes);
					// Compared as long so a huge size cannot wrap. With 100 bytes left and a
					// 4-byte field, SizeMinusOne 95 passes (96 fits in 96), while 96 throws.
					if ((long) tile.SizeMinusOne + 1L > (long) tillTile - seq.Mixer.TileSizeBytes)
					{
						throw new InvalidDataException("Tile size exceeds the remaining tile data.");
					}
					tile.Size = tile.SizeMinusOne + 1u;
					// Both the tile and its size field are taken out of the remaining count.
					tillTile -= (int) tile.Size + seq.Mixer.TileSizeBytes;
				}
				// The X bounds come from RowStarts and the Y bounds from ColumnStarts. The rest of
				// this class treats MinX and MaxX as 4x4 rows and MinY and MaxY as columns.
				tile.SetMinX(seq.Mixer.RowStarts[tileRow]);
				tile.SetMaxX(seq.Mixer.RowStarts[tileRow + 1]);
				tile.SetMinY(seq.Mixer.ColumnStarts[tileCol]);
				tile.SetMaxY(seq.Mixer.ColumnStarts[tileCol + 1]);
				// The tile's running quantizer index starts at the frame's base index;
				// ReadDeltaQIndex later moves it within 1..255.
				tile.SetChecksum(seq.Shader.BaseIndex);
				// Symbol reads for this tile come from exactly tile.Size bytes, and DecodeTile
				// must finish before End is called.
				Context.RangeDecoder.Begin((int) tile.Size);
				_state.channelRecords[_image.GetImageContainer().GetFrameState().TileIndex] = DecodeTile(tile);
				Context.RangeDecoder.End();
				_image.GetImageContainer().GetFrameState().TileIndex++;
			}
			// Only a group that ends at the frame's last tile finishes the frame. In that case the
			// frame context is updated unless IsReversed, the matrix state is built from all
			// decoded data, and the status is set to 0.
			if (_state.rowCount == (_state.columnCount - 1))
			{
				if (! seq.IsReversed)
				{
					Context.UpdateFrameContext();
				}
				MatrixState frameContextObject = Context.CreateMatrixState(SequenceHeader, _state, seq, Context.GetReferenceState());
				_state.colorSpace = frameContextObject;
				_image.GetImageContainer().GetFrameInfo().SetStatus(0u);
			}
			return _state;
		}
	}
	
	/// <summary>
	/// Builds the superblock's per-plane edge availability grid. Row -1 holds the above neighbours
	/// and column -1 the left ones. The interior starts false until TransformBlock marks each
	/// decoded transform, and intra prediction reads above-right and below-left availability from
	/// this grid.
	/// </summary>
	public void InitEdgeAvailability(int row, int col, int sbSize, PredictorState tile)
	{
		unchecked
		{
			int PlaneMiCols;
			int PlaneMiRows;
			int u;
			// Plane 0 is never subsampled; later planes shift columns by BlurRadius and rows by
			// SubsamplingY.
			int n_planes = SequenceHeader.ColorConfig.ShadowDepth;
			int maxMiRows_ = 0, maxMiCols_ = 0;
			long colsLeft = tile.GetMaxY() - col;
			long rowsLeft = tile.GetMaxX() - row;
			for (u = 0; u < n_planes; u++)
			{
				int subxVal;
				if (u <= 0)
				{
					subxVal = 0;
				}
				else
				{
					subxVal = SequenceHeader.ColorConfig.BlurRadius;
				}
				int subx = subxVal;
				int subyVal;
				if (u <= 0)
				{
					subyVal = 0;
				}
				else
				{
					subyVal = SequenceHeader.ColorConfig.SubsamplingY;
				}
				int suby = subyVal;
				// sbSize here is a count of 4x4 units; 16 units with both shifts at 1 give 8 for
				// chroma.
				int rows = (sbSize >> suby);
				int cols = (sbSize >> subx);
				maxMiCols_ = Math.Max(maxMiCols_, cols);
				maxMiRows_ = Math.Max(maxMiRows_, rows);
			}
			// The loops below index from -1 up to the size itself, so they rely on this grid
			// taking one entry of padding on each side.
			tile.Availability = new PaddedGrid3D<bool>(n_planes, maxMiRows_, maxMiCols_, 1, false, false);
			for (u = 0; u < n_planes; u++)
			{
				int subxVal;
				if (u <= 0)
				{
					subxVal = 0;
				}
				else
				{
					subxVal = SequenceHeader.ColorConfig.BlurRadius;
				}
				PlaneMiCols = subxVal;
				int subyVal;
				if (u <= 0)
				{
					subyVal = 0;
				}
				else
				{
					subyVal = SequenceHeader.ColorConfig.SubsamplingY;
				}
				PlaneMiRows = subyVal;
				// These are the units left before the tile's right and bottom edges, in this
				// plane's scale; 10 luma columns left at horizontal shift 1 leave 5.
				int availableCols = (int) (colsLeft >> PlaneMiCols);
				int availableRows = (int) (rowsLeft >> PlaneMiRows);
				int lastRow = sbSize >> PlaneMiRows;
				int lastCol = sbSize >> PlaneMiCols;
				for (int r = -1; r <= lastRow; r++)
				{
					for (int c = -1; c <= lastCol; c++)
					{
						// An above-row entry is available while it lies left of the tile's right
						// edge, which includes the above-right part past the superblock. A
						// left-column entry is available while it lies above the tile's bottom
						// edge. Every other entry starts false.
						if (r < 0 && c < availableCols)
						{
							tile.Availability[u, r, c] = true;
						}
						else if (c < 0 && r < availableRows)
						{
							tile.Availability[u, r, c] = true;
						}
						else
						{
							tile.Availability[u, r, c] = false;
						}
					}
				}
				// The left-column entry just below the superblock is forced unavailable, whatever
				// rows remain.
				tile.Availability[u, sbSize >> PlaneMiRows, -1] = false;
			}
		}
	}
	
	/// <summary>
	/// Splits the block at (r, c), in 4x4 units, by the partition read from the stream and decodes
	/// its leaves in a fixed order. The order matters because every block's contexts come from
	/// blocks decoded before it. Returns null when (r, c) lies outside the frame.
	/// </summary>
	public LayoutCell DecodePartition(int r, int c, int baseSize, PredictorState tile, LayoutCell parent)
	{
		unchecked
		{
			int subSize;
			LayoutCell node = new LayoutCell();
			node.canvas = tile;
			node.parent = parent;
			// Out-of-frame positions return before any symbol is read, so they consume nothing.
			if (r >= CurrentState.RowCount || c >= CurrentState.ColumnCount)
			{
				return null;
			}
			node.HasAbove = (tile.IsInBounds((r - 1), c) > 0);
			node.HasLeft = (tile.IsInBounds(r, (c - 1)) > 0);
			// Half and quarter of the block width in 4x4 units; a 16-unit block gives 8 and 4.
			int halfBlock8x8 = BlockGeometry.MiWidths()[baseSize] >> 1;
			int quarterBlock8x8 = halfBlock8x8 >> 1;
			bool hasRows = r + halfBlock8x8 < CurrentState.RowCount;
			bool hasCols = c + halfBlock8x8 < CurrentState.ColumnCount;
			// Size codes below 3 are never split and read no symbol. If both halves start inside
			// the frame, the full partition symbol is read. If only the bottom half lies outside,
			// one bit chooses code 3 or 1. If only the right half lies outside, one bit chooses
			// code 3 or 2. If both lie outside, code 3 is forced.
			if (baseSize < 3L)
			{
				node.Partition = (Paint)0;
			}
			else if (hasRows & hasCols)
			{
				node.Partition = (Paint) _symbols.ReadPartition(node, baseSize, r, c);
			}
			else if (hasCols)
			{
				node.column = _symbols.ReadSplitOrHorizontal(node, baseSize, r, c);
				node.Partition = (Paint)(node.column > 0 ? 3 : 1);
			}
			else if (hasRows)
			{
				node.row = _symbols.ReadSplitOrVertical(node, baseSize, r, c);
				node.Partition = (Paint)(node.row > 0 ? 3 : 2);
			}
			else
			{
				node.Partition = (Paint)3;
			}
			// subSize is the leaf size for the chosen partition; splitSize is the quad-split size,
			// used for the smaller pieces of codes 4 to 7.
			subSize = BlockGeometry.SubSizes()[(int) node.Partition, baseSize];
			int splitSize = BlockGeometry.SubSizes()[3, baseSize];
			if ((int) node.Partition == 0)
			{
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
			}
			else if (node.Partition == (Paint)1)
			{
				// Code 1 yields top and bottom halves; the bottom one is skipped when it starts
				// outside the frame.
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				if (hasRows)
				{
					node.SetGridValue(DecodeBlock(r + halfBlock8x8, c, subSize, node), r + halfBlock8x8, c);
				}
			}
			else if (node.Partition == (Paint)2)
			{
				// Code 2 yields left and right halves; the right one is skipped when it starts
				// outside the frame.
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				if (hasCols)
				{
					node.SetGridValue(DecodeBlock(r, c + halfBlock8x8, subSize, node), r, c + halfBlock8x8);
				}
			}
			else if (node.Partition == (Paint)3)
			{
				// Quadrants are visited top-left, top-right, bottom-left, bottom-right, and the
				// recursive calls drop any that start outside the frame.
				DecodePartition(r, c, subSize, tile, node);
				DecodePartition(r, c + halfBlock8x8, subSize, tile, node);
				DecodePartition(r + halfBlock8x8, c, subSize, tile, node);
				DecodePartition(r + halfBlock8x8, c + halfBlock8x8, subSize, tile, node);
			}
			else if (node.Partition == (Paint)4)
			{
				// Codes 4 to 7 make three blocks: two of splitSize and one of subSize, placed as
				// each branch shows.
				node.SetGridValue(DecodeBlock(r, c, splitSize, node), r, c);
				node.SetGridValue(DecodeBlock(r, c + halfBlock8x8, splitSize, node), r, c + halfBlock8x8);
				node.SetGridValue(DecodeBlock(r + halfBlock8x8, c, subSize, node), r + halfBlock8x8, c);
			}
			else if (node.Partition == (Paint)5)
			{
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				node.SetGridValue(DecodeBlock(r + halfBlock8x8, c, splitSize, node), r + halfBlock8x8, c);
				node.SetGridValue(DecodeBlock(r + halfBlock8x8, c + halfBlock8x8, splitSize, node), r + halfBlock8x8, c + halfBlock8x8);
			}
			else if (node.Partition == (Paint)6)
			{
				node.SetGridValue(DecodeBlock(r, c, splitSize, node), r, c);
				node.SetGridValue(DecodeBlock(r + halfBlock8x8, c, splitSize, node), r + halfBlock8x8, c);
				node.SetGridValue(DecodeBlock(r, c + halfBlock8x8, subSize, node), r, c + halfBlock8x8);
			}
			else if (node.Partition == (Paint)7)
			{
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				node.SetGridValue(DecodeBlock(r, c + halfBlock8x8, splitSize, node), r, c + halfBlock8x8);
				node.SetGridValue(DecodeBlock(r + halfBlock8x8, c + halfBlock8x8, splitSize, node), r + halfBlock8x8, c + halfBlock8x8);
			}
			else if (node.Partition == (Paint)8)
			{
				// Code 8 stacks four strips of quarter height. The middle two are always decoded;
				// the last only when it starts inside the frame.
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				node.SetGridValue(DecodeBlock(r + quarterBlock8x8, c, subSize, node), (r + quarterBlock8x8), c);
				node.SetGridValue(DecodeBlock((r + quarterBlock8x8 * 2), c, subSize, node), (r + quarterBlock8x8 * 2), c);
				if (r + quarterBlock8x8 * 3 < CurrentState.RowCount)
				{
					node.SetGridValue(DecodeBlock((r + quarterBlock8x8 * 3), c, subSize, node), (r + quarterBlock8x8 * 3), c);
				}
			}
			else
			{
				// Code 9 lays four strips of quarter width side by side, with the same rule for
				// the last strip.
				node.SetGridValue(DecodeBlock(r, c, subSize, node), r, c);
				node.SetGridValue(DecodeBlock(r, c + quarterBlock8x8, subSize, node), r, (c + quarterBlock8x8));
				node.SetGridValue(DecodeBlock(r, (c + quarterBlock8x8 * 2), subSize, node), r, (c + quarterBlock8x8 * 2));
				if (c + quarterBlock8x8 * 3 < CurrentState.ColumnCount)
				{
					node.SetGridValue(DecodeBlock(r, (c + quarterBlock8x8 * 3), subSize, node), r, (c + quarterBlock8x8 * 3));
				}
			}
			return node;
		}
	}
	
	/// <summary>
	/// Prepares per-tile state, then decodes superblocks row by row. For each superblock it clears
	/// the CDEF slots, builds edge availability, reads loop restoration units and runs the
	/// partition recursion.
	/// </summary>
	private PredictorState DecodeTile(PredictorState t)
	{
		unchecked
		{
			t.SetModel(_state);
			t.InitializeCounts(CurrentState.ColumnCount, CurrentState.KeyBytes);
			t.DeltaLoopFilter = new int[4];
			// Per-plane reference values for loop restoration: Matrix holds the two Sgrproj values
			// and Weights the three Wiener taps for each of two passes. ReadLrUnit codes each new
			// value relative to these and stores it back, so they carry over from unit to unit
			// within the tile.
			t.SetMatrix(new int[(int) SequenceHeader.ColorConfig.ShadowDepth, 2]);
			t.SetWeights(new int[(int) SequenceHeader.ColorConfig.ShadowDepth, 2, 3]);
			int plane, i, j;
			for (plane = 0; plane < SequenceHeader.ColorConfig.ShadowDepth; plane++)
			{
				for (i = 0; i < 2; i++)
				{
					t.GetMatrix()[plane, i] = CoefficientQuantizerMinimumBlockSize[i];
					for (j = 0; j < 3; j++)
					{
						t.GetWeights()[plane, i, j] = AngleStepRelativeToVertical[j];
					}
				}
			}
			// Size code 15 is used for 128-pixel superblocks and 12 otherwise; sbStep is that size
			// in 4x4 units and the step of both loops.
			int sbSize = SequenceHeader.Use128Superblock ? 15 : 12;
			int sbStep = BlockGeometry.MiWidths()[sbSize];
			// Sized by the absolute end bounds so cells can be indexed by absolute row and column.
			t.cells = new DecodeState4[t.GetMaxX(), t.GetMaxY()];
			// The ParallelControl flag is saved, cleared for the whole tile and restored
			// afterwards, so code run inside the loops sees false.
			bool ptzoff = ParallelControl.TablesReady();
			ParallelControl.TablesReady(false);
			for (int row = t.GetMinX(); row < t.GetMaxX(); row += sbStep)
			{
				// Frequencies are reset at the start of each superblock row, while counts were set
				// once per tile above.
				t.InitializeFrequencies(CurrentState.RowCount, CurrentState.SeedBytes);
				for (int col = t.GetMinY(); col < t.GetMaxY(); col += sbStep)
				{
					// Re-armed for each superblock. The mode-info readers clear it after the first
					// block, so delta q and delta lf are read at most once per superblock.
					t.ReadDeltas = CurrentState.Quantizer.DeltaQPresent;
					ClearCdef(row, col);
					InitEdgeAvailability(row, col, sbStep, t);
					// Loop restoration units are read before the superblock's first block.
					t.cells[row, col] = ReadLoopRestoration(row, col, sbSize, t, CurrentState);
					DecodePartition(row, col, sbSize, t, null);
				}
			}
			ParallelControl.TablesReady(ptzoff);
			return t;
		}
	}
	
	/// <summary>
	/// Decodes one block. Fields of b hold its row (Count), column (Checksum), size code (Limit)
	/// and whether it has chroma (Flags). Mode info, palette tokens and transform sizes are read
	/// first. Per-4x4 grids are then written so prediction and later blocks can see them.
	/// Prediction and residual run next, and a second pass records the results.
	/// </summary>
	private DecoderState4 DecodeBlock(int r, int c, int subSize_6, LayoutCell node)
	{
		unchecked
		{
			DecoderState4 b = new DecoderState4();
			b.Header = node;
			b.Count = (uint) r;
			b.Checksum = (uint) c;
			b.Limit = (uint) subSize_6;
			int bw4 = BlockGeometry.MiWidths()[subSize_6];
			int bh4 = BlockGeometry.MiHeights()[subSize_6];
			int x, y;
			// With vertical subsampling, a block one unit tall at an even row carries no chroma;
			// the odd-row block below it does. The same holds horizontally for one-unit-wide
			// blocks at even columns.
			if (bh4 == 1 && SequenceHeader.ColorConfig.SubsamplingY > 0 && ((b.Count & 1u) == 0u))
			{
				b.Flags = 0u;
			}
			else if (bw4 == 1 && SequenceHeader.ColorConfig.BlurRadius > 0 && ((b.Checksum & 1u) == 0u))
			{
				b.Flags = 0u;
			}
			else
			{
				b.Flags = (uint) ((SequenceHeader.ColorConfig.ShadowDepth > 1) ? 1 : 0);
			}
			// Stride and Offset record whether the above and left luma neighbours exist; Capacity
			// and Length start as the same flags for chroma.
			b.Stride = (uint) (b.Header.canvas.IsInBounds(r - 1, c) > 0?1:0);
			b.Offset = (uint) (b.Header.canvas.IsInBounds(r, c - 1) > 0?1:0);
			b.Capacity = b.Stride;
			b.Length = b.Offset;
			if (b.Flags > 0u)
			{
				// For a one-unit-tall block with vertical subsampling, the chroma above flag
				// checks row r - 2, since the row just above shares this chroma row. A block at
				// row 5 checks row 3.
				if (SequenceHeader.ColorConfig.SubsamplingY > 0 && bh4 == 1)
				{
					b.Capacity = (uint) (b.Header.canvas.IsInBounds((r - 2), c) > 0?1:0);
				}
				if (SequenceHeader.ColorConfig.BlurRadius > 0 && bw4 == 1)
				{
					b.Length = (uint) (b.Header.canvas.IsInBounds(r, (c - 2)) > 0?1:0);
				}
			}
			else
			{
				// Without chroma, the chroma neighbour flags are cleared.
				b.Capacity = 0u;
				b.Length = 0u;
			}
			// Order matters here: palette tokens need the palette sizes from mode info, and the
			// transform sizes need the skip flag and segment state it set.
			b.Extension = ReadModeInfo(b);
			b.Compression = ReadPaletteTokens(b.Extension);
			b.ImageData = ReadBlockTxSize(b.Extension);
			// ColorType holds the skip flag. A skipped block zeroes its level and DC contexts,
			// because no coefficients will be read to set them.
			if (b.Extension.ColorType > 0)
			{
				ResetBlockContext(bw4, bh4, b);
			}
			// A positive second reference marks a compound block, which stores two prediction
			// vectors instead of one.
			int isCompound = (int) b.Extension.Decoder().Buffers[1] > 0 ? 1 : 0;
			for (y = 0; y < bh4; y++)
			{
				for (x = 0; x < bw4; x++)
				{
					// These writes happen before prediction and residual, so the vector search and
					// the context readers of later blocks see this block's mode, references and
					// vectors for every 4x4 unit it covers.
					CurrentState.GetErrorMatrix()[r + y, c + x] = (int) b.Extension.Context;
					// DistanceMatrix keeps the chroma mode only for blocks with reference 0 that
					// carry chroma.
					if ((int) b.Extension.Decoder().Buffers[0] == 0 && b.Flags > 0u)
					{
						CurrentState.DistanceMatrix[r + y, c + x] = (int) b.Extension.SecondaryPalette;
					}
					for (int fffh = 0; fffh < 2; fffh++)
					{
						CurrentState.GetHueMap()[r + y, c + x, fffh] = (int) b.Extension.Decoder().Buffers[fffh];
					}
					if (b.Extension.IsInterlaced)
					{
						if (!b.Extension.HasAlpha)
						{
							CurrentState.GetCoverageMatrix()[r + y, c + x] = b.Extension.Sequence.Width;
							CurrentState.GetWeightMatrix()[r + y, c + x] = b.Extension.Sequence.CompoundIdx;
						}
						for (int cfh = 0; cfh < 2; cfh++)
						{
							CurrentState.GetShadowCube()[r + y, c + x, cfh] = b.Extension.counters[cfh];
						}
						for (int dc = 0; dc < 1 + isCompound; dc++)
						{
							CurrentState.GetPaletteGrid()[r + y][c + x][dc] = b.Extension.Probability.GetPredictionVectors()[dc];
						}
					}
				}
			}
			ComputePrediction(b, CurrentState, Context.GetReferenceState(), SequenceHeader);
			Residual(b.Extension, b, CurrentState, SequenceHeader);
			// After reconstruction, the block's inter flag, skip mode, skip, transform size, size
			// code, segment and palette colours are stored per unit for later neighbours; each
			// unit gets its own copy of the palette arrays.
			for (int i2 = 0; i2 < bh4; i2++)
			{
				for (int w = 0; w < bw4; w++)
				{
					CurrentState.GetRateMatrix()[r + i2, c + w] = b.Extension.IsInterlaced ? 1 : 0;
					CurrentState.GetSampleMatrix()[r + i2, c + w] = b.Extension.BitDepth;
					CurrentState.GetMaskMatrix()[r + i2, c + w] = b.Extension.ColorType;
					CurrentState.GetOffsetMatrix()[r + i2, c + w] = b.ImageData.GetRoot().Offset;
					CurrentState.GetMotionMatrix()[r + i2, c + w] = (int) b.Limit;
					CurrentState.GetGammaMap()[r + i2, c + w] = b.Extension.Segment.end;
					CurrentState.GetHighlightCube()[0, r + i2, c + w] = b.Extension.Scanner.SizeY;
					CurrentState.GetHighlightCube()[1, r + i2, c + w] = b.Extension.Scanner.SizeUv;
					CurrentState.GetGlyphIndex()[0, r + i2, c + w] = new short[b.Extension.Scanner.SizeY];
					CurrentState.GetGlyphIndex()[1, r + i2, c + w] = new short[b.Extension.Scanner.SizeUv];
					for (int n = 0; n < b.Extension.Scanner.SizeY; n++)
					{
						CurrentState.GetGlyphIndex()[0, r + i2, c + w][n] = b.Extension.Scanner.ColorsY[n];
					}
					for (int i3 = 0; i3 < b.Extension.Scanner.SizeUv; i3++)
					{
						CurrentState.GetGlyphIndex()[1, r + i2, c + w][i3] = b.Extension.Scanner.ColorsU[i3];
					}
					for (int i = 0; i < 4; i++)
					{
						// Copies the tile's current loop filter deltas, which ReadDeltaLf may have
						// just updated.
						CurrentState.GetEdgeCube()[r + i2, c + w, i] = b.Header.canvas.DeltaLoopFilter[i];
					}
				}
			}
			return b;
		}
	}
	
	/// <summary>
	/// Zeroes the above and left level and DC contexts over the block's extent in each plane: one
	/// plane, or three with chroma. Here r walks columns from Checksum and c walks rows from Count.
	/// A block at column 8 that is 4 units wide clears chroma columns 4 and 5 with horizontal shift
	/// 1.
	/// </summary>
	private void ResetBlockContext(int bw4, int bh4, DecoderState4 b)
	{
		for (int u = 0; u < (long) (1u + 2u * b.Flags); u++)
		{
			int r;
			int subxVal;
			if (u <= 0)
			{
				subxVal = 0;
			}
			else
			{
				subxVal = SequenceHeader.ColorConfig.BlurRadius;
			}
			uint subx = (uint) subxVal;
			int c;
			int subyVal;
			if (u <= 0)
			{
				subyVal = 0;
			}
			else
			{
				subyVal = SequenceHeader.ColorConfig.SubsamplingY;
			}
			uint suby = (uint) subyVal;
			for (r = (int) (b.Checksum >> (int) subx); r < (((long) b.Checksum) + bw4) >> (int) subx; r++)
			{
				b.Header.canvas.AboveLevelContext[u, r] = 0u;
				b.Header.canvas.AboveDcContext[u, r] = 0u;
			}
			for (c = (int) (b.Count >> (int) suby); c < (((long) b.Count) + bh4) >> (int) suby; c++)
			{
				b.Header.canvas.previousCosts[u, c] = 0u;
				b.Header.canvas.LeftDcContext[u, c] = 0u;
			}
		}
	}
	
	/// <summary>
	/// HasExtraOptions selects the intra-frame syntax; otherwise the inter-frame syntax is used,
	/// which also allows intra blocks.
	/// </summary>
	private DecoderContext ReadModeInfo(DecoderState4 node)
	{
		if (CurrentState.HasExtraOptions)
		{
			return ReadIntraFrameModeInfo(node);
		}
		else
		{
			return ReadInterFrameModeInfo(node);
		}
	}
	
	/// <summary>
	/// The segment id is read before or after the skip flag, as SegmentIdPreSkip decides, followed
	/// by CDEF, delta q and delta lf. References are fixed to 0 and -1. Then either the HasAlpha
	/// path takes a vector from the candidate search, or luma mode, angle, chroma mode, CFL,
	/// palette and filter intra are read.
	/// </summary>
	private DecoderContext ReadIntraFrameModeInfo(DecoderState4 node)
	{
		DecoderContext mi = new DecoderContext();
		mi.SetCursor(node);
		node.Extension = mi;
		mi.ColorType = 0;
		if (CurrentState.PixelGrid.SegmentIdPreSkip)
		{
			mi.Segment = ReadIntraSegmentId(mi);
		}
		mi.BitDepth = 0;
		mi.ColorType = ReadSkip(mi);
		if (! CurrentState.PixelGrid.SegmentIdPreSkip)
		{
			mi.Segment = ReadIntraSegmentId(mi);
		}
		ReadCdef(mi);
		mi.Lookup = ReadDeltaQIndex(mi);
		mi.Deltas = ReadDeltaLf(mi);
		node.Header.canvas.ReadDeltas = false;
		mi.Decoder().Buffers[0] = (ChannelBuffer) 0;
		mi.Decoder().Buffers[1] = (ChannelBuffer) (-1);
		// Candidate vectors: 8 entries, each with two lists of an int pair. The HasAlpha path
		// reads entries 0 and 1.
		mi.SetCoefficients(new int[8][][]);
		int i;
		int j;
		for (i = 0; i < 8; ++i)
		{
			mi.Coefficients()[i] = new int[2][];
			for (j = 0; j < 2; ++j)
			{
				mi.Coefficients()[i][j] = new int[2];
			}
		}
		// Selects the transform-size context buffers. BitOffset is the block column, KeyBytes the
		// tile row's column buffer, and SampleCount the row within a 32-unit band, so row 70 gives
		// 6. FillContext and UpdateTxContext index from these.
		int tileRow = _image.GetImageContainer().GetFrameState().TileIndex / CurrentState.Mixer.TileColumns;
		CurrentState.BitOffset = (int) node.Checksum;
		CurrentState.KeyBytes = CurrentState.ScanlineBuffers[tileRow];
		CurrentState.SampleCount = ((int) node.Count) & 31;
		if (CurrentState.HasAlpha)
		{
			mi.HasAlpha = _symbols.ReadUseIntraBc() > 0;
		}
		else
		{
			mi.HasAlpha = false;
		}
		// The HasAlpha path uses a fixed mode and fixed filters, has no palette, and takes its
		// vector from the first usable candidate.
		if (mi.HasAlpha)
		{
			mi.IsInterlaced = true;
			mi.Context = (ContextData) 0;
			mi.SecondaryPalette = (Palette2) 0;
			mi.Filter.source = (ImageSource3) 0;
			mi.Sequence.Style = (CompoundType) 2;
			mi.Scanner.SizeY = 0;
			mi.Scanner.SizeUv = 0;
			mi.counters[0] = 3;
			mi.counters[1] = 3;
			Context.GetMvFinder().FindMvStack(0, node, CurrentState);
			mi.Probability = AssignMv(0, mi);
		}
		else
		{
			mi.IsInterlaced = false;
			mi.FrameCount = _symbols.ReadIntraFrameYMode(mi);
			mi.Context = (ContextData) mi.FrameCount;
			ReadAngleInfoY(mi);
			if (mi.Cursor().Flags > 0u)
			{
				mi.PrimaryPalette = (Palette2) _symbols.ReadUvMode(mi);
				mi.SecondaryPalette = mi.PrimaryPalette;
				if (mi.SecondaryPalette == (Palette2) 13)
				{
					mi.SetContextModel(ReadCflAlphas());
				}
				ReadAngleInfoUv(mi);
			}
			mi.Scanner.SizeY = 0;
			mi.Scanner.SizeUv = 0;
			// Palette is allowed only from size code 3 up, at most 64 pixels wide and tall, and
			// only when UseDither is set.
			if (mi.Cursor().Limit >= 3u && BlockGeometry.Widths()[(int) mi.Cursor().Limit] <= 64 && BlockGeometry.Heights()[(int) mi.Cursor().Limit] <= 64 && CurrentState.UseDither)
			{
				mi.Scanner = ReadPaletteModeInfo(mi);
			}
			mi.Histogram = ReadFilterIntra(mi);
		}
		return mi;
	}
	
	/// <summary>
	/// The segment id is 0 when segmentation is off. The segment's flag is stored with SetReady;
	/// IsReady later forces transform size 0 without reading it.
	/// </summary>
	private Range2 ReadIntraSegmentId(DecoderContext blockType)
	{
		Range2 ret = new Range2();
		if (CurrentState.PixelGrid.IsEnabled)
		{
			ret.end = ReadSegmentId(blockType);
		}
		else
		{
			ret.end = 0;
		}
		blockType.SetReady(CurrentState.GetFlags()[ret.end]);
		return ret;
	}
	
	/// <summary>
	/// Predicts the segment id from the above, left and above-left ids stored in GammaMap, using -1
	/// for a missing neighbour. Without above it takes left (or 0); without left it takes above;
	/// otherwise above when above-left equals above, else left. Above 2, left 5, above-left 2 gives
	/// 2. A skipped block takes the prediction without reading.
	/// </summary>
	private int ReadSegmentId(DecoderContext node)
	{
		int above, left, aboveLeft, dec;
		if (node.Cursor().Stride > 0u && node.Cursor().Offset > 0u)
		{
			aboveLeft = CurrentState.GetGammaMap()[(int) node.Cursor().Count - 1, (int) node.Cursor().Checksum - 1];
		}
		else
		{
			aboveLeft = -1;
		}
		if (node.Cursor().Stride > 0u)
		{
			above = CurrentState.GetGammaMap()[(int) node.Cursor().Count - 1, (int) node.Cursor().Checksum];
		}
		else
		{
			above = -1;
		}
		if (node.Cursor().Offset > 0u)
		{
			left = CurrentState.GetGammaMap()[(int) node.Cursor().Count, (int) node.Cursor().Checksum - 1];
		}
		else
		{
			left = -1;
		}
		if (above == -1)
		{
			dec = ((left == -1) ? 0 : left);
		}
		else if (left == -1)
		{
			dec = above;
		}
		else if (aboveLeft == above)
		{
			dec = above;
		}
		else
		{
			dec = left;
		}
		int t;
		if (node.ColorType > 0)
		{
			t = dec;
		}
		else
		{
			t = _symbols.ReadSegmentId(aboveLeft, above, left);
			// The coded value is mapped around the prediction; the count is the last active
			// segment id plus one.
			t = NegDeinterleave(t, dec, CurrentState.PixelGrid.LastActiveSegmentId + 1);
		}
		return t;
	}
	
	/// <summary>
	/// Maps a coded index back to a value near the prediction decRef. Small codes alternate right
	/// and left of it, then count outward on the side that still has room. With decRef 3 and
	/// refCount 8, codes 0 to 7 give 3, 4, 2, 5, 1, 6, 0, 7; with decRef 6 they give 6, 7, 5, 4, 3,
	/// 2, 1, 0.
	/// </summary>
	private int NegDeinterleave(int ref_Renamed, int decRef, int refCount)
	{
		// A prediction of 0 leaves the code unchanged. A prediction at the top counts down: with
		// refCount 8, code 0 maps to 7.
		if ((decRef) <= 0)
		{
			return ref_Renamed;
		}
		else if ((decRef) >= (refCount - 1))
		{
			return refCount - ref_Renamed - 1;
		}
		else if ((2 * decRef) < refCount)
		{
			if ((ref_Renamed) <= 2 * decRef)
			{
				if ((ref_Renamed & 1) > 0)
				{
					return decRef + ((ref_Renamed + 1) >> 1);
				}
				else
				{
					return decRef - ((ref_Renamed) >> 1);
				}
			}
			else
			{
				return ref_Renamed;
			}
		}
		else
		{
			if ((ref_Renamed) <= (2 * (refCount - decRef - 1)))
			{
				if ((ref_Renamed & 1) > 0)
				{
					return decRef + ((ref_Renamed + 1) >> 1);
				}
				else
				{
					return decRef - ((ref_Renamed) >> 1);
				}
			}
			else
			{
				return refCount - (ref_Renamed + 1);
			}
		}
	}
	
	/// <summary>
	/// Skip mode is off for segments marking feature 5, 6 or 7, when the frame has none, and for
	/// blocks under 8 pixels in either dimension. Only otherwise is a symbol read.
	/// </summary>
	private byte ReadSkipMode(DecoderContext node)
	{
		byte n;
		if (CurrentState.IsMarkedAt(6, node) || CurrentState.IsMarkedAt(5, node) || CurrentState.IsMarkedAt(7, node) || !(CurrentState.Mapper.SkipModePresent))
		{
			n = (byte) 0;
		}
		else
		{
			int w = BlockGeometry.Widths()[(int) node.Cursor().Limit];
			int h = BlockGeometry.Heights()[(int) node.Cursor().Limit];
			if (w < 8 || h < 8)
			{
				n = (byte) 0;
			}
			else
			{
				n = (byte) _symbols.ReadSkipMode(node);
			}
		}
		return n;
	}
	
	/// <summary>
	/// When the segment is read before the skip flag and marks feature 6, skip is forced without
	/// reading.
	/// </summary>
	private byte ReadSkip(DecoderContext t)
	{
		byte ret;
		if (CurrentState.PixelGrid.SegmentIdPreSkip && CurrentState.IsMarkedAt(6, t))
		{
			ret = (byte) 1;
		}
		else
		{
			ret = (byte) _symbols.ReadSkip(t);
		}
		return ret;
	}
	
	/// <summary>
	/// Reads the block's quantizer delta and applies it to the tile's running index. A
	/// full-superblock skipped block reads nothing. Symbol value 3 escapes: 3 bits give n - 1, then
	/// n bits give v, and the delta is v + 2^n + 1, so n 2 and v 3 give 8. A set sign bit negates
	/// it. The shifted delta moves the index, clamped to 1..255: index 100, delta -8 and shift 2
	/// give 68.
	/// </summary>
	private RenderState4 ReadDeltaQIndex(DecoderContext node)
	{
		RenderState4 ret = new RenderState4();
		int sbSize = SequenceHeader.Use128Superblock ? 15 : 12;
		if ((long) node.Cursor().Limit == sbSize && node.ColorType > 0)
		{
			return ret;
		}
		if (node.Cursor().Header.canvas.ReadDeltas)
		{
			ret.Count = _symbols.ReadDeltaQAbs();
			if (ret.Count == 3)
			{
				ret.BitCount = (byte) _symbols.ReadUnsigned(3);
				ret.BitCount++;
				ret.Kind = (byte) _symbols.ReadUnsigned(ret.BitCount);
				ret.Count = ret.Kind + (1 << ret.BitCount) + 1;
			}
			if (ret.Count > 0)
			{
				ret.IsEnabled = _symbols.ReadUnsigned(1) > 0;
				int val_Renamed = ret.IsEnabled ? -ret.Count : ret.Count;
				node.Cursor().Header.canvas.SetChecksum((uint) IntMath2.Clamp(1, 255, (int) ((long) node.Cursor().Header.canvas.GetChecksum() + (val_Renamed << CurrentState.Quantizer.DeltaQShift))));
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Loop filter deltas: one, or with the multi flag four when chroma exists and two without.
	/// Each uses the same escape coding as delta q, and the shifted signed value is added to the
	/// tile's entry, clamped to -63..63.
	/// </summary>
	private DictionaryState ReadDeltaLf(DecoderContext t)
	{
		DictionaryState ret = new DictionaryState();
		uint sbSize = (uint) (SequenceHeader.Use128Superblock ? 15 : 12);
		if (t.Cursor().Limit == sbSize && t.ColorType > 0)
		{
			return ret;
		}
		if (t.Cursor().Header.canvas.ReadDeltas && CurrentState.Transformer.DeltaLfPresent)
		{
			int lfCount = (CurrentState.Transformer.DeltaLfMulti ? (SequenceHeader.ColorConfig.ShadowDepth > 1 ? 4 : 2) : 1);
			int l;
			for (l = 0; l < lfCount; l++)
			{
				ret.Abs = _symbols.ReadDeltaLfAbs(l);
				int val_Renamed;
				if (ret.Abs == 3)
				{
					ret.RemBits = (byte) _symbols.ReadUnsigned(3);
					int bitsRead = ret.RemBits + 1;
					ret.RemValue = (byte) _symbols.ReadUnsigned(bitsRead);
					val_Renamed = ret.RemValue + (1 << bitsRead) + 1;
				}
				else
				{
					val_Renamed = ret.Abs;
				}
				if (val_Renamed > 0)
				{
					ret.Sign = (byte) _symbols.ReadUnsigned(1);
					int val1 = (ret.Sign > 0 ? -val_Renamed : val_Renamed);
					t.Cursor().Header.canvas.DeltaLoopFilter[l] = IntMath2.Clamp(-63, 63, t.Cursor().Header.canvas.DeltaLoopFilter[l] + (val1 << CurrentState.Transformer.DeltaLfShift));
				}
			}
		}
		return ret;
	}
	
	/// <param name="isSkip">true if the transform depth is read for this block</param>
	private EntryHeader ReadTxSize(bool isSkip, DecoderContext t)
	{
		// Registers the result as the block's root size first. Segments flagged ready get size 0.
		// Otherwise the size starts at the largest rectangular one for the block and is split once
		// per depth step read when transform mode 2 allows it, so depth 2 applies SplitTxSize
		// twice.
		EntryHeader ret = new EntryHeader();
		t.Cursor().ImageData.SetRoot(ret);
		if (t.IsReady())
		{
			ret.Offset = 0;
			return ret;
		}
		ret.Major = BlockGeometry.MaxTxSizeRect()[(int) t.Cursor().Limit];
		ret.Minor = _GRID_SMOOTHNESS_X4_SETUP[(int) t.Cursor().Limit];
		ret.Offset = ret.Major;
		if (t.Cursor().Limit != 0u && isSkip && CurrentState.Clipper.TxMode == (DeltaMode) 2)
		{
			ret.Length = (uint) _symbols.ReadTxDepth(t.Cursor());
			for (int i = 0; i < (long) ret.Length; ++i)
			{
				ret.Offset = BlockGeometry.SplitTxSize()[ret.Offset];
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Fills a per-4x4 transform size grid for the block. Inter, non-skipped, non-ready blocks
	/// under transform mode 2 read a split tree for each largest transform. Every other block gets
	/// one size for all its units, and its transform context is filled from that size.
	/// </summary>
	private NodeGrid ReadBlockTxSize(DecoderContext node)
	{
		NodeGrid refFrame = new NodeGrid();
		node.Cursor().ImageData = refFrame;
		int bw = BlockGeometry.MiWidths()[(int) node.Cursor().Limit];
		int bh = BlockGeometry.MiHeights()[(int) node.Cursor().Limit];
		refFrame.Cells = new int[bh, bw];
		if (CurrentState.Clipper.TxMode == (DeltaMode) 2 && node.Cursor().Limit > 0u && node.IsInterlaced && node.ColorType <= 0 && !node.IsReady())
		{
			int bsize = BlockGeometry.MaxTxSizeRect()[(int) node.Cursor().Limit];
			int bw4 = BlockGeometry.TxWidths()[bsize] / 4;
			int bh4 = BlockGeometry.TxHeights()[bsize] / 4;
			int row, col;
			// Walks the block in steps of the largest transform size; ReadVarTxSize drops steps
			// that start outside the frame.
			for (row = (int) node.Cursor().Count; row < ((long) node.Cursor().Count) + bh; row += bh4)
			{
				for (col = (int) node.Cursor().Checksum; col < ((long) node.Cursor().Checksum) + bw; col += bw4)
				{
					ReadVarTxSize(row, col, bsize, 0, refFrame, node.Cursor());
				}
			}
		}
		else
		{
			refFrame.SetRoot(ReadTxSize(node.ColorType <= 0 || !node.IsInterlaced, node));
			int r, c;
			for (r = (int) node.Cursor().Count; r < ((long) node.Cursor().Count) + bh; r++)
			{
				for (c = (int) node.Cursor().Checksum; c < ((long) node.Cursor().Checksum) + bw; c++)
				{
					refFrame.Cells[r - (int) node.Cursor().Count, c - (int) node.Cursor().Checksum] = refFrame.GetRoot().Offset;
				}
			}
			byte start = (byte) refFrame.GetRoot().Offset;
			int count = bw;
			int n = bh;
			// The last argument is 1 for a skipped inter block, which makes the context use the
			// block's own width and height instead of the transform's.
			FillContext(start, count, n, ((node.ColorType <= 0 || !node.IsInterlaced) ? 0 : 1));
		}
		return refFrame;
	}
	
	/// <summary>
	/// Writes count copies of start from the index given by the last parameter, which here acts as
	/// the starting offset.
	/// </summary>
	private void FillContext(byte[] buffer, byte start, int count, int _is_subsampled_size)
	{
		int n;
		for (n = 0; (n) < count; ++n)
		{
			buffer[_is_subsampled_size + n] = start;
		}
	}
	
	/// <summary>
	/// Fills bw column entries from BitOffset with the transform width, and bh row entries from
	/// SampleCount with the transform height. A skipped inter block 4 units wide writes 16 instead
	/// of its transform width.
	/// </summary>
	private void FillContext(byte x, int bw, int bh, int _is_subsampled_size)
	{
		byte skipXThisBlock = BlockGeometry.TxWidths()[(int) x];
		byte skipYThisBlock = BlockGeometry.TxHeights()[(int) x];
		if (_is_subsampled_size != 0)
		{
			skipXThisBlock = (byte) (bw * 4);
			skipYThisBlock = (byte) (bh * 4);
		}
		int lastMiRow = CurrentState.SampleCount;
		int lastMiCol = CurrentState.BitOffset;
		FillContext(CurrentState.KeyBytes, skipXThisBlock, bw, lastMiCol);
		FillContext(CurrentState.SeedBytes, skipYThisBlock, bh, lastMiRow);
	}
	
	/// <summary>
	/// Reads the split tree of one transform at (r, c). Positions outside the frame read nothing,
	/// and depth 2 takes subsize without reading. Otherwise a set flag replaces subsize with
	/// SplitTxSize[subsize] and visits the area in steps of that size at depth + 1; a split down to
	/// size 0 is filled at once. Each leaf writes its size into the block-relative cells and the
	/// row and column contexts, so the root's Offset ends holding the last leaf's size.
	/// </summary>
	private void ReadVarTxSize(int r, int c, int subsize, int itx, NodeGrid tf, DecoderState4 r_current)
	{
		bool isNotSplit;
		if (r >= CurrentState.RowCount || c >= CurrentState.ColumnCount)
		{
			return;
		}
		int quarterBlockWidth = BlockGeometry.TxWidths()[subsize] / 4;
		int quarterBlockHeight = BlockGeometry.TxHeights()[subsize] / 4;
		int rr;
		int cc;
		if (itx == 2)
		{
			for (rr = 0; rr < quarterBlockHeight; rr++)
			{
				for (cc = 0; cc < quarterBlockWidth; cc++)
				{
					tf.Cells[r + rr - (int) r_current.Count, c + cc - (int) r_current.Checksum] = subsize;
				}
			}
			tf.GetRoot().Offset = subsize;
			UpdateTxContext(c - CurrentState.BitOffset, r - (int) r_current.Count, subsize, subsize);
			return;
		}
		isNotSplit = (_symbols.ReadTxfmSplit(r_current, r, c, subsize) > 0);
		int tx;
		int itx2;
		if (isNotSplit)
		{
			int rawsplit = BlockGeometry.SplitTxSize()[subsize];
			int splitw = BlockGeometry.TxWidths()[rawsplit] / 4;
			int splith = BlockGeometry.TxHeights()[rawsplit] / 4;
			int subblk;
			if (rawsplit == 0)
			{
				for (subblk = 0; subblk < quarterBlockHeight; subblk++)
				{
					for (itx2 = 0; itx2 < quarterBlockWidth; itx2++)
					{
						tf.Cells[r + subblk - (int) r_current.Count, c + itx2 - (int) r_current.Checksum] = rawsplit;
					}
				}
				tf.GetRoot().Offset = rawsplit;
				UpdateTxContext(c - CurrentState.BitOffset, r - (int) r_current.Count, rawsplit, subsize);
				return;
			}
			for (tx = 0; tx < quarterBlockHeight; tx = tx + splith)
			{
				for (subblk = 0; subblk < quarterBlockWidth; subblk = subblk + splitw)
				{
					ReadVarTxSize(r + tx, c + subblk, rawsplit, itx + 1, tf, r_current);
				}
			}
			return;
		}
		for (tx = 0; tx < quarterBlockHeight; ++tx)
		{
			for (itx2 = 0; itx2 < quarterBlockWidth; ++itx2)
			{
				tf.Cells[r + tx - (int) r_current.Count, c + itx2 - (int) r_current.Checksum] = subsize;
			}
		}
		tf.GetRoot().Offset = subsize;
		UpdateTxContext(c - CurrentState.BitOffset, r - (int) r_current.Count, subsize, subsize);
	}
	
	/// <summary>
	/// Maps the transform size b4 to a block size, then writes the transform height into h row
	/// entries from SampleCount + offset and the width into w column entries from BitOffset +
	/// distance. offset and distance are the leaf's position inside the block, in 4x4 units.
	/// </summary>
	private void UpdateTxContext(int distance, int offset, int val, int b4)
	{
		int size_group = RESIDUAL_PLANE_SIZE_LOG2_XY_TO_LEVEL[b4];
		int h = BlockGeometry.MiHeights()[size_group];
		int w = BlockGeometry.MiWidths()[size_group];
		int col, row;
		byte x = BlockGeometry.TxWidths()[val];
		byte y = BlockGeometry.TxHeights()[val];
		int lastMiRow = CurrentState.SampleCount;
		int lastMiCol = CurrentState.BitOffset;
		byte[] tfarts_idx2 = CurrentState.SeedBytes;
		byte[] tfarts_idx1 = CurrentState.KeyBytes;
		for (row = 0; row < h; row++)
		{
			tfarts_idx2[lastMiRow + offset + row] = y;
		}
		for (col = 0; col < w; col++)
		{
			tfarts_idx1[lastMiCol + distance + col] = x;
		}
	}
	
	/// <summary>
	/// Neighbour references come from HueMap, defaulting to 0 and -1 when absent, and the four
	/// flags record which of them are 0 or below. The segment id before skip, skip mode (BitDepth),
	/// skip, the segment id after skip, CDEF and the deltas are all read before the inter flag
	/// selects the inter or intra block syntax.
	/// </summary>
	private DecoderContext ReadInterFrameModeInfo(DecoderState4 node)
	{
		DecoderContext mi = new DecoderContext();
		mi.SetCursor(node);
		mi.HasAlpha = false;
		mi.Cursor().Sizes[0] = mi.Cursor().Offset > 0u ? CurrentState.GetHueMap()[(int) node.Count, (int) node.Checksum - 1, 0] : 0;
		mi.Cursor().Offsets[0] = mi.Cursor().Stride > 0u ? CurrentState.GetHueMap()[(int) node.Count - 1, (int) node.Checksum, 0] : 0;
		mi.Cursor().Sizes[1] = mi.Cursor().Offset > 0u ? CurrentState.GetHueMap()[(int) node.Count, (int) node.Checksum - 1, 1] : -1;
		mi.Cursor().Offsets[1] = mi.Cursor().Stride > 0u ? CurrentState.GetHueMap()[(int) node.Count - 1, (int) node.Checksum, 1] : -1;
		mi.Cursor().HasAlpha = (mi.Cursor().Sizes[0] <= 0);
		mi.Cursor().IsCompressed = (mi.Cursor().Offsets[0] <= 0);
		mi.Cursor().IsFlipped = (mi.Cursor().Sizes[1] <= 0);
		mi.Cursor().IsInterlaced = (mi.Cursor().Offsets[1] <= 0);
		mi.ColorType = 0;
		mi.Segment = ReadInterSegmentId(1, mi);
		mi.BitDepth = ReadSkipMode(mi);
		// Skip mode implies skip, so no skip flag is read.
		if (mi.BitDepth > 0)
		{
			mi.ColorType = 1;
		}
		else
		{
			mi.ColorType = ReadSkip(mi);
		}
		if (! CurrentState.PixelGrid.SegmentIdPreSkip)
		{
			mi.Segment = ReadInterSegmentId(0, mi);
		}
		mi.SetReady(CurrentState.GetFlags()[mi.Segment.end]);
		ReadCdef(mi);
		mi.Lookup = ReadDeltaQIndex(mi);
		mi.Deltas = ReadDeltaLf(mi);
		mi.Cursor().Header.canvas.ReadDeltas = false;
		mi.IsInterlaced = ReadIsInter(mi);
		int tileRow = _image.GetImageContainer().GetFrameState().TileIndex / CurrentState.Mixer.TileColumns;
		CurrentState.BitOffset = (int) node.Checksum;
		CurrentState.KeyBytes = CurrentState.ScanlineBuffers[tileRow];
		CurrentState.SampleCount = ((int) node.Count) & 31;
		if (mi.IsInterlaced)
		{
			ReadInterBlockModeInfo(mi);
		}
		else
		{
			ReadIntraBlockModeInfo(mi);
		}
		return mi;
	}
	
	/// <param name="isInter">1 when the segment id is read before the skip flag, 0 afterwards</param>
	private Range2 ReadInterSegmentId(int isInter, DecoderContext node)
	{
		// When the map is not updated, the predicted id is used. In the pre-skip call with
		// SegmentIdPreSkip off, 0 is returned and the real id comes from the later call. In that
		// later call, a skipped block clears the prediction contexts and takes the predicted id
		// without reading. Otherwise, with temporal update, one flag chooses the predicted or a
		// coded id and is stored in the above and left contexts.
		Range2 ret = new Range2();
		if (CurrentState.PixelGrid.IsEnabled)
		{
			int nl;
			int nc;
			int maxRef = GetPredictedSegmentId(node);
			if (CurrentState.PixelGrid.UpdateMap)
			{
				if (isInter > 0 && !CurrentState.PixelGrid.SegmentIdPreSkip)
				{
					ret.end = 0;
					return ret;
				}
				else if (isInter <= 0 && node.ColorType > 0)
				{
					ret.start = 0;
					int nmi;
					for (nmi = 0; nmi < BlockGeometry.MiWidths()[(int) node.Cursor().Limit]; nmi++)
					{
						node.Cursor().Header.canvas.AboveSegPredContext[(long) node.Cursor().Checksum + nmi] = ret.start;
					}
					for (nmi = 0; nmi < BlockGeometry.MiHeights()[(int) node.Cursor().Limit]; nmi++)
					{
						node.Cursor().Header.canvas.LeftSegPredContext[(long) node.Cursor().Count + nmi] = ret.start;
					}
					ret.end = ReadSegmentId(node);
					return ret;
				}
				else
				{
					if (CurrentState.PixelGrid.TemporalUpdate)
					{
						ret.start = _symbols.ReadSegIdPredicted(node);
						if (ret.start > 0)
						{
							ret.end = maxRef;
						}
						else
						{
							ret.end = ReadSegmentId(node);
						}
						for (nl = 0; nl < BlockGeometry.MiWidths()[(int) node.Cursor().Limit]; ++nl)
						{
							node.Cursor().Header.canvas.AboveSegPredContext[(long) node.Cursor().Checksum + nl] = ret.start;
						}
						for (nc = 0; nc < BlockGeometry.MiHeights()[(int) node.Cursor().Limit]; ++nc)
						{
							node.Cursor().Header.canvas.LeftSegPredContext[(long) node.Cursor().Count + nc] = ret.start;
						}
					}
					else
					{
						ret.end = ReadSegmentId(node);
					}
				}
			}
			else
			{
				ret.end = maxRef;
			}
		}
		else
		{
			ret.end = 0;
		}
		return ret;
	}
	
	/// <summary>
	/// Skip mode and feature 7 force inter. Feature 5 decides from its data, nonzero meaning inter.
	/// Only otherwise is the flag read.
	/// </summary>
	private bool ReadIsInter(DecoderContext node)
	{
		bool val;
		if (node.BitDepth > 0)
		{
			val = true;
		}
		else if (CurrentState.IsMarkedAt(5, node))
		{
			val = (CurrentState.PixelGrid.FeatureData[node.Segment.end, 5] != 0);
		}
		else if (CurrentState.IsMarkedAt(7, node))
		{
			val = true;
		}
		else
		{
			val = _symbols.ReadIsInter(node) > 0;
		}
		return val;
	}
	
	/// <summary>
	/// The predicted id is the smallest ScaleMatrix value over the block's on-frame units, starting
	/// from 7. A 4-wide block two columns from the right edge scans only 2 columns.
	/// </summary>
	private int GetPredictedSegmentId(DecoderContext blockInfo)
	{
		int i, j;
		int bw = BlockGeometry.MiWidths()[(int) blockInfo.Cursor().Limit];
		int bh = BlockGeometry.MiHeights()[(int) blockInfo.Cursor().Limit];
		int blockw = (int) Math.Min(CurrentState.ColumnCount - blockInfo.Cursor().Checksum, (long) bw);
		int blockh = (int) Math.Min(CurrentState.RowCount - blockInfo.Cursor().Count, (long) bh);
		int maxRef = 7;
		for (j = 0; j < blockh; ++j)
		{
			for (i = 0; i < blockw; ++i)
			{
				maxRef = Math.Min(maxRef, CurrentState.GetScaleMatrix()[(long) blockInfo.Cursor().Count + j, (long) blockInfo.Cursor().Checksum + i]);
			}
		}
		return maxRef;
	}
	
	/// <summary>
	/// References are fixed to 0 and -1. Then come luma mode and angle, then chroma mode, angle and
	/// CFL when the block has chroma, then palette under the same size rules as intra frames.
	/// Filter intra comes last because it depends on the luma palette size.
	/// </summary>
	private void ReadIntraBlockModeInfo(DecoderContext node)
	{
		node.Decoder().Buffers[0] = (ChannelBuffer) 0;
		node.Decoder().Buffers[1] = (ChannelBuffer) (-1);
		int b_t = _symbols.ReadYMode(node);
		node.Context = (ContextData) b_t;
		ReadAngleInfoY(node);
		if (node.Cursor().Flags > 0u)
		{
			int b_t2 = _symbols.ReadUvMode(node);
			node.SecondaryPalette = (Palette2) b_t2;
			if (node.SecondaryPalette == (Palette2) 13)
			{
				node.SetContextModel(ReadCflAlphas());
			}
			ReadAngleInfoUv(node);
		}
		node.Scanner.SizeY = 0;
		node.Scanner.SizeUv = 0;
		if (node.Cursor().Limit >= 3u && BlockGeometry.Widths()[(int) node.Cursor().Limit] <= 64 && BlockGeometry.Heights()[(int) node.Cursor().Limit] <= 64 && CurrentState.UseDither)
		{
			node.Scanner = ReadPaletteModeInfo(node);
		}
		node.Histogram = ReadFilterIntra(node);
	}
	
	/// <summary>
	/// Reads the references, runs the vector candidate search, then picks the mode, the candidate
	/// index, the vectors and the remaining inter tools in that order; each read depends on the
	/// ones before it.
	/// </summary>
	private void ReadInterBlockModeInfo(DecoderContext node)
	{
		int i2, i4;
		node.Scanner.SizeY = 0;
		node.Scanner.SizeUv = 0;
		node.SetDecoder(ReadRefFrames(node));
		bool has2ndReference = ((int) node.Decoder().Buffers[1] > 0);
		Context.GetMvFinder().FindMvStack((has2ndReference?1:0), node.Cursor(), CurrentState);
		// The mode is 18 under skip mode and 16 for segments marking feature 6 or 7. With two
		// references it is 18 plus the compound symbol; otherwise a chain of up to three flags
		// picks 17, 16, 14 or 15.
		if (node.BitDepth > 0)
		{
			node.Context = (ContextData) 18;
		}
		else if (CurrentState.IsMarkedAt(6, node) || CurrentState.IsMarkedAt(7, node))
		{
			node.Context = (ContextData) 16;
		}
		else if (has2ndReference)
		{
			int b_t = _symbols.ReadCompoundMode(node);
			node.Context = (ContextData) (18 + b_t);
		}
		else
		{
			int b_t = _symbols.ReadNewMv(node);
			if (b_t == 0)
			{
				node.Context = (ContextData) 17;
			}
			else
			{
				int d_t = _symbols.ReadZeroMv(node);
				if (d_t == 0)
				{
					node.Context = (ContextData) 16;
				}
				else
				{
					int e_t = _symbols.ReadRefMv(node);
					node.Context = (ContextData) (e_t == 0 ? 14 : 15);
				}
			}
		}
		// Checksum here stores the chosen candidate index that AssignMv uses.
		node.Checksum = 0u;
		// drl part
		if (node.Context == (ContextData) 17 || node.Context == (ContextData) 25)
		{
			// For modes 17 and 25 the index starts at 0 and advances while the candidate count
			// (Level) exceeds index + 1 and each flag read is 1. With 3 candidates, flags 1 then 0
			// leave index 1.
			for (int index = 0; index < 2; index++)
			{
				if (node.Level() > index + 1)
				{
					int b_t = _symbols.ReadDrlMode(node, index);
					if (b_t == 0)
					{
						node.Checksum = (uint) index;
						break;
					}
					node.Checksum = (uint) (index + 1);
				}
			}
		}
		else if (HasNearmv(node))
		{
			// Near modes start at index 1 and may reach 3 the same way.
			node.Checksum = 1u;
			for (int index = 1; index < 3; index++)
			{
				if (node.Level() > index + 1)
				{
					int b_t = _symbols.ReadDrlMode(node, index);
					if (b_t == 0)
					{
						node.Checksum = (uint) index;
						break;
					}
					node.Checksum = (uint) (index + 1);
				}
			}
		}
		node.Probability = AssignMv((has2ndReference?1:0), node);
		node.Mixer = ReadInterIntra((has2ndReference?1:0), node);
		node.Filter = ReadMotionMode((has2ndReference?1:0), node);
		node.Sequence = ReadCompoundType((has2ndReference?1:0), node);
		// Frame filter value 4 means a per-block choice: one symbol per direction when dual filter
		// is on, otherwise one symbol copied to both. Any other frame value is used for both
		// directions directly.
		if (CurrentState.Resampler.InterpolationFilter == (FilterType) 4)
		{
			for (i4 = 0; i4 < (SequenceHeader.EnableDualFilter ? 2 : 1); i4++)
			{
				if (NeedsInterpFilter(node))
				{
					node.counters[i4] = _symbols.ReadInterpFilter(node, i4);
				}
				else
				{
					node.counters[i4] = 0;
				}
			}
			if (!SequenceHeader.EnableDualFilter)
			{
				node.counters[1] = node.counters[0];
			}
		}
		else
		{
			for (i2 = 0; i2 < 2; i2++)
			{
				node.counters[i2] = (int) CurrentState.Resampler.InterpolationFilter;
			}
		}
	}
	
	/// <summary>
	/// These are the modes whose candidate index starts at 1.
	/// </summary>
	private bool HasNearmv(DecoderContext mi)
	{
		return mi.Context == (ContextData) 15 || mi.Context == (ContextData) 19 || mi.Context == (ContextData) 22 || mi.Context == (ContextData) 23;
	}
	
	/// <summary>
	/// No filter symbol is read for skip mode or motion mode 2. For modes 16 and 24 on blocks at
	/// least 8 pixels each way, one is read only if a used reference has RefFlags 1. Every other
	/// case reads one.
	/// </summary>
	private bool NeedsInterpFilter(DecoderContext node)
	{
		bool r = Math.Min(BlockGeometry.Widths()[(int) node.Cursor().Limit], BlockGeometry.Heights()[(int) node.Cursor().Limit]) >= 8;
		if (node.BitDepth > 0 || node.Filter.source == (ImageSource3) 2)
		{
			return false;
		}
		else if (r && node.Context == (ContextData) 16)
		{
			return CurrentState.ErrorTable.RefFlags[(int) node.Decoder().Buffers[0]] == 1;
		}
		else if (r && node.Context == (ContextData) 24)
		{
			return CurrentState.ErrorTable.RefFlags[(int) node.Decoder().Buffers[0]] == 1 || CurrentState.ErrorTable.RefFlags[(int) node.Decoder().Buffers[1]] == 1;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Filter intra is offered only when enabled, for luma mode 0 without a luma palette and with
	/// neither side above 32 pixels.
	/// </summary>
	private PendingItem ReadFilterIntra(DecoderContext node)
	{
		PendingItem ret = new PendingItem();
		ret.isReady = false;
		if (SequenceHeader.EnableFilterIntra && (int) node.Context == 0 && node.Scanner.SizeY == 0 && Math.Max(BlockGeometry.Widths()[(int) node.Cursor().Limit], BlockGeometry.Heights()[(int) node.Cursor().Limit]) <= 32)
		{
			ret.isReady = (_symbols.ReadUseFilterIntra(node) > 0);
			if (ret.isReady)
			{
				ret.item = (IntraBcMode) _symbols.ReadFilterIntraMode();
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Picks reference buffer numbers; Buffers[1] set to -1 means a single reference. Skip mode
	/// copies the frame's pair, feature 5 uses its data, and features 6 and 7 use 1. Otherwise a
	/// compound flag, read only when ReferenceSelect is on and both sides span at least 2 units,
	/// leads to one of three outcomes. These are a unidirectional pair, a bidirectional pair (first
	/// from 1 to 4, second from 5 to 7), or a single reference chosen by up to three flags.
	/// </summary>
	private ParserState2 ReadRefFrames(DecoderContext node)
	{
		int sx, sy;
		ParserState2 ret = new ParserState2();
		if (node.BitDepth > 0)
		{
			ret.Buffers[0] = CurrentState.Mapper.SkipModeFrames[0];
			ret.Buffers[1] = CurrentState.Mapper.SkipModeFrames[1];
		}
		else if (CurrentState.IsMarkedAt(5, node))
		{
			ret.Buffers[0] = (ChannelBuffer) CurrentState.PixelGrid.FeatureData[node.Segment.end, 5];
			ret.Buffers[1] = (ChannelBuffer) (-1);
		}
		else if (CurrentState.IsMarkedAt(6, node) || CurrentState.IsMarkedAt(7, node))
		{
			ret.Buffers[0] = (ChannelBuffer) 1;
			ret.Buffers[1] = (ChannelBuffer) (-1);
		}
		else
		{
			sx = BlockGeometry.MiWidths()[(int) node.Cursor().Limit];
			sy = BlockGeometry.MiHeights()[(int) node.Cursor().Limit];
			if (CurrentState.Sampler.ReferenceSelect && Math.Min(sx, sy) >= 2)
			{
				ret.Handle = (FrameInfo3) _symbols.ReadCompMode(node);
			}
			else
			{
				ret.Handle = (FrameInfo3) 0;
			}
			if (ret.Handle == (FrameInfo3) 1)
			{
				ret.Source = (ImageDataInfo) _symbols.ReadCompRefType(node);
				if ((int) ret.Source == 0)
				{
					// unidirectional compound references
					ret.Tag = _symbols.ReadUniCompRef(node);
					if (ret.Tag > 0)
					{
						ret.Buffers[0] = (ChannelBuffer) 5;
						ret.Buffers[1] = (ChannelBuffer) 7;
					}
					else
					{
						ret.Capacity = _symbols.ReadUniCompRefP1(node);
						if (ret.Capacity > 0)
						{
							ret.Version = _symbols.ReadUniCompRefP2(node);
							if (ret.Version > 0)
							{
								ret.Buffers[0] = (ChannelBuffer) 1;
								ret.Buffers[1] = (ChannelBuffer) 4;
							}
							else
							{
								ret.Buffers[0] = (ChannelBuffer) 1;
								ret.Buffers[1] = (ChannelBuffer) 3;
							}
						}
						else
						{
							ret.Buffers[0] = (ChannelBuffer) 1;
							ret.Buffers[1] = (ChannelBuffer) 2;
						}
					}
				}
				else
				{
					ret.Flags = _symbols.ReadCompRef(node);
					if (ret.Flags == 0)
					{
						ret.Mode = _symbols.ReadCompRefP1(node);
						ret.Buffers[0] = (ChannelBuffer) (ret.Mode > 0 ? 2 : 1);
					}
					else
					{
						ret.Count = _symbols.ReadCompRefP2(node);
						ret.Buffers[0] = (ChannelBuffer) (ret.Count > 0 ? 4 : 3);
					}
					ret.Index = _symbols.ReadCompBwdRef(node);
					if (ret.Index == 0)
					{
						ret.Offset = _symbols.ReadCompBwdRefP1(node);
						ret.Buffers[1] = (ChannelBuffer) (ret.Offset > 0 ? 6 : 5);
					}
					else
					{
						ret.Buffers[1] = (ChannelBuffer) 7;
					}
				}
			}
			else
			{
				ret.Step = _symbols.ReadSingleRefP1(node);
				if (ret.Step > 0)
				{
					ret.Scale = _symbols.ReadSingleRefP2(node);
					if (ret.Scale == 0)
					{
						ret.Stride = _symbols.ReadSingleRefP6(node);
						ret.Buffers[0] = (ChannelBuffer) (ret.Stride > 0 ? 6 : 5);
					}
					else
					{
						ret.Buffers[0] = (ChannelBuffer) 7;
					}
				}
				else
				{
					ret.Limit = _symbols.ReadSingleRefP3(node);
					if (ret.Limit > 0)
					{
						ret.Length = _symbols.ReadSingleRefP5(node);
						ret.Buffers[0] = (ChannelBuffer) (ret.Length > 0 ? 4 : 3);
					}
					else
					{
						ret.Origin = _symbols.ReadSingleRefP4(node);
						ret.Buffers[0] = (ChannelBuffer) (ret.Origin > 0 ? 2 : 1);
					}
				}
				ret.Buffers[1] = (ChannelBuffer) (-1);
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Builds the base and final vectors per reference list. The HasAlpha path takes candidate 0,
	/// then candidate 1 if the first is zero. If both are zero it falls back to (0, -(bhl*4+256)*8)
	/// when one superblock above would leave the tile, else (-(bhl*32), 0); with bhl 16 these are
	/// (0, -2560) and (-512, 0). Mode 16 takes Buckets, other modes the candidate at the chosen
	/// index, and mode 17 adds a coded difference.
	/// </summary>
	private MacroblockState AssignMv(int isCompound, DecoderContext node)
	{
		MacroblockState pmvNearest = new MacroblockState();
		pmvNearest.SetMotionVectors(new int[2][]);
		pmvNearest.SetPredictionVectors(new int[2][]);
		for (int i = 0; i < 2; ++i)
		{
			pmvNearest.GetMotionVectors()[i] = new int[2];
			pmvNearest.GetPredictionVectors()[i] = new int[2];
		}
		pmvNearest.SetConfig(node);
		for (int refList = 0; refList < (1 + isCompound); ++refList)
		{
			ContextData predMode;
			if (node.HasAlpha)
			{
				predMode = (ContextData) 17;
			}
			else
			{
				predMode = GetSingleMode(refList, node);
			}
			if (node.HasAlpha)
			{
				pmvNearest.GetMotionVectors()[0] = node.Coefficients()[0][0];
				if (pmvNearest.GetMotionVectors()[0][0] == 0 && pmvNearest.GetMotionVectors()[0][1] == 0)
				{
					pmvNearest.GetMotionVectors()[0] = node.Coefficients()[1][0];
				}
				if (pmvNearest.GetMotionVectors()[0][0] == 0 && pmvNearest.GetMotionVectors()[0][1] == 0)
				{
					int bs = SequenceHeader.Use128Superblock ? 15 : 12;
					int bhl = BlockGeometry.MiHeights()[bs];
					if ((long) node.Cursor().Count - bhl < node.Cursor().Header.canvas.GetMinX())
					{
						pmvNearest.GetMotionVectors()[0][0] = 0;
						pmvNearest.GetMotionVectors()[0][1] = -(bhl * 4 + 256) * 8;
					}
					else
					{
						pmvNearest.GetMotionVectors()[0][0] = -(bhl * 4 * 8);
						pmvNearest.GetMotionVectors()[0][1] = 0;
					}
				}
			}
			else if (predMode == (ContextData) 16)
			{
				pmvNearest.GetMotionVectors()[refList] = node.Buckets()[refList];
			}
			else
			{
				// Mode 14 always uses candidate 0, and so does mode 17 when at most one candidate
				// exists.
				uint drl_ctx_pred = predMode == (ContextData) 14 ? 0u : node.Checksum;
				if (predMode == (ContextData) 17 && node.Level() <= 1)
				{
					drl_ctx_pred = 0u;
				}
				pmvNearest.GetMotionVectors()[refList] = node.Coefficients()[(int) drl_ctx_pred][refList];
			}
			if (predMode == (ContextData) 17)
			{
				pmvNearest.context = ReadMv(refList, pmvNearest);
			}
			else
			{
				pmvNearest.GetPredictionVectors()[refList] = pmvNearest.GetMotionVectors()[refList];
			}
		}
		return pmvNearest;
	}
	
	/// <summary>
	/// Motion mode 0 is forced in these cases: skip mode; the frame disabling it; blocks under 8
	/// pixels; modes 16 and 24 whose reference has RefFlags above 1 when IsPrepared is off;
	/// compound or inter-intra (second reference 0) blocks; and blocks without overlappable
	/// neighbours. Otherwise warp samples are gathered, and either one flag picks mode 0 or 1, or a
	/// full symbol is read.
	/// </summary>
	private ProcessingState2 ReadMotionMode(int isCompound, DecoderContext node)
	{
		ProcessingState2 ret = new ProcessingState2();
		if (node.BitDepth > 0)
		{
			ret.source = (ImageSource3) 0;
			return ret;
		}
		if (!CurrentState.IsEnabled)
		{
			ret.source = (ImageSource3) 0;
			return ret;
		}
		if (Math.Min(BlockGeometry.Widths()[(int) node.Cursor().Limit], BlockGeometry.Heights()[(int) node.Cursor().Limit]) < 8)
		{
			ret.source = (ImageSource3) 0;
			return ret;
		}
		if (!CurrentState.IsPrepared)
		{
			if (node.Context == (ContextData) 16 || node.Context == (ContextData) 24)
			{
				if (CurrentState.ErrorTable.RefFlags[(int) node.Decoder().Buffers[0]] > 1)
				{
					ret.source = (ImageSource3) 0;
					return ret;
				}
			}
		}
		if (isCompound > 0 || (int) node.Decoder().Buffers[1] == 0 || !Context.GetMvFinder().HasOverlappableCandidates(node.Cursor(), CurrentState))
		{
			ret.source = (ImageSource3) 0;
			return ret;
		}
		Context.GetMvFinder().FindWarpSamples(node.Cursor(), CurrentState);
		if (CurrentState.IsPrepared || ret.GetCounter() == 0 || !CurrentState.IsCompressed || _tools.IsScaled((int) node.Decoder().Buffers[0], Context.GetReferenceState(), CurrentState))
		{
			ret.useObmc = (byte) _symbols.ReadUseObmc(node);
			ret.source = (ImageSource3) (ret.useObmc > 0 ? 1 : 0);
		}
		else
		{
			ret.source = (ImageSource3) _symbols.ReadMotionMode(node);
		}
		return ret;
	}
	
	/// <summary>
	/// Inter-intra is offered only for single-reference, non-skip-mode blocks with size codes 3 to
	/// 9, when enabled. A set flag reads the intra mode and sets the second reference to 0, which
	/// ComputePrediction uses to add the intra part. It also clears the angle deltas and filter
	/// intra, and may read a wedge.
	/// </summary>
	private CellInfo ReadInterIntra(int isCompound, DecoderContext node)
	{
		CellInfo ret = new CellInfo();
		if (node.BitDepth <= 0 && SequenceHeader.EnableInterIntra && isCompound <= 0 && node.Cursor().Limit >= 3u && node.Cursor().Limit <= 9u)
		{
			ret.Row = _symbols.ReadInterIntra(node);
			if (ret.Row > 0)
			{
				ret.Style = (GridStyle) _symbols.ReadInterIntraMode(node);
				node.Decoder().Buffers[1] = (ChannelBuffer) 0;
				node.Statistics.AngleDeltaY = 0;
				node.Statistics.AngleDeltaUv = 0;
				node.Histogram.isReady = false;
				ret.Span = _symbols.ReadWedgeInterIntra(node);
				if (ret.Span > 0)
				{
					ret.Column = _symbols.ReadWedgeIndex(node);
					node.Sequence.WedgeSign = 0;
				}
			}
		}
		else
		{
			ret.Row = 0;
		}
		return ret;
	}
	
	/// <summary>
	/// Compound type defaults to style 2 with CompoundIdx 1. Compound blocks read a group index
	/// when masked compound is on. Group 0 gives style 2 or 4 from the index flag; otherwise style
	/// 1 is used without wedge bits, or the style is read. Style 0 reads a wedge index and sign,
	/// style 1 a mask type. Inter-intra blocks get style 0 with a wedge and 3 without.
	/// </summary>
	private RenderState8 ReadCompoundType(int isCompound, DecoderContext node)
	{
		RenderState8 ret = new RenderState8();
		ret.Width = 0;
		ret.CompoundIdx = 1;
		if (node.BitDepth > 0)
		{
			ret.Style = (CompoundType) 2;
			return ret;
		}
		if (isCompound > 0)
		{
			int n0SharpType = BlockGeometry.WedgeBits()[(int) node.Cursor().Limit];
			if (SequenceHeader.EnableMaskedCompound)
			{
				ret.Width = _symbols.ReadCompGroupIdx(node);
			}
			if (ret.Width == 0)
			{
				if (SequenceHeader.EnableJntComp)
				{
					ret.CompoundIdx = _symbols.ReadCompoundIdx(node);
					ret.Style = (CompoundType) (ret.CompoundIdx > 0 ? 2 : 4);
				}
				else
				{
					ret.Style = (CompoundType) 2;
				}
			}
			else if (n0SharpType == 0)
			{
				ret.Style = (CompoundType) 1;
			}
			else
			{
				ret.Style = (CompoundType) _symbols.ReadCompoundType(node);
			}
			if ((int) ret.Style == 0)
			{
				ret.WedgeIndex = _symbols.ReadWedgeIndex(node);
				ret.WedgeSign = _symbols.ReadUnsigned(1);
			}
			else if (ret.Style == (CompoundType) 1)
			{
				ret.MaskType = (ColorPalette3) _symbols.ReadUnsigned(1);
			}
		}
		else if (node.Mixer.Row > 0)
		{
			ret.Style = (CompoundType) (node.Mixer.Span > 0 ? 0 : 3);
		}
		else
		{
			ret.Style = (CompoundType) 2;
		}
		return ret;
	}
	
	/// <summary>
	/// Maps the block mode to the single mode used for one reference list. Modes below 18 pass
	/// through on list 0, and compound modes 18 to 25 split per list: mode 20 gives 14 on list 0
	/// and 17 on list 1.
	/// </summary>
	private ContextData GetSingleMode(int refList, DecoderContext node)
	{
		ContextData ret;
		if (refList == 0)
		{
			if ((int) node.Context < 18)
			{
				ret = node.Context;
			}
			else if (node.Context == (ContextData) 25 || node.Context == (ContextData) 21 || node.Context == (ContextData) 23)
			{
				ret = (ContextData) 17;
			}
			else if (node.Context == (ContextData) 18 || node.Context == (ContextData) 20)
			{
				ret = (ContextData) 14;
			}
			else if (node.Context == (ContextData) 19 || node.Context == (ContextData) 22)
			{
				ret = (ContextData) 15;
			}
			else
			{
				ret = (ContextData) 16;
			}
		}
		else if (node.Context == (ContextData) 25 || node.Context == (ContextData) 20 || node.Context == (ContextData) 22)
		{
			ret = (ContextData) 17;
		}
		else if (node.Context == (ContextData) 18 || node.Context == (ContextData) 21)
		{
			ret = (ContextData) 14;
		}
		else if (node.Context == (ContextData) 19 || node.Context == (ContextData) 23)
		{
			ret = (ContextData) 15;
		}
		else
		{
			ret = (ContextData) 16;
		}
		return ret;
	}
	
	/// <summary>
	/// The joint symbol says which components carry a difference: 2 or 3 reads component 0, and 1
	/// or 3 reads component 1. The result is the base vector plus the difference.
	/// </summary>
	private TargetEntry ReadMv(int refList, MacroblockState node)
	{
		TargetEntry mv = new TargetEntry();
		int[] diffMv = new int[2];
		diffMv[0] = 0;
		diffMv[1] = 0;
		if (node.GetConfig().HasAlpha)
		{
			mv.Kind = 1;
		}
		else
		{
			mv.Kind = 0;
		}
		mv.Target = (MvJointType) _symbols.ReadMvJoint(mv);
		if (mv.Target == (MvJointType) 2 || mv.Target == (MvJointType) 3)
		{
			diffMv[0] = ReadMvComponent(mv, 0);
		}
		if (mv.Target == (MvJointType) 1 || mv.Target == (MvJointType) 3)
		{
			diffMv[1] = ReadMvComponent(mv, 1);
		}
		node.GetPredictionVectors()[refList][0] = node.GetMotionVectors()[refList][0] + diffMv[0];
		node.GetPredictionVectors()[refList][1] = node.GetMotionVectors()[refList][1] + diffMv[1];
		return mv;
	}
	
	/// <summary>
	/// Class 0 gives ((bit &lt;&lt; 3) | (fr &lt;&lt; 1) | hp) + 1, so bit 1, fr 2 and hp 1 give
	/// 14. A class c above 0 starts from 2 &lt;&lt; (c + 2) and adds the same form built from c
	/// integer bits: class 2 with bits 3, fr 3 and hp 1 gives 32 + 32 = 64. The fraction is forced
	/// to 3 when IsPrepared, and hp to 1 unless IsLastPass.
	/// </summary>
	private int ReadMvComponent(TargetEntry mv, int refList)
	{
		ColorState mvComponent = new ColorState();
		mvComponent.Component = refList;
		mvComponent.Sign = (byte) _symbols.ReadMvSign(mv, refList);
		mvComponent.Class = (MvClass) _symbols.ReadMvClass(mv, refList);
		int val_Renamed;
		if ((int) mvComponent.Class == 0)
		{
			mvComponent.Red = (byte) _symbols.ReadMvClass0Bit(mv, refList);
			if (CurrentState.IsPrepared)
			{
				mvComponent.Class0Fr = 3;
			}
			else
			{
				mvComponent.Class0Fr = (byte) _symbols.ReadMvClass0Fr(mv, refList, mvComponent.Red);
			}
			if (CurrentState.IsLastPass)
			{
				mvComponent.Class0Hp = (byte) _symbols.ReadMvClass0Hp(mv, refList);
			}
			else
			{
				mvComponent.Class0Hp = 1;
			}
			val_Renamed = (mvComponent.Red << 3 | mvComponent.Class0Fr << 1 | mvComponent.Class0Hp) + 1;
		}
		else
		{
			int bit = 0;
			for (int i = 0; i < (int) mvComponent.Class; ++i)
			{
				mvComponent.Bit = (byte) _symbols.ReadMvBit(mv, refList, i);
				bit |= mvComponent.Bit << i;
			}
			val_Renamed = 2 << ((int) mvComponent.Class + 2);
			if (CurrentState.IsPrepared)
			{
				mvComponent.Fr = 3;
			}
			else
			{
				mvComponent.Fr = (byte) _symbols.ReadMvFr(mv, refList);
			}
			if (CurrentState.IsLastPass)
			{
				mvComponent.Hp = (byte) _symbols.ReadMvHp(mv, refList);
			}
			else
			{
				mvComponent.Hp = 1;
			}
			val_Renamed += (bit << 3 | mvComponent.Fr << 1 | mvComponent.Hp) + 1;
		}
		if (mvComponent.Sign <= 0)
		{
			return val_Renamed;
		}
		return -val_Renamed;
	}
	
	/// <summary>
	/// Runs inter prediction per plane, plus the intra part of inter-intra blocks. Positions are in
	/// pixels of the plane. candRow and candCol round the block origin down to the subsampling
	/// grid, so chroma can use the vectors of each luma block it covers.
	/// </summary>
	private void ComputePrediction(DecoderState4 node, EncoderState seq, DecoderState6 predictor, BlockFrame tools)
	{
		int sbMask = SequenceHeader.Use128Superblock ? 31 : 15;
		int rowInSb = (int) ((long) node.Count & sbMask);
		int colInSb = (int) ((long) node.Checksum & sbMask);
		for (int plane = 0; plane < (long) (1u + node.Flags * 2u); plane++)
		{
			int planeSize = (int) _tools.GetPlaneResidualSize((int) node.Limit, plane);
			int bw4 = BlockGeometry.MiWidths()[planeSize];
			int bh4 = BlockGeometry.MiHeights()[planeSize];
			int log2W = 2 + BlockGeometry.WidthsLog2()[planeSize];
			int log2H = 2 + BlockGeometry.HeightsLog2()[planeSize];
			int subX = plane <= 0 ? 0 : SequenceHeader.ColorConfig.BlurRadius;
			int subY = plane <= 0 ? 0 : SequenceHeader.ColorConfig.SubsamplingY;
			int baseX = (int) (node.Checksum >> subX) * 4;
			int baseY = (int) (node.Count >> subY) * 4;
			int candRow = (int) (node.Count >> subY) << subY;
			int candCol = (int) (node.Checksum >> subX) << subX;
			// An inter block with second reference 0 is inter-intra and also gets an intra
			// prediction.
			node.IsComplete = node.Extension.IsInterlaced && node.Extension.Decoder().Buffers[1] == (ChannelBuffer) 0;
			if (node.IsComplete)
			{
				ContextData mode;
				// The inter-intra style is mapped to intra mode 0, 1, 2 or 9.
				if ((int) node.Extension.Mixer.Style == 0)
				{
					mode = (ContextData) 0;
				}
				else if (node.Extension.Mixer.Style == (GridStyle) 1)
				{
					mode = (ContextData) 1;
				}
				else if (node.Extension.Mixer.Style == (GridStyle) 2)
				{
					mode = (ContextData) 2;
				}
				else
				{
					mode = (ContextData) 9;
				}
				Context.GetPredictor().PredictIntra(plane, baseX, baseY, (int) (plane == 0 ? node.Offset : node.Length), (int) (plane == 0 ? node.Stride : node.Capacity), node.Header.canvas.Availability[plane, (rowInSb >> subY) - 1, (colInSb >> subX) + bw4], node.Header.canvas.Availability[plane, (rowInSb >> subY) + bh4, (colInSb >> subX) - 1], (int) mode, log2W, log2H, tools, node, seq);
			}
			if (node.Extension.IsInterlaced)
			{
				int predW = BlockGeometry.Widths()[(int) node.Limit] >> subX;
				int predH = BlockGeometry.Heights()[(int) node.Limit] >> subY;
				// If any luma unit the area spans has reference 0, the whole plane block is
				// predicted at once with this block's own vectors. Otherwise it is predicted in
				// predW by predH pieces, each with the vectors stored at candRow + r, candCol + c.
				// A 4x4 chroma area with predW and predH of 2 makes four 2x2 predictions.
				int someUseIntra = 0;
				int r, c;
				for (r = 0; r < bh4 << subY; r++)
				{
					for (c = 0; c < bw4 << subX; c++)
					{
						if (seq.GetHueMap()[candRow + r, candCol + c, 0] == 0)
						{
							someUseIntra = 1;
						}
					}
				}
				if (someUseIntra > 0)
				{
					predW = bw4 * 4;
					predH = bh4 * 4;
					candRow = (int) node.Count;
					candCol = (int) node.Checksum;
				}
				r = 0;
				for (int y = 0; y < bh4 * 4; y += predH)
				{
					c = 0;
					for (int x = 0; x < bw4 * 4; x += predW)
					{
						Context.GetPredictor().PredictInter(plane, baseX + x, baseY + y, predW, predH, candRow + r, candCol + c, seq, predictor, node, tools);
						c++;
					}
					r++;
				}
			}
		}
	}
	
	/// <summary>
	/// Decodes residuals in chunks of at most 64x64 pixels: a 128x64 block gives two chunks 16
	/// units apart, each using size code 12. In every chunk and plane, luma of inter, non-ready
	/// blocks walks the transform tree; everything else steps through uniform transforms in raster
	/// order.
	/// </summary>
	private void Residual(DecoderContext node, DecoderState4 b, EncoderState seq, BlockFrame tools)
	{
		int widthChunks = Math.Max(1, BlockGeometry.Widths()[(int) b.Limit] >> 6);
		int heightChunks = Math.Max(1, BlockGeometry.Heights()[(int) b.Limit] >> 6);
		int chunkSize = (int) (widthChunks > 1 || heightChunks > 1 ? 12u : b.Limit);
		for (int chunkY = 0; chunkY < heightChunks; chunkY++)
		{
			for (int chunkX = 0; chunkX < widthChunks; chunkX++)
			{
				int miRowChunk = (int) ((long) b.Count + (chunkY << 4));
				int miColChunk = (int) ((long) b.Checksum + (chunkX << 4));
				for (int plane = 0; plane < (long) (1u + b.Flags * 2u); plane++)
				{
					// Ready segments use transform size 0 everywhere.
					int txSz = node.IsReady() ? 0 : GetTxSize(plane, b.ImageData.GetRoot().Offset, b);
					int stepX = BlockGeometry.TxWidths()[txSz] >> 2;
					int stepY = BlockGeometry.TxHeights()[txSz] >> 2;
					int planeSz = (int) _tools.GetPlaneResidualSize(chunkSize, plane);
					int num4x4W = BlockGeometry.MiWidths()[planeSz];
					int num4x4H = BlockGeometry.MiHeights()[planeSz];
					int subX = plane <= 0 ? 0 : SequenceHeader.ColorConfig.BlurRadius;
					int subY = plane <= 0 ? 0 : SequenceHeader.ColorConfig.SubsamplingY;
					int baseX = (miColChunk >> subX) * 4;
					int baseY = (miRowChunk >> subY) * 4;
					if (node.IsInterlaced && !node.IsReady() && plane <= 0)
					{
						TransformTree(baseX, baseY, num4x4W * 4, num4x4H * 4, node, b, seq, tools);
					}
					else
					{
						int baseXBlock = (int) (b.Checksum >> subX) * 4;
						int baseYBlock = (int) (b.Count >> subY) * 4;
						for (int y = 0; y < num4x4H; y += stepY)
						{
							for (int x = 0; x < num4x4W; x += stepX)
							{
								// x and y are in 4x4 units of the plane, offset by the chunk
								// position shifted for subsampling.
								TransformBlock(plane, baseXBlock, baseYBlock, txSz, x + ((chunkX << 4) >> subX), y + ((chunkY << 4) >> subY), seq, node, b, tools);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Decodes one transform block. Positions past the frame are skipped. Intra blocks predict it
	/// first, from palette or directional intra with CFL on top. Coefficients are read unless the
	/// block is skipped, and reconstructed when any exist. Finally its size is recorded and its
	/// units marked available for later intra edges in the superblock.
	/// </summary>
	private void TransformBlock(int plane, int baseX, int baseY, int txSz, int x, int y, EncoderState seq, DecoderContext node, DecoderState4 b, BlockFrame tools)
	{
		int startX = baseX + 4 * x;
		int startY = baseY + 4 * y;
		int subX = plane <= 0 ? 0 : SequenceHeader.ColorConfig.BlurRadius;
		int subY = plane <= 0 ? 0 : SequenceHeader.ColorConfig.SubsamplingY;
		int row = startY << subY >> 2;
		int col = startX << subX >> 2;
		int sbMask = SequenceHeader.Use128Superblock ? 31 : 15;
		int subBlockMiRow = row & sbMask;
		int subBlockMiCol = col & sbMask;
		int stepX = BlockGeometry.TxWidths()[txSz] >> 2;
		int stepY = BlockGeometry.TxHeights()[txSz] >> 2;
		int maxX = CurrentState.ColumnCount * 4 >> subX;
		int maxY = CurrentState.RowCount * 4 >> subY;
		if (startX >= maxX || startY >= maxY)
		{
			return;
		}
		if (!node.IsInterlaced)
		{
			if (plane == 0 && node.Scanner.SizeY > 0 || plane != 0 && node.Scanner.SizeUv > 0)
			{
				Context.GetPredictor().PredictPalette(plane, startX, startY, x, y, txSz, b);
			}
			else
			{
				bool isCfl = plane > 0 && b.Extension.SecondaryPalette == (Palette2) 13;
				int mode;
				if (plane == 0)
				{
					mode = (int) b.Extension.Context;
				}
				else
				{
					mode = (int) (isCfl ? (Palette2) 0 : b.Extension.SecondaryPalette);
				}
				int log2W = BlockGeometry.TxWidthsLog2()[txSz];
				int log2H = BlockGeometry.TxHeightsLog2()[txSz];
				PredictorProvider predictor = Context.GetPredictor();
				// Inside the block (x or y above 0) the left or above edge always exists; at the
				// block edge it comes from the neighbour flags.
				int haveLeft = ((plane == 0 ? b.Offset : b.Length) <= 0u && x <= 0) ? 0 : 1;
				int haveAbove = ((plane == 0 ? b.Stride : b.Capacity) <= 0u && y <= 0) ? 0 : 1;
				predictor.PredictIntra(plane, startX, startY, haveLeft, haveAbove, b.Header.canvas.Availability[plane, (subBlockMiRow >> subY) - 1, (subBlockMiCol >> subX) + stepX], b.Header.canvas.Availability[plane, (subBlockMiRow >> subY) + stepY, (subBlockMiCol >> subX) - 1], mode, log2W, log2H, tools, b, seq);
				if (isCfl)
				{
					Context.GetPredictor().PredictCfl(plane, startX, startY, txSz, tools, seq, b);
				}
			}
			if (plane == 0)
			{
				// The luma transform's right and bottom pixel edges are kept in MinValue and
				// MaxValue.
				seq.MinValue = (uint) (startX + stepX * 4);
				seq.MaxValue = (uint) (startY + stepY * 4);
			}
		}
		if (node.ColorType <= 0)
		{
			CoefficientResult coeffs = ReadCoeffs(plane, startX, startY, txSz, b);
			if (coeffs.Eob > 0)
			{
				Context.GetReconstructor().Reconstruct(plane, startX, startY, txSz, coeffs, seq, b, tools);
			}
		}
		for (int i = 0; i < stepY; i++)
		{
			for (int j = 0; j < stepX; j++)
			{
				seq.ColorCube[plane, (row >> subY) + i, (col >> subX) + j] = txSz;
				b.Header.canvas.Availability[plane, (subBlockMiRow >> subY) + i, (subBlockMiCol >> subX) + j] = true;
			}
		}
	}
	
	/// <summary>
	/// Splits a luma region until it fits the transform size recorded in the block's cells at its
	/// top-left unit. Wider regions split into left and right halves, taller ones into top and
	/// bottom halves, and squares into quadrants. A 64x32 region whose cell holds a 32 by 32 size
	/// becomes two transforms.
	/// </summary>
	private void TransformTree(int startX, int startY, int w, int h, DecoderContext node, DecoderState4 b, EncoderState seq, BlockFrame tools)
	{
		int maxX = CurrentState.ColumnCount * 4;
		int maxY = CurrentState.RowCount * 4;
		if (startX >= maxX || startY >= maxY)
		{
			return;
		}
		int row = startY >> 2;
		int col = startX >> 2;
		int lumaTxSz = b.ImageData.Cells[row - (int) b.Count, col - (int) b.Checksum];
		int lumaW = BlockGeometry.TxWidths()[lumaTxSz];
		int lumaH = BlockGeometry.TxHeights()[lumaTxSz];
		if (w <= lumaW && h <= lumaH)
		{
			int txSz = _tools.FindTxSize(w, h);
			TransformBlock(0, startX, startY, txSz, 0, 0, seq, node, b, tools);
			return;
		}
		if (w > h)
		{
			TransformTree(startX, startY, w / 2, h, node, b, seq, tools);
			TransformTree(startX + w / 2, startY, w / 2, h, node, b, seq, tools);
			return;
		}
		if (w < h)
		{
			TransformTree(startX, startY, w, h / 2, node, b, seq, tools);
			TransformTree(startX, startY + h / 2, w, h / 2, node, b, seq, tools);
			return;
		}
		TransformTree(startX, startY, w / 2, h / 2, node, b, seq, tools);
		TransformTree(startX + w / 2, startY, w / 2, h / 2, node, b, seq, tools);
		TransformTree(startX, startY + h / 2, w / 2, h / 2, node, b, seq, tools);
		TransformTree(startX + w / 2, startY + h / 2, w / 2, h / 2, node, b, seq, tools);
	}
	
	/// <summary>
	/// Chroma uses the largest rectangular size of its plane block. Sizes with a 64-pixel side are
	/// replaced by 9 when the width is 16, by 10 when the height is 16, and by 3 otherwise.
	/// </summary>
	private int GetTxSize(int plane, int txSz, DecoderState4 b)
	{
		if (plane == 0)
		{
			return txSz;
		}
		uint uvSize = _tools.GetPlaneResidualSize((int) b.Limit, plane);
		int uvTx = BlockGeometry.MaxTxSizeRect()[(int) uvSize];
		if (BlockGeometry.TxWidths()[uvTx] == 64 || BlockGeometry.TxHeights()[uvTx] == 64)
		{
			if (BlockGeometry.TxWidths()[uvTx] == 16)
			{
				return 9;
			}
			if (BlockGeometry.TxHeights()[uvTx] == 16)
			{
				return 10;
			}
			return 3;
		}
		return uvTx;
	}
	
	/// <summary>
	/// Reads one transform's coefficients: the all-zero flag, the transform type (luma only), the
	/// end-of-block position, levels in reverse scan order, then signs and large remainders in
	/// forward order. It finishes by updating the level and DC contexts.
	/// </summary>
	private CoefficientResult ReadCoeffs(int plane, int startX, int startY, int txSz, DecoderState4 b)
	{
		CoefficientResult n = new CoefficientResult();
		int x4 = startX >> 2;
		int y4 = startY >> 2;
		int w4 = BlockGeometry.TxWidths()[txSz] >> 2;
		int h4 = BlockGeometry.TxHeights()[txSz] >> 2;
		n.TxSizeContext = BlockGeometry.TxSizeSqr()[txSz] + BlockGeometry.TxSizeSqrUp()[txSz] + 1 >> 1;
		n.PlaneType = plane > 0 ? 1 : 0;
		int eobPt;
		int culLevel = 0;
		int dcCategory = 0;
		// The coefficient buffer holds at most 1024 entries, or 512 for size codes 17 and 18.
		int segEob = txSz == 17 || txSz == 18 ? 512 : Math.Min(1024, BlockGeometry.TxWidths()[txSz] * BlockGeometry.TxHeights()[txSz]);
		n.Coefficients = new int[segEob];
		n.SetDequantMatrix(new int[64, 64]);
		n.TxTypes = new byte[y4 + h4, x4 + w4];
		n.Eob = 0;
		n.AllZero = _symbols.ReadAllZero(b, plane, txSz, w4, x4, h4, y4, n.TxSizeContext) > 0;
		// An all-zero luma transform still records type 0 for each of its 4x4 units.
		if (n.AllZero)
		{
			if (plane == 0)
			{
				for (int i = 0; i < w4; i++)
				{
					for (int j = 0; j < h4; j++)
					{
						n.TxTypes[y4 + j, x4 + i] = 0;
					}
				}
			}
		}
		else
		{
			if (plane == 0)
			{
				ReadTxType(x4, y4, txSz, b.Extension, n);
			}
			n.SetTxType(_tools.ComputeTxType(plane, txSz, x4, y4, n, b.Extension));
			int[] scan = GetScan((PlaneBlockSize) txSz, n);
			// Picks the end-of-block symbol by area, capping each side's log2 at 5: 4x4 gives 0,
			// 8x8 gives 2, and 32x32 or larger gives 6.
			int eobMultisize = Math.Min(BlockGeometry.TxWidthsLog2()[txSz], (byte) 5) + Math.Min(BlockGeometry.TxHeightsLog2()[txSz], (byte) 5) - 4;
			if (eobMultisize == 0)
			{
				n.EobPt16 = _symbols.ReadEobPt16(b.Extension, plane, txSz, x4, y4, n, n.PlaneType);
				eobPt = n.EobPt16 + 1;
			}
			else if (eobMultisize == 1)
			{
				n.EobPt32 = _symbols.ReadEobPt32(b.Extension, plane, txSz, x4, y4, n, n.PlaneType);
				eobPt = n.EobPt32 + 1;
			}
			else if (eobMultisize == 2)
			{
				n.EobPt64 = _symbols.ReadEobPt64(b.Extension, plane, txSz, x4, y4, n, n.PlaneType);
				eobPt = n.EobPt64 + 1;
			}
			else if (eobMultisize == 3)
			{
				n.EobPt128 = _symbols.ReadEobPt128(b.Extension, plane, txSz, x4, y4, n, n.PlaneType);
				eobPt = n.EobPt128 + 1;
			}
			else if (eobMultisize == 4)
			{
				n.EobPt256 = _symbols.ReadEobPt256(b.Extension, plane, txSz, x4, y4, n, n.PlaneType);
				eobPt = n.EobPt256 + 1;
			}
			else if (eobMultisize == 5)
			{
				n.EobPt512 = _symbols.ReadEobPt512(n.PlaneType);
				eobPt = n.EobPt512 + 1;
			}
			else
			{
				n.EobPt1024 = _symbols.ReadEobPt1024(n.PlaneType);
				eobPt = n.EobPt1024 + 1;
			}
			// eobPt selects a range: below 2 it is the end itself; otherwise the end runs from
			// 2^(eobPt-2)+1 up to 2^(eobPt-1). With eobPt 5 the start is 9; the context-coded
			// extra bit adds 4 and two raw bits add 2 and 1, reaching 9 to 16.
			n.Eob = eobPt < 2 ? eobPt : (1 << (eobPt - 2)) + 1;
			int eobShift = Math.Max(-1, eobPt - 3);
			if (eobShift >= 0)
			{
				n.EobExtra = _symbols.ReadEobExtra(n.TxSizeContext, n.PlaneType, eobPt);
				if (n.EobExtra > 0)
				{
					n.Eob += 1 << eobShift;
				}
				for (int i = 1; i < Math.Max(0, eobPt - 2); i++)
				{
					eobShift = Math.Max(0, eobPt - 2) - 1 - i;
					n.EobExtraBit = _symbols.ReadUnsigned(1);
					if (n.EobExtraBit > 0)
					{
						n.Eob += 1 << eobShift;
					}
				}
			}
			int c;
			// Levels go in reverse scan order. The last position reads a base known to be nonzero,
			// so 1 is added. Levels above 2 read up to four range symbols, stopping at the first
			// below 3, so a level reaches at most 15.
			for (c = n.Eob - 1; c >= 0; c--)
			{
				int pos = scan[c];
				int level;
				if (c == n.Eob - 1)
				{
					n.CoeffBaseEob = _symbols.ReadCoeffBaseEob(b.Extension, txSz, plane, x4, y4, scan, c, n.TxSizeContext, n.PlaneType, n);
					level = n.CoeffBaseEob + 1;
				}
				else
				{
					n.CoeffBase = _symbols.ReadCoeffBase(b.Extension, txSz, plane, x4, y4, scan, c, n.TxSizeContext, n.PlaneType, n);
					level = n.CoeffBase;
				}
				if (level > 2)
				{
					for (int idx = 0; idx < 4; idx++)
					{
						n.CoeffBr = _symbols.ReadCoeffBr(b.Extension, txSz, pos, plane, x4, y4, n, n.TxSizeContext, n.PlaneType);
						level += n.CoeffBr;
						if (n.CoeffBr < 3)
						{
							break;
						}
					}
				}
				n.Coefficients[pos] = level;
			}
			// Signs and large values go in forward scan order: the DC sign uses a context, and
			// other signs are one raw bit.
			for (c = 0; c < n.Eob; c++)
			{
				int pos = scan[c];
				bool sign;
				if (n.Coefficients[pos] != 0)
				{
					if (c == 0)
					{
						n.DcSign = _symbols.ReadDcSign(b.Extension, plane, w4, x4, h4, y4, n.PlaneType) > 0;
						sign = n.DcSign;
					}
					else
					{
						n.SignBit = _symbols.ReadUnsigned(1) > 0;
						sign = n.SignBit;
					}
				}
				else
				{
					sign = false;
				}
				// A level of 15 continues with an Exp-Golomb value: zeros before the first 1 set
				// the length, then length - 1 data bits follow. An immediate 1 gives 15, while 0,
				// 1 followed by data bit d gives 16 + d.
				if (n.Coefficients[pos] > 14)
				{
					int length = 0;
					do
					{
						length++;
						n.GolombLengthBit = _symbols.ReadUnsigned(1);
					}
					while (n.GolombLengthBit <= 0);
					int golomb = 1;
					for (int i = length - 2; i >= 0; i--)
					{
						n.GolombDataBit = _symbols.ReadUnsigned(1);
						golomb = golomb << 1 | n.GolombDataBit;
					}
					n.Coefficients[pos] = golomb + 12 + 2;
				}
				// DC category is 1 for a negative DC, 2 for a positive one, and 0 otherwise.
				if (pos == 0 && n.Coefficients[pos] > 0)
				{
					dcCategory = sign ? 1 : 2;
				}
				// Keeps the low 20 bits before adding to the level sum.
				n.Coefficients[pos] = n.Coefficients[pos] & 1048575;
				culLevel += n.Coefficients[pos];
				if (sign)
				{
					n.Coefficients[pos] = -n.Coefficients[pos];
				}
			}
			// The context stores the level sum capped at 63.
			culLevel = Math.Min(63, culLevel);
		}
		// Contexts are written even for all-zero transforms, which leave 0 in both.
		for (int i = 0; i < w4; i++)
		{
			b.Header.canvas.AboveLevelContext[plane, x4 + i] = (uint) culLevel;
			b.Header.canvas.AboveDcContext[plane, x4 + i] = (uint) dcCategory;
		}
		for (int i = 0; i < h4; i++)
		{
			b.Header.canvas.previousCosts[plane, y4 + i] = (uint) culLevel;
			b.Header.canvas.LeftDcContext[plane, y4 + i] = (uint) dcCategory;
		}
		return n;
	}
	
	/// <summary>
	/// Picks the row scan for a transform size code; any code not listed falls through to the last
	/// table.
	/// </summary>
	private int[] GetMrowScan(PlaneBlockSize txSz)
	{
		if ((int) txSz == 0)
		{
			return ScanTables.MrowScan4x4;
		}
		if (txSz == (PlaneBlockSize) 5)
		{
			return ScanTables.MrowScan4x8;
		}
		if (txSz == (PlaneBlockSize) 6)
		{
			return ScanTables.MrowScan8x4;
		}
		if (txSz == (PlaneBlockSize) 1)
		{
			return ScanTables.MrowScan8x8;
		}
		if (txSz == (PlaneBlockSize) 7)
		{
			return ScanTables.MrowScan8x16;
		}
		if (txSz == (PlaneBlockSize) 8)
		{
			return ScanTables.MrowScan16x8;
		}
		if (txSz == (PlaneBlockSize) 2)
		{
			return ScanTables.MrowScan16x16;
		}
		if (txSz == (PlaneBlockSize) 13)
		{
			return ScanTables.MrowScan4x16;
		}
		return ScanTables.MrowScan16x4;
	}
	
	/// <summary>
	/// Same size mapping as the row scan, for column scans.
	/// </summary>
	private int[] GetMcolScan(PlaneBlockSize txSz)
	{
		if ((int) txSz == 0)
		{
			return ScanTables.McolScan4x4;
		}
		if (txSz == (PlaneBlockSize) 5)
		{
			return ScanTables.McolScan4x8;
		}
		if (txSz == (PlaneBlockSize) 6)
		{
			return ScanTables.McolScan8x4;
		}
		if (txSz == (PlaneBlockSize) 1)
		{
			return ScanTables.McolScan8x8;
		}
		if (txSz == (PlaneBlockSize) 7)
		{
			return ScanTables.McolScan8x16;
		}
		if (txSz == (PlaneBlockSize) 8)
		{
			return ScanTables.McolScan16x8;
		}
		if (txSz == (PlaneBlockSize) 2)
		{
			return ScanTables.McolScan16x16;
		}
		if (txSz == (PlaneBlockSize) 13)
		{
			return ScanTables.McolScan4x16;
		}
		return ScanTables.McolScan16x4;
	}
	
	/// <summary>
	/// Default scans cover more sizes than the row and column scans; any code not listed gets the
	/// 32x32 table.
	/// </summary>
	private int[] GetDefaultScan(PlaneBlockSize txSz)
	{
		if ((int) txSz == 0)
		{
			return ScanTables.DefaultScan4x4;
		}
		if (txSz == (PlaneBlockSize) 5)
		{
			return ScanTables.DefaultScan4x8;
		}
		if (txSz == (PlaneBlockSize) 6)
		{
			return ScanTables.DefaultScan8x4;
		}
		if (txSz == (PlaneBlockSize) 1)
		{
			return ScanTables.DefaultScan8x8;
		}
		if (txSz == (PlaneBlockSize) 7)
		{
			return ScanTables.DefaultScan8x16;
		}
		if (txSz == (PlaneBlockSize) 8)
		{
			return ScanTables.DefaultScan16x8;
		}
		if (txSz == (PlaneBlockSize) 2)
		{
			return ScanTables.DefaultScan16x16;
		}
		if (txSz == (PlaneBlockSize) 9)
		{
			return ScanTables.DefaultScan16x32;
		}
		if (txSz == (PlaneBlockSize) 10)
		{
			return ScanTables.DefaultScan32x16;
		}
		if (txSz == (PlaneBlockSize) 13)
		{
			return ScanTables.DefaultScan4x16;
		}
		if (txSz == (PlaneBlockSize) 14)
		{
			return ScanTables.DefaultScan16x4;
		}
		if (txSz == (PlaneBlockSize) 15)
		{
			return ScanTables.DefaultScan8x32;
		}
		if (txSz == (PlaneBlockSize) 16)
		{
			return ScanTables.DefaultScan32x8;
		}
		return ScanTables.DefaultScan32x32;
	}
	
	/// <summary>
	/// Size codes 17 and 18, and sizes whose square-up code is 4, always use fixed default scans.
	/// Otherwise type 9 uses the default scan, types 10, 12 and 14 the row scan, types 11, 13 and
	/// 15 the column scan, and any other type the default.
	/// </summary>
	private int[] GetScan(PlaneBlockSize txSz, CoefficientResult result)
	{
		if (txSz == (PlaneBlockSize) 17)
		{
			return ScanTables.DefaultScan16x32;
		}
		if (txSz == (PlaneBlockSize) 18)
		{
			return ScanTables.DefaultScan32x16;
		}
		if (BlockGeometry.TxSizeSqrUp()[(int) txSz] == 4)
		{
			return ScanTables.DefaultScan32x32;
		}
		if (result.GetTxType() == 9)
		{
			return GetDefaultScan(txSz);
		}
		bool preferRow = result.GetTxType() == 10 || result.GetTxType() == 12 || result.GetTxType() == 14;
		bool preferCol = result.GetTxType() == 11 || result.GetTxType() == 13 || result.GetTxType() == 15;
		if (preferRow)
		{
			return GetMrowScan(txSz);
		}
		if (preferCol)
		{
			return GetMcolScan(txSz);
		}
		return GetDefaultScan(txSz);
	}
	
	/// <summary>
	/// The angle delta is read only for size codes 3 and up and for modes that ClassifyRange
	/// accepts. The symbol less 3 is stored, so 5 gives +2 and 0 gives -3.
	/// </summary>
	private void ReadAngleInfoY(DecoderContext node)
	{
		node.Statistics.AngleDeltaY = 0;
		if (node.Cursor().Limit >= 3u && CurrentState.ClassifyRange((int) node.Context) > 0)
		{
			node.Statistics.RawAngleY = _symbols.ReadAngleDeltaY(node);
			node.Statistics.AngleDeltaY = node.Statistics.RawAngleY - 3;
		}
	}
	
	private void ReadAngleInfoUv(DecoderContext node)
	{
		node.Statistics.AngleDeltaUv = 0;
		if (node.Cursor().Limit >= 3u && CurrentState.ClassifyRange((int) node.SecondaryPalette) > 0)
		{
			node.Statistics.RawAngleUv = _symbols.ReadAngleDeltaUv(node);
			node.Statistics.AngleDeltaUv = node.Statistics.RawAngleUv - 3;
		}
	}
	
	/// <summary>
	/// A joint sign symbol s splits as (s + 1) / 3 for U and (s + 1) % 3 for V, so s 4 gives U 1
	/// and V 2. Sign 0 means alpha 0, 1 negative and 2 positive; a coded magnitude of 2 with sign 1
	/// puts -3 in Slot3.
	/// </summary>
	private ColorSet ReadCflAlphas()
	{
		ColorSet ret = new ColorSet();
		ret.Header = (ColorSpace2) _symbols.ReadCflSigns();
		int signU = ((int) ret.Header + 1) / 3;
		int signV = ((int) ret.Header + 1) % 3;
		if (signU != 0)
		{
			ret.Slot1 = (ColorChannel2) _symbols.ReadCflAlphaU(signU, signV);
			ret.Slot3 = (ColorChannel2) (1 + (int) ret.Slot1);
			if (signU == 1)
			{
				ret.Slot3 = (ColorChannel2) (-(int) ret.Slot3);
			}
		}
		else
		{
			ret.Slot3 = (ColorChannel2) 0;
		}
		if (signV != 0)
		{
			ret.Slot2 = (ColorChannel2) _symbols.ReadCflAlphaV(signV, signU);
			ret.Slot4 = (ColorChannel2) (1 + (int) ret.Slot2);
			if (signV == 1)
			{
				ret.Slot4 = (ColorChannel2) (-(int) ret.Slot4);
			}
		}
		else
		{
			ret.Slot4 = (ColorChannel2) 0;
		}
		return ret;
	}
	
	/// <summary>
	/// Reads palette sizes and colours: luma only for luma mode 0, chroma only for chroma mode 0
	/// when chroma exists. Each list takes colours from the neighbour cache first, one flag per
	/// cache entry, then one literal, then deltas; luma and U lists are sorted afterwards.
	/// </summary>
	private PaletteInfo ReadPaletteModeInfo(DecoderContext node)
	{
		PaletteInfo ret = new PaletteInfo();
		int idx;
		StyleState colorConfig = SequenceHeader.ColorConfig;
		int paletteBits = 0;
		ret.BlockSizeContext = BlockGeometry.WidthsLog2()[(int) node.Cursor().Limit] + BlockGeometry.HeightsLog2()[(int) node.Cursor().Limit] - 2;
		if ((int) node.Context == 0)
		{
			ret.HasPaletteY = _symbols.ReadHasPaletteY(node) > 0;
			if (ret.HasPaletteY)
			{
				ret.SizeYMinus2 = _symbols.ReadPaletteSizeY(node);
				ret.SizeY = ret.SizeYMinus2 + 2;
				ret.ColorsY = new short[ret.SizeY];
				if (node.Cursor().Table == null)
				{
					node.Cursor().Table = new short[16];
				}
				int cacheN = GetPaletteCache(0, node);
				idx = 0;
				for (int i = 0; i < cacheN && idx < ret.SizeY; i++)
				{
					ret.UseCacheY = _symbols.ReadUnsigned(1) > 0;
					if (ret.UseCacheY)
					{
						ret.ColorsY[idx] = node.Cursor().Table[i];
						idx++;
					}
				}
				if (idx < ret.SizeY)
				{
					// Literals use GetStateFlags() bits. Deltas start with that count less 3 plus
					// a 2-bit extra, and shrink to the bits needed for the room left below the
					// maximum.
					ret.ColorsY[idx] = (short) _symbols.ReadUnsigned(colorConfig.GetStateFlags());
					idx++;
				}
				if (idx < ret.SizeY)
				{
					int minBits = colorConfig.GetStateFlags() - 3;
					ret.DeltaBitsY = _symbols.ReadUnsigned(2);
					paletteBits = minBits + ret.DeltaBitsY;
					while (idx < ret.SizeY)
					{
						ret.DeltaY = _symbols.ReadUnsigned(paletteBits);
						// Luma deltas get 1 added, so each luma step is at least 1.
						ret.DeltaY++;
						ret.ColorsY[idx] = (short) IntMath2.ClampToBitDepth(ret.ColorsY[idx - 1] + ret.DeltaY, colorConfig.GetStateFlags());
						int range = (1 << colorConfig.GetStateFlags()) - ret.ColorsY[idx] - 1;
						paletteBits = Math.Min(paletteBits, IntMath2.GetCeilLog2(range));
						idx++;
					}
				}
				SortPalette(ret.ColorsY, 0, ret.SizeY - 1);
			}
		}
		if (node.Cursor().Flags > 0u && (int) node.SecondaryPalette == 0)
		{
			ret.HasPaletteUv = _symbols.ReadHasPaletteUv(node) > 0;
			if (ret.HasPaletteUv)
			{
				ret.SizeUvMinus2 = _symbols.ReadPaletteSizeUv(node);
				ret.SizeUv = ret.SizeUvMinus2 + 2;
				ret.ColorsU = new short[ret.SizeUv];
				ret.ColorsV = new short[ret.SizeUv];
				if (node.Cursor().Table == null)
				{
					node.Cursor().Table = new short[16];
				}
				int cacheN = GetPaletteCache(1, node);
				idx = 0;
				for (int i = 0; i < cacheN && idx < ret.SizeUv; i++)
				{
					ret.UseCacheUv = _symbols.ReadUnsigned(1) > 0;
					if (ret.UseCacheUv)
					{
						ret.ColorsU[idx] = node.Cursor().Table[i];
						idx++;
					}
				}
				if (idx < ret.SizeUv)
				{
					ret.ColorsU[idx] = (short) _symbols.ReadUnsigned(colorConfig.GetStateFlags());
					idx++;
				}
				if (idx < ret.SizeUv)
				{
					int minBits = colorConfig.GetStateFlags() - 3;
					ret.DeltaBitsU = _symbols.ReadUnsigned(2);
					paletteBits = minBits + ret.DeltaBitsU;
					while (idx < ret.SizeUv)
					{
						ret.DeltaU = _symbols.ReadUnsigned(paletteBits);
						ret.ColorsU[idx] = (short) IntMath2.ClampToBitDepth(ret.ColorsU[idx - 1] + ret.DeltaU, colorConfig.GetStateFlags());
						int range = (1 << colorConfig.GetStateFlags()) - ret.ColorsU[idx];
						paletteBits = Math.Min(paletteBits, IntMath2.GetCeilLog2(range));
						idx++;
					}
				}
				SortPalette(ret.ColorsU, 0, ret.SizeUv - 1);
				// V colours are either delta coded with a sign and wraparound, or all literals.
				// With 8 bits, 250 plus 10 wraps to 4.
				ret.DeltaEncodeV = _symbols.ReadUnsigned(1) > 0;
				if (ret.DeltaEncodeV)
				{
					int minBits = colorConfig.GetStateFlags() - 4;
					int maxVal = 1 << colorConfig.GetStateFlags();
					ret.DeltaBitsV = _symbols.ReadUnsigned(2);
					paletteBits = minBits + ret.DeltaBitsV;
					ret.ColorsV[0] = (short) _symbols.ReadUnsigned(colorConfig.GetStateFlags());
					for (idx = 1; idx < ret.SizeUv; idx++)
					{
						ret.DeltaV = _symbols.ReadUnsigned(paletteBits);
						if (ret.DeltaV > 0)
						{
							ret.DeltaSignV = _symbols.ReadUnsigned(1);
							if (ret.DeltaSignV > 0)
							{
								ret.DeltaV = -ret.DeltaV;
							}
						}
						int val = ret.ColorsV[idx - 1] + ret.DeltaV;
						if (val < 0)
						{
							val += maxVal;
						}
						if (val >= maxVal)
						{
							val -= maxVal;
						}
						ret.ColorsV[idx] = (short) IntMath2.ClampToBitDepth(val, colorConfig.GetStateFlags());
					}
				}
				else
				{
					for (idx = 0; idx < ret.SizeUv; idx++)
					{
						ret.ColorsV[idx] = (short) _symbols.ReadUnsigned(colorConfig.GetStateFlags());
					}
				}
			}
		}
		return ret;
	}
	
	private void SortPalette(short[] colors, int start, int end)
	{
		Array.Sort<short>(colors, start, end - start + 1);
	}
	
	/// <summary>
	/// Merges the sorted palettes of the above and left blocks into Table, without adjacent
	/// repeats, and returns the count. Above [10, 40] and left [10, 20, 60] give 10, 20, 40, 60.
	/// The above palette is used only when the block is not on a 64-pixel row boundary.
	/// </summary>
	private int GetPaletteCache(int plane, DecoderContext node)
	{
		EncoderState seq = CurrentState;
		int aboveN = 0;
		if (((node.Cursor().Count * 4u) & 63u) > 0u)
		{
			aboveN = seq.GetHighlightCube()[plane, (int) node.Cursor().Count - 1, (int) node.Cursor().Checksum];
		}
		int leftN = 0;
		if (node.Cursor().Offset > 0u)
		{
			leftN = seq.GetHighlightCube()[plane, (int) node.Cursor().Count, (int) node.Cursor().Checksum - 1];
		}
		int aboveIdx = 0;
		int leftIdx = 0;
		int n = 0;
		while (aboveIdx < aboveN && leftIdx < leftN)
		{
			short aboveC = seq.GetGlyphIndex()[plane, (int) node.Cursor().Count - 1, (int) node.Cursor().Checksum][aboveIdx];
			short leftC = seq.GetGlyphIndex()[plane, (int) node.Cursor().Count, (int) node.Cursor().Checksum - 1][leftIdx];
			if (leftC < aboveC)
			{
				if (n == 0 || leftC != node.Cursor().Table[n - 1])
				{
					node.Cursor().Table[n] = leftC;
					n++;
				}
				leftIdx++;
			}
			else
			{
				if (n == 0 || aboveC != node.Cursor().Table[n - 1])
				{
					node.Cursor().Table[n] = aboveC;
					n++;
				}
				aboveIdx++;
				if (leftC == aboveC)
				{
					leftIdx++;
				}
			}
		}
		while (aboveIdx < aboveN)
		{
			short val = seq.GetGlyphIndex()[plane, (int) node.Cursor().Count - 1, (int) node.Cursor().Checksum][aboveIdx];
			aboveIdx++;
			if (n == 0 || val != node.Cursor().Table[n - 1])
			{
				node.Cursor().Table[n] = val;
				n++;
			}
		}
		while (leftIdx < leftN)
		{
			short val = seq.GetGlyphIndex()[plane, (int) node.Cursor().Count, (int) node.Cursor().Checksum - 1][leftIdx];
			leftIdx++;
			if (n == 0 || val != node.Cursor().Table[n - 1])
			{
				node.Cursor().Table[n] = val;
				n++;
			}
		}
		return n;
	}
	
	/// <summary>
	/// The type is read only when the set from GetTxSet is nonzero and the effective quantizer
	/// index is positive; the symbol is then mapped through the set's table, and otherwise type 0
	/// is used. The type is stored for every 4x4 unit of the transform.
	/// </summary>
	private void ReadTxType(int x4, int y4, int txSz, DecoderContext node, CoefficientResult result)
	{
		ItemEntry entry = new ItemEntry();
		entry.parent = _tools.GetTxSet(txSz, node);
		EncoderState seq = CurrentState;
		bool segmentation = seq.PixelGrid.IsEnabled;
		if ((int) entry.parent > 0 && (segmentation ? Context.GetReconstructor().GetQIndex(1, node.Segment.end, seq, node.Cursor()) : seq.Shader.BaseIndex) > 0)
		{
			if (node.IsInterlaced)
			{
				entry.index = _symbols.ReadInterTxType((int) entry.parent, txSz);
				if (entry.parent == (CoefficientKind) 1)
				{
					entry.SetFlags(SET_1_INTER_CORRESPONDENCE[entry.index]);
				}
				else if (entry.parent == (CoefficientKind) 2)
				{
					entry.SetFlags(SET_2_INTER_CORRESPONDENCE[entry.index]);
				}
				else
				{
					entry.SetFlags(SET_3_INTER_CORRESPONDENCE[entry.index]);
				}
			}
			else
			{
				entry.count = _symbols.ReadIntraTxType(node, (int) entry.parent, txSz);
				if (entry.parent == (CoefficientKind) 1)
				{
					entry.SetFlags(SET_1_INTRA_CORRESPONDENCE[entry.count]);
				}
				else
				{
					entry.SetFlags(SET_2_INTRA_CORRESPONDENCE[entry.count]);
				}
			}
		}
		else
		{
			entry.SetFlags(0);
		}
		for (int i = 0; i < BlockGeometry.TxWidths()[txSz] >> 2; i++)
		{
			for (int j = 0; j < BlockGeometry.TxHeights()[txSz] >> 2; j++)
			{
				result.TxTypes[y4 + j, x4 + i] = entry.GetFlags();
			}
		}
	}
	
	/// <summary>
	/// Reads palette index maps. Only the on-frame part is coded, along anti-diagonals: for
	/// diagonal i, columns run from min(i, width-1) downward, so diagonal 1 visits (0, 1) then (1,
	/// 0). Each symbol indexes the order GetPaletteColorContext builds from already decoded
	/// neighbours. Off-frame columns and rows then copy the last coded ones.
	/// </summary>
	private ColorOrderMap ReadPaletteTokens(DecoderContext node)
	{
		ColorOrderMap ret = new ColorOrderMap();
		node.Cursor().Compression = ret;
		long onscreenHeight, onscreenWidth;
		int blockHeight = BlockGeometry.Heights()[(int) node.Cursor().Limit];
		int blockWidth = BlockGeometry.Widths()[(int) node.Cursor().Limit];
		onscreenHeight = Math.Min((long) blockHeight, (CurrentState.RowCount - node.Cursor().Count) * 4L);
		onscreenWidth = Math.Min((long) blockWidth, (CurrentState.ColumnCount - node.Cursor().Checksum) * 4L);
		int i, j;
		if (node.Scanner.SizeY > 0)
		{
			ret.FirstY = (short) _symbols.ReadTruncatedBinary(node.Scanner.SizeY);
			ret.MapY = new short[Math.Max(onscreenHeight + onscreenWidth, onscreenHeight + blockHeight), Math.Max(onscreenWidth + blockWidth, onscreenWidth + onscreenHeight)];
			ret.MapY[0, 0] = ret.FirstY;
			for (i = 1; i < onscreenHeight + onscreenWidth - 1L; i++)
			{
				for (j = (int) Math.Min((long) i, onscreenWidth - 1L); j >= Math.Max(0L, i - onscreenHeight + 1L); j--)
				{
					ret.ColorContext = GetPaletteColorContext(ret.MapY, i - j, j, node.Scanner.SizeY);
					ret.IndexY = _symbols.ReadPaletteColorIdxY(node);
					ret.MapY[i - j, j] = ret.ColorContext.coefficients[ret.IndexY];
				}
			}
			for (i = 0; i < onscreenHeight; i++)
			{
				for (j = (int) onscreenWidth; j < blockWidth; j++)
				{
					ret.MapY[i, j] = ret.MapY[i, onscreenWidth - 1L];
				}
			}
			for (i = (int) onscreenHeight; i < blockHeight; i++)
			{
				for (j = 0; j < blockWidth; j++)
				{
					ret.MapY[i, j] = ret.MapY[onscreenHeight - 1L, j];
				}
			}
		}
		if (node.Scanner.SizeUv > 0)
		{
			ret.FirstUv = (short) _symbols.ReadTruncatedBinary(node.Scanner.SizeUv);
			// Chroma maps are subsampled, and any side under 4 gets 2 added.
			blockHeight >>= SequenceHeader.ColorConfig.SubsamplingY;
			blockWidth >>= SequenceHeader.ColorConfig.BlurRadius;
			onscreenHeight >>= SequenceHeader.ColorConfig.SubsamplingY;
			onscreenWidth >>= SequenceHeader.ColorConfig.BlurRadius;
			if (blockWidth < 4)
			{
				blockWidth += 2;
				onscreenWidth += 2L;
			}
			if (blockHeight < 4)
			{
				blockHeight += 2;
				onscreenHeight += 2L;
			}
			ret.MapUv = new short[Math.Max(onscreenHeight + onscreenWidth, onscreenHeight + blockHeight), Math.Max(onscreenWidth + blockWidth, onscreenWidth + onscreenHeight)];
			ret.MapUv[0, 0] = ret.FirstUv;
			for (i = 1; i < onscreenHeight + onscreenWidth - 1L; i++)
			{
				for (j = (int) Math.Min((long) i, onscreenWidth - 1L); j >= Math.Max(0L, i - onscreenHeight + 1L); j--)
				{
					ret.ColorContext = GetPaletteColorContext(ret.MapUv, i - j, j, node.Scanner.SizeUv);
					ret.IndexUv = _symbols.ReadPaletteColorIdxUv(node);
					ret.MapUv[i - j, j] = ret.ColorContext.coefficients[ret.IndexUv];
				}
			}
			for (i = 0; i < onscreenHeight; i++)
			{
				for (j = (int) onscreenWidth; j < blockWidth; j++)
				{
					ret.MapUv[i, j] = ret.MapUv[i, onscreenWidth - 1L];
				}
			}
			for (i = (int) onscreenHeight; i < blockHeight; i++)
			{
				for (j = 0; j < blockWidth; j++)
				{
					ret.MapUv[i, j] = ret.MapUv[onscreenHeight - 1L, j];
				}
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Ranks palette indices by neighbours: left and above add 2 and above-left adds 1, then the
	/// top three move to the front while the rest keep their order. With left 3, above 3 and
	/// above-left 1, the order starts 3, 1, 0, 2, and code is 4 times the first weight plus 1 times
	/// the second.
	/// </summary>
	private CoefficientBlock GetPaletteColorContext(short[,] colorMap, int r, int c, int n)
	{
		int[] scores = new int[8];
		CoefficientBlock ret = new CoefficientBlock();
		ret.coefficients = new short[8];
		for (byte i = 0; i < 8; i++)
		{
			scores[i] = 0;
			ret.coefficients[i] = i;
		}
		short neighbor;
		if (c > 0)
		{
			neighbor = colorMap[r, c - 1];
			scores[neighbor] += 2;
		}
		if (r > 0 && c > 0)
		{
			neighbor = colorMap[r - 1, c - 1];
			scores[neighbor]++;
		}
		if (r > 0)
		{
			neighbor = colorMap[r - 1, c];
			scores[neighbor] += 2;
		}
		for (int i = 0; i < 3; i++)
		{
			int maxScore = scores[i];
			int maxIdx = i;
			for (int j = i + 1; j < n; j++)
			{
				if (scores[j] > maxScore)
				{
					maxScore = scores[j];
					maxIdx = j;
				}
			}
			if (maxIdx != i)
			{
				maxScore = scores[maxIdx];
				short maxColorOrder = ret.coefficients[maxIdx];
				for (int k = maxIdx; k > i; k--)
				{
					scores[k] = scores[k - 1];
					ret.coefficients[k] = ret.coefficients[k - 1];
				}
				scores[i] = maxScore;
				ret.coefficients[i] = maxColorOrder;
			}
		}
		ret.code = 0u;
		for (int i = 0; i < 3; i++)
		{
			ret.code += (uint) (scores[i] * BlockGeometry.PaletteWeights()[i]);
		}
		return ret;
	}
	
	/// <summary>
	/// Marks the CDEF index unread at the superblock origin. For 128-pixel superblocks it also
	/// marks the origins of the other three quadrants, spaced by the width of size code 12.
	/// </summary>
	private void ClearCdef(int r, int c)
	{
		_state.signedGrid[r, c] = -1;
		if (SequenceHeader.Use128Superblock)
		{
			int cdefSize4 = BlockGeometry.MiWidths()[12];
			_state.signedGrid[r, c + cdefSize4] = -1;
			_state.signedGrid[r + cdefSize4, c] = -1;
			_state.signedGrid[r + cdefSize4, c + cdefSize4] = -1;
		}
	}
	
	/// <summary>
	/// Skipped blocks, IsEndOfStream, disabled CDEF and HasAlpha read nothing. The index is read
	/// once per CDEF unit, by the first block inside it, found by rounding the position down to the
	/// unit grid. It is then copied to every unit a larger block covers.
	/// </summary>
	private void ReadCdef(DecoderContext node)
	{
		if (node.ColorType > 0 || CurrentState.IsEndOfStream || !SequenceHeader.EnableCdef || CurrentState.HasAlpha)
		{
			return;
		}
		int cdefSize4 = BlockGeometry.MiWidths()[12];
		int cdefMask4 = ~(cdefSize4 - 1);
		int r = (int) ((long) node.Cursor().Count & cdefMask4);
		int c = (int) ((long) node.Cursor().Checksum & cdefMask4);
		if (_state.signedGrid[r, c] == -1)
		{
			_state.signedGrid[r, c] = (sbyte) _symbols.ReadUnsigned(CurrentState.ImageCodec.CdefBits);
			int w4 = BlockGeometry.MiWidths()[(int) node.Cursor().Limit];
			int h4 = BlockGeometry.MiHeights()[(int) node.Cursor().Limit];
			for (int y = r; y < r + h4; y += cdefSize4)
			{
				for (int x = c; x < c + w4; x += cdefSize4)
				{
					_state.signedGrid[y, x] = _state.signedGrid[r, c];
				}
			}
		}
	}
	
	/// <summary>
	/// For each plane with restoration enabled, reads the units whose top-left corner falls in this
	/// superblock. With 64-pixel luma units, a superblock at row 16 and 16 units tall covers unit
	/// row 1 only. With SuperRes, columns scale by the denominator over 8.
	/// </summary>
	private DecodeState4 ReadLoopRestoration(int r, int c, int bSize, PredictorState tile, EncoderState seq)
	{
		DecodeState4 state = seq.Rasterizer;
		state.Tile = tile;
		if (CurrentState.HasAlpha)
		{
			return state;
		}
		int w = BlockGeometry.MiWidths()[bSize];
		int h = BlockGeometry.MiHeights()[bSize];
		for (int plane = 0; plane < SequenceHeader.ColorConfig.ShadowDepth; plane++)
		{
			if ((int) state.FrameRestorationTypes[plane] != 0)
			{
				uint subX = (uint) (plane != 0 ? SequenceHeader.ColorConfig.BlurRadius : 0);
				uint subY = (uint) (plane != 0 ? SequenceHeader.ColorConfig.SubsamplingY : 0);
				short unitSize = state.UnitSizes[plane];
				int unitRows = seq.ComputeDivisor(unitSize, IntMath2.RoundShift(CurrentState.Palette.Height, (int) subY));
				uint unitCols = (uint) seq.ComputeDivisor(unitSize, IntMath2.RoundShift(CurrentState.Palette.UpscaledWidth, (int) subX));
				uint unitRowStart = (uint) ((r * (4 >> (int) subY) + unitSize - 1) / unitSize);
				uint unitRowEnd = (uint) Math.Min((long) (uint) unitRows, (long) (((r + h) * (4 >> (int) subY) + unitSize - 1) / unitSize));
				int numerator, denominator;
				if (CurrentState.Palette.SuperRes.IsEnabled)
				{
					numerator = (4 >> (int) subX) * CurrentState.Palette.SuperRes.Denominator;
					denominator = unitSize * 8;
				}
				else
				{
					numerator = 4 >> (int) subX;
					denominator = unitSize;
				}
				int unitColStart = (c * numerator + denominator - 1) / denominator;
				int unitColEnd = (int) Math.Min((long) unitCols, (long) (((c + w) * numerator + denominator - 1) / denominator));
				for (int unitRow = (int) unitRowStart; unitRow < (long) unitRowEnd; unitRow++)
				{
					for (int unitCol = unitColStart; unitCol < unitColEnd; unitCol++)
					{
						state.Header = ReadLrUnit(plane, unitRow, unitCol, state, seq);
					}
				}
			}
		}
		return state;
	}
	
	/// <summary>
	/// Frame types 1 and 2 read one flag choosing that type or none; other frame types read the
	/// type as a symbol. Wiener units read up to three taps for each of two passes, with the first
	/// chroma tap fixed at 0. Sgrproj units read a 4-bit set and up to two values; a missing second
	/// value becomes 128 minus the first, clamped.
	/// </summary>
	private CompressionState2 ReadLrUnit(int plane, int unitRow, int unitCol, DecodeState4 state, EncoderState seq)
	{
		CompressionState2 unit = new CompressionState2();
		unit.State = state;
		if (state.FrameRestorationTypes[plane] == (ByteSink2) 1)
		{
			unit.UseWiener = _symbols.ReadUseWiener();
			unit.Type = (ByteSink2) (unit.UseWiener > 0 ? 1 : 0);
		}
		else if (state.FrameRestorationTypes[plane] == (ByteSink2) 2)
		{
			unit.UseSgrproj = _symbols.ReadUseSgrproj();
			unit.Type = (ByteSink2) (unit.UseSgrproj > 0 ? 2 : 0);
		}
		else
		{
			unit.Type = (ByteSink2) _symbols.ReadRestorationType();
		}
		seq.GetVolumeCube()[plane, unitRow, unitCol] = (int) unit.Type;
		if (unit.Type == (ByteSink2) 1)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				int[] coeffs;
				seq.GetTiles4D()[plane, unitRow, unitCol, pass] = coeffs = new int[3];
				int firstCoeff;
				if (plane > 0)
				{
					firstCoeff = 1;
					coeffs[0] = 0;
				}
				else
				{
					firstCoeff = 0;
				}
				for (int j = firstCoeff; j < 3; j++)
				{
					int min = AngleStepRelativeToHorizontal[j];
					int max = MASK_MASTER[j];
					int k = WIENER_TAP_BITS[j];
					int v = DecodeSignedSubexpWithRef(min, max + 1, k, state.Tile.GetWeights()[plane, pass, j], unit);
					coeffs[j] = v;
					state.Tile.GetWeights()[plane, pass, j] = v;
				}
			}
		}
		else if (unit.Type == (ByteSink2) 2)
		{
			unit.SgrSet = (byte) _symbols.ReadUnsigned(4);
			seq.GetSector3D()[plane, unitRow, unitCol] = unit.SgrSet;
			for (int i = 0; i < 2; i++)
			{
				int radius = MERGE_SIZE_PERMISSIONS[(int) unit.SgrSet, i * 2];
				int min = CoefficientQuantizerMaximumBlockSize[i];
				int max = CoefficientQuantizerClipDelta_val[i];
				int v;
				if (radius > 0)
				{
					v = DecodeSignedSubexpWithRef(min, max + 1, 4, state.Tile.GetMatrix()[plane, i], unit);
				}
				else
				{
					v = 0;
					if (i == 1)
					{
						v = IntMath2.Clamp(min, max, 128 - state.Tile.GetMatrix()[plane, 0]);
					}
				}
				seq.GetLattice4D()[plane, unitRow, unitCol, i] = v;
				state.Tile.GetMatrix()[plane, i] = v;
			}
		}
		return unit;
	}
	
	/// <summary>
	/// Moves the range to start at 0: low -4 and high 12 give mx 16, and the reference r is shifted
	/// the same way before recentring.
	/// </summary>
	private int DecodeSignedSubexpWithRef(int low, int high, int k, int r, CompressionState2 unit)
	{
		return DecodeUnsignedSubexpWithRef(high - low, k, r - low, unit) + low;
	}
	
	/// <summary>
	/// The reference decides the recentring side: in the lower half the value is recentred on r,
	/// otherwise on its mirror mx - 1 - r.
	/// </summary>
	private int DecodeUnsignedSubexpWithRef(int mx, int k, int r, CompressionState2 unit)
	{
		int v = DecodeSubexp(mx, k, unit);
		if (r << 1 <= mx)
		{
			return _tools.InverseRecenter(r, v);
		}
		return mx - 1 - _tools.InverseRecenter(mx - 1 - r, v);
	}
	
	/// <summary>
	/// Reads a subexponential value below numSyms. Each step covers 2^b values, with b starting at
	/// k. While numSyms exceeds mk plus three such steps, a flag says whether to go on. For numSyms
	/// 16 and k 1 the ranges are 0-1, 2-3, then 4-15 read as truncated binary.
	/// </summary>
	private int DecodeSubexp(int numSyms, int k, CompressionState2 unit)
	{
		int i = 0;
		int mk = 0;
		int b2;
		while (true)
		{
			b2 = i > 0 ? k + i - 1 : k;
			int a = 1 << b2;
			if (numSyms <= mk + 3 * a)
			{
				unit.Position = _symbols.ReadTruncatedBinary(numSyms - mk);
				return unit.Position + mk;
			}
			unit.MoreBits = _symbols.ReadUnsigned(1) > 0;
			if (!unit.MoreBits)
			{
				break;
			}
			i++;
			mk += a;
		}
		unit.BitCount = _symbols.ReadUnsigned(b2);
		return unit.BitCount + mk;
	}
}
